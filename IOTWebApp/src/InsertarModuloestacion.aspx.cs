/*
 * Form that attaches a module to the session's station. On first load the module list is filled
 * from ModuloSkyBL with id/name pairs sorted by name and a "Seleccionar" item of value -1. Picking
 * a module shows a sample configuration string for it. Confirming parses the dates and price,
 * builds a ModuloSkyEstacion plus a LogOperacion carrying the user's id, and passes both to
 * InsertarModuloSkyEstacion. A result above 0 means success, 0 means failure and -1 means the
 * module already exists; parsing and business-layer exceptions appear as text in LabelMensaje.
 */
namespace IOTWebApp
{
    using Entidades;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using IOTControl;

    public partial class InsertarModuloestacion : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        /// <summary>
        /// One instance per page object, used both to fill the list and to insert.
        /// </summary>
        ModuloSkyBL moduloSkyBL = new ModuloSkyBL();

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                TraerModulosSky();
                DropDownListModuloSky.Focus();
            }
        }

        private void LimpiarFormulario()
        {
            DropDownListActivo.SelectedValue = "-1";
            DropDownListModuloSky.SelectedValue = "-1";
            TextBoxFechaInicioOperacion.Text = "";
            TextBoxFechaRenovacionContrato.Text = "";
            TextBoxFechaVencimientoLicencia.Text = "";
            TextBoxParametrosConfig.Text = "";
            TextBoxPrecio.Text = "";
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

                // Needs "True" or "False"; anything else throws a FormatException, reported by the
                // catch below.
                moduloSkyEstacion.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                // Dates and price are parsed with the server's current culture, so the accepted
                // formats follow its settings; empty or malformed text throws before the insert.
                moduloSkyEstacion.FechaInicioOperacion = Convert.ToDateTime(TextBoxFechaInicioOperacion.Text);
                moduloSkyEstacion.FechaRenovacionContrato = Convert.ToDateTime(TextBoxFechaRenovacionContrato.Text);
                moduloSkyEstacion.FechaVencimientoLicencia = Convert.ToDateTime(TextBoxFechaVencimientoLicencia.Text);
                moduloSkyEstacion.IdEstacion = sessionSky.IdEstacion;
                // The module id is a string key taken straight from the selected item.
                moduloSkyEstacion.IdModuloSKY = DropDownListModuloSky.SelectedValue;
                moduloSkyEstacion.ParametrosConfig = TextBoxParametrosConfig.Text;
                moduloSkyEstacion.Precio = Convert.ToDecimal(TextBoxPrecio.Text);

                // Only the user id is set on the log entry here.
                LogOperacion logOperacion = new LogOperacion();

                logOperacion.IdUsuario = sessionSky.UsuarioRegistrado.IdUsuario;

                int res = moduloSkyBL.InsertarModuloSkyEstacion(moduloSkyEstacion, logOperacion);

                if (res > 0)
                {
                    // The form is cleared only on success, so after an error the user keeps the
                    // entered values.
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente.";
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (res == 0)
                    {
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                    }

                    if (res == -1)
                    {
                        LabelMensaje.Text = "Módulo ya existe. No se adiciono registro.";
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: "+ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// Module ids are strings, so keys and values are both text; the list is sorted by module
        /// name.
        /// </summary>
        private void TraerModulosSky()
        {
            List<ModuloSky> ListaModulosSky = moduloSkyBL.TraerModulosSky();

            List<KeyValuePair<string, string>> lista = new List<KeyValuePair<string, string>>();

            foreach (ModuloSky modulo in ListaModulosSky)
            {
                string clave = modulo.IdModuloSKY;
                string valor = modulo.ModuloSKY;
                lista.Add(new KeyValuePair<string, string>(clave, valor));
            }

            DropDownListModuloSky.Items.Clear();
            DropDownListModuloSky.DataSource = lista.OrderBy(item => item.Value);
            DropDownListModuloSky.DataValueField = "Key";
            DropDownListModuloSky.DataTextField = "Value";
            DropDownListModuloSky.DataBind();

            // Added after DataBind, which would otherwise replace it.
            DropDownListModuloSky.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListModuloSky.SelectedValue = "-1";
        }

        protected void DropDownListModuloSky_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Samples separate entries with ;; and most pair a key and a value with ::; the
            // angle-bracket parts are placeholders.
            switch (DropDownListModuloSky.SelectedValue)
            {
                case "FIDCA":
                LabelEjemploParametrosConfig.Text ="Ejemplo parámetro: CLID::<CLIENT_ID>;;CLSE::<CLIENT_SECRET>;;NCOM::002";
                break;

                case "FIDTE":
                LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: UsuarioSateliteMiles::<USUARIO>;;ClaveSateliteMiles::<CLAVE>;;UrlSateliteMiles::https://servicios.example:44303/RESTAdapter/pos/qas/ejecutar/cliente;;UrlSateliteVoucher::https://servicios.example:44303/RESTAdapter/pos/qas/ejecutar/voucher;;ValorMillaLifeMiles::21";
                break;

                case "IDENT":
                LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: Chip;;TAG;;RF-ID;;BANDA;;Placa;;Cédula;;Tarjeta ME;;Consulta Saldo ME";
                break;

                case "PNCOL":
                LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: NCOM::900123456;;LCOD::EX168007";
                break;

                case "VEEDE":
                LabelEjemploParametrosConfig.Text = "Ejemplo parámetro: MAC::22:22:22:22:22:22";
                break;

                // Clearing on any other choice, including the placeholder, keeps a previous
                // module's sample from lingering.
                default:
                LabelEjemploParametrosConfig.Text = "";
                break;
            }
        }
    }
}
