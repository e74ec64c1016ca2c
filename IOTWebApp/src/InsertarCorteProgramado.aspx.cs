/*
 * Form that adds a scheduled cut for the session's station, reachable only when the station holds
 * module RFULL. On first load the day, hour and minute lists are filled, each with a "Seleccionar"
 * item of value -1 at index 0. Confirming turns the selections into a CortesProgramadosEstacion
 * and passes it to CortesProgramadosBL.
 */
namespace IOTWebApp
{
    using Entidades;
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using IOTControl;

    public partial class InsertarCorteProgramado : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // The check runs on every request, postbacks included, so the form cannot be used
            // without the module.
            if (!sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!Page.IsPostBack)
            {
                // Day names come from DiasSemanaEnum sorted by value; the confirm handler relies
                // on this order.
                var nombresDiasSemana = Enum.GetNames(typeof(DiasSemanaEnum));
                DropDownListDia.DataSource = nombresDiasSemana;
                DropDownListDia.DataBind();
                DropDownListDia.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListDia.SelectedValue = "-1";


                for (int hora = 0; hora<24;hora++)
                {
                    DropDownListHora.Items.Add(hora.ToString());
                }

                DropDownListHora.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListHora.SelectedValue = "-1";


                for (int minuto = 0; minuto < 60; minuto++)
                {
                    DropDownListMinuto.Items.Add(minuto.ToString());
                }

                DropDownListMinuto.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListMinuto.SelectedValue = "-1";


                DropDownListDia.Focus();
            }
        }

        private void LimpiarFormulario()
        {
            DropDownListHora.SelectedValue = "-1";
            DropDownListMinuto.SelectedValue = "-1";
            DropDownListDia.SelectedValue = "-1";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("CortesProgramados.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            CortesProgramadosEstacion cortesProgramadosEstacion = new CortesProgramadosEstacion();

            CortesProgramadosBL cortesProgramadosBL = new CortesProgramadosBL();

            cortesProgramadosEstacion.idEstacion = sessionSky.IdEstacion;

            // The placeholder occupies index 0, so the first day name, at index 1, is stored as 0.
            cortesProgramadosEstacion.Dia = DropDownListDia.SelectedIndex - 1;

            // Values are not padded: hour 7 and minute 5 give "7:5".
            cortesProgramadosEstacion.Hora = DropDownListHora.SelectedValue+":"+DropDownListMinuto.SelectedValue;

            // Only -1 from the business layer counts as failure; the form is cleared just on
            // success, so a failed attempt keeps its selections.
            if (!cortesProgramadosBL.InsertarCorteProgramado(cortesProgramadosEstacion).Equals(-1))
            {
                LabelMensaje.CssClass = "bg-success";
                LabelMensaje.Text = "Actividad ejecutada exitosamente. ";
                LimpiarFormulario();
            }
            else
            {
                LabelMensaje.CssClass = "bg-danger";
                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
            }

            // Set back before rendering, so the button is enabled again once the response arrives.
            LinkButtonConfirmar.Enabled = true;
        }

    }
}
