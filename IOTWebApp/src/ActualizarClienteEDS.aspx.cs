/*
 * Edits a station client record and its assigned discount. Page_Load requires the "FLOTL" module,
 * then on the first request builds the discount dropdown through TraerDescuentosClienteEDS and
 * fills the form from ClienteEDSBL using the client id held in SessionSky. Confirmar builds a
 * ClienteEDS from the form, the session client id and the logged-in user's owner id, sends it to
 * ClienteEDSBL and maps the integer result to a message. The dropdown has to be filled before its
 * SelectedValue is set, which fixes the order of the loading steps.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class ActualizarClienteEDS : System.Web.UI.Page
    {
        #region Atributo
        private SessionSky sessionSky;
        ClienteEDSBL clienteEDSBL = new ClienteEDSBL();
        #endregion Atributo

        #region Evento
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Response.Redirect with one argument ends the request, so the form is never filled
            // for a station without this module.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // -1 means no client is selected; postbacks keep the edited values through view state.
            if (!Page.IsPostBack && !sessionSky.IdClienteEDS.Equals(-1))
            {
                // Must run before the selection below, because the client's discount id can only
                // be selected once it is one of the items in the list.
                TraerDescuentosClienteEDS(sessionSky.IdClienteEDS);

                ClienteEDS clienteEDS = clienteEDSBL.TraerClienteEDS(sessionSky.IdClienteEDS);

                DropDownListActivo.SelectedValue = clienteEDS.Activo.ToString();
                // A stored IdDescuentoClienteEDS of 0 selects the fixed "Ninguno" item added by
                // TraerDescuentosClienteEDS.
                DropDownListDescuentoClienteEDS.SelectedValue = clienteEDS.IdDescuentoClienteEDS.ToString();
                TextBoxContacto.Text = clienteEDS.Contacto;
                TextBoxEmail.Text = clienteEDS.Email;
                TextBoxDireccion.Text = clienteEDS.Direccion;
                TextBoxId.Text = clienteEDS.IdClienteEDS.ToString();
                TextBoxNIT.Text = clienteEDS.NIT;
                TextBoxNombre.Text = clienteEDS.Nombre;
                TextBoxTelefono.Text = clienteEDS.Telefono;

                TextBoxNombre.Focus();
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("ClientesEDS.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                ClienteEDS clienteEDS = new ClienteEDS();
                clienteEDS.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                clienteEDS.Contacto = TextBoxContacto.Text;
                clienteEDS.Direccion = TextBoxDireccion.Text;
                clienteEDS.Email = TextBoxEmail.Text;
                // The id comes from the session rather than TextBoxId, so the displayed id cannot
                // change which client is updated.
                clienteEDS.IdClienteEDS = sessionSky.IdClienteEDS;
                // Gives -1 while "Seleccionar" is chosen and 0 for "Ninguno"; other values are
                // discount ids.
                clienteEDS.IdDescuentoClienteEDS = Convert.ToInt32(DropDownListDescuentoClienteEDS.SelectedValue);
                clienteEDS.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                clienteEDS.NIT = TextBoxNIT.Text;
                clienteEDS.Nombre = TextBoxNombre.Text;
                clienteEDS.Telefono = TextBoxTelefono.Text;

                int actualizarClienteEDS = clienteEDSBL.ActualizarClienteEDS(clienteEDS);

                // Result codes: above 0 is success, 0 is a failed write, -1 means the name already
                // exists and -2 means the NIT already exists.
                if (actualizarClienteEDS > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + clienteEDS.IdClienteEDS.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (actualizarClienteEDS)
                    {
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1:
                            LabelMensaje.Text = "Nombre ya existe. No se adiciono registro.";
                            break;
                        case -2:
                            LabelMensaje.Text = "Nit ya existe. No se adiciono registro.";
                            break;
                    }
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
        #endregion Evento

        #region Privados
        /// <summary>
        /// Fills the discount dropdown with the discounts returned for the given client, each shown
        /// as its id followed by either a percentage or a money amount. For example, id 3 with
        /// EsPorcentaje true and Valor 5 is shown as "3 - Porcentaje: 5%".
        /// </summary>
        private void TraerDescuentosClienteEDS(int idClienteEDS)
        {
            DescuentoClienteEDSBL descuentoClienteEDSBL = new DescuentoClienteEDSBL();
            List<DescuentoClienteEDS> listaDescuentosClienteEDS = descuentoClienteEDSBL.TraerDescuentosClienteEDS(idClienteEDS);
            List<KeyValuePair<int, string>> lista = new List<KeyValuePair<int, string>>();

            foreach (DescuentoClienteEDS descuentoClienteEDS in listaDescuentosClienteEDS)
            {
                int id = descuentoClienteEDS.IdDescuentoClienteEDS;
                string nombre = descuentoClienteEDS.IdDescuentoClienteEDS.ToString();
                if (descuentoClienteEDS.EsPorcentaje)
                {
                    nombre = nombre + " - Porcentaje: " + descuentoClienteEDS.Valor + "%";
                }
                else
                {
                    // The "c" format uses the current culture's currency symbol and decimal
                    // places.
                    nombre = nombre + " - Dinero: " + descuentoClienteEDS.Valor.ToString("c");
                }

                lista.Add(new KeyValuePair<int, string>(id, nombre));
            }

            DropDownListDescuentoClienteEDS.Items.Clear();
            // Sorted by the display text as strings, not by numeric id, so an entry starting "12 -
            // " comes before one starting "3 - ".
            DropDownListDescuentoClienteEDS.DataSource = lista.OrderBy(item => item.Value);
            DropDownListDescuentoClienteEDS.DataValueField = "Key";
            DropDownListDescuentoClienteEDS.DataTextField = "Value";
            DropDownListDescuentoClienteEDS.DataBind();
            // The two fixed items are inserted after DataBind so they sit above the sorted
            // discounts, at positions 0 and 1.
            DropDownListDescuentoClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListDescuentoClienteEDS.Items.Insert(1, new ListItem("Ninguno", "0"));
            // Default choice; Page_Load overrides it right after with the client's saved discount.
            DropDownListDescuentoClienteEDS.SelectedValue = "-1";
        }
        #endregion Privados
    }
}
