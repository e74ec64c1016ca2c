/*
 * Drives a Web Forms page that registers one vehicle together with its identifiers and its
 * consumption restrictions. Page_Load checks the session and, on the first request only, fills the
 * dropdowns and checkbox lists from business-layer classes; picking a client then loads that
 * client's accounts and discounts. Identifiers are gathered across postbacks in a list kept in
 * Session["SessionListaIdentificadores"], which the add, remove, clear and cancel paths read or
 * replace, rebinding the grid after each change. Confirm reads every control, builds a Vehiculo,
 * the identifier list and a RestriccionVehiculo, sends them in one call to
 * VehiculoBL.InsertarVehiculoExtendido, shows the outcome and resets the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;

namespace IOTWebApp
{
    public partial class InsertarVehiculo : System.Web.UI.Page
    {
        #region variables de session

        /// <summary>
        /// Set at the start of every request in Page_Load, which runs before the control event
        /// handlers, so the handlers below can read the registered user and owner from it within
        /// the same request.
        /// </summary>
        SessionSky sessionSky;

        #endregion variables de session

        #region eventos

        protected void Page_Load(object sender, EventArgs e)
        {
            // This reads the session object that the login flow stored under "SessionSky"; a
            // missing object sends the user to the logout page.
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];
            
            // A user whose session lacks the FLOTL module entry is sent away just like one with no
            // session at all. Response.Redirect with a single argument ends the response, so the
            // code below does not run for these users.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // Lists are loaded only on the first GET; on postbacks the controls keep their items
            // and selections through view state, so rebinding here would wipe what the user
            // picked.
            if (!Page.IsPostBack)
            {
                //Crear session de lista de indetificadores
                Session["SessionListaIdentificadores"] = new List<Entidades.Identificador>();

                // The account and discount lists hold only their placeholders until a client is
                // chosen, at which point DropDownListClienteEDS_SelectedIndexChanged fills them.
                DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar","-1"));
                DropDownListCuentaClienteEDS.SelectedValue = "-1";

                DropDownListDescuentoClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                // "Ninguno" with value 0 lets the user state there is no discount, which differs
                // from the -1 placeholder meaning nothing was chosen yet.
                DropDownListDescuentoClienteEDS.Items.Insert(1, new ListItem("Ninguno", "0"));
                DropDownListDescuentoClienteEDS.SelectedValue = "-1";

                // Clients come from the station stored in the session, while TraerEstaciones below
                // uses the logged user's owner id.
                TraerClientesEDSyPropietarios(sessionSky.IdEstacion);
                TraerEstaciones();
                TraerFamiliasProducto();
                TraerTiposIdentificador();
                TraerTiposVehiculo();
                
                DropDownListClienteEDS.Focus();
            }
        }

        /// <summary>
        /// Choosing a real client clears and reloads both dependent lists; picking the -1
        /// placeholder leaves whatever accounts and discounts were loaded before.
        /// </summary>
        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
            {
                // The value is the client id bound as the Key of each item in
                // TraerClientesEDSyPropietarios.
                int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                DropDownListCuentaClienteEDS.Items.Clear();
                TraerCuentasClienteEDS(idClienteEDS);
                DropDownListDescuentoClienteEDS.Items.Clear();
                TraerDescuentosClienteEDS(idClienteEDS);
            }
        }

        protected void DropDownListTipoIdentificador_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The check is on the displayed text, not the value: for the type shown as Placa the
            // free-text box and its required validator are hidden, since that identifier is later
            // filled from the plate field.
            if (DropDownListTipoIdentificador.SelectedItem.Text.Equals("Placa"))
            {
                LabelTituloIdentificador.Visible = false;
                // Hiding the validator as well keeps an empty hidden box from blocking the page's
                // validation.
                RequiredFieldValidatorIdentificador.Visible = false;
                TextBoxIdentificador.Visible = false;
                LinkButtonAdicionarIdentificador.Focus();
            }
            else
            {
                LabelTituloIdentificador.Visible = true;
                RequiredFieldValidatorIdentificador.Visible = true;
                TextBoxIdentificador.Visible = true;
                TextBoxIdentificador.Focus();
            }
            // The box is emptied on every type change so text typed for one type is not carried
            // over to another.
            TextBoxIdentificador.Text = "";
        }

        /// <summary>
        /// The grid's command argument is taken as the row index, which matches the index in the
        /// session list because the grid is always bound straight from that list in the same order.
        /// </summary>
        protected void GridViewIdentificadores_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            int indice = Convert.ToInt32(e.CommandArgument);
            List<Identificador> identificadores = (List<Identificador>)Session["SessionListaIdentificadores"];
            // Removes in place from the list object held in session; an index outside the list
            // throws ArgumentOutOfRangeException, which is not caught here.
            identificadores.RemoveAt(indice);
            Session["SessionListaIdentificadores"] = identificadores;
            GridViewIdentificadores.DataSource = identificadores;
            GridViewIdentificadores.DataBind();

            LinkButtonAdicionarIdentificador.Focus();
        }

        /// <summary>
        /// Resets every input to its placeholder or empty state and starts a fresh identifier list;
        /// called after each confirm attempt, whatever its result.
        /// </summary>
        private void LimpiarFormulario()
        {
            CheckBoxListRestriccionDia.ClearSelection();
            CheckBoxListRestriccionEstacion.ClearSelection();
            CheckBoxListRestriccionFamiliaProducto.ClearSelection();
            DropDownListActivo.SelectedValue = "-1";
            DropDownListClienteEDS.SelectedValue = "-1";
            // Only the selection is reset here; the account and discount items loaded for the last
            // client stay in their lists.
            DropDownListCuentaClienteEDS.SelectedValue = "-1";
            DropDownListDescuentoClienteEDS.SelectedValue = "-1";
            DropDownListPropietario.SelectedValue = "-1";
            DropDownListTipoIdentificador.SelectedValue = "-1";
            DropDownListTipoVehiculo.SelectedValue = "-1";
            RadioButtonListPorVolumen.ClearSelection();
            TextBoxIdentificador.Text = "";
            TextBoxPlaca.Text = "";
            TextBoxValorMes.Text = "";
            TextBoxValorSemana.Text = "";
            TextBoxValorVisita.Text = "";
            TextBoxVisitasDia.Text = "";
            TextBoxVisitasMes.Text = "";
            TextBoxVisitasSemana.Text = "";

            // The next vehicle starts with an empty identifier list, so the grid shows no rows.
            Session["SessionListaIdentificadores"] = new List<Identificador>();
            List<Identificador> identificadores = (List<Identificador>)Session["SessionListaIdentificadores"];
            GridViewIdentificadores.DataSource = identificadores;
            GridViewIdentificadores.DataBind();

        }

        protected void LinkButtonAdicionarIdentificador_Click(object sender, EventArgs e)
        {
            // Disabled while the handler runs and re-enabled at the end on both branches.
            LinkButtonAdicionarIdentificador.Enabled = false;
            LabelMensajeIdentificador.Text = "";
            List<Identificador> identificadores;
            // A missing session entry, for example after LinkButtonCancelar_Click set it to null,
            // is treated as an empty list.
            if (Session["SessionListaIdentificadores"] == null)
            {
                identificadores = new List<Identificador>();
            }
            else
            {
                identificadores = (List<Identificador>)Session["SessionListaIdentificadores"];
            }

            bool vehiculoIdentificadorCorrectos = true;
            // Each identifier type may appear once per vehicle: if the list already holds an entry
            // whose type id equals the selected value, nothing is added and the warning below is
            // shown instead.
            foreach (Identificador item in identificadores)
            {
                if(item.IdTipoIdentificador.Equals(DropDownListTipoIdentificador.SelectedValue))
                {
                    vehiculoIdentificadorCorrectos = false;
                    break;
                }
            }

            if (vehiculoIdentificadorCorrectos)
            {
                Identificador identificador = new Identificador();
                identificador.Activo = true;
                // The owner comes from the logged user, not from the Propietario dropdown.
                identificador.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                identificador.IdTipoIdentificador = DropDownListTipoIdentificador.SelectedValue;
                identificador.NombreIdentificador = DropDownListTipoIdentificador.SelectedItem.Text;
                // The plate is copied from the plate box at the moment the identifier is added.
                identificador.Placa = TextBoxPlaca.Text;
                // For any type whose value is not PLACA the typed text is stored; the PLACA type
                // stores an empty string here, and the entry named Placa gets the plate text when
                // Confirm runs.
                if (!DropDownListTipoIdentificador.SelectedValue.Equals("PLACA"))
                {
                    identificador._Identificador = TextBoxIdentificador.Text;
                }
                else
                {
                    identificador._Identificador = "";
                }

                identificadores.Add(identificador);
                // Writing the list back matters when it was newly created above; otherwise it is
                // the same object already stored.
                Session["SessionListaIdentificadores"] = identificadores;
                GridViewIdentificadores.DataSource = identificadores;
                GridViewIdentificadores.DataBind();
                // The type selector returns to its placeholder so the next identifier starts with
                // a fresh choice.
                DropDownListTipoIdentificador.SelectedValue = "-1";
                TextBoxIdentificador.Text = "";
            }
            else
            { 
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensajeIdentificador.Text = "Tipo de identificador ya está en uso para el vehículo.";
            }
            
            LinkButtonAdicionarIdentificador.Enabled = true;
            LinkButtonAdicionarIdentificador.Focus();
        }

        protected void LinkButtonCalcularCantidadVisitas_Click(object sender, EventArgs e)
        {
            // An empty box is ignored without a message; Convert.ToInt32 throws FormatException or
            // OverflowException for text that is not a whole number in range, and both land in the
            // catch.
            if (!TextBoxVisitasDia.Text.Equals(""))
            {
                try
                {
                    int visitasDia = Convert.ToInt32(TextBoxVisitasDia.Text);
                    // A week is counted as 7 days and a month as 4 weeks, so 2 visits a day gives
                    // 14 a week and 56 a month.
                    TextBoxVisitasSemana.Text = (visitasDia * 7).ToString();
                    TextBoxVisitasMes.Text = (visitasDia * 7 * 4).ToString();
                    LinkButtonCalcularCantidadVisitas.Focus();
                }
                catch
                {
                    LabelMensaje.Text = "Debe ingresar un valor numérico valido para realizar calculo.";
                    LabelMensaje.Focus();
                }
                
            }
        }

        /// <summary>
        /// Same derivation as the visit counts but parsed as decimal with the current culture, so
        /// decimal separators follow the server's culture settings.
        /// </summary>
        protected void LinkButtonCalcularValorVisitas_Click(object sender, EventArgs e)
        {
            if (!TextBoxValorVisita.Text.Equals(""))
            {
                try
                {
                    decimal valorVisita = Convert.ToDecimal(TextBoxValorVisita.Text);
                    // Example: a visit value of 1500 gives 10500 a week and 42000 a month.
                    TextBoxValorSemana.Text = (valorVisita * 7).ToString();
                    TextBoxValorMes.Text = (valorVisita * 7 * 4).ToString();
                    LinkButtonCalcularValorVisitas.Focus();
                }
                catch
                {
                    LabelMensaje.Text = "Debe ingresar un valor numérico valido para realizar calculo.";
                    LabelMensaje.Focus();
                }

            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            // Dropping the list means a later visit to this page does not see identifiers left
            // over from this one, since Page_Load also starts a new list.
            Session["SessionListaIdentificadores"] = null;
            Response.Redirect("Vehiculos.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Every parse and the insert call sit inside the try, so any format, overflow or
            // null-reference failure ends up as the error message in the catch rather than an
            // unhandled page error.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                Identificador identificador = new Identificador();
                RestriccionVehiculo restriccionVehiculo = new RestriccionVehiculo();
                Vehiculo vehiculo = new Vehiculo();
                IOTControl.VehiculoBL vehiculoBL = new IOTControl.VehiculoBL();

                // Convert.ToBoolean accepts only "True" or "False" (any case); any other value
                // throws and is reported by the catch.
                vehiculo.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                vehiculo.IdClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                vehiculo.IdCuentaCliente = Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue);
                vehiculo.IdDescuentoClienteEDS = Convert.ToInt32(DropDownListDescuentoClienteEDS.SelectedValue);
                vehiculo.IdPropietario = Convert.ToInt32(DropDownListPropietario.SelectedValue);
                // As with identifiers, the owner id is taken from the logged user in the session.
                vehiculo.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                vehiculo.IdTipoVehiculo = DropDownListTipoVehiculo.SelectedValue;
                vehiculo.Placa = TextBoxPlaca.Text;

                // This is the list built up by the add and remove handlers on earlier postbacks.
                List<Identificador> identificadores = (List<Identificador>)Session["SessionListaIdentificadores"];
                for (int i=0; i<identificadores.Count; i++)
                {
                    // The entry named Placa, stored with an empty identifier when it was added,
                    // takes the current plate text as its identifier value right before saving.
                    if (identificadores[i].NombreIdentificador.Equals("Placa"))
                    {
                        identificadores[i]._Identificador = vehiculo.Placa;
                    }
                }

                // The restriction is always saved as active and tied to the same owner and plate
                // as the vehicle.
                restriccionVehiculo.Activa = true;
                restriccionVehiculo.IdPropietarioEDS = vehiculo.IdPropietarioEDS;
                restriccionVehiculo.Placa = vehiculo.Placa;
                // An empty selection makes SelectedValue an empty string, which Convert.ToBoolean
                // rejects with a FormatException.
                restriccionVehiculo.PorVolumen = Convert.ToBoolean(RadioButtonListPorVolumen.SelectedValue);
                // The weekly and monthly values are read as they stand in the text boxes, not
                // recomputed, so they match only if the calculate button was used or the user
                // typed consistent figures.
                restriccionVehiculo.ValorMes = Convert.ToDecimal(TextBoxValorMes.Text);
                restriccionVehiculo.ValorSemana= Convert.ToDecimal(TextBoxValorSemana.Text);
                restriccionVehiculo.ValorVisita = Convert.ToDecimal(TextBoxValorVisita.Text);
                restriccionVehiculo.VisitasDia = Convert.ToInt32(TextBoxVisitasDia.Text);
                restriccionVehiculo.VisitasMes = Convert.ToInt32(TextBoxVisitasMes.Text);
                restriccionVehiculo.VisitasSemana = Convert.ToInt32(TextBoxVisitasSemana.Text);

                List<RestriccionDia> restriccionesDia = new List<RestriccionDia>();
                // Each checked day becomes one RestriccionDia whose Dia is the item's value parsed
                // as int; with no box checked the list is empty.
                foreach (ListItem item in CheckBoxListRestriccionDia.Items)
                {
                    if (item.Selected)
                    {
                        RestriccionDia restriccionDia = new RestriccionDia();
                        restriccionDia.Dia = Convert.ToInt32(item.Value);
                        restriccionesDia.Add(restriccionDia);
                    }
                }
                restriccionVehiculo.RestriccionesDia = restriccionesDia;

                List<RestriccionFamiliaProducto> restriccionesFamiliaProducto = new List<RestriccionFamiliaProducto>();
                foreach (ListItem item in CheckBoxListRestriccionFamiliaProducto.Items)
                {
                    if (item.Selected)
                    {
                        RestriccionFamiliaProducto restriccionFamiliaProducto = new RestriccionFamiliaProducto();
                        // Product family ids stay strings, matching the string keys bound in
                        // TraerFamiliasProducto.
                        restriccionFamiliaProducto.IdFamiliaProducto = item.Value;
                        restriccionesFamiliaProducto.Add(restriccionFamiliaProducto);
                    }
                }
                restriccionVehiculo.RestriccionesFamiliaProducto = restriccionesFamiliaProducto;

                List<RestriccionEstacion> restriccionesEstacion = new List<RestriccionEstacion>();
                foreach (ListItem item in CheckBoxListRestriccionEstacion.Items)
                {
                    if (item.Selected)
                    {
                        RestriccionEstacion restriccionEstacion = new RestriccionEstacion();
                        // Station ids are parsed as int, matching the int keys bound in
                        // TraerEstaciones.
                        restriccionEstacion.IdEstacion = Convert.ToInt32(item.Value);
                        restriccionesEstacion.Add(restriccionEstacion);
                    }
                }
                restriccionVehiculo.RestriccionesEstacion = restriccionesEstacion;


                // The vehicle, its identifiers and its restrictions go to the business layer in
                // one call, whose boolean result picks the success or error message.
                if (vehiculoBL.InsertarVehiculoExtendido(vehiculo, identificadores, restriccionVehiculo))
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
            catch(Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            // Runs after both success and failure, so the inputs and the identifier list are
            // cleared even when the insert did not happen.
            LimpiarFormulario();
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        #endregion eventos

        #region metodos

        /// <summary>
        /// The same client list feeds two dropdowns: the client selector and the owner selector,
        /// which also gets a "Ninguno" option with value 0.
        /// </summary>
        private void TraerClientesEDSyPropietarios(int idEstacion)
        {
            //Traer lista clientes eds
            IOTControl.ClienteEDSBL clienteEDSBL = new IOTControl.ClienteEDSBL();
            // Clients are fetched for the station passed in, which Page_Load takes from the
            // session.
            List<ClienteEDS> listaClientesEDS = clienteEDSBL.TraerClientesEDS(idEstacion);
            List<KeyValuePair<int, string>> ListaDatosClienteEDS = new List<KeyValuePair<int, string>>();

            foreach (ClienteEDS clienteEDS in listaClientesEDS)
            {
                int id = clienteEDS.IdClienteEDS;
                string nombre = clienteEDS.Nombre;
                ListaDatosClienteEDS.Add(new KeyValuePair<int, string>(id, nombre));
            }

            //Guardar los valores en el item asignado.
            DropDownListClienteEDS.Items.Clear();
            // Items are sorted by name; the placeholder is inserted after DataBind so it stays at
            // index 0 above the sorted names.
            DropDownListClienteEDS.DataSource = ListaDatosClienteEDS.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            // Selecting -1 works only because the placeholder was just inserted; setting a value
            // that is not in the list throws.
            DropDownListClienteEDS.SelectedValue = "-1";

            DropDownListPropietario.Items.Clear();
            // A second OrderBy over the same source list gives the owner dropdown its own sorted
            // sequence.
            DropDownListPropietario.DataSource = ListaDatosClienteEDS.OrderBy(item => item.Value);
            DropDownListPropietario.DataValueField = "Key";
            DropDownListPropietario.DataTextField = "Value";
            DropDownListPropietario.DataBind();
            DropDownListPropietario.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            // Ninguno sits at index 1, right under the placeholder, ahead of the sorted client
            // names.
            DropDownListPropietario.Items.Insert(1, new ListItem("Ninguno", "0"));
            DropDownListPropietario.SelectedValue = "-1";

        }

        /// <summary>
        /// Fills the account dropdown for one client; an empty result leaves just the placeholder.
        /// </summary>
        private void TraerCuentasClienteEDS(int idClienteEDS)
        {
            IOTControl.CuentaClienteEDSBL cuentaClienteEDSBL = new IOTControl.CuentaClienteEDSBL();
            List<CuentaClienteEDS> listaCuentas = cuentaClienteEDSBL.TraerCuentasClienteEDS(idClienteEDS);
            List<KeyValuePair<int, string>> ListaDatosCuentaClienteEDS = new List<KeyValuePair<int, string>>();

            foreach (CuentaClienteEDS item in listaCuentas)
            {
                int id = item.IdCuentaCliente;
                string nombre = item.Nombre;
                ListaDatosCuentaClienteEDS.Add(new KeyValuePair<int, string>(id, nombre));
            }

            //Guardar los valores en el item asignado.
            DropDownListCuentaClienteEDS.Items.Clear();
            DropDownListCuentaClienteEDS.DataSource = ListaDatosCuentaClienteEDS.OrderBy(item => item.Value);
            DropDownListCuentaClienteEDS.DataValueField = "Key";
            DropDownListCuentaClienteEDS.DataTextField = "Value";
            DropDownListCuentaClienteEDS.DataBind();
            DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCuentaClienteEDS.SelectedValue = "-1";

        }

        /// <summary>
        /// Builds each discount's display text from its id and value, since the entity's own fields
        /// are id, value and a percentage flag.
        /// </summary>
        private void TraerDescuentosClienteEDS(int idClienteEDS)
        {
            IOTControl.DescuentoClienteEDSBL descuentoClienteEDSBL = new IOTControl.DescuentoClienteEDSBL();
            List<DescuentoClienteEDS> listaDescuentos = descuentoClienteEDSBL.TraerDescuentosClienteEDS(idClienteEDS);
            List<KeyValuePair<int, string>> ListaDescuentosClienteEDS = new List<KeyValuePair<int, string>>();

            foreach (DescuentoClienteEDS item in listaDescuentos)
            {
                int id = item.IdDescuentoClienteEDS;

                //Generar el nombre del descuento
                string nombre = item.IdDescuentoClienteEDS.ToString();
                // Example: id 5 with value 10 and the percentage flag set shows as "5 -
                // Porcentaje: 10%"; without the flag the value is formatted as currency in the
                // current culture after "Dinero:".
                if (item.EsPorcentaje)
                {
                    nombre = nombre + " - Porcentaje: " + item.Valor + "%";
                }
                else
                {
                    nombre = nombre + " - Dinero: " + item.Valor.ToString("c");
                }

                ListaDescuentosClienteEDS.Add(new KeyValuePair<int, string>(id, nombre));
            }

            //Guardar los valores en el item asignado.
            DropDownListDescuentoClienteEDS.Items.Clear();
            // Sorting is on the built text, so order is by id as a string: "12 - ..." comes before
            // "5 - ...".
            DropDownListDescuentoClienteEDS.DataSource = ListaDescuentosClienteEDS.OrderBy(item => item.Value);
            DropDownListDescuentoClienteEDS.DataValueField = "Key";
            DropDownListDescuentoClienteEDS.DataTextField = "Value";
            DropDownListDescuentoClienteEDS.DataBind();
            DropDownListDescuentoClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            // As in Page_Load, "Ninguno" with 0 is re-added after every reload so the user can
            // still choose no discount.
            DropDownListDescuentoClienteEDS.Items.Insert(1, new ListItem("Ninguno", "0"));
            DropDownListDescuentoClienteEDS.SelectedValue = "-1";

        }

        /// <summary>
        /// Lists the stations of the logged user's owner as checkboxes; there is no placeholder,
        /// and leaving every box unchecked yields an empty station restriction list on confirm.
        /// </summary>
        private void TraerEstaciones()
        {
            IOTControl.EstacionBL estacionBL = new IOTControl.EstacionBL();
            List<Estacion> listaEstaciones = estacionBL.TraerEstacionesPropietario(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            List<KeyValuePair<int, string>> ListaDatosEstacion = new List<KeyValuePair<int, string>>();

            foreach (Estacion item in listaEstaciones)
            {
                int id = item.IdEstacion;
                string nombre = item.NombreEstacion;
                ListaDatosEstacion.Add(new KeyValuePair<int, string>(id, nombre));
            }

            //Guardar los valores en el item asignado.
            CheckBoxListRestriccionEstacion.Items.Clear();
            CheckBoxListRestriccionEstacion.DataSource = ListaDatosEstacion.OrderBy(item => item.Value);
            CheckBoxListRestriccionEstacion.DataValueField = "Key";
            CheckBoxListRestriccionEstacion.DataTextField = "Value";
            CheckBoxListRestriccionEstacion.DataBind();
        }

        /// <summary>
        /// Product families use string ids, so keys and values are both strings.
        /// </summary>
        private void TraerFamiliasProducto()
        {
            IOTControl.FamiliaProductoBL familiaProductoBL = new IOTControl.FamiliaProductoBL();
            List<FamiliaProducto> listaFamiliaProducto = familiaProductoBL.traerFamiliasProducto();
            List<KeyValuePair<string, string>> ListaDatosFamiliaProducto = new List<KeyValuePair<string, string>>();

            foreach (FamiliaProducto item in listaFamiliaProducto)
            {
                string id = item.idFamiliaProducto;
                string nombre = item.familiaProducto;
                ListaDatosFamiliaProducto.Add(new KeyValuePair<string, string>(id, nombre));
            }

            //Guardar los valores en el item asignado.
            CheckBoxListRestriccionFamiliaProducto.Items.Clear();
            // Sorted by family name for display; the checked values feed
            // RestriccionFamiliaProducto on confirm.
            CheckBoxListRestriccionFamiliaProducto.DataSource = ListaDatosFamiliaProducto.OrderBy(item => item.Value);
            CheckBoxListRestriccionFamiliaProducto.DataValueField = "Key";
            CheckBoxListRestriccionFamiliaProducto.DataTextField = "Value";
            CheckBoxListRestriccionFamiliaProducto.DataBind();
        }

        /// <summary>
        /// Identifier types are bound with their string id as value and name as text; the text and
        /// value checks in the handlers above rely on these.
        /// </summary>
        private void TraerTiposIdentificador()
        {
            IOTControl.IdentificadorBL identificadorBL = new IOTControl.IdentificadorBL();
            List<TipoIdentificador> listaIdentificadores = identificadorBL.TraerTiposIdentificador();
            List<KeyValuePair<string, string>> ListaDatosTipoIdentificador = new List<KeyValuePair<string, string>>();

            foreach (TipoIdentificador item in listaIdentificadores)
            {
                string id = item.IdTipoIdentificador;
                string nombre = item.Nombre;
                ListaDatosTipoIdentificador.Add(new KeyValuePair<string, string>(id, nombre));
            }

            //Guardar los valores en el item asignado.
            DropDownListTipoIdentificador.Items.Clear();
            DropDownListTipoIdentificador.DataSource = ListaDatosTipoIdentificador.OrderBy(item => item.Value);
            DropDownListTipoIdentificador.DataValueField = "Key";
            DropDownListTipoIdentificador.DataTextField = "Value";
            DropDownListTipoIdentificador.DataBind();
            // The -1 placeholder is what the add handler and LimpiarFormulario reset the selector
            // to after each use.
            DropDownListTipoIdentificador.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTipoIdentificador.SelectedValue = "-1";
        }

        /// <summary>
        /// Vehicle types come from VehiculoBL, the same business class Confirm uses for the insert.
        /// </summary>
        private void TraerTiposVehiculo()
        {
            IOTControl.VehiculoBL vehiculoBL = new IOTControl.VehiculoBL();
            List<TipoVehiculo> listaTipoVehiculos = vehiculoBL.TraerTiposVehiculo();
            List<KeyValuePair<string, string>> ListaDatosTipoVehiculo = new List<KeyValuePair<string, string>>();

            foreach (TipoVehiculo item in listaTipoVehiculos)
            {
                string id = item.IdTipoVehiculo;
                string nombre = item._TipoVehiculo;
                ListaDatosTipoVehiculo.Add(new KeyValuePair<string, string>(id, nombre));
            }

            //Guardar los valores en el item asignado.
            DropDownListTipoVehiculo.Items.Clear();
            // Sorted by type name, with the -1 placeholder inserted ahead of the bound items.
            DropDownListTipoVehiculo.DataSource = ListaDatosTipoVehiculo.OrderBy(item => item.Value);
            DropDownListTipoVehiculo.DataValueField = "Key";
            DropDownListTipoVehiculo.DataTextField = "Value";
            DropDownListTipoVehiculo.DataBind();
            DropDownListTipoVehiculo.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTipoVehiculo.SelectedValue = "-1";
        }

        #endregion metodos
    }
}
