/*
 * Voids one invoice, identified by the resolution id and invoice number held in the session
 * object. The first request shows the invoice number; if the invoice is already voided, it also
 * shows the stored reason and disables editing. Confirming calls the business layer with the
 * reason and the registered user's id, and returns to the invoice list on success.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class AnularFactura : System.Web.UI.Page
    {
        private Entidades.SessionSky sessionSky;
        /// <summary>
        /// Copied from the session only on the first request, when BindData runs; on postbacks they
        /// stay 0, so the confirm handler reads the session directly.
        /// </summary>
        private int IdResolucion = 0;
        private int Factura = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];
            // With no session object, the user is sent to the logout page and the request ends.
            if (sessionSky == null)
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                // Stores a URL-encoded timestamp token in the session; OnPreRender copies it into
                // view state on every render.
                Session["update"] = Server.UrlEncode(System.DateTime.Now.ToString());
                this.IdResolucion = sessionSky.IdResolucion;
                this.Factura = sessionSky.Factura;
                BindData();
            }
        }
        protected void BindData()
        {
            txtFactura.Text = Factura.ToString();
            IOTControl.ResolucionFacturacionBL ls = new IOTControl.ResolucionFacturacionBL();
            Entidades.FacturaVentaModel factura = ls.traerFactura(this.IdResolucion, this.Factura);
            // A voided invoice locks both the reason box and the confirm button, so it cannot be
            // voided a second time from this page.
            if (factura.Anulada)
            {
                txtMotivo.Text = factura.Motivo;
                txtMotivo.Enabled = false;
                LinkButtonConfirmar.Enabled = false;
            }
        }
        protected override void OnPreRender(EventArgs e)
        {
            this.ViewState["update"] = Session["update"];
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("Facturas.aspx");
        }
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            this.LinkButtonConfirmar.Enabled = false;
            try
            {

                IOTControl.ResolucionFacturacionBL ls1 = new IOTControl.ResolucionFacturacionBL();

                // A true result redirects to the invoice list; false, or an exception, leaves the
                // user on the page with a danger message and the button re-enabled.
                if (ls1.anularFactura(sessionSky.IdResolucion, sessionSky.Factura, txtMotivo.Text, sessionSky.UsuarioRegistrado.IdUsuario))
                {
                    this.LinkButtonConfirmar.Enabled = false;
                    this.LabelMensaje.CssClass = "alert alert-success";

                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. La factura se anuló";
                    Response.Redirect("Facturas.aspx");
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se anuló la factura.";
                }
            }
            catch (Exception ex)
            {
                this.LabelMensaje.CssClass = "alert alert-danger";
                this.LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            this.LinkButtonConfirmar.Enabled = true;
            this.LinkButtonConfirmar.Focus();
        }
    }
}
