/*
 * Edits one customer account of the station. On the first request, when the session holds an
 * account id other than -1, it fills the price level and account type lists, loads that account
 * and copies its fields into the form. On confirm it reads the stored account again and builds a
 * new account from the form, keeping the customer and account ids of the stored record. It sends
 * that account to the business layer, whose integer result picks the message shown. The session
 * object is read in Page_Load on every request, and Page_Load runs before the click handlers that
 * use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;

namespace IOTWebApp
{
    public partial class ActualizarCuentaClienteEDS : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer object used to read the account on load and to read and update it on
        /// confirm. A new one exists for each request, because the page object is created again on
        /// every request.
        /// </summary>
        private CuentaClienteEDSBL cuentaClienteEDSBL = new CuentaClienteEDSBL();
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Kept in a field so the click handlers, which run after Page_Load in the same
            // postback, can reach the selected account id.
            sessionSky = (SessionSky)Session["SessionSky"];

            // Users whose station modules lack the code FLOTL are sent to the logout page.
            // Response.Redirect ends the response here, so nothing below runs for them.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // Fields are filled only on the first request. On postbacks the controls keep what the
            // user typed, and it must not be overwritten before the confirm handler reads it.
            if (!this.Page.IsPostBack)
            {
                if (!sessionSky.IdCuentaClienteEDS.Equals(-1))
                {
                    // Both lists must be bound before their SelectedValue is set below, because a
                    // DropDownList rejects a value that is not among its items.
                    TraerNivelPrecio();
                    TraerTipoCuentaCliente();

                    CuentaClienteEDS c = cuentaClienteEDSBL.TraerCuentaClienteEDS(sessionSky.IdCuentaClienteEDS);
                    // The list is set from the text of the bool, True or False, which
                    // Convert.ToBoolean turns back into the bool on confirm.
                    DropDownListActivo.SelectedValue = c.Activo.ToString();
                    DropDownListNivelPrecio.SelectedValue = c.IdNivelPrecio.ToString();
                    DropDownListTipoCuentaCliente.SelectedValue = c.IdTipoCuentaCliente.ToString();
                    TextBoxCentroCosto.Text = c.CentroCosto;
                    TextBoxCupoApertura.Text = c.CupoApertura.ToString();
                    // Both dates are written as year-month-day text, which Convert.ToDateTime
                    // parses back when the form is confirmed.
                    TextBoxFechaCreacion.Text = c.FechaCreacion.ToString("yyyy-MM-dd");
                    TextBoxFechaFinalizacion.Text = c.FechaFinalizacion.ToString("yyyy-MM-dd");
                    TextBoxId.Text = c.IdCuentaCliente.ToString();
                    TextBoxNombre.Text = c.Nombre;
                    TextBoxSaldoActual.Text = c.SaldoActual.ToString();
                    LabelIdClienteEDS.Text = c.IdClienteEDS.ToString();
                    TextBoxNombre.Focus();
                }
            }
        }

        #region "Eventos"

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("CuentasClienteEDS.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                // The stored account is read again so the customer and account ids come from the
                // stored record and not from editable form fields.
                CuentaClienteEDS cuentaActual = cuentaClienteEDSBL.TraerCuentaClienteEDS(sessionSky.IdCuentaClienteEDS);

                CuentaClienteEDS cuentaClienteEDS = new CuentaClienteEDS();
                // Any text that fails to convert, such as letters in the opening quota, throws
                // here. The catch block reports it, so no update is sent.
                cuentaClienteEDS.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                cuentaClienteEDS.CentroCosto = TextBoxCentroCosto.Text;
                cuentaClienteEDS.CupoApertura = Convert.ToDecimal(TextBoxCupoApertura.Text);
                cuentaClienteEDS.FechaCreacion = Convert.ToDateTime(TextBoxFechaCreacion.Text);
                cuentaClienteEDS.FechaFinalizacion = Convert.ToDateTime(TextBoxFechaFinalizacion.Text);
                cuentaClienteEDS.IdClienteEDS = cuentaActual.IdClienteEDS;
                cuentaClienteEDS.IdCuentaCliente = cuentaActual.IdCuentaCliente;
                cuentaClienteEDS.IdTipoCuentaCliente = DropDownListTipoCuentaCliente.SelectedValue;
                cuentaClienteEDS.IdNivelPrecio = Convert.ToInt32(DropDownListNivelPrecio.SelectedValue);
                cuentaClienteEDS.Nombre = TextBoxNombre.Text;
                cuentaClienteEDS.SaldoActual = Convert.ToDecimal(TextBoxSaldoActual.Text);

                // A positive result means the account was updated. 0 is a general failure and -1 a
                // repeated name, each with its own message below.
                int x = cuentaClienteEDSBL.ActualizarCuentaClienteEDS(cuentaClienteEDS);

                if (x > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + cuentaClienteEDS.IdCuentaCliente.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (x)
                    {
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1:
                            LabelMensaje.Text = "Nombre categoría ya existe. No se adiciono registro.";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                // The exception text is shown to the user as it is.
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        #endregion

        #region "Metodos"

        /// <summary>
        /// Fills the price level list with all price levels, keyed by id and sorted by name as
        /// text, so a name like 10 comes before 2. A Seleccionar entry with value -1 is put first
        /// and selected.
        /// </summary>
        private void TraerNivelPrecio()
        {
            List<NivelPrecio> nivelPrecios = new ProductoBL().traerNivelesPrecio();
            List<KeyValuePair<int, string>> lista = new List<KeyValuePair<int, string>>();

            foreach (var item in nivelPrecios)
            {
                int clave = item.idNivelPrecio;
                string valor = item.nivelPrecio;
                lista.Add(new KeyValuePair<int, string>(clave, valor));
            }

            DropDownListNivelPrecio.Items.Clear();
            DropDownListNivelPrecio.DataSource = lista.OrderBy(item => item.Value);
            DropDownListNivelPrecio.DataValueField = "Key";
            DropDownListNivelPrecio.DataTextField = "Value";
            DropDownListNivelPrecio.DataBind();
            DropDownListNivelPrecio.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListNivelPrecio.SelectedValue = "-1";
        }

        /// <summary>
        /// Fills the account type list the same way, keyed by the string type id and sorted by
        /// description text, with a first Seleccionar entry of value -1 selected.
        /// </summary>
        private void TraerTipoCuentaCliente()
        {
            List<TipoCuentaCliente> tiposCuentaCliente = new TipoCuentaClienteBL().TraerTiposCuentaCliente();
            List<KeyValuePair<string, string>> lista = new List<KeyValuePair<string, string>>();

            foreach (var item in tiposCuentaCliente)
            {
                string clave = item.IdTipoCuentaCliente;
                string valor = item.Descripcion;
                lista.Add(new KeyValuePair<string, string>(clave, valor));
            }

            DropDownListTipoCuentaCliente.Items.Clear();
            DropDownListTipoCuentaCliente.DataSource = lista.OrderBy(item => item.Value);
            DropDownListTipoCuentaCliente.DataValueField = "Key";
            DropDownListTipoCuentaCliente.DataTextField = "Value";
            DropDownListTipoCuentaCliente.DataBind();
            DropDownListTipoCuentaCliente.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTipoCuentaCliente.SelectedValue = "-1";
        }

        #endregion
    }
}
