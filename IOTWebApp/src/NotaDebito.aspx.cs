/*
 * Creates a debit note for the invoice whose resolution id and number are held in the session
 * object. The first request copies both values into fields, shows the invoice number and loads
 * that invoice. The confirm handler sends the amount text and the chosen note type to the business
 * layer, and returns to the invoice list when the call succeeds.
 */
using Entidades;
using IOTControl;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class NotaDebito : System.Web.UI.Page
    {
        #region Atributos
        SessionSky sessionSky;
        /// <summary>
        /// Filled only on the first request. A new page instance serves each request, so on
        /// postbacks these fields stay at zero and the confirm handler reads the session object
        /// instead.
        /// </summary>
        private int IdResolucion;
        private int Factura;
        protected TextBox txtFactura;
        protected DropDownList DropDownListTipoNota;
        protected CompareValidator RequiredValidatorDropDownListTipoNota;
        protected TextBox txtMonto;
        protected RequiredFieldValidator RequiredValidatortxtMonto;
        protected LinkButton LinkButtonCancelar;
        protected LinkButton LinkButtonConfirmar;
        protected Label LabelMensaje;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if(!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                Session["update"] = Server.UrlEncode(System.DateTime.Now.ToString());
                IdResolucion = sessionSky.IdResolucion;
                Factura = sessionSky.Factura;

                BindData();
            }
        }
        protected void BindData ()
        {
            // Factura must be set before this call, as Page_Load does.
            txtFactura.Text = Factura.ToString();

            ResolucionFacturacionBL res = new ResolucionFacturacionBL();
            FacturaPOSModel facturaPos = res.traerFactura(IdResolucion, Factura);

            bool tfactura = facturaPos.Anulada;


        }

        /// <summary>
        /// Copies the session token into view state at each render.
        /// </summary>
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
            LinkButtonConfirmar.Enabled = false;

            try
            {
                ResolucionFacturacionBL resolucionFacturacionBL = new ResolucionFacturacionBL();
                // The amount is sent as typed text, and the note type as the selected item's
                // display text rather than its value.
                if(resolucionFacturacionBL.CrearNotaDebito(sessionSky.IdResolucion, sessionSky.Factura, txtMonto.Text, DropDownListTipoNota.SelectedItem.Text, sessionSky.UsuarioRegistrado.IdUsuario))
                {
                    LinkButtonConfirmar.Enabled = false;
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Nota Debito Creada";
                    // Redirecting ends this request, so the success text set above is not shown.
                    Response.Redirect("Facturas.aspx");
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No fue posible crear la Nota Debito"; 
                }

                    
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
    }
}
