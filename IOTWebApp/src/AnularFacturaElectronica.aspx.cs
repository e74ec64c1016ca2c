/*
 * Voids one electronic invoice, identified by the resolution id and invoice number held in the
 * session object, through the electronic-invoicing business layer. The first request shows the
 * invoice number; for an already voided invoice, it also shows the stored reason and locks the
 * form. Confirming sends the reason and the registered user's id and, on success, goes back to the
 * electronic invoice list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class AnularFacturaElectronica : System.Web.UI.Page
    {
        private Entidades.SessionSky sessionSky;
        /// <summary>
        /// Set from the session only during the first request, which is when BindData runs;
        /// postbacks leave them 0, and the confirm handler reads the session instead.
        /// </summary>
        private int IdResolucion = 0;
        private int Factura = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            if (!this.Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                // A URL-encoded timestamp kept in the session and copied into view state by
                // OnPreRender on each render.
                Session["update"] = Server.UrlEncode(System.DateTime.Now.ToString());
                this.IdResolucion = sessionSky.IdResolucion;
                this.Factura = sessionSky.Factura;
                BindData();
            }
        }
        protected void BindData()
        {
            txtFactura.Text = Factura.ToString();
            IOTControl.ResolucionFacturacionElectronicaBL ls = new IOTControl.ResolucionFacturacionElectronicaBL();
            Entidades.FacturaVentaElectronica factura = ls.traerFactura(this.IdResolucion, this.Factura);
            // Already voided: show the saved reason and disable both the reason box and the
            // confirm button.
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
            Response.Redirect("FacturasElectronicas.aspx");
        }
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            this.LinkButtonConfirmar.Enabled = false;
            try
            {

                IOTControl.ResolucionFacturacionElectronicaBL ls1 = new IOTControl.ResolucionFacturacionElectronicaBL();

                // True from anularFactura redirects to the electronic invoice list; false shows
                // the danger message and the button is re-enabled below.
                if (ls1.anularFactura(sessionSky.IdResolucion, sessionSky.Factura, txtMotivo.Text, sessionSky.UsuarioRegistrado.IdUsuario))
                {
                    this.LinkButtonConfirmar.Enabled = false;
                    this.LabelMensaje.CssClass = "alert alert-success";

                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. La factura se anuló";
                    Response.Redirect("FacturasElectronicas.aspx");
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
