/*
 * Creates a customer account for the FLOTL module. On the first request it fills three lookup
 * lists: the station's customers, the price levels and the account types. Each list is sorted by
 * text and topped with a "-1" Seleccionar item. The confirm handler turns ten form fields into a
 * CuentaClienteEDS, with the selected ids converted from the lists' values. It sends the object to
 * CuentaClienteEDSBL.InsertarCuentaClienteEDS and reads the returned number as both the new id and
 * a status code. LimpiarFormulario resets the lists to their placeholders, so it only works once
 * the loaders have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IOTWebApp
{
    public partial class InsertarCuentaClienteEDS : System.Web.UI.Page
    {
        /// <summary>
        /// The session is read at the start of each request and read again by the click handler,
        /// which uses the station id.
        /// </summary>
        private Entidades.SessionSky sessionSky;
        #region Init
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];
            // A missing session also leads to logout. The redirect ends the request, so the code
            // below only sees a non-null session.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }
            // The three lists are bound only once. Later postbacks keep their items and selections
            // through view state, and binding them again would reset the user's choices.
            if (!Page.IsPostBack)
            {
                TraerClientesEDS(sessionSky.IdEstacion);
                TraerNivelPrecio();
                TraerTipoCuentaCliente();
                TextBoxNombre.Focus();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each list goes back to the "-1" item its loader inserted. Setting a value that is not in
        /// a list would throw.
        /// </summary>
        private void LimpiarFormulario()
        {
            DropDownListActivo.SelectedValue = "-1";
            DropDownListClienteEDS.SelectedValue = "-1";
            DropDownListNivelPrecio.SelectedValue = "-1";
            DropDownListTipoCuentaCliente.SelectedValue = "-1";
            TextBoxCentroCosto.Text = "";
            TextBoxCupoApertura.Text = "";
            TextBoxFechaCreacion.Text = "";
            TextBoxFechaFinalizacion.Text = "";
            TextBoxNombre.Text = "";
            TextBoxSaldoActual.Text = "";
        }
        #endregion

        #region Events
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("CuentasClienteEDS.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // The button is disabled while the handler runs and enabled again at its end, before
            // the page renders.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                IOTControl.CuentaClienteEDSBL objeto = new IOTControl.CuentaClienteEDSBL();
                Entidades.CuentaClienteEDS cuentaClienteEDS = new Entidades.CuentaClienteEDS();
                // Each Convert call below throws on empty or malformed text, for example an empty
                // TextBoxSaldoActual or Activo left at "-1". The catch block then shows the
                // exception message, and the insert is never called.
                cuentaClienteEDS.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                cuentaClienteEDS.CentroCosto = TextBoxCentroCosto.Text;
                cuentaClienteEDS.CupoApertura = Convert.ToDecimal(TextBoxCupoApertura.Text);
                // Both dates are parsed with the server's current culture.
                cuentaClienteEDS.FechaCreacion = Convert.ToDateTime(TextBoxFechaCreacion.Text);
                cuentaClienteEDS.FechaFinalizacion = Convert.ToDateTime(TextBoxFechaFinalizacion.Text);
                cuentaClienteEDS.IdClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                // The account type is kept as a string key, unlike the customer and price level
                // ids, which are converted to int.
                cuentaClienteEDS.IdTipoCuentaCliente = DropDownListTipoCuentaCliente.SelectedValue;
                cuentaClienteEDS.IdNivelPrecio = Convert.ToInt32(DropDownListNivelPrecio.SelectedValue);
                cuentaClienteEDS.Nombre = TextBoxNombre.Text;
                cuentaClienteEDS.SaldoActual = Convert.ToDecimal(TextBoxSaldoActual.Text);
                cuentaClienteEDS.IdCuentaCliente = objeto.InsertarCuentaClienteEDS(cuentaClienteEDS);
                // For example, 305 clears the form and reports id 305. A value of -1 reports an
                // existing name and 0 a general failure. Other negative values keep the earlier
                // text under the red style.
                if (cuentaClienteEDS.IdCuentaCliente > 0)
                {
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = $"Actividad ejecutada exitosamente. Identificación del registro: {cuentaClienteEDS.IdCuentaCliente.ToString()}";
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (cuentaClienteEDS.IdCuentaCliente)
                    {
                        case -1:
                            LabelMensaje.Text = "Nombre categoría ya existe. No se adiciono registro.";
                            break;
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = $"Ocurrió el siguiente error: {ex.Message.ToString()}";
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
        #endregion

        /// <summary>
        /// Lists the station's customers. Each customer's id becomes the item value that the
        /// confirm handler later parses with Convert.ToInt32.
        /// </summary>
        private void TraerClientesEDS(int idEstacion)
        {
            IOTControl.ClienteEDSBL objetoBL = new IOTControl.ClienteEDSBL();
            List<Entidades.ClienteEDS> objetos = objetoBL.TraerClientesEDS(idEstacion);
            List<KeyValuePair<int, string>> k = new List<KeyValuePair<int, string>>();
            foreach (Entidades.ClienteEDS t in objetos)
            {
                int v1 = t.IdClienteEDS;
                string v2 = t.Nombre;
                k.Add(new KeyValuePair<int, string>(v1, v2));
            }
            DropDownListClienteEDS.Items.Clear();
            // Sorting by name happens before binding. The placeholder is inserted afterwards at
            // index 0, so it leads the list.
            DropDownListClienteEDS.DataSource = k.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            DropDownListClienteEDS.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";
        }

        /// <summary>
        /// Price levels are fetched without a station filter and bound the same way, with int ids
        /// as values.
        /// </summary>
        private void TraerNivelPrecio()
        {
            IOTControl.ProductoBL objetoBL = new IOTControl.ProductoBL();
            List<Entidades.NivelPrecio> objetos = objetoBL.traerNivelesPrecio();
            List<KeyValuePair<int, string>> k = new List<KeyValuePair<int, string>>();
            foreach (Entidades.NivelPrecio t in objetos)
            {
                int v1 = t.idNivelPrecio;
                string v2 = t.nivelPrecio;
                k.Add(new KeyValuePair<int, string>(v1, v2));
            }
            DropDownListNivelPrecio.Items.Clear();
            DropDownListNivelPrecio.DataSource = k.OrderBy(item => item.Value);
            DropDownListNivelPrecio.DataValueField = "Key";
            DropDownListNivelPrecio.DataTextField = "Value";
            DropDownListNivelPrecio.DataBind();
            DropDownListNivelPrecio.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListNivelPrecio.SelectedValue = "-1";
        }

        /// <summary>
        /// This follows the same pattern with string keys. The "-1" placeholder is stored as text
        /// beside the type ids.
        /// </summary>
        private void TraerTipoCuentaCliente()
        {
            IOTControl.TipoCuentaClienteBL objetoBL = new IOTControl.TipoCuentaClienteBL();
            List<Entidades.TipoCuentaCliente> objetos = objetoBL.TraerTiposCuentaCliente();
            List<KeyValuePair<string, string>> k = new List<KeyValuePair<string, string>>();
            foreach (Entidades.TipoCuentaCliente t in objetos)
            {
                string v1 = t.IdTipoCuentaCliente;
                string v2 = t.Descripcion;
                k.Add(new KeyValuePair<string, string>(v1, v2));
            }
            DropDownListTipoCuentaCliente.Items.Clear();
            DropDownListTipoCuentaCliente.DataSource = k.OrderBy(item => item.Value);
            DropDownListTipoCuentaCliente.DataValueField = "Key";
            DropDownListTipoCuentaCliente.DataTextField = "Value";
            DropDownListTipoCuentaCliente.DataBind();
            DropDownListTipoCuentaCliente.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListTipoCuentaCliente.SelectedValue = "-1";
        }
    }
}
