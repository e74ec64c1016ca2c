/*
 * Edits the settings of one module assigned to a station: its dates, price, active flag and a
 * configuration parameter string. On the first request Page_Load loads the module by the station
 * id and module id held in SessionSky through ModuloSkyBL, fills the form, and shows an example
 * parameter format chosen by the module id. Confirmar parses the dates and price from the text
 * boxes, sends the rebuilt ModuloSkyEstacion back through ModuloSkyBL and reports the integer
 * result. Postbacks keep the user's edits through view state instead of reloading.
 */
using Entidades;
using IOTControl;
using System;

namespace IOTWebApp
{
    public partial class ActualizarModuloEstacion : System.Web.UI.Page
    {
        #region Atributos
        private SessionSky sessionSky;
        ModuloSkyBL moduloSkyBL = new ModuloSkyBL();
        #endregion Atributos

        #region Eventos
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // An empty module id means no module is selected, so the form is left empty.
            if (!Page.IsPostBack && !sessionSky.IdModuloSky.Equals(""))
            {
                ModuloSkyEstacion moduloSkyEstacion = moduloSkyBL.TraerModuloSkyEstacion(sessionSky.IdEstacion, sessionSky.IdModuloSky);

                DropDownListActivo.SelectedValue = moduloSkyEstacion.Activo.ToString();
                // Dates are written as yyyy-MM-dd into text boxes that are read back with
                // Convert.ToDateTime on save.
                TextBoxFechaInicioOperacion.Text = moduloSkyEstacion.FechaInicioOperacion.ToString("yyyy-MM-dd");
                TextBoxFechaRenovacionContrato.Text = moduloSkyEstacion.FechaRenovacionContrato.ToString("yyyy-MM-dd");
                TextBoxFechaVencimientoLicencia.Text = moduloSkyEstacion.FechaVencimientoLicencia.ToString("yyyy-MM-dd");
                TextBoxId.Text = moduloSkyEstacion.IdModuloSKY;
                TextBoxModuloSKY.Text = moduloSkyEstacion.ModuloSKY;
                TextBoxParametrosConfig.Text = moduloSkyEstacion.ParametrosConfig;
                TextBoxPrecio.Text = moduloSkyEstacion.Precio.ToString();

                // Sets only a hint for the user showing the shape of the parameter string for
                // known module ids, with entries separated by ";;". Any other module id clears the
                // hint.
                switch (moduloSkyEstacion.IdModuloSKY)
                {
                    case "FIDCA":
                        LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: CLID::<CLIENT_ID>;;CLSE::<CLIENT_SECRET>;;NCOM::002";
                        break;
                    case "FIDTE":
                        LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: UsuarioSateliteMiles::<USUARIO>;;ClaveSateliteMiles::<CLAVE>;;UrlSateliteMiles::https://servicios.example:44303/RESTAdapter/pos/qas/ejecutar/cliente;;UrlSateliteVoucher::https://servicios.example:44303/RESTAdapter/pos/qas/ejecutar/voucher;;ValorMillaLifeMiles::21";
                        break;
                    case "IDENT":
                        LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: Chip;;TAG;;RF-ID;;BANDA;;Placa;;Cédula;;Tarjeta ME;;Consulta Saldo ME";
                        break;
                    case "PNCOL":
                        LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: NCOM::900000001;;LCOD::EX000000";
                        break;
                    case "VEEDE":
                        LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: MAC::22:22:22:22:22:22";
                        break;
                    default:
                        LabelEjemploParametrosConfig.Text = "";
                        break;
                }

                TextBoxParametrosConfig.Focus();
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("ModulosEstacion.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                ModuloSkyEstacion moduloSkyEstacion = new ModuloSkyEstacion();
                // Convert.ToBoolean, Convert.ToDateTime and Convert.ToDecimal throw on text they
                // cannot parse; the catch below shows that message and nothing is saved.
                moduloSkyEstacion.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                moduloSkyEstacion.FechaInicioOperacion = Convert.ToDateTime(TextBoxFechaInicioOperacion.Text);
                moduloSkyEstacion.FechaRenovacionContrato = Convert.ToDateTime(TextBoxFechaRenovacionContrato.Text);
                moduloSkyEstacion.FechaVencimientoLicencia = Convert.ToDateTime(TextBoxFechaVencimientoLicencia.Text);
                // Both key ids come from the session, not from the text boxes, so they decide
                // which station module row is updated.
                moduloSkyEstacion.IdEstacion = sessionSky.IdEstacion;
                moduloSkyEstacion.IdModuloSKY = sessionSky.IdModuloSky;
                moduloSkyEstacion.ModuloSKY = TextBoxModuloSKY.Text;
                moduloSkyEstacion.ParametrosConfig = TextBoxParametrosConfig.Text;
                moduloSkyEstacion.Precio = Convert.ToDecimal(TextBoxPrecio.Text);

                int actualizarModuloSkyEstacion = moduloSkyBL.ActualizarModuloSkyEstacion(moduloSkyEstacion);

                // Result codes: above 0 is success and 0 means no row was updated.
                if (actualizarModuloSkyEstacion > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente.";
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (actualizarModuloSkyEstacion == 0)
                    {
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se actualizo registro.";
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            // Re-enabled after every outcome, including an exception, so the user can retry.
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
        #endregion Eventos
    }
}
