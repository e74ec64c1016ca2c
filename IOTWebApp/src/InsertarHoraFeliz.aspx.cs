/*
 * Lets a user attach happy-hour price windows to the product price whose id is held in the session
 * object, list them, and delete them. Page_Load fills the hour and minute lists once and binds the
 * grid. The add button and the grid's row command each call the business layer and then rebind the
 * grid through TraerHorasFeliz, so the list shows the stored rows after a change. RowDataBound
 * turns the seven day flags into Si or No as each row is bound. The session object must already be
 * stored under "SessionSky" before any handler runs.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class InsertarHoraFeliz : System.Web.UI.Page
    {
        #region Atributos
        /// <summary>
        /// Read again from session state in Page_Load on every request, because page instances are
        /// not kept between requests. The handlers rely on that load having run.
        /// </summary>
        SessionSky sessionSky;
        protected CheckBoxList CheckBoxListDias;
        protected DropDownList DropDownListHoraInicial;
        protected CompareValidator CompareValidatorHoraInicial;
        protected DropDownList DropDownListMinutoInicial;
        protected CompareValidator CompareValidatorMinutoInicial;
        protected DropDownList DropDownListHoraFinal;
        protected CompareValidator CompareValidatorHoraFinal;
        protected DropDownList DropDownListMinutoFinal;
        protected CompareValidator CompareValidatorMinutoFinal;
        protected TextBox TextBoxPrecio;
        protected RequiredFieldValidator RequiredFieldValidatorPrecio;
        protected RangeValidator RangeValidatorValorPrecio;
        protected LinkButton LinkButtonCancelar;
        protected LinkButton LinkButtonAdicionarHoraFeliz;
        protected Label LabelMensajeHoraFeliz;
        protected GridView GridViewHorasFeliz;
        protected Label LabelMensaje;
        #endregion
        #region Eventos
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // The lists are filled only on the first request. On postbacks view state restores
            // them, and filling them again would duplicate the items. An IdPrecioProducto of -1
            // skips all of this, which leaves the lists empty and the grid unbound.
            if (!Page.IsPostBack && !sessionSky.IdPrecioProducto.Equals(-1))
            {
                int j;
                for (j = 0; j < 24; j++)
                {
                    DropDownListHoraInicial.Items.Add(j.ToString());
                    DropDownListHoraFinal.Items.Add(j.ToString());
                }
                // The placeholder is inserted after the loop so it sits at index 0, ahead of the
                // hours 0 to 23. It is selected so that no real hour is chosen by default.
                DropDownListHoraInicial.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListHoraInicial.SelectedValue = "-1";
                DropDownListHoraFinal.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListHoraFinal.SelectedValue = "-1";
                for (j = 0; j < 60; j++)
                {
                    DropDownListMinutoInicial.Items.Add(j.ToString());
                    DropDownListMinutoFinal.Items.Add(j.ToString());
                }
                DropDownListMinutoInicial.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListMinutoInicial.SelectedValue = "-1";
                DropDownListMinutoFinal.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListMinutoFinal.SelectedValue = "-1";
                TraerHorasFeliz(sessionSky.IdPrecioProducto);
                CheckBoxListDias.Focus();
            }
        }
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("PrecioProductos.aspx");
        }
        protected void LinkButtonAdicionarHoraFeliz_Click(object sender, EventArgs e)
        {
            // Disabled while the insert runs and enabled again at the end.
            LinkButtonAdicionarHoraFeliz.Enabled = false;
            LabelMensajeHoraFeliz.Text = "";
            HoraFeliz horaFeliz = new HoraFeliz();
            // Items are read by position, so the check box list must hold the days in order from
            // Sunday (0) through Saturday (6).
            horaFeliz.domingo = CheckBoxListDias.Items[0].Selected;
            horaFeliz.lunes = CheckBoxListDias.Items[1].Selected;
            horaFeliz.martes = CheckBoxListDias.Items[2].Selected;
            horaFeliz.miercoles = CheckBoxListDias.Items[3].Selected;
            horaFeliz.jueves = CheckBoxListDias.Items[4].Selected;
            horaFeliz.viernes = CheckBoxListDias.Items[5].Selected;
            horaFeliz.sabado = CheckBoxListDias.Items[6].Selected;
            // Times are joined without padding: hour 9 and minute 5 give "9:5", and the selected
            // placeholders would give "-1:-1".
            horaFeliz.horaInicial = DropDownListHoraInicial.SelectedValue + ":" + DropDownListMinutoInicial.SelectedValue;
            horaFeliz.horaFinal = DropDownListHoraFinal.SelectedValue + ":" + DropDownListMinutoFinal.SelectedValue;
            // Convert.ToDecimal parses with the current culture and throws on empty or non-numeric
            // text. Nothing in this handler catches that exception.
            horaFeliz.precio = Convert.ToDecimal(TextBoxPrecio.Text);
            int resultado = (new HoraFelizBL()).InsertarHoraFeliz(sessionSky.IdPrecioProducto, horaFeliz);
            // Zero or a negative result from the business layer is reported as a failure.
            if (resultado <= 0)
            {
                LabelMensajeHoraFeliz.CssClass = "alert alert-danger";
                LabelMensajeHoraFeliz.Text = "Ocurrió un error al ejecutar la actividad.";
            }
            else
            {
                LabelMensajeHoraFeliz.CssClass = "alert alert-success";
                LabelMensajeHoraFeliz.Text = "Actividad ejecutada exitosamente.";
            }
            // Rebound after both outcomes so the grid shows what is stored.
            TraerHorasFeliz(sessionSky.IdPrecioProducto);
            LinkButtonAdicionarHoraFeliz.Enabled = true;
        }
        #endregion
        #region Gridview
        /// <summary>
        /// Loads every happy hour stored for the given price id and binds that list as the grid's
        /// data. It is called on first load and after each insert or delete.
        /// </summary>
        private void TraerHorasFeliz(int IdPrecioProducto)
        {
            HoraFelizBL horaFelizBL = new HoraFelizBL();
            List<HoraFeliz> horaFeliz = horaFelizBL.TraerHoraFelizPorIdPrecioProducto(IdPrecioProducto);
            GridViewHorasFeliz.DataSource = horaFeliz;
            GridViewHorasFeliz.DataBind();
        }
        protected void GridViewHorasFeliz_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            int fila;
            int idHoraFeliz;
            // No CommandName is checked, so any command the grid raises deletes a row. The
            // argument is taken as the row index on the current page, and the first data key of
            // that row is used as the happy-hour id.
            fila = Convert.ToInt32(e.CommandArgument);
            idHoraFeliz = Convert.ToInt32(GridViewHorasFeliz.DataKeys[fila].Values[0]);
            if ((new HoraFelizBL()).EliminarHoraFeliz(idHoraFeliz) <= 0)
            {
                LabelMensajeHoraFeliz.CssClass = "alert alert-danger";
                LabelMensajeHoraFeliz.Text = "Ocurrió un error al ejecutar la actividad.";
            }
            else
            {
                LabelMensajeHoraFeliz.CssClass = "alert alert-success";
                LabelMensajeHoraFeliz.Text = "Actividad ejecutada exitosamente.";
            }
            TraerHorasFeliz(sessionSky.IdPrecioProducto);
        }
        /// <summary>
        /// Runs for each bound row. Only data rows are changed, so header and footer text stay as
        /// they are.
        /// </summary>
        protected void GridViewHorasFeliz_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The first seven cells are taken to be the day flags. Text "True" becomes "Si",
                // and anything else, including empty text, becomes "No".
                if (e.Row.Cells[0].Text.Equals("True"))
                {
                    e.Row.Cells[0].Text = "Si";
                }
                else
                {
                    e.Row.Cells[0].Text = "No";
                }
                if (e.Row.Cells[1].Text.Equals("True"))
                {
                    e.Row.Cells[1].Text = "Si";
                }
                else
                {
                    e.Row.Cells[1].Text = "No";
                }
                if (e.Row.Cells[2].Text.Equals("True"))
                {
                    e.Row.Cells[2].Text = "Si";
                }
                else
                {
                    e.Row.Cells[2].Text = "No";
                }
                if (e.Row.Cells[3].Text.Equals("True"))
                {
                    e.Row.Cells[3].Text = "Si";
                }
                else
                {
                    e.Row.Cells[3].Text = "No";
                }
                if (e.Row.Cells[4].Text.Equals("True"))
                {
                    e.Row.Cells[4].Text = "Si";
                }
                else
                {
                    e.Row.Cells[4].Text = "No";
                }
                if (e.Row.Cells[5].Text.Equals("True"))
                {
                    e.Row.Cells[5].Text = "Si";
                }
                else
                {
                    e.Row.Cells[5].Text = "No";
                }
                if (e.Row.Cells[6].Text.Equals("True"))
                {
                    e.Row.Cells[6].Text = "Si";
                }
                else
                {
                    e.Row.Cells[6].Text = "No";
                }
            }
        }
        #endregion
    }
}
