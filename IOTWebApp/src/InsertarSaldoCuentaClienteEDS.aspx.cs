/*
 * Adds credit to a customer account at a station. The user picks a customer, then one of that
 * customer's accounts, whose current balance is shown, and then enters the amount to add and a
 * remark. Users whose station lacks the FLOTL module are sent to LogOut.aspx. A token kept in
 * Session and mirrored into ViewState in OnPreRender lets LinkButtonConfirmar_Click tell a new
 * submit apart from a replayed one. Only a submit whose token matches the session token runs the
 * insert.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IOTWebApp
{
    public partial class InsertarSaldoCuentaClienteEDS : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        private CuentaClienteEDSBL cuentaClienteEDSBL = new CuentaClienteEDSBL();

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (sessionSky.ModulosEstacion.Contains("FLOTL") == false) { Response.Redirect("LogOut.aspx"); }

            if (this.Page.IsPostBack == false)
            {
                // Starts the resubmit token as the URL-encoded current time; OnPreRender copies it
                // into ViewState, so the next legitimate post carries the same value back.
                Session["update"] = Server.UrlEncode(System.DateTime.Now.ToString());
                // Resets Placa in the shared session object and stores the object back in Session
                // for other pages that read it.
                sessionSky.Placa = "-1";
                Session["SessionSky"] = sessionSky;

                TraerClientesEDS(sessionSky.IdEstacion);
                DropDownListClienteEDS.Focus();
            }
        }

        #region SelectedIndexChanged

        /// <summary>
        /// Choosing the placeholder leaves the account list as it was; any real customer clears and
        /// reloads the accounts for that customer.
        /// </summary>
        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DropDownListClienteEDS.SelectedValue.Equals("-1") == false)
            {
                DropDownListCuentaClienteEDS.Items.Clear();
                int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                TraerCuentasClienteEDS(idClienteEDS);
            }
        }

        protected void DropDownListCuentaClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DropDownListCuentaClienteEDS.SelectedValue.Equals("-1") == false)
            {
                int idCuentaCliente = Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue);
                CuentaClienteEDS cuentaClienteEDS = cuentaClienteEDSBL.TraerCuentaClienteEDS(idCuentaCliente);

                // The "C" format uses the current culture's currency symbol and decimals.
                TextBoxSaldoActual.Text = cuentaClienteEDS.SaldoActual.ToString("C");
            }
        }

        #endregion

        #region Functions

        private void TraerClientesEDS(int idEstacion)
        {
            ClienteEDSBL clienteEDSBL = new ClienteEDSBL();

            List<ClienteEDS> clientesEDS = new List<ClienteEDS>();

            // Users with role "CLIC" see the shared customers of their station owner; everyone
            // else sees the customers of the current station.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
                clientesEDS = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            else
                clientesEDS = clienteEDSBL.TraerClientesEDS(idEstacion);

            List<KeyValuePair<int, string>> values = new List<KeyValuePair<int, string>>();

            foreach (ClienteEDS clienteEDS in clientesEDS)
            {
                int Key = clienteEDS.IdClienteEDS;
                string Value = clienteEDS.Nombre;

                values.Add(new KeyValuePair<int, string>(Key, Value));
            }

            DropDownListClienteEDS.Items.Clear();
            // Sorting by name happens before binding, and the "-1" placeholder is inserted
            // afterwards so it stays first.
            DropDownListClienteEDS.DataSource = values.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            DropDownListClienteEDS.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";
        }

        private void TraerCuentasClienteEDS(int idClienteEDS)
        {
            List<CuentaClienteEDS> cuentasClienteEDS = new CuentaClienteEDSBL().TraerCuentasClienteEDS(idClienteEDS);

            List<KeyValuePair<int, string>> values = new List<KeyValuePair<int, string>>();

            foreach (CuentaClienteEDS cuentaClienteEDS in cuentasClienteEDS)
            {
                int Key = cuentaClienteEDS.IdCuentaCliente;
                string Value = cuentaClienteEDS.Nombre;

                values.Add(new KeyValuePair<int, string>(Key, Value));
            }

            DropDownListCuentaClienteEDS.Items.Clear();
            DropDownListCuentaClienteEDS.DataSource = values.OrderBy(item => item.Value);
            DropDownListCuentaClienteEDS.DataValueField = "Key";
            DropDownListCuentaClienteEDS.DataTextField = "Value";
            DropDownListCuentaClienteEDS.DataBind();
            DropDownListCuentaClienteEDS.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListCuentaClienteEDS.SelectedValue = "-1";
        }

        private void LimpiarFormulario()
        {
            DropDownListClienteEDS.SelectedValue = "-1";
            DropDownListCuentaClienteEDS.SelectedValue = "-1";
            TextBoxSaldoActual.Text = "";
            TextBoxAdicionSaldo.Text = "";
            TextBoxObservacion.Text = "";
        }

        #endregion

        #region Buttons

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MenuClientes.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // The token posted back in ViewState must equal the one in Session. For example, the
            // first load stores T1 in both. A successful confirm replaces the session token with
            // T2, so a browser resend of the earlier post still carries T1, fails the check, and
            // only clears the form.
            if ((Session["update"].ToString() == this.ViewState["update"].ToString()))
            {
                LinkButtonConfirmar.Enabled = false;

                try
                {
                    int idCuentaCliente = Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue);
                    // The amount typed in TextBoxAdicionSaldo is passed as saldoActual, the amount
                    // to add to the account.
                    decimal saldoActual = Convert.ToDecimal(TextBoxAdicionSaldo.Text);
                    string observacion = TextBoxObservacion.Text;
                    int idUsuario = sessionSky.UsuarioRegistrado.IdUsuario;

                    if (cuentaClienteEDSBL.InsertarSaldoCuentaClienteEDS
                        (idCuentaCliente, saldoActual, observacion, idUsuario) == true)
                    {
                        LabelMensaje.CssClass = "alert alert-success";
                        LabelMensaje.Text = "Actividad ejecutada exitosamente.";
                    }
                    else
                    {
                        LabelMensaje.CssClass = "alert alert-danger";
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
                    }
                }
                catch (Exception ex)
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
                }

                LinkButtonConfirmar.Enabled = true;
                // The form is cleared whether the insert succeeded, failed or threw, and a fresh
                // token is issued afterwards so this post cannot be replayed.
                LimpiarFormulario();
                Session["update"] = Server.UrlEncode(System.DateTime.Now.ToString());
            }
            else
                LimpiarFormulario();
        }

        #endregion

        /// <summary>
        /// Runs just before rendering, after any click handler has replaced the token, so the page
        /// always carries the latest session token.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            this.ViewState["update"] = Session["update"];
        }
    }
}
