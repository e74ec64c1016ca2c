/*
 * Edits one billing resolution whose id was stored in the session earlier. On the first request,
 * Page_Load loads that record through ResolucionFacturacionBL and fills the form. The resolution
 * type decides which of the two alert-invoice dropdowns stays visible. LinkButtonConfirmar_Click
 * builds a new entity from the controls plus the session's station and resolution id. It then
 * picks one of three BL update methods by the invoice-type text, and maps the returned code to a
 * success or error message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class ActualizarResolucionFacturacion : System.Web.UI.Page
    {
        #region Globales
        /// <summary>
        /// Re-read from the session in Page_Load on every request, because page fields do not
        /// survive between requests; Confirm takes the station and resolution id from it.
        /// </summary>
        SessionSky sessionSky;
        ResolucionFacturacionBL resolucionFacturacionBL = new ResolucionFacturacionBL();
        #endregion

        #region Pagina

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // The form is filled only on the first request. On postbacks the controls keep the
            // user's edits through view state, and refilling them would overwrite those edits.
            if (!Page.IsPostBack)
            {
                // An id of -1 means no resolution was chosen, so the form is left blank.
                if (!sessionSky.IdResolucionFacturacion.Equals(-1))
                {
                    ResolucionFacturacion objResolucionFacturacion = resolucionFacturacionBL.TraerResolucionFacturacion(sessionSky.IdResolucionFacturacion);

                    TextBoxNumeroDocumento.Text = objResolucionFacturacion.NumeroDocumento;
                    // Dates are written as year-month-day text, and Confirm turns that text back
                    // into a DateTime with Convert.ToDateTime.
                    TextBoxFechaInicio.Text = objResolucionFacturacion.FechaInicio.ToString("yyyy-MM-dd");
                    TextBoxFechaFinal.Text = objResolucionFacturacion.FechaFin.ToString("yyyy-MM-dd");
                    TextBoxNumeroInicial.Text = objResolucionFacturacion.RangoInicial.ToString();
                    TextBoxNumeroFinal.Text = objResolucionFacturacion.RangoFinal.ToString();
                    TextBoxPrefijo.Text = objResolucionFacturacion.Prefijo;
                    // bool.ToString gives "True" or "False", so the dropdown items must carry
                    // exactly those values. Setting SelectedValue to a value no item has throws
                    // ArgumentOutOfRangeException. Confirm parses the value back with
                    // Convert.ToBoolean.
                    DropDownListActivo.SelectedValue = objResolucionFacturacion.Activa.ToString();
                    TextBoxDiasAlerta.Text = objResolucionFacturacion.DiasAlerta.ToString();
                    // A null technical key shows "NO APLICA" and locks the box. Confirm reads this
                    // box only while it is enabled, and otherwise sends a null key.
                    if (objResolucionFacturacion.ClaveTecnica == null)
                    {
                        TextBoxClaveTecnica.Text = "NO APLICA";
                        TextBoxClaveTecnica.Enabled = false;
                    }
                    else
                    {
                        TextBoxClaveTecnica.Text = objResolucionFacturacion.ClaveTecnica.ToString();
                    }

                    // "-1" is the placeholder item in both alert-invoice dropdowns.
                    if (String.IsNullOrEmpty(objResolucionFacturacion.FacturasAlerta.ToString()))
                    {
                        DropDownListFacturasAlertaCombustible.SelectedValue = "-1";
                        DropDownListFacturasAlertaCanasta.SelectedValue = "-1";
                    }
                    if (String.IsNullOrEmpty(objResolucionFacturacion.FacturasAlerta.ToString()))
                    {
                        DropDownListFacturasAlertaCombustible.SelectedValue = "-1";
                        DropDownListFacturasAlertaCanasta.SelectedValue = "-1";
                    }
                    // The resolution type decides which alert list stays usable. An empty type
                    // hides the fuel list and selects the placeholder type. "Canasta" hides the
                    // fuel list and loads the canasta one. Any other type hides the canasta list
                    // and loads the fuel one. Confirm reads the lists by the same rule.
                    if (String.IsNullOrEmpty(objResolucionFacturacion.TipoResolucion))
                    {
                        DropDownListTipoResolucion.SelectedValue = "-1";
                        DropDownListFacturasAlertaCombustible.EnableViewState = false;
                        DropDownListFacturasAlertaCombustible.Visible = false;
                        DropDownListFacturasAlertaCombustible.Enabled = false;

                    }
                    else if (objResolucionFacturacion.TipoResolucion.Equals("Canasta"))
                    {
                        DropDownListTipoResolucion.SelectedValue = "Canasta";
                        DropDownListFacturasAlertaCombustible.EnableViewState = false;
                        DropDownListFacturasAlertaCombustible.Visible = false;
                        DropDownListFacturasAlertaCombustible.Enabled = false;

                        DropDownListFacturasAlertaCanasta.SelectedValue = objResolucionFacturacion.FacturasAlerta.ToString();

                    }
                    else
                    {
                        DropDownListTipoResolucion.SelectedValue = objResolucionFacturacion.TipoResolucion;
                        DropDownListFacturasAlertaCanasta.Enabled = false;
                        DropDownListFacturasAlertaCanasta.Visible = false;
                        DropDownListFacturasAlertaCombustible.SelectedValue = objResolucionFacturacion.FacturasAlerta.ToString();
                    }

                    // An empty invoice type selects the "-1" placeholder. Confirm then sends "-1",
                    // which matches none of its three update branches.
                    if (String.IsNullOrEmpty(objResolucionFacturacion.TipoFactura))
                    {
                        DropDownListTipoFactura.SelectedValue = "-1";
                    }
                    else
                    {
                        DropDownListTipoFactura.SelectedValue = objResolucionFacturacion.TipoFactura;
                    }

                    TextBoxNumeroDocumento.Focus();
                }
            }
        }

        #endregion

        #region Eventos
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            // Leaves without saving anything.
            Response.Redirect("ResolucionFacturacionCanasta.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // The button is disabled while the request runs and re-enabled at the end. Because the
            // catch absorbs every exception, the re-enable also runs after a failure.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                // A fresh entity, not the one loaded in Page_Load, so every field sent to the
                // update must come from a control or the session.
                ResolucionFacturacion objResolucionFacturacion = new ResolucionFacturacion();

                objResolucionFacturacion.Activa = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                objResolucionFacturacion.NumeroDocumento = TextBoxNumeroDocumento.Text;
                objResolucionFacturacion.FechaInicio = Convert.ToDateTime(TextBoxFechaInicio.Text);
                objResolucionFacturacion.FechaFin = Convert.ToDateTime(TextBoxFechaFinal.Text);
                objResolucionFacturacion.RangoInicial = Convert.ToInt32(TextBoxNumeroInicial.Text);
                objResolucionFacturacion.RangoFinal = Convert.ToInt32(TextBoxNumeroFinal.Text);
                objResolucionFacturacion.Prefijo = TextBoxPrefijo.Text;
                objResolucionFacturacion.DiasAlerta = Convert.ToInt32(TextBoxDiasAlerta.Text);
                // A disabled box means the loaded key was null, so the displayed "NO APLICA" text
                // is never saved as a key.
                objResolucionFacturacion.ClaveTecnica = TextBoxClaveTecnica.Enabled ? TextBoxClaveTecnica.Text : null;
                // Only "Canasta" reads the canasta list; any other value, including the "-1"
                // placeholder, reads the fuel list. For example, the fuel list left on its
                // placeholder gives FacturasAlerta = -1.
                if (DropDownListTipoResolucion.SelectedValue.Equals("Canasta"))
                {
                    objResolucionFacturacion.FacturasAlerta = Convert.ToInt32(DropDownListFacturasAlertaCanasta.SelectedValue);
                    DropDownListFacturasAlertaCombustible.Visible = false;
                }
                else
                {
                    objResolucionFacturacion.FacturasAlerta = Convert.ToInt32(DropDownListFacturasAlertaCombustible.SelectedValue);
                    DropDownListFacturasAlertaCanasta.Visible = false;
                }
             
                objResolucionFacturacion.IdEstacion = sessionSky.IdEstacion;
                // This session id selects the row to update; it is the same id Page_Load used to
                // load the form.
                objResolucionFacturacion.IdResolucionFacturacion = sessionSky.IdResolucionFacturacion;
                objResolucionFacturacion.TipoResolucion = Convert.ToString(DropDownListTipoResolucion.SelectedValue);
                objResolucionFacturacion.TipoFactura = Convert.ToString(DropDownListTipoFactura.SelectedValue);

                // Stays 0 when the invoice type matches none of the three strings below, which
                // leads to the generic error message.
                int resultado = 0;

                // string.Equals is an exact, case-sensitive comparison, so these literals must
                // match the dropdown item values character for character.
                if (objResolucionFacturacion.TipoFactura.Equals("Facturacion POS"))
                {
                    resultado = resolucionFacturacionBL.ActualizarResolucionFacturacion(objResolucionFacturacion);
                }
                else if (objResolucionFacturacion.TipoFactura.Equals("Facturacion Electronica"))
                {
                    resultado = resolucionFacturacionBL.ActualizarResolucionFacturacionElectronica(objResolucionFacturacion);
                }
                else if (objResolucionFacturacion.TipoFactura.Equals("Facturacion Contingencia"))
                {
                    resultado = resolucionFacturacionBL.ActualizarResolucionFacturacionContingencia(objResolucionFacturacion);
                }


                // A result above 0 means success, -1 means the document number already exists, and
                // 0 means a generic failure. Any other negative value sets the red style but
                // leaves the label's previous text unchanged.
                if (resultado > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + objResolucionFacturacion.IdResolucionFacturacion.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (resultado == -1)
                        LabelMensaje.Text = "Número Documento ya existe. No se adiciono registro.";
                    else if (resultado == 0)
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                }
            }
            catch (Exception ex)
            {
                // Conversion failures land here, for example a non-numeric range in
                // Convert.ToInt32, and the exception message is shown to the user.
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
        #endregion
    }
}
