/*
 * Collects a billing resolution's document number, date range, numbering range, prefix, alert
 * thresholds and type, and stores it for the station held in the session object. The confirm
 * handler builds the entity from the form and picks one of three insert calls by the chosen
 * billing type. It then passes every terminal of the station to an update call and reports the
 * result code returned by the insert. Any conversion or business-layer exception is caught and its
 * message shown. Page_Load only reads the session object, so the form keeps its posted values
 * between requests.
 */
using AjaxControlToolkit;
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class InsertarResolucionFacturacion : System.Web.UI.Page
    {
        #region Atributos
        /// <summary>
        /// Set from session state in Page_Load on each request. The confirm handler reads the
        /// station and user ids from it.
        /// </summary>
        SessionSky sessionSky;
        protected TextBox TextBoxNumeroDocumento;
        protected RequiredFieldValidator RequiredFieldValidatorNumeroDocumento;
        protected TextBox TextBoxFechaInicio;
        protected CalendarExtender CalendarExtenderFechaInicio;
        protected System.Web.UI.WebControls.Image ImageCalendarioFechaInicio;
        protected RequiredFieldValidator RequiredFieldValidatorFechaInicio;
        protected CompareValidator CompareValidatorFechaInicio;
        protected TextBox TextBoxFechaFinal;
        protected CalendarExtender CalendarExtenderFechaFinal;
        protected System.Web.UI.WebControls.Image ImageFechaFinal;
        protected RequiredFieldValidator RequiredFieldValidatorFechaFinal;
        protected CompareValidator CompareValidatorFechaFinalFormato;
        protected CompareValidator CompareValidatorFechaFinalValor;
        protected TextBox TextBoxClaveTecnica;
        protected TextBox TextBoxNumeroInicial;
        protected RequiredFieldValidator RequiredFieldValidatorNumeroInicial;
        protected RegularExpressionValidator RegularExpressionValidatorNumeroInicial;
        protected TextBox TextBoxNumeroFinal;
        protected RequiredFieldValidator RequiredFieldValidatorNumeroFinal;
        protected RegularExpressionValidator RegularExpressionValidatosNumeroFinal;
        protected TextBox TextBoxPrefijo;
        protected RequiredFieldValidator RequiredFieldValidatorPrefijo;
        protected DropDownList DropDownListActivo;
        protected CompareValidator CompareValidatorActivo;
        protected TextBox TextBoxDiasAlerta;
        protected RequiredFieldValidator RequiredFieldValidatorDiasAlerta;
        protected RegularExpressionValidator RegularExpressionValidatorDiasAlerta;
        protected TextBox TextBoxFacturasAlerta;
        protected RequiredFieldValidator RequiredFieldValidatorFacturasAlerta;
        protected RegularExpressionValidator RegularExpressionValidatorFacturasAlerta;
        protected DropDownList DropDownListTipoResolucion;
        protected CompareValidator CompareValidatorTipoResolucion;
        protected DropDownList DropDownListTipoFacturacion;
        protected CompareValidator CompareValidatorTipoFacturacion;
        protected LinkButton LinkButtonCancelar;
        protected LinkButton LinkButtonConfirmar;
        protected Label LabelMensaje;
        #endregion
        #region Metodos
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
        }
        /// <summary>
        /// Clears the form after a successful insert. The technical key box and the billing type
        /// list are left as they are, so the next entry starts with the same type.
        /// </summary>
        private void LimpiarFormulario()
        {
            TextBoxNumeroDocumento.Text = "";
            TextBoxFechaInicio.Text = "";
            TextBoxFechaFinal.Text = "";
            TextBoxNumeroInicial.Text = "";
            TextBoxNumeroFinal.Text = "";
            TextBoxPrefijo.Text = "";            
            TextBoxDiasAlerta.Text = "";
            TextBoxFacturasAlerta.Text = "";
            // Setting SelectedValue requires an item with value -1 in each list; ASP.NET throws if
            // there is none.
            DropDownListActivo.SelectedValue = "-1";
            DropDownListTipoResolucion.SelectedValue = "-1";
        }
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("ResolucionFacturacionCanasta.aspx");
        }
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            
            // Disabled while the work runs. It is enabled again after the try block on both the
            // success and error paths.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                ResolucionFacturacionBL resolucionFacturacionBL = new ResolucionFacturacionBL();
                ResolucionFacturacion resolucionFacturacion = new ResolucionFacturacion();
                resolucionFacturacion.IdEstacion = sessionSky.IdEstacion;
                resolucionFacturacion.NumeroDocumento = TextBoxNumeroDocumento.Text;
                // Dates and numbers are converted with the current culture. Text that does not
                // parse throws and lands in the catch below, so nothing is stored.
                resolucionFacturacion.FechaInicio = Convert.ToDateTime(TextBoxFechaInicio.Text);
                resolucionFacturacion.FechaFin = Convert.ToDateTime(TextBoxFechaFinal.Text);
                resolucionFacturacion.RangoInicial = Convert.ToInt32(TextBoxNumeroInicial.Text);
                resolucionFacturacion.RangoFinal = Convert.ToInt32(TextBoxNumeroFinal.Text);
                resolucionFacturacion.Prefijo = TextBoxPrefijo.Text;
                // The list value must be text that Convert.ToBoolean accepts, such as True or
                // False in any letter case; anything else throws.
                resolucionFacturacion.Activa = Convert.ToBoolean(DropDownListActivo.SelectedValue);                            
                resolucionFacturacion.DiasAlerta = Convert.ToInt32(TextBoxDiasAlerta.Text);
                resolucionFacturacion.FacturasAlerta = Convert.ToInt32(TextBoxFacturasAlerta.Text);
                resolucionFacturacion.TipoResolucion = Convert.ToString(DropDownListTipoResolucion.SelectedValue);
                resolucionFacturacion.TipoFactura = Convert.ToString(DropDownListTipoFacturacion.SelectedValue);
                // Exact string matches pick the insert call, and only the electronic and
                // contingency types send the technical key. If no branch matches, no insert call
                // is made and IdResolucionFacturacion keeps whatever value the entity starts with.
                if (resolucionFacturacion.TipoFactura.Equals("Facturacion POS")){
                    resolucionFacturacion.IdResolucionFacturacion = resolucionFacturacionBL.InsertarResolucionfacturacion(resolucionFacturacion, sessionSky.UsuarioRegistrado.IdUsuario);
                }else if (resolucionFacturacion.TipoFactura.Equals("Facturacion Electronica")){
                    resolucionFacturacion.ClaveTecnica = Convert.ToString(TextBoxClaveTecnica.Text);
                    resolucionFacturacion.IdResolucionFacturacion = resolucionFacturacionBL.InsertarResolucionfacturacionElectronica(resolucionFacturacion, sessionSky.UsuarioRegistrado.IdUsuario);
                }
                else if (resolucionFacturacion.TipoFactura.Equals("Facturacion Contingencia"))
                {
                    resolucionFacturacion.ClaveTecnica = Convert.ToString(TextBoxClaveTecnica.Text);
                    resolucionFacturacion.IdResolucionFacturacion = resolucionFacturacionBL.InsertarResolucionfacturacionContingencia(resolucionFacturacion, sessionSky.UsuarioRegistrado.IdUsuario);
                }

                // This loop runs after the insert whatever its result. It passes each terminal of
                // the station back to the update call with the session's IdUsuario, not the
                // registered user's id used above.
                TerminalBL terminalBL = new TerminalBL();
                List<Terminal> terminales = terminalBL.TraerTerminales(resolucionFacturacion.IdEstacion);
                foreach (Terminal terminal in terminales)
                {
                    terminalBL.ActualizarTerminal(terminal, sessionSky.IdUsuario);
                }

                     // Result codes: a value above zero is the new record id, -1 means the
                     // document number already exists, and 0 means a failure. Any other negative
                     // value sets the error style but leaves the label text unchanged.
                     if (resolucionFacturacion.IdResolucionFacturacion > 0)
                {
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + resolucionFacturacion.IdResolucionFacturacion.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";                    
                    if (resolucionFacturacion.IdResolucionFacturacion == -1)
                    {
                        LabelMensaje.Text = "NumeroDocumento ya existe. No se adiciono registro.";
                    }
                    else if(resolucionFacturacion.IdResolucionFacturacion == 0)
                    {
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from conversion, insert or terminal update ends here, so a
                // terminal failure after a good insert is shown as an error.
                LabelMensaje.CssClass = "alert alert-danger";                
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            // Runs after both the try and catch paths, so the button is usable again for the next
            // entry.
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
        #endregion
    }
}
