/*
 * Applies one set of vehicle restrictions to many vehicles at once. Page_Load sends users without
 * the "FLOTL" station module to the logout page, and on the first request fills the client and
 * product-family lists. Choosing a client loads that client's accounts, and choosing an account
 * lists its vehicles. The add and remove buttons move checked vehicles between the available and
 * selected lists through MoverVehiculos. Confirm loads each selected vehicle's restriction,
 * overwrites it with the form values, keeps its station rows, and saves it through VehiculoBL,
 * counting the successful saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class ActualizarRestriccionesEnLote : System.Web.UI.Page
    {
        #region Globales
        /// <summary>
        /// Set in Page_Load on every request; Page_Load and the event handlers read the station,
        /// modules and owner from it.
        /// </summary>
        SessionSky sessionSky;
        #endregion

        #region Pagina

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // This check runs on every request, postbacks included. Response.Redirect(string) ends
            // the response, so nothing below it runs for a user without the module.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!Page.IsPostBack)
            {
                // A placeholder for the account list before any client is chosen;
                // TraerCuentasClienteEDS clears it and inserts its own placeholder.
                DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListCuentaClienteEDS.SelectedValue = "-1";
                TraerClientesEDS(sessionSky.IdEstacion);
                TraerFamiliasProducto();
                TextBoxVisitasDia.Focus();
            }
        }

        #endregion

        #region Eventos
        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the client placeholder does nothing, so the account list keeps the previous
            // client's accounts.
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
            {
                int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                DropDownListCuentaClienteEDS.Items.Clear();
                TraerCuentasClienteEDS(idClienteEDS);
            }
        }

        protected void DropDownListCuentaClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinding replaces every item in the available list, including plates added by hand.
            // The selected list is not touched, so vehicles already chosen from other accounts
            // stay in it.
            CheckBoxListVehiculosDisponibles.DataSource = new VehiculoBL().TraerVehiculosPorCuenta(Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue));
            CheckBoxListVehiculosDisponibles.DataBind();
        }

        /// <summary>Pasa a los seleccionados los vehiculos marcados de la cuenta y la placa escrita si es de un vehiculo del propietario.</summary>
        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            // An empty box skips the lookup. A found plate is added already checked, so the
            // MoverVehiculos call that follows carries it across with the other checked vehicles.
            if (TextBoxPlaca.Text != "" && new VehiculoBL().TraerVehiculo(sessionSky.UsuarioRegistrado.IdPropietarioEDS, TextBoxPlaca.Text).Placa != null)
                CheckBoxListVehiculosDisponibles.Items.Add(new ListItem(TextBoxPlaca.Text) { Selected = true });
            MoverVehiculos(CheckBoxListVehiculosDisponibles, CheckBoxListVehiculosSeleccionados);
            TextBoxPlaca.Text = "";
        }

        protected void LinkButtonRetirar_Click(object sender, EventArgs e)
        {
            MoverVehiculos(CheckBoxListVehiculosSeleccionados, CheckBoxListVehiculosDisponibles);
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("Vehiculos.aspx");
        }

        /// <summary>
        /// A cada vehiculo seleccionado le guarda los limites, dias y familias del formulario, como
        /// ActualizarVehiculo (sus estaciones permitidas quedan como estaban).
        /// </summary>
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            try
            {
                // The owner id from the logged-in user keys both the restriction lookup and the
                // vehicle lookup.
                int idPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                VehiculoBL vehiculoBL = new VehiculoBL();
                RestriccionVehiculoBL restriccionVehiculoBL = new RestriccionVehiculoBL();
                int actualizados = 0;
                // Each item's Value is the key passed to TraerRestriccionVehiculo and
                // TraerVehiculo.
                foreach (ListItem vehiculo in CheckBoxListVehiculosSeleccionados.Items)
                {
                    // The stored restriction is loaded first, so the fields not set below, such as
                    // its id, keep their stored values.
                    RestriccionVehiculo restriccionVehiculo = restriccionVehiculoBL.TraerRestriccionVehiculo(idPropietarioEDS, vehiculo.Value);
                    // Every saved restriction ends up active, whatever its earlier state.
                    restriccionVehiculo.Activa = true;
                    restriccionVehiculo.PorVolumen = Convert.ToBoolean(RadioButtonListPorVolumen.SelectedValue);
                    // Text fields are parsed inside the loop. A bad value throws before the first
                    // save, so nothing is written. A failure on a later vehicle leaves the earlier
                    // vehicles already saved, and the count is never shown.
                    restriccionVehiculo.VisitasDia = Convert.ToInt32(TextBoxVisitasDia.Text);
                    restriccionVehiculo.VisitasSemana = Convert.ToInt32(TextBoxVisitasSemana.Text);
                    restriccionVehiculo.VisitasMes = Convert.ToInt32(TextBoxVisitasMes.Text);
                    restriccionVehiculo.ValorVisita = Convert.ToDecimal(TextBoxValorVisita.Text);
                    restriccionVehiculo.ValorSemana = Convert.ToDecimal(TextBoxValorSemana.Text);
                    restriccionVehiculo.ValorMes = Convert.ToDecimal(TextBoxValorMes.Text);
                    // Each checked day item's value is parsed as an int; for example, a checked
                    // item with value "3" becomes Dia = 3.
                    restriccionVehiculo.RestriccionesDia = CheckBoxListRestriccionDia.Items.Cast<ListItem>().Where(item => item.Selected)
                        .Select(item => new RestriccionDia { Dia = Convert.ToInt32(item.Value) }).ToList();
                    restriccionVehiculo.RestriccionesFamiliaProducto = CheckBoxListRestriccionFamiliaProducto.Items.Cast<ListItem>().Where(item => item.Selected)
                        .Select(item => new RestriccionFamiliaProducto { IdFamiliaProducto = item.Value }).ToList();
                    // Reloading the stored station rows keeps each vehicle's permitted stations as
                    // they were.
                    restriccionVehiculo.RestriccionesEstacion = restriccionVehiculoBL.TraerRestriccionesEstacion(restriccionVehiculo.IdRestriccionVehiculo);
                    // Only saves that return true are counted, and the message stays green either
                    // way. For example, five selected vehicles with four successful saves show
                    // "Vehículos actualizados: 4".
                    if (vehiculoBL.ActualizarVehiculoExtendido(vehiculoBL.TraerVehiculo(idPropietarioEDS, vehiculo.Value), restriccionVehiculo))
                        actualizados++;
                }
                LabelMensaje.CssClass = "alert alert-success";
                LabelMensaje.Text = "Actividad ejecutada exitosamente. Vehículos actualizados: " + actualizados;
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message;
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Builds id/name pairs, binds them sorted by name, then inserts the "-1" placeholder at
        /// the top and selects it. TraerCuentasClienteEDS follows the same steps.
        /// </summary>
        private void TraerClientesEDS(int idEstacion)
        {
            List<ClienteEDS> listClientesEDS = new ClienteEDSBL().TraerClientesEDS(idEstacion);
            var lts = new List<KeyValuePair<int, string>>();

            foreach (ClienteEDS item in listClientesEDS)
            {
                int idClienteEDS = item.IdClienteEDS;
                string nombre = item.Nombre;
                lts.Add(new KeyValuePair<int, string>(idClienteEDS, nombre));
            }
            DropDownListClienteEDS.Items.Clear();
            // The pairs are sorted by name (Value), while Key becomes each item's value through
            // DataValueField.
            DropDownListClienteEDS.DataSource = lts.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";
        }

        private void TraerCuentasClienteEDS(int idClienteEDS)
        {
            List<CuentaClienteEDS> listCuentasClienteEDS = new CuentaClienteEDSBL().TraerCuentasClienteEDS(idClienteEDS);
            var lts = new List<KeyValuePair<int, string>>();

            foreach (CuentaClienteEDS item in listCuentasClienteEDS)
            {
                int idCuentaClienteEDS = item.IdCuentaCliente;
                string nombre = item.Nombre;
                lts.Add(new KeyValuePair<int, string>(idCuentaClienteEDS, nombre));
            }
            DropDownListCuentaClienteEDS.Items.Clear();
            DropDownListCuentaClienteEDS.DataSource = lts.OrderBy(item => item.Value);
            DropDownListCuentaClienteEDS.DataValueField = "Key";
            DropDownListCuentaClienteEDS.DataTextField = "Value";
            DropDownListCuentaClienteEDS.DataBind();
            DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCuentaClienteEDS.SelectedValue = "-1";
        }

        /// <summary>
        /// Unlike the client and account lists, this list has no placeholder, and every family
        /// starts unchecked after the bind.
        /// </summary>
        private void TraerFamiliasProducto()
        {
            List<FamiliaProducto> listFamilias = new FamiliaProductoBL().traerFamiliasProducto();
            var lts = new List<KeyValuePair<string, string>>();

            foreach (FamiliaProducto item in listFamilias)
            {
                string idFamiliaProducto = item.idFamiliaProducto;
                string familiaProducto = item.familiaProducto;
                lts.Add(new KeyValuePair<string, string>(idFamiliaProducto, familiaProducto));
            }

            CheckBoxListRestriccionFamiliaProducto.Items.Clear();
            CheckBoxListRestriccionFamiliaProducto.DataSource = lts.OrderBy(item => item.Value);
            CheckBoxListRestriccionFamiliaProducto.DataValueField = "Key";
            CheckBoxListRestriccionFamiliaProducto.DataTextField = "Value";
            CheckBoxListRestriccionFamiliaProducto.DataBind();
        }

        /// <summary>
        /// Iterating a ToList snapshot is required, because removing items from the live collection
        /// while enumerating it would throw. Moved items are unchecked. An item whose value already
        /// exists in the destination is removed from the origin but not added, so a plate chosen
        /// from two accounts appears only once.
        /// </summary>
        private void MoverVehiculos(CheckBoxList origen, CheckBoxList destino)
        {
            foreach (ListItem vehiculo in origen.Items.Cast<ListItem>().Where(item => item.Selected).ToList())
            {
                origen.Items.Remove(vehiculo);
                vehiculo.Selected = false;
                if (destino.Items.FindByValue(vehiculo.Value) == null)
                    destino.Items.Add(vehiculo);
            }
        }
        #endregion
    }
}
