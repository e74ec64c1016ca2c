/*
 * Lets a user convert a cash sale into a credit sale after checking both the sale and the vehicle.
 * Page_Load reloads the shared SessionSky object from the session on every request, and the first
 * display resets its sale and plate values. Consultar looks up the sale by station and receipt
 * number, and the vehicle by owner and plate. Only when both are found does it show the confirm
 * and clear buttons and lock the inputs. Confirmar then sends the locked values to the business
 * layer, and Limpiar unlocks the form for a new query.
 */
namespace IOTWebApp
{
    using System;
    using System.Collections.Generic;
    using Entidades;
    using IOTControl;
    using Microsoft.Reporting.WebForms;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    public partial class CambioVentaACredito : System.Web.UI.Page
    {
        #region Variables

        /// <summary>
        /// Overwritten in Page_Load on every request with the object held in Session["SessionSky"],
        /// so every handler reads the station and user of the current session.
        /// </summary>
        SessionSky sessionSky = new SessionSky();

        #endregion Variables

        #region Metodos
        protected void Page_Load(object sender, EventArgs e)
        {

            // Must run before any handler touches sessionSky; the cast expects the session entry
            // to already hold a SessionSky.
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                // Only on first display, the sale id becomes -1 and the plate becomes "-1", and
                // the object is written back so the session carries these values.
                sessionSky.IdVenta = -1;
                sessionSky.Placa = "-1";
                Session["SessionSky"] = sessionSky;

                TextBoxIdVentaLocal.Focus();
            }
                                    
        }
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MenuClientes.aspx");
        }
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Re-enabled on both exits below: the validation return and the end of the handler.
            LinkButtonConfirmar.Enabled = false;

            IOTControl.VentaBL objVentaBL = new IOTControl.VentaBL();

            Int32 idEstacion = sessionSky.IdEstacion;
            // Non-numeric, empty or out-of-range text is reported to the user, and the mileage
            // field is unlocked so it can be corrected.
            Int32 idVentaLocal;
            Int32 kilometraje;
            // Both boxes must parse before the business layer is called; for example "123" and
            // "45000" pass, while "12a" or an empty box in either field stops here.
            if (!Int32.TryParse(TextBoxIdVentaLocal.Text, out idVentaLocal) || !Int32.TryParse(TextBoxKilometraje.Text, out kilometraje))
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = "Ingrese un recibo y un kilometraje numéricos.";
                LabelMensaje.Visible = true;
                TextBoxKilometraje.Enabled = true;
                LinkButtonConfirmar.Enabled = true;
                return;
            }
            string placa = TextBoxPlaca.Text;
            // The plate is sent exactly as typed, without trimming, and it is the value Consultar
            // used because the box is locked after a successful query.
            string respuesta = objVentaBL.ConvertirVentaEfectivoACredito(idEstacion, idVentaLocal, placa, kilometraje);

            // Exact, case-sensitive comparison; any other returned text is shown to the user as
            // the warning message itself.
            if (respuesta == "OK")
            {
                LabelMensaje.CssClass = "alert alert-success";
                LabelMensaje.Text = "Cambio venta a crédito realizado satisfactoriamente.";
                // Hiding the button stops a second conversion of the same sale from this page
                // until another successful query shows it again.
                LinkButtonConfirmar.Visible = false;
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = respuesta;
            }

            LabelMensaje.Visible = true;
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LinkButtonConsultar.Enabled = false;

            // Results of an earlier query are cleared first, so a failed lookup never leaves old
            // grids or the confirm button on screen.
            LabelMensaje.Text = "";
            LabelMensaje.Visible = false;
            LinkButtonConfirmar.Visible = false;
            LinkButtonLimpiar.Visible = false;
            GridViewVentas.Visible = false;
            GridViewVehiculos.Visible = false;

            bool ventaDebeMostrar = false;
            bool vehiculoDebeMostrar = false;

            // Ventas
            IOTControl.VentaBL objVentaBL = new IOTControl.VentaBL();
            List<VentaResumida> listaVentasResumidas = new List<VentaResumida>();
            // Needs a numeric receipt number; blank or non-numeric input is reported before any
            // grid is shown.
            Int32 idVentaLocal;
            if (!Int32.TryParse(TextBoxIdVentaLocal.Text, out idVentaLocal))
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = "Ingrese un número de recibo válido.";
                LabelMensaje.Visible = true;
                LinkButtonConsultar.Enabled = true;
                return;
            }
            listaVentasResumidas = objVentaBL.TraerVentaResumidaPorIdVentaLocal(sessionSky.IdEstacion, idVentaLocal);
            if (listaVentasResumidas.Count > 0)
            {
                GridViewVentas.DataSource = listaVentasResumidas;
                GridViewVentas.DataBind();
                GridViewVentas.Visible = true;
                ventaDebeMostrar = true;
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = "La consulta por Recibo no produjo resultados. ";
                LabelMensaje.Visible = true;
                ventaDebeMostrar = false;
            }

            // Vehiculos
            IOTControl.VehiculoBL objVehiculoBL = new IOTControl.VehiculoBL();
            Vehiculo vehiculo = new Vehiculo();
            List<Vehiculo> listaVehiculos = new List<Vehiculo>();
            // A missing vehicle is detected by a null Placa on the returned object, not by a null
            // return value.
            vehiculo = objVehiculoBL.TraerVehiculo(sessionSky.UsuarioRegistrado.IdPropietarioEDS, TextBoxPlaca.Text);
            if (vehiculo.Placa != null)
            {
                listaVehiculos.Add(vehiculo);
                GridViewVehiculos.DataSource = listaVehiculos;
                GridViewVehiculos.DataBind();
                GridViewVehiculos.Visible = true;
                vehiculoDebeMostrar = true;
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-warning";
                // Appends with += to any receipt message set above, so when both lookups fail the
                // label shows both sentences one after the other.
                LabelMensaje.Text += "La consulta por Placa no produjo resultados. ";
                LabelMensaje.Visible = true;
                vehiculoDebeMostrar = false;
            }

            // Control
            if (ventaDebeMostrar && vehiculoDebeMostrar)
            {
                // Reached only when both lookups found data; locking the three boxes keeps the
                // values Confirmar sends equal to the ones just checked, until Limpiar unlocks
                // them.
                LinkButtonConfirmar.Visible = true;
                LinkButtonLimpiar.Visible = true;
                TextBoxIdVentaLocal.Enabled = false;
                TextBoxKilometraje.Enabled = false;
                TextBoxPlaca.Enabled = false;
            }

            LinkButtonConsultar.Enabled = true;
            LinkButtonConsultar.Focus();
        }
        /// <summary>
        /// Restores the form to its initial state; the session values set in Page_Load are left
        /// untouched.
        /// </summary>
        protected void LinkButtonLimpiar_Click(object sender, EventArgs e)
        {
            GridViewVehiculos.Visible = false;
            GridViewVentas.Visible = false;

            LabelMensaje.Text = "";
            LabelMensaje.Visible = false;
            LinkButtonConfirmar.Visible = false;
            LinkButtonLimpiar.Visible = false;
            TextBoxIdVentaLocal.Enabled = true;
            TextBoxIdVentaLocal.Text = "";
            TextBoxKilometraje.Enabled = true;
            TextBoxKilometraje.Text = "";
            TextBoxPlaca.Enabled = true;
            TextBoxPlaca.Text = "";
        }
        #endregion
    }
}
