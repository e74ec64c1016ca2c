/*
 * Edits a scheduled cut for a station, defined by a day of the week plus an hour and minute.
 * Page_Load requires the "RFULL" module, then on the first request fills the day, hour and minute
 * dropdowns and selects the values of the cut loaded from CortesProgramadosBL by the session id.
 * Confirmar builds a CortesProgramadosEstacion from the session ids, the selected day index and an
 * "hour:minute" string, sends it back through CortesProgramadosBL and shows the integer result.
 * The day is stored as a number from 0 to 6 but displayed by name, so the dropdown order, the name
 * switch and the saved index must agree.
 */
using Entidades;
using IOTControl;
using System;

namespace IOTWebApp
{
    public partial class ActualizarCorteProgramado : System.Web.UI.Page
    {
        #region Atributo
        private SessionSky sessionSky;
        CortesProgramadosBL CortesProgramadosBL = new CortesProgramadosBL();
        #endregion Atributo

        #region Evento
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Response.Redirect with one argument ends the request, so stations without this
            // module never reach the form.
            if (!sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!Page.IsPostBack && !sessionSky.IdCorteProgramado.Equals(-1))
            {
                // Enum.GetNames returns the names ordered by their underlying values, so each
                // day's position in the list is its enum value; the save handler depends on this
                // by storing SelectedIndex as Dia.
                DropDownListDia.DataSource = System.Enum.GetNames(typeof(DiasSemanaEnum));
                DropDownListDia.DataBind();
                // Items "0" to "23" and, below, "0" to "59" have no leading zeros, so they match
                // the int.ToString values selected later.
                for (int i = 0; i < 24; i++)
                {
                    DropDownListHora.Items.Add(i.ToString());
                }
                for (int i = 0; i < 60; i++)
                {
                    DropDownListMinuto.Items.Add(i.ToString());
                }
                CortesProgramadosEstacion corte = CortesProgramadosBL.TraerCorteProgramado(sessionSky.IdCorteProgramado);

                TextBoxId.Text = corte.idCorteProgramado.ToString();
                int diaActual = corte.Dia;
                // Turns the stored day number into the text used as the dropdown value, from 0
                // "Domingo" to 6 "Sabado". These texts must equal the DiasSemanaEnum names for the
                // selection to match an item.
                switch (diaActual)
                {
                    case 0:
                        corte.DiaSemana = "Domingo";
                        break;
                    case 1:
                        corte.DiaSemana = "Lunes";
                        break;
                    case 2:
                        corte.DiaSemana = "Martes";
                        break;
                    case 3:
                        corte.DiaSemana = "Miercoles";
                        break;
                    case 4:
                        corte.DiaSemana = "Jueves";
                        break;
                    case 5:
                        corte.DiaSemana = "Viernes";
                        break;
                    case 6:
                        corte.DiaSemana = "Sabado";
                        break;
                }
                DropDownListDia.SelectedValue = corte.DiaSemana;
                // TimeSpan.Parse reads the stored time; for example "07:05" gives Hours 7 and
                // Minutes 5, which select the items "7" and "5".
                TimeSpan horaActual = TimeSpan.Parse(corte.Hora);
                int horasActual = horaActual.Hours;
                int minutosActual = horaActual.Minutes;
                DropDownListHora.SelectedValue = horasActual.ToString();
                DropDownListMinuto.SelectedValue = minutosActual.ToString();

                TextBox2.Text = corte.Sincronizado.ToString();

                DropDownListDia.Focus();
                DropDownListHora.Focus();
                DropDownListMinuto.Focus();
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("CortesProgramados.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                CortesProgramadosEstacion cortesProgramadosEstacion = new CortesProgramadosEstacion();
                cortesProgramadosEstacion.idCorteProgramado = sessionSky.IdCorteProgramado;
                cortesProgramadosEstacion.idEstacion = sessionSky.IdEstacion;
                // Built without padding: hour 7 and minute 5 give "7:5", which TimeSpan.Parse
                // reads back as 7 hours and 5 minutes on the next load.
                cortesProgramadosEstacion.Hora = DropDownListHora.SelectedValue + ":" + DropDownListMinuto.SelectedValue;
                // The list position doubles as the day number, so the first enum name is saved as
                // 0.
                cortesProgramadosEstacion.Dia = DropDownListDia.SelectedIndex;

                int Actualizar = CortesProgramadosBL.ActualizarCorteProgramado(cortesProgramadosEstacion);

                // Result codes: above 0 is success, 0 means no row was updated, and -1 means the
                // same day and time already exist.
                if (Actualizar > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + cortesProgramadosEstacion.idCorteProgramado.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (Actualizar)
                    {
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se actualizo registro.";
                            break;
                        case -1:
                            LabelMensaje.Text = "Dia y Hora Corte Programado ya existe. No se adiciono registro.";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                // Exceptions from the business layer end up here and are shown as text instead of
                // propagating.
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
        #endregion Evento
    }
}
