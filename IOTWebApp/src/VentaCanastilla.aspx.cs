/*
 * Shows one basket sale chosen on the list page and lets the user fill in its identification or
 * client when they are still empty. On the first request the sale id is read from the session and
 * copied into ViewState. Postbacks then use the ViewState copy, so they keep pointing at the sale
 * that was loaded even if the list page later resets the session value to -1. The two update
 * handlers report success or failure in a single message label. The other two handlers only
 * redirect.
 */
using Entidades;
using IOTControl;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class VentaCanastilla : System.Web.UI.Page
    {
        /// <summary>
        /// Re-read from the session on every request in Page_Load, before any handler runs.
        /// </summary>
        private SessionSky sessionSky;
        /// <summary>
        /// Created with each page instance, so every request gets its own business-layer object.
        /// </summary>
        CanastillaBL canastillaBL = new CanastillaBL();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Reaching this page without a prior login redirects to logout.
            sessionSky = (SessionSky)Session["SessionSky"];
            // Requires a login whose station modules include "CANAS". Response.Redirect ends the
            // response here, so the code below runs only for a valid session.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!Page.IsPostBack)
            {
                // Stored before the -1 check, so ViewState holds -1 when no sale was chosen.
                ViewState["IdVentaCanastilla"] = sessionSky.IdVentaCanastilla;
            }
            // -1 is the value the list page writes when no row has been selected. In that case
            // every field is left blank.
            if (!Page.IsPostBack && !sessionSky.IdVentaCanastilla.Equals(-1))
            {
                Entidades.VentaCanastilla ventaCanastilla = canastillaBL.TraerVentaCanastilla(sessionSky.IdVentaCanastilla);
                TextBoxId.Text = ventaCanastilla.idVentaCanastilla.ToString();
                TextBoxRecibo.Text = ventaCanastilla.recibo.ToString();
                // Minute precision with a 24-hour clock, independent of culture.
                TextBoxFecha.Text = ventaCanastilla.fechaVenta.ToString("yyyy-MM-dd HH:mm");
                // "c" uses the current culture's currency format, so the symbol and separators
                // follow the server culture.
                TextBoxValorBruto.Text = ventaCanastilla.valorBruto.ToString("c");
                TextBoxDescuento.Text = ventaCanastilla.descuento.ToString("c");
                TextBoxImpuesto.Text = ventaCanastilla.impuesto.ToString("c");
                TextBoxValorNeto.Text = ventaCanastilla.valorNeto.ToString("c");
                TextBoxIdentificacion.Text = ventaCanastilla.nit;
                TextBoxCliente.Text = ventaCanastilla.cliente;
                TextBoxIslero.Text = ventaCanastilla.Cedula + " - " + ventaCanastilla.Nombres + " " + ventaCanastilla.Apellidos;
                TextBoxAnulada.Text = ventaCanastilla.Anulada.ToString();
                // A year of 1900 marks a sale that was never annulled, and it is shown as an empty
                // field instead of a date.
                if (ventaCanastilla.FechaAnulada.Year == 1900)
                {
                    TextBoxFechaAnulada.Text = "";
                }
                else
                {
                    TextBoxFechaAnulada.Text = ventaCanastilla.FechaAnulada.ToString();
                }
                TextBoxMotivo.Text = ventaCanastilla.Motivo;
                TextBoxResponsable.Text = ventaCanastilla.Responsable;
                GridViewPagosVentaCanastilla.DataSource = ventaCanastilla.pagoVentaCanastilla;
                GridViewPagosVentaCanastilla.DataBind();
                GridViewDetallesVentaCanastilla.DataSource = ventaCanastilla.detalleVentaCanastilla;
                GridViewDetallesVentaCanastilla.DataBind();
                // A value that is already stored is locked, so only an empty identification or
                // client can be entered. The lock is applied only on a first load, not after an
                // update postback.
                if (!TextBoxIdentificacion.Text.Equals(""))
                {
                    TextBoxIdentificacion.Enabled = false;
                    LinkButtonActualizarIdentificacion.Enabled = false;
                }
                if (!TextBoxCliente.Text.Equals(""))
                {
                    TextBoxCliente.Enabled = false;
                    LinkButtonActualizarCliente.Enabled = false;
                }
            }
        }

        protected void LinkButtonActualizarIdentificacion_Click(object sender, EventArgs e)
        {
            String identificacion = TextBoxIdentificacion.Text;
            // This writes whatever is in the box, even an empty string, against the sale id shown
            // on the page.
            if (canastillaBL.ActualizarNitVentaCanastilla((int)ViewState["IdVentaCanastilla"], identificacion))
            {
                LabelMensaje.CssClass = "alert alert-success";
                LabelMensaje.Text = "Actividad ejecutada exitosamente. Dato identificación actualizado.";
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
            }
        }

        protected void LinkButtonActualizarCliente_Click(object sender, EventArgs e)
        {
            String cliente = TextBoxCliente.Text;
            if (canastillaBL.ActualizarClienteVentaCanastilla((int)ViewState["IdVentaCanastilla"], cliente))
            {
                LabelMensaje.CssClass = "alert alert-success";
                LabelMensaje.Text = "Actividad ejecutada exitosamente. Dato cliente actualizado.";
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            // Goes back to the list, whose first load resets the selected sale to -1.
            Response.Redirect("VentasCanastilla.aspx");
        }

        protected void LinkButtonCopiaRecibo_Click(object sender, EventArgs e)
        {
            // No id is passed in the URL. The session's IdVentaCanastilla is left as it is.
            Response.Redirect("ReporteCopiaReciboVentaCanastilla.aspx");
        }
    }
}
