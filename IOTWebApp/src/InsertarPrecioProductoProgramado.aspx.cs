/*
 * Builds a form for scheduling a product price at a station's price level and sends it to
 * PrecioProductoProgramadoBL. On first load, Page_Load fills the hour, minute, price level and
 * product lists, and adds the "Fecha Especifica" option only when the station has the PCPRO
 * module. DropDownListTipoOperacion_SelectedIndexChanged shows or hides the date, hour and minute
 * inputs together with their validators. LinkButtonConfirmar_Click builds the schedule time from
 * either the current moment or the chosen date and time. It then rejects any time that is not in
 * the future and reports the record id or an error in LabelMensaje.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class InsertarPrecioProductoProgramado : System.Web.UI.Page
    {
        /// <summary>
        /// Read from Session on every request, including postbacks, because page fields do not
        /// survive between requests.
        /// </summary>
        private SessionSky sessionSky;

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Lists are filled only on the first request, so selections made by the user are not
            // overwritten when the page posts back.
            if (this.Page.IsPostBack == false)
            {
                // Default date in year-month-day form; it is later joined with the hour and minute
                // in LinkButtonConfirmar_Click.
                TextBoxFecha.Text = DateTime.Now.ToString("yyyy-MM-dd");

                for (int i = 0; i < 24; i++)
                {
                    DropDownListHora.Items.Add(i.ToString());
                }

                // The placeholder uses value "-1"; the empty-form state is selected by that value
                // here and in LimpiarFormulario.
                DropDownListHora.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListHora.SelectedValue = "-1";

                for (int i = 0; i < 60; i++)
                {
                    DropDownListMinuto.Items.Add(i.ToString());
                }

                DropDownListMinuto.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListMinuto.SelectedValue = "-1";

                ProductoBL productoBL = new ProductoBL();

                List<NivelPrecio> lstNivelPrecio = productoBL.traerNivelesPrecio();

                DropDownListNivelPrecio.DataSource = lstNivelPrecio;
                DropDownListNivelPrecio.DataTextField = "NivelPrecio";
                DropDownListNivelPrecio.DataValueField = "IdNivelPrecio";
                DropDownListNivelPrecio.DataBind();
                DropDownListNivelPrecio.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListNivelPrecio.SelectedValue = "-1";

                List<Producto> lstProducto = productoBL.traerProductos();

                DropDownListProducto.DataSource = lstProducto;
                DropDownListProducto.DataTextField = "nombreProducto";
                // The product value is the product's family id, and LinkButtonConfirmar_Click
                // stores it as IdFamiliaProducto.
                DropDownListProducto.DataValueField = "idFamiliaProducto";
                DropDownListProducto.DataBind();
                DropDownListProducto.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListProducto.SelectedValue = "-1";

                if (sessionSky.ModulosEstacion.Contains("PCPRO") == true)
                {
                    // Inserting at index 2 needs at least two items already in the list, and the
                    // following "-1" selection needs such an item to exist. Without PCPRO only the
                    // options declared in markup remain, so the date path in
                    // LinkButtonConfirmar_Click cannot be chosen.
                    DropDownListTipoOperacion.Items.Insert(2, new ListItem("Fecha Especifica", "FechaEspecifica"));
                    DropDownListTipoOperacion.SelectedValue = "-1";
                }

                DropDownListProducto.Focus();
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Leaves the operation type as it is, and empties the date text instead of restoring
        /// today's date.
        /// </summary>
        private void LimpiarFormulario()
        {
            DropDownListHora.SelectedValue = "-1";
            DropDownListMinuto.SelectedValue = "-1";
            DropDownListNivelPrecio.SelectedValue = "-1";
            DropDownListProducto.SelectedValue = "-1";
            TextBoxFecha.Text = "";
            TextBoxPrecio.Text = "";
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Calls AgregarNivelPrecio with no arguments, then reloads the level list so the new level
        /// appears, and puts the selection back on the placeholder.
        /// </summary>
        protected void ImgNewNivel_Click(object sender, EventArgs e)
        {
            NivelPrecioBL nivelPrecioBL = new NivelPrecioBL();
            nivelPrecioBL.AgregarNivelPrecio();

            ProductoBL productoBL = new ProductoBL();
            List<NivelPrecio> lstNivelPrecio = productoBL.traerNivelesPrecio();

            DropDownListNivelPrecio.DataSource = lstNivelPrecio;
            DropDownListNivelPrecio.DataTextField = "NivelPrecio";
            DropDownListNivelPrecio.DataValueField = "IdNivelPrecio";
            DropDownListNivelPrecio.DataBind();
            DropDownListNivelPrecio.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListNivelPrecio.SelectedValue = "-1";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("PreciosProductoProgramados.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            PrecioProductoProgramado precioproductoprogramado = new PrecioProductoProgramado();
            PrecioProductoProgramadoBL precioProductoProgramadoBL = new PrecioProductoProgramadoBL();

            // "EnLinea" schedules one minute ahead of the current time, taken as UTC minus a fixed
            // five hours with no daylight adjustment, so it passes the future-time check below.
            if (DropDownListTipoOperacion.SelectedValue.Equals("EnLinea") == true)
                precioproductoprogramado.FechaProgramacion = DateTime.UtcNow.AddHours(-5).AddMinutes(1);

            if (DropDownListTipoOperacion.SelectedValue.Equals("FechaEspecifica") == true)
                precioproductoprogramado.FechaProgramacion = Convert.ToDateTime(TextBoxFecha.Text + " " + DropDownListHora.SelectedValue + ":" + DropDownListMinuto.SelectedValue); ;

            precioproductoprogramado.IdEstacion = sessionSky.IdEstacion;
            precioproductoprogramado.IdFamiliaProducto = DropDownListProducto.SelectedValue;
            precioproductoprogramado.IdNivelPrecio = Convert.ToInt32(DropDownListNivelPrecio.SelectedValue);
            precioproductoprogramado.IdUsuario = sessionSky.UsuarioRegistrado.IdUsuario;
            precioproductoprogramado.Precio = Convert.ToDecimal(TextBoxPrecio.Text);

            // The comparison uses the same UTC-minus-five clock as the "EnLinea" branch, and a
            // time equal to now is rejected because the test is strictly greater.
            if (precioproductoprogramado.FechaProgramacion > DateTime.UtcNow.AddHours(-5))
            {
                precioproductoprogramado.IdPrecioProgramado = precioProductoProgramadoBL.InsertarPrecioProductoProgramado(precioproductoprogramado);

                // A return of -1 from InsertarPrecioProductoProgramado means no record was stored;
                // any other value is shown as the new record's id.
                if (precioproductoprogramado.IdPrecioProgramado.Equals(-1) == false)
                {
                    LabelMensaje.CssClass = "bg-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + precioproductoprogramado.IdPrecioProgramado;
                    LimpiarFormulario();
                }
                else
                {
                    LabelMensaje.CssClass = "bg-danger";
                    LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
                }
            }
            else
            {
                LabelMensaje.CssClass = "bg-danger";
                LabelMensaje.Text = "La fecha y hora programada debe ser mayor a la fecha y hora actual.";
            }

            LinkButtonConfirmar.Enabled = true;
        }

        #endregion

        /// <summary>
        /// Validators hidden with Visible set to false are not rendered and do not run, so hidden
        /// date fields cannot block the submit.
        /// </summary>
        protected void DropDownListTipoOperacion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DropDownListTipoOperacion.SelectedValue.Equals("FechaEspecifica") == true)
            {
                CompareValidatorHora.Visible = true;
                CompareValidatorLatitud.Visible = true;
                CompareValidatorMinuto.Visible = true;
                DropDownListHora.Visible = true;
                DropDownListMinuto.Visible = true;
                ImageCalendarioFecha.Visible = true;
                LabelFecha.Visible = true;
                LabelHora.Visible = true;
                LabelMinutos.Visible = true;
                RequiredFieldValidatorFecha.Visible = true;
                TextBoxFecha.Visible = true;
            }
            else
            {
                CompareValidatorHora.Visible = false;
                CompareValidatorLatitud.Visible = false;
                CompareValidatorMinuto.Visible = false;
                DropDownListHora.Visible = false;
                DropDownListMinuto.Visible = false;
                ImageCalendarioFecha.Visible = false;
                LabelFecha.Visible = false;
                LabelHora.Visible = false;
                LabelMinutos.Visible = false;
                RequiredFieldValidatorFecha.Visible = false;
                TextBoxFecha.Visible = false;
            }
        }
    }
}
