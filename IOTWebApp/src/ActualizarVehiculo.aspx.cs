/*
 * Implements an ASP.NET Web Forms page that edits one vehicle: its client, account, discount,
 * owner, type and active flag, its identifiers, and its usage restriction with its day, station
 * and product-family limits. On the first GET, Page_Load checks the session, fills every option
 * list, and then loads the vehicle into those lists. That order matters because the loader picks
 * stored values by assigning SelectedValue, and each option must already exist. The identifier
 * list is kept in Session so that grid row commands can map a row index back to an Identificador.
 * Confirm rebuilds a Vehiculo and a RestriccionVehiculo from the controls and saves both through
 * VehiculoBL.ActualizarVehiculoExtendido.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Linq;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class ActualizarVehiculo : System.Web.UI.Page {
        /// <summary>
        /// Session object read at the start of every request; later handlers use it for the owner
        /// id, the station id and the plate.
        /// </summary>
        SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e) {
            // A missing session or a session without the "FLOTL" module sends the user to
            // LogOut.aspx. Response.Redirect with one argument ends the response, so the rest of
            // the handler does not run for that request.
            sessionSky = (SessionSky)Session["SessionSky"];
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("FLOTL")) {
                Response.Redirect("LogOut.aspx");
            }
            // The lists and the loaded vehicle are built only on the first request; postbacks keep
            // the user's edits instead of reloading them.
            if (!Page.IsPostBack) {
                // -1 for the owner and "-1" for the plate are treated as "nothing to edit", and in
                // that case the page is left unfilled.
                if (!sessionSky.UsuarioRegistrado.IdPropietarioEDS.Equals(-1) && !sessionSky.Placa.Equals("-1")) {
                    // Clears any identifier list left from an earlier page so row commands cannot
                    // index into another vehicle's identifiers.
                    Session["SessionListaIdentificadores"] = null;
                    //Traer Drop Downs:
                    TraerClientesEDSyPropietarios(sessionSky.IdEstacion);
                    // Stations, product families, identifier types and vehicle types must be bound
                    // before the vehicle is loaded on the next step, which selects values in these
                    // controls.
                    TraerEstaciones();
                    TraerFamiliasProducto();
                    TraerTiposIdentificador();
                    TraerTiposVehiculo();
                    //Traer el vehículo a actualizar:
                    TraerVehiculoIdentificadoresRestricciones(sessionSky.UsuarioRegistrado.IdPropietarioEDS, sessionSky.Placa);
                    // Runs after the load, so focus lands on a list that already shows the
                    // vehicle's client.
                    DropDownListClienteEDS.Focus();
                }
            }
        }

        /// <summary>
        /// Cascading lists: picking a client reloads that client's accounts and discounts, each
        /// reset to the "Seleccionar" placeholder. Choosing the placeholder "-1" leaves both
        /// dependent lists as they were.
        /// </summary>
        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e) {
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1")) {
                int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                DropDownListCuentaClienteEDS.Items.Clear();
                TraerCuentasClienteEDS(idClienteEDS);
                DropDownListDescuentoClienteEDS.Items.Clear();
                TraerDescuentosClienteEDS(idClienteEDS);
            }
        }

        /// <summary>
        /// Compares the display text, not the value. For "Placa", the free-text box and its
        /// required validator are hidden because the identifier becomes the plate itself (see
        /// LinkButtonAdicionarIdentificador_Click). For any other type, the box is shown and
        /// focused. In both cases the box is cleared.
        /// </summary>
        protected void DropDownListTipoIdentificador_SelectedIndexChanged(object sender, EventArgs e) {
            if (DropDownListTipoIdentificador.SelectedItem.Text.Equals("Placa")) {
                LabelTituloIdentificador.Visible = false;
                RequiredFieldValidatorIdentificador.Visible = false;
                TextBoxIdentificador.Visible = false;
                LinkButtonAdicionarIdentificador.Focus();
            } else {
                LabelTituloIdentificador.Visible = true;
                RequiredFieldValidatorIdentificador.Visible = true;
                TextBoxIdentificador.Visible = true;
                TextBoxIdentificador.Focus();
            }
            TextBoxIdentificador.Text = "";
        }

        /// <summary>
        /// Treats CommandArgument as the row index into the session list. This works because
        /// TraerIdentificadoresVehiculo binds the grid to the same list it stores, so row i and
        /// element i are the same identifier.
        /// </summary>
        protected void GridViewIdentificadores_RowCommand(object sender, GridViewCommandEventArgs e) {
            IdentificadorBL identificadorBL = new IdentificadorBL();
            Identificador identificador;
            int index = Convert.ToInt32(e.CommandArgument);
            identificador = ((List<Identificador>)Session["SessionListaIdentificadores"])[index];
            //Se inactiva el identificador:
            identificador.Activo = false;
            identificadorBL.ActualizarIdentificador(identificador);
            //Se traen los identificadores activos de nuevo:
            TraerIdentificadoresVehiculo(sessionSky.UsuarioRegistrado.IdPropietarioEDS, TextBoxPlaca.Text);
            LinkButtonAdicionarIdentificador.Focus();
        }

        /// <summary>
        /// Builds a new active identifier for the current owner and the plate in TextBoxPlaca,
        /// inserts it, rebinds the grid and session list, and resets the type list to the
        /// placeholder.
        /// </summary>
        protected void LinkButtonAdicionarIdentificador_Click(object sender, EventArgs e) {
            IdentificadorBL identificadorBL = new IdentificadorBL();
            Identificador identificador = new Identificador();
            identificador.Activo = true;
            identificador.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
            identificador.IdTipoIdentificador = DropDownListTipoIdentificador.SelectedValue;
            // Stores the type's display text as the identifier name, not its key.
            identificador.NombreIdentificador = DropDownListTipoIdentificador.SelectedItem.Text;
            identificador.Placa = TextBoxPlaca.Text;
            // Here the type is checked by its value "PLACA". For that type the plate is reused as
            // the identifier text; for any other type the typed text is used.
            if (!DropDownListTipoIdentificador.SelectedValue.Equals("PLACA")) {
                identificador._Identificador = TextBoxIdentificador.Text;
            } else {
                identificador._Identificador = identificador.Placa;
            }
            identificadorBL.InsertarIdentificador(identificador);
            TraerIdentificadoresVehiculo(sessionSky.UsuarioRegistrado.IdPropietarioEDS, TextBoxPlaca.Text);
            DropDownListTipoIdentificador.SelectedValue = "-1";
            TextBoxIdentificador.Text = "";
            LinkButtonAdicionarIdentificador.Focus();
        }

        /// <summary>
        /// Derives weekly visits as daily × 7 and monthly visits as daily × 7 × 4, so a month
        /// counts as 28 days. For example, 3 per day gives 21 per week and 84 per month. An empty
        /// box does nothing. Text that cannot be parsed, or that overflows an int when multiplied
        /// by 28, throws and is shown as a message instead.
        /// </summary>
        protected void LinkButtonCalcularCantidadVisitas_Click(object sender, EventArgs e) {
            if (!TextBoxVisitasDia.Text.Equals("")) {
                try {
                    int visitasDia = Convert.ToInt32(TextBoxVisitasDia.Text);
                    TextBoxVisitasSemana.Text = (visitasDia * 7).ToString();
                    TextBoxVisitasMes.Text = (visitasDia * 7 * 4).ToString();
                    TextBoxVisitasDia.Focus();
                } catch {
                    LabelMensaje.Text = "Debe ingresar un valor numérico valido para realizar calculo.";
                    LabelMensaje.Focus();
                }
            }
        }

        /// <summary>
        /// Same 7 and 28 multipliers as the visit calculator, on decimal values: 12.5 per visit
        /// gives 87.5 per week and 350 per month. Convert.ToDecimal parses with the current
        /// culture, so the accepted decimal separator depends on the server culture.
        /// </summary>
        protected void LinkButtonCalcularValorVisitas_Click(object sender, EventArgs e) {
            if (!TextBoxValorVisita.Text.Equals("")) {
                try {
                    decimal valorVisita = Convert.ToDecimal(TextBoxValorVisita.Text);
                    TextBoxValorSemana.Text = (valorVisita * 7).ToString();
                    TextBoxValorMes.Text = (valorVisita * 7 * 4).ToString();
                    TextBoxValorVisita.Focus();
                } catch {
                    LabelMensaje.Text = "Debe ingresar un valor numérico valido para realizar calculo.";
                    LabelMensaje.Focus();
                }
            }
        }

        /// <summary>
        /// Drops the session identifier list before leaving so it does not outlive this page.
        /// </summary>
        protected void LinkButtonCancelar_Click(object sender, EventArgs e) {
            Session["SessionListaIdentificadores"] = null;
            Response.Redirect("Vehiculos.aspx");
        }

        /// <summary>
        /// Disables the button while the save runs and re-enables it on every path, because the
        /// catch below takes any exception.
        /// </summary>
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e) {
            LinkButtonConfirmar.Enabled = false;
            try {
                Identificador identificador = new Identificador();
                RestriccionVehiculo restriccionVehiculo = new RestriccionVehiculo();
                Vehiculo vehiculo = new Vehiculo();
                VehiculoBL vehiculoBL = new VehiculoBL();
                //Llenar Vehiculo:
                vehiculo.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                vehiculo.IdClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                vehiculo.IdCuentaCliente = Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue);
                vehiculo.IdDescuentoClienteEDS = Convert.ToInt32(DropDownListDescuentoClienteEDS.SelectedValue);
                vehiculo.IdPropietario = Convert.ToInt32(DropDownListPropietario.SelectedValue);
                vehiculo.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                vehiculo.IdTipoVehiculo = DropDownListTipoVehiculo.SelectedValue;
                vehiculo.Placa = TextBoxPlaca.Text;
                //Llenar RestriccionVehiculo:
                restriccionVehiculo.Activa = true;
                restriccionVehiculo.IdPropietarioEDS = vehiculo.IdPropietarioEDS;
                // The restriction id is the one written into LabelIdRestriccionVehiculo when the
                // vehicle was loaded, so the update targets the existing restriction row.
                restriccionVehiculo.IdRestriccionVehiculo = Convert.ToInt32(LabelIdRestriccionVehiculo.Text);
                restriccionVehiculo.Placa = vehiculo.Placa;
                restriccionVehiculo.PorVolumen = Convert.ToBoolean(RadioButtonListPorVolumen.SelectedValue);
                // The weekly and monthly totals are read back from their own text boxes, not
                // recomputed, so values edited by hand after using a calculator button are kept.
                restriccionVehiculo.ValorMes = Convert.ToDecimal(TextBoxValorMes.Text);
                restriccionVehiculo.ValorSemana = Convert.ToDecimal(TextBoxValorSemana.Text);
                restriccionVehiculo.ValorVisita = Convert.ToDecimal(TextBoxValorVisita.Text);
                restriccionVehiculo.VisitasDia = Convert.ToInt32(TextBoxVisitasDia.Text);
                restriccionVehiculo.VisitasMes = Convert.ToInt32(TextBoxVisitasMes.Text);
                restriccionVehiculo.VisitasSemana = Convert.ToInt32(TextBoxVisitasSemana.Text);
                //Restricciones Dia:
                List<RestriccionDia> restriccionesDia = new List<RestriccionDia>();
                foreach (ListItem listItem in CheckBoxListRestriccionDia.Items) {
                    if (listItem.Selected) {
                        RestriccionDia restriccionDia = new RestriccionDia();
                        restriccionDia.Dia = Convert.ToInt32(listItem.Value);
                        restriccionDia.IdRestriccionVehiculo = restriccionVehiculo.IdRestriccionVehiculo;
                        restriccionesDia.Add(restriccionDia);
                    }
                }
                restriccionVehiculo.RestriccionesDia = restriccionesDia;
                //Restricciones Estacion:
                List<RestriccionEstacion> restriccionesEstacion = new List<RestriccionEstacion>();
                // Station ids are parsed to int from the checkbox values bound in TraerEstaciones.
                foreach (ListItem listItem in CheckBoxListRestriccionEstacion.Items) {
                    if (listItem.Selected) {
                        RestriccionEstacion restriccionEstacion = new RestriccionEstacion();
                        restriccionEstacion.IdEstacion = Convert.ToInt32(listItem.Value);
                        restriccionEstacion.IdRestriccionVehiculo = restriccionVehiculo.IdRestriccionVehiculo;
                        restriccionesEstacion.Add(restriccionEstacion);
                    }
                }
                restriccionVehiculo.RestriccionesEstacion = restriccionesEstacion;
                //Restricciones Familia Producto:
                List<RestriccionFamiliaProducto> restriccionesFamiliaProducto = new List<RestriccionFamiliaProducto>();
                // Product-family ids stay strings, matching the string keys bound in
                // TraerFamiliasProducto.
                foreach (ListItem listItem in CheckBoxListRestriccionFamiliaProducto.Items) {
                    if (listItem.Selected) {
                        RestriccionFamiliaProducto restriccionFamiliaProducto = new RestriccionFamiliaProducto();
                        restriccionFamiliaProducto.IdFamiliaProducto = listItem.Value;
                        restriccionFamiliaProducto.IdRestriccionVehiculo = restriccionVehiculo.IdRestriccionVehiculo;
                        restriccionesFamiliaProducto.Add(restriccionFamiliaProducto);
                    }
                }
                restriccionVehiculo.RestriccionesFamiliaProducto = restriccionesFamiliaProducto;
                // The vehicle and the restriction, with its three child lists, are handed over
                // together. The boolean result alone picks the success or error style and message.
                if (vehiculoBL.ActualizarVehiculoExtendido(vehiculo, restriccionVehiculo)) {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente.";
                } else {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
                }
            } catch (Exception ex) {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// One client query feeds two lists: the client list and the owner list both offer the
        /// station's clients, sorted by name. Only the owner list has "Ninguno" with value "0",
        /// placed after the "-1" placeholder.
        /// </summary>
        private void TraerClientesEDSyPropietarios(int idEstacion) {
            List<ClienteEDS> listaClientesEDS = new ClienteEDSBL().TraerClientesEDS(idEstacion);
            //Opciones Cliente EDS:
            List<KeyValuePair<int, string>> clientesEDS = new List<KeyValuePair<int, string>>();
            foreach (ClienteEDS clienteEDS in listaClientesEDS) {
                int key = clienteEDS.IdClienteEDS;
                string value = clienteEDS.Nombre;
                clientesEDS.Add(new KeyValuePair<int, string>(key, value));
            }
            DropDownListClienteEDS.Items.Clear();
            // Binding a KeyValuePair sequence by its Key and Value property names gives option
            // values of ids and option texts of names.
            DropDownListClienteEDS.DataSource = clientesEDS.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";
            //Opciones Propietarios:
            DropDownListPropietario.Items.Clear();
            DropDownListPropietario.DataSource = clientesEDS.OrderBy(item => item.Value);
            DropDownListPropietario.DataValueField = "Key";
            DropDownListPropietario.DataTextField = "Value";
            DropDownListPropietario.DataBind();
            DropDownListPropietario.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListPropietario.Items.Insert(1, new ListItem("Ninguno", "0"));
            DropDownListPropietario.SelectedValue = "-1";
        }

        /// <summary>
        /// Accounts of the given client, sorted by name, with only the "-1" placeholder. There is
        /// no "Ninguno" choice, unlike the discount list.
        /// </summary>
        private void TraerCuentasClienteEDS(int idClienteEDS) {
            List<CuentaClienteEDS> listaCuentasClienteEDS = new CuentaClienteEDSBL().TraerCuentasClienteEDS(idClienteEDS);
            //Opciones Cuenta Cliente EDS:
            List<KeyValuePair<int, string>> cuentasClienteEDS = new List<KeyValuePair<int, string>>();
            foreach (CuentaClienteEDS cuentaClienteEDS in listaCuentasClienteEDS) {
                int key = cuentaClienteEDS.IdCuentaCliente;
                string value = cuentaClienteEDS.Nombre;
                cuentasClienteEDS.Add(new KeyValuePair<int, string>(key, value));
            }
            DropDownListCuentaClienteEDS.Items.Clear();
            DropDownListCuentaClienteEDS.DataSource = cuentasClienteEDS.OrderBy(item => item.Value);
            DropDownListCuentaClienteEDS.DataValueField = "Key";
            DropDownListCuentaClienteEDS.DataTextField = "Value";
            DropDownListCuentaClienteEDS.DataBind();
            DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCuentaClienteEDS.SelectedValue = "-1";
        }

        /// <summary>
        /// Discounts have no name, so the text is built from the id plus the amount. For example,
        /// id 7 at 10 percent shows "7 - Porcentaje: 10%". A money amount uses the "c" currency
        /// format of the current culture.
        /// </summary>
        private void TraerDescuentosClienteEDS(int idClienteEDS) {
            List<DescuentoClienteEDS> listaDescuentosClienteEDS = new DescuentoClienteEDSBL().TraerDescuentosClienteEDS(idClienteEDS);
            //Opciones Descuento Cuenta Cliente EDS:
            List<KeyValuePair<int, string>> descuentosClienteEDS = new List<KeyValuePair<int, string>>();
            foreach (DescuentoClienteEDS descuentoClienteEDS in listaDescuentosClienteEDS) {
                int key = descuentoClienteEDS.IdDescuentoClienteEDS;
                string value = descuentoClienteEDS.IdDescuentoClienteEDS.ToString();
                if (descuentoClienteEDS.EsPorcentaje) {
                    value += " - Porcentaje: " + descuentoClienteEDS.Valor + "%";
                } else {
                    value += " - Dinero: " + descuentoClienteEDS.Valor.ToString("c");
                }
                descuentosClienteEDS.Add(new KeyValuePair<int, string>(key, value));
            }
            DropDownListDescuentoClienteEDS.Items.Clear();
            // Sorting is by that text as a string, not by id, so "10 - ..." comes before "7 -
            // ...".
            DropDownListDescuentoClienteEDS.DataSource = descuentosClienteEDS.OrderBy(item => item.Value);
            DropDownListDescuentoClienteEDS.DataValueField = "Key";
            DropDownListDescuentoClienteEDS.DataTextField = "Value";
            DropDownListDescuentoClienteEDS.DataBind();
            DropDownListDescuentoClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            // "Ninguno" with value "0" lets a vehicle have no discount, separate from the
            // unselected "-1".
            DropDownListDescuentoClienteEDS.Items.Insert(1, new ListItem("Ninguno", "0"));
            DropDownListDescuentoClienteEDS.SelectedValue = "-1";
        }

        /// <summary>
        /// Stations belonging to the session's owner, sorted by name, become restriction
        /// checkboxes. No placeholder is added, since nothing needs to be selected.
        /// </summary>
        private void TraerEstaciones() {
            List<Estacion> listaEstaciones = new EstacionBL().TraerEstacionesPropietario(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            //Opciones Estaciones:
            List<KeyValuePair<int, string>> estaciones = new List<KeyValuePair<int, string>>();
            foreach (Estacion estacion in listaEstaciones) {
                int key = estacion.IdEstacion;
                string value = estacion.NombreEstacion;
                estaciones.Add(new KeyValuePair<int, string>(key, value));
            }
            //CheckBoxes Restricción Estaciones:
            CheckBoxListRestriccionEstacion.Items.Clear();
            CheckBoxListRestriccionEstacion.DataSource = estaciones.OrderBy(item => item.Value);
            CheckBoxListRestriccionEstacion.DataValueField = "Key";
            CheckBoxListRestriccionEstacion.DataTextField = "Value";
            CheckBoxListRestriccionEstacion.DataBind();
        }

        /// <summary>
        /// Product families have string keys and are bound as checkboxes sorted by name, with no
        /// placeholder.
        /// </summary>
        private void TraerFamiliasProducto() {
            List<FamiliaProducto> listaFamiliasProducto = new FamiliaProductoBL().traerFamiliasProducto();
            //Opciones Familias Producto:
            List<KeyValuePair<string, string>> familiasProducto = new List<KeyValuePair<string, string>>();
            foreach (FamiliaProducto familiaProducto in listaFamiliasProducto) {
                string key = familiaProducto.idFamiliaProducto;
                string value = familiaProducto.familiaProducto;
                familiasProducto.Add(new KeyValuePair<string, string>(key, value));
            }
            //CheckBoxes Restricción Familias Producto:
            CheckBoxListRestriccionFamiliaProducto.Items.Clear();
            CheckBoxListRestriccionFamiliaProducto.DataSource = familiasProducto.OrderBy(item => item.Value);
            CheckBoxListRestriccionFamiliaProducto.DataValueField = "Key";
            CheckBoxListRestriccionFamiliaProducto.DataTextField = "Value";
            CheckBoxListRestriccionFamiliaProducto.DataBind();
        }

        /// <summary>
        /// Identifier types are keyed by string id. The "Placa" type's display text and its "PLACA"
        /// value are what the identifier handlers check.
        /// </summary>
        private void TraerTiposIdentificador() {
            List<TipoIdentificador> listaTiposIdentificador = new IdentificadorBL().TraerTiposIdentificador();
            //Opciones Tipo Identificador:
            List<KeyValuePair<string, string>> tiposIdentificador = new List<KeyValuePair<string, string>>();
            foreach (TipoIdentificador tipoIdentificador in listaTiposIdentificador) {
                string key = tipoIdentificador.IdTipoIdentificador;
                string value = tipoIdentificador.Nombre;
                tiposIdentificador.Add(new KeyValuePair<string, string>(key, value));
            }
            DropDownListTipoIdentificador.Items.Clear();
            DropDownListTipoIdentificador.DataSource = tiposIdentificador.OrderBy(item => item.Value);
            DropDownListTipoIdentificador.DataValueField = "Key";
            DropDownListTipoIdentificador.DataTextField = "Value";
            DropDownListTipoIdentificador.DataBind();
            DropDownListTipoIdentificador.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTipoIdentificador.SelectedValue = "-1";
        }

        /// <summary>
        /// Vehicle types keyed by string id, sorted by name, behind a "-1" placeholder.
        /// </summary>
        private void TraerTiposVehiculo() {
            List<TipoVehiculo> listaTiposVehiculo = new VehiculoBL().TraerTiposVehiculo();
            //Opciones Tipo Vehiculo:
            List<KeyValuePair<string, string>> tiposVehiculo = new List<KeyValuePair<string, string>>();
            foreach (TipoVehiculo tipoVehiculo in listaTiposVehiculo) {
                string key = tipoVehiculo.IdTipoVehiculo;
                string value = tipoVehiculo._TipoVehiculo;
                tiposVehiculo.Add(new KeyValuePair<string, string>(key, value));
            }
            DropDownListTipoVehiculo.Items.Clear();
            DropDownListTipoVehiculo.DataSource = tiposVehiculo.OrderBy(item => item.Value);
            DropDownListTipoVehiculo.DataValueField = "Key";
            DropDownListTipoVehiculo.DataTextField = "Value";
            DropDownListTipoVehiculo.DataBind();
            DropDownListTipoVehiculo.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTipoVehiculo.SelectedValue = "-1";
        }

        /// <summary>
        /// Loads the vehicle and its restriction into the already-bound controls. Each
        /// SelectedValue assignment needs that value to exist among the options. Boolean fields are
        /// matched through ToString(), so the Activo list and the PorVolumen radio list must use
        /// "True" and "False" as values.
        /// </summary>
        private void TraerVehiculoIdentificadoresRestricciones(int idPropietarioEDS, string placa) {
            VehiculoBL vehiculoBL = new VehiculoBL();
            Vehiculo vehiculo = new Vehiculo();
            vehiculo = vehiculoBL.TraerVehiculo(idPropietarioEDS, placa);
            DropDownListActivo.SelectedValue = vehiculo.Activo.ToString();
            DropDownListClienteEDS.SelectedValue = vehiculo.IdClienteEDS.ToString();
            DropDownListPropietario.SelectedValue = vehiculo.IdPropietario.ToString();
            DropDownListTipoVehiculo.SelectedValue = vehiculo.IdTipoVehiculo.ToString();
            TextBoxPlaca.Text = vehiculo.Placa;
            // The client id is read back from the list just set. The account and discount lists
            // are empty until they are filled for that client, so the fill has to happen before
            // the stored account and discount can be selected.
            int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
            DropDownListCuentaClienteEDS.Items.Clear();
            TraerCuentasClienteEDS(idClienteEDS);
            DropDownListCuentaClienteEDS.SelectedValue = vehiculo.IdCuentaCliente.ToString();
            DropDownListDescuentoClienteEDS.Items.Clear();
            TraerDescuentosClienteEDS(idClienteEDS);
            DropDownListDescuentoClienteEDS.SelectedValue = vehiculo.IdDescuentoClienteEDS.ToString();
            //Traer Identificadores:
            TraerIdentificadoresVehiculo(idPropietarioEDS, placa);
            //Traer Restricción Vehículo:
            RestriccionVehiculoBL restriccionVehiculoBL = new RestriccionVehiculoBL();
            // The three child lists are fetched by the restriction's id, so the restriction has to
            // be read first.
            RestriccionVehiculo restriccionVehiculo = restriccionVehiculoBL.TraerRestriccionVehiculo(idPropietarioEDS, placa);
            List<RestriccionDia> restriccionDia = restriccionVehiculoBL.TraerRestriccionesDia(restriccionVehiculo.IdRestriccionVehiculo);
            List<RestriccionEstacion> restriccionEstacion = restriccionVehiculoBL.TraerRestriccionesEstacion(restriccionVehiculo.IdRestriccionVehiculo);
            List<RestriccionFamiliaProducto> restriccionFamiliaProducto = restriccionVehiculoBL.TraerRestriccionesFamiliaProducto(restriccionVehiculo.IdRestriccionVehiculo);
            // Keeps the restriction id in the label so LinkButtonConfirmar_Click can update the
            // same restriction.
            LabelIdRestriccionVehiculo.Text = restriccionVehiculo.IdRestriccionVehiculo.ToString();
            TextBoxVisitasDia.Text = restriccionVehiculo.VisitasDia.ToString();
            TextBoxVisitasSemana.Text = restriccionVehiculo.VisitasSemana.ToString();
            TextBoxVisitasMes.Text = restriccionVehiculo.VisitasMes.ToString();
            RadioButtonListPorVolumen.SelectedValue = restriccionVehiculo.PorVolumen.ToString();
            TextBoxValorVisita.Text = restriccionVehiculo.ValorVisita.ToString();
            TextBoxValorSemana.Text = restriccionVehiculo.ValorSemana.ToString();
            TextBoxValorMes.Text = restriccionVehiculo.ValorMes.ToString();
            //Mostrar restricciones seleccionadas en CheckBoxLists:
            foreach (RestriccionDia restDia in restriccionDia) {
                foreach (ListItem listItem in CheckBoxListRestriccionDia.Items) {
                    if (restDia.Dia.ToString().Equals(listItem.Value)) {
                        listItem.Selected = true;
                        break;
                    }
                }
            }
            // Stations are matched the same way, so a restricted station that is no longer among
            // the owner's stations stays unchecked.
            foreach (RestriccionEstacion restEstacion in restriccionEstacion) {
                foreach (ListItem listItem in CheckBoxListRestriccionEstacion.Items) {
                    if (restEstacion.IdEstacion.ToString().Equals(listItem.Value)) {
                        listItem.Selected = true;
                        break;
                    }
                }
            }
            // Product families are compared as strings directly, without ToString, since their ids
            // are already strings.
            foreach (RestriccionFamiliaProducto restFamiliaProducto in restriccionFamiliaProducto) {
                foreach (ListItem listItem in CheckBoxListRestriccionFamiliaProducto.Items) {
                    if (restFamiliaProducto.IdFamiliaProducto.Equals(listItem.Value)) {
                        listItem.Selected = true;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Stores the list in Session and binds the grid to that same list.
        /// GridViewIdentificadores_RowCommand depends on this to turn a row index into an
        /// identifier, so both must always be refreshed together.
        /// </summary>
        private void TraerIdentificadoresVehiculo(int idPropietarioEDS, string placa) {
            List<Identificador> listaIdentificadores = new IdentificadorBL().TraerIdentificadoresVehiculo(idPropietarioEDS, placa);
            Session["SessionListaIdentificadores"] = listaIdentificadores;
            GridViewIdentificadores.DataSource = listaIdentificadores;
            GridViewIdentificadores.DataBind();
        }
    }
}
