/*
 * Manages the setup of the station tied to the logged-in session: islands, dispensers, positions,
 * grades, tanks and product prices. On the first request, Page_Load fills the station fields and
 * every grid and drop-down list from the business-layer classes, keyed by the session's station
 * id. Each add button builds an entity from the form, inserts it and rebinds the affected grid and
 * lists. The Editar command on the island, dispenser, position and tank grids flips a row's active
 * flag using that row's data keys. Two cascades feed the grade form: the selected dispenser drives
 * the position list, and the selected tank drives the price-level list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class AdminEstacion : System.Web.UI.Page
    {
        /// <summary>
        /// Set in Page_Load on every request; the loaders and insert handlers read the station id
        /// from it, which works because postback event handlers run after Page_Load.
        /// </summary>
        private Entidades.SessionIslero vlSessionIslero;

        protected void Page_Load(object sender, EventArgs e)
        {

            vlSessionIslero = (Entidades.SessionIslero)Session["Islero"];

            // Response.Redirect ends the request here, so the loaders below never run with a null
            // session.
            if (vlSessionIslero == null)
                Response.Redirect("Default.aspx");

            // Loads only on the first request; postbacks rely on view state for the bound
            // controls, and each handler rebinds just what it changed.
            if (!this.Page.IsPostBack)
            {
                this.cargarEstacion();
                this.cargarProductos();
                this.cargarIslas();
                this.cargarDispensadores();
                this.cargarPosiciones();
                this.cargarGrados();
                this.cargarTanques();
                this.cargarFamiliasProducto();
                this.cargarNivelesPrecio();
                this.cargarPreciosProducto();
            }

        }

        protected void Page_Init(object sender, EventArgs e)
        {
            // The FindControl result is discarded; the call is made so each accordion pane builds
            // its child controls during Init, before view state and postback events reach the
            // controls inside the panes.
            foreach (AjaxControlToolkit.AccordionPane pane in AccordionEstacion.Panes)
            {
                pane.FindControl("nothing");
            }

        }

        private void cargarEstacion()
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();

            // Only the station id, name and flag id are shown; a null station or name makes the
            // ToString calls below throw.
            Entidades.Estacion lsEstacion  = lsEstacionBL.traerEstacion(vlSessionIslero.idEstacion);
            this.TextBoxIdEstacion.Text = lsEstacion.IdEstacion.ToString();
            this.TextBoxNombreEstacion.Text = lsEstacion.NombreEstacion.ToString();
            this.TextBoxBandera.Text = lsEstacion.IdBandera.ToString();
        }
        /// <summary>
        /// Fills only the tank form's product list; its value is idProducto, which is parsed as an
        /// int when a tank is added.
        /// </summary>
        private void cargarProductos()
        {
            IOTControl.ProductoBL lsProductoBL = new IOTControl.ProductoBL();

            List<Entidades.Producto> productos = lsProductoBL.traerProductos();

            this.DropDownListProductoTanque.DataSource = productos;
            this.DropDownListProductoTanque.DataTextField = "nombreProducto";
            this.DropDownListProductoTanque.DataValueField = "idProducto";
            this.DropDownListProductoTanque.DataBind();

        }

        /// <summary>
        /// Binds every price level to the price form's list; unlike cargarNivelPrecioTanque, this
        /// list is not filtered by tank.
        /// </summary>
        private void cargarNivelesPrecio()
        {
            IOTControl.ProductoBL lsProductoBL = new IOTControl.ProductoBL();

            List<Entidades.NivelPrecio> lsNivelesPrecio = lsProductoBL.traerNivelesPrecio();
                       
            this.DropDownListNivelPrecio.DataSource = lsNivelesPrecio;
            this.DropDownListNivelPrecio.DataTextField = "nivelPrecio";
            this.DropDownListNivelPrecio.DataValueField = "idNivelPrecio";
            this.DropDownListNivelPrecio.DataBind();

        }

        /// <summary>
        /// Families bound here supply idFamiliaProducto, which is passed on as a string when a
        /// price is added.
        /// </summary>
        private void cargarFamiliasProducto()
        {
            IOTControl.FamiliaProductoBL lsFamiliaProductoBL = new IOTControl.FamiliaProductoBL();

            List<Entidades.FamiliaProducto> familias = lsFamiliaProductoBL.traerFamiliasProducto();

            this.DropDownListFamiliaProducto.DataSource = familias;
            this.DropDownListFamiliaProducto.DataTextField = "familiaProducto";
            this.DropDownListFamiliaProducto.DataValueField = "idFamiliaProducto";
            this.DropDownListFamiliaProducto.DataBind();

        }

        /// <summary>
        /// Binds one dispenser list to the grid and to two drop-downs, the position form's and the
        /// grade form's, then loads positions for whatever the grade list now selects.
        /// </summary>
        private void cargarDispensadores()
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();
            List<Entidades.Dispensador> dispensadores = lsEstacionBL.traerDispensadores(vlSessionIslero.idEstacion);

            this.GridViewDispensadores.DataSource = dispensadores;
            this.GridViewDispensadores.DataBind();

            this.DropDownListDispensador.DataSource = dispensadores;
            this.DropDownListDispensador.DataTextField = "NumeroDispensadorLocal";
            this.DropDownListDispensador.DataValueField = "IdDispensador";
            this.DropDownListDispensador.DataBind();

            this.DropDownListDispensadorGrado.DataSource = dispensadores;
            this.DropDownListDispensadorGrado.DataTextField = "NumeroDispensadorLocal";
            this.DropDownListDispensadorGrado.DataValueField = "IdDispensador";
            this.DropDownListDispensadorGrado.DataBind();

            // After DataBind the grade list selects its first item, so positions load for the
            // first dispenser; with no dispensers, SelectedValue is an empty string and that is
            // what gets passed.
            this.cargarPosicionesDispensador(this.DropDownListDispensadorGrado.SelectedValue);

        }
        /// <summary>
        /// Rebinds only the positions grid; the grade form's position list is built separately by
        /// cargarPosicionesDispensador.
        /// </summary>
        private void cargarPosiciones()
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();
            List<Entidades.Posicion> posiciones = lsEstacionBL.traerPosiciones(vlSessionIslero.idEstacion);

            this.GridViewPosicion.DataSource = posiciones;
            this.GridViewPosicion.DataBind();                       

        }
        /// <summary>
        /// Grades are bound to the grid only; no list on this page is built from them.
        /// </summary>
        private void cargarGrados()
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();
            List<Entidades.Grado> grados = lsEstacionBL.traerGrados(vlSessionIslero.idEstacion);

            this.GridViewGrados.DataSource = grados;
            this.GridViewGrados.DataBind();

        }
        /// <summary>
        /// Takes the dispenser id as a string, matching idDispensador, which is text typed by the
        /// user when a dispenser is added.
        /// </summary>
        private void cargarPosicionesDispensador(String pIdDispensador)
        {
            IOTControl.DispensadorBL lsDispensadorBL = new IOTControl.DispensadorBL();
            List<Entidades.Posicion> posiciones = lsDispensadorBL.traerPosicionesDispensador(pIdDispensador);


            this.DropDownListPosicionGrado.DataSource = posiciones;
            this.DropDownListPosicionGrado.DataValueField = "IdPosicion";
            this.DropDownListPosicionGrado.DataTextField = "NumeroPosicionLocal";
            this.DropDownListPosicionGrado.DataBind();



        }
        /// <summary>
        /// The island list bound here supplies the idIsla used when a dispenser is added.
        /// </summary>
        private void cargarIslas()
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();
            List<Entidades.Isla> islas = lsEstacionBL.traerIslas(vlSessionIslero.idEstacion);

            this.GridViewIslas.DataSource = islas;
            this.GridViewIslas.DataBind();

            this.DropDownListIslas.DataSource = islas;
            this.DropDownListIslas.DataTextField = "numeroLocal";
            this.DropDownListIslas.DataValueField = "idIsla";
            this.DropDownListIslas.DataBind();

        }
        
        /// <summary>
        /// Station prices are bound to the grid only; this runs again after each price insert.
        /// </summary>
        private void cargarPreciosProducto()
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();
            List<Entidades.PrecioProducto> precios = lsEstacionBL.traerPreciosProducto(vlSessionIslero.idEstacion);

            this.GridViewPreciosProductos.DataSource = precios;
            this.GridViewPreciosProductos.DataBind();


         }
        /// <summary>
        /// Binds tanks to the grid and to the grade form's tank list, then loads that tank's price
        /// levels.
        /// </summary>
        private void cargarTanques()
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();
            List<Entidades.Tanque> tanques = lsEstacionBL.traerTanques(vlSessionIslero.idEstacion);

            this.GridViewTanques.DataSource = tanques;
            this.GridViewTanques.DataBind();

            this.DropDownListTanqueGrado.DataSource = tanques;
            this.DropDownListTanqueGrado.DataValueField = "idTanque";
            this.DropDownListTanqueGrado.DataTextField = "numeroYNombreProducto";
            this.DropDownListTanqueGrado.DataBind();

            // SelectedIndex is -1 only when the list is empty, so with no tanks the price-level
            // list is left as it was.
            if (this.DropDownListTanqueGrado.SelectedIndex != -1)
            {
                int idTanque = int.Parse(this.DropDownListTanqueGrado.SelectedValue);
                cargarNivelPrecioTanque(idTanque);
            }
            


        }

        /// <summary>
        /// Rebuilds the grade form's price-level list for one tank; it is called by the tank
        /// loader, the price insert and the tank list's change event.
        /// </summary>
        private void cargarNivelPrecioTanque(int pIdTanque)
        {
            IOTControl.TanqueBL lsTanqueBL = new IOTControl.TanqueBL();
            List<Entidades.NivelPrecio> niveles = lsTanqueBL.traerNivelesPrecio(pIdTanque);
            this.DropDownListNivelPrecioGrado.DataSource = niveles;
            this.DropDownListNivelPrecioGrado.DataValueField = "idNivelPrecio";
            this.DropDownListNivelPrecioGrado.DataTextField = "nivelPrecioYPrecio";
            this.DropDownListNivelPrecioGrado.DataBind();


        }
       

        /// <summary>
        /// A non-numeric island number makes int.Parse throw FormatException, and nothing in this
        /// handler catches it.
        /// </summary>
        protected void ButtonAgregarIsla_Click(object sender, EventArgs e)
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();
            Entidades.Isla isla = new Entidades.Isla();
            isla.IdEstacion = vlSessionIslero.idEstacion;
            isla.numeroLocal = int.Parse(this.TextBoxNumeroIslaLocal.Text);
            isla.activo = this.CheckBoxIslaActiva.Checked;
            lsEstacionBL.insertarIsla(isla);
            // Rebinding reloads both the island grid and the dispenser form's island list, so the
            // new island can be picked at once.
            this.cargarIslas();
              

        }

        /// <summary>
        /// CommandArgument holds the clicked row's index, and the grid's DataKeyNames must include
        /// idIsla and activo for the lookups below.
        /// </summary>
        protected void GridViewIslas_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Editar"))
            {
                int index = int.Parse(e.CommandArgument.ToString());
                IOTControl.IslaBL lsIslaBL = new IOTControl.IslaBL();
                int idIsla = int.Parse(GridViewIslas.DataKeys[index].Values["idIsla"].ToString());
                bool activo = bool.Parse(GridViewIslas.DataKeys[index].Values["activo"].ToString());
                // Sends the negated flag, so each click toggles the island between active and
                // inactive; the grid is then reloaded to show the stored state.
                lsIslaBL.cambiarEstadoIsla(idIsla, !activo);
                this.cargarIslas();
            }
            
        }

        /// <summary>
        /// The dispenser id is free text from the form, trimmed; marca and modelo are stored as
        /// empty strings.
        /// </summary>
        protected void ButtonAgregarDispensador_Click(object sender, EventArgs e)
        {
            IOTControl.IslaBL lsIslaBL = new IOTControl.IslaBL();

            Entidades.Dispensador dispensador = new Entidades.Dispensador();
            dispensador.idDispensador =  this.TextBoxIdDispensador.Text.Trim();
            dispensador.idIsla = int.Parse(this.DropDownListIslas.SelectedValue);
            dispensador.numeroDispensadorLocal = int.Parse(this.TextBoxNumeroDispensador.Text);
            dispensador.marca = "";
            dispensador.modelo = "";
            dispensador.activo = this.CheckBoxDispensadorActivo.Checked;
            lsIslaBL.insertarDispensador(dispensador);
            // Reloading dispensers also rebuilds the grade form's position list, because
            // cargarDispensadores ends by calling cargarPosicionesDispensador.
            this.cargarDispensadores();


        }

        /// <summary>
        /// Editar toggles the dispenser's active flag as with islands; Configuracion passes the
        /// row's dispenser id to solicitarConfiguracion and reloads nothing.
        /// </summary>
        protected void GridViewDispensadores_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Editar"))
            {
                int index = int.Parse(e.CommandArgument.ToString());
                IOTControl.DispensadorBL lsDispensadorBL =  new IOTControl.DispensadorBL();               
                String idDispensador = GridViewDispensadores.DataKeys[index].Values["idDispensador"].ToString();
                bool activo = bool.Parse(GridViewDispensadores.DataKeys[index].Values["activo"].ToString());
                lsDispensadorBL.cambiarEstadoDispensador(idDispensador, !activo);
                this.cargarDispensadores();

            }

            if (e.CommandName.Equals("Configuracion"))
            {
                int index = int.Parse(e.CommandArgument.ToString());
                IOTControl.DispensadorBL lsDispensadorBL = new IOTControl.DispensadorBL();
                String idDispensador = GridViewDispensadores.DataKeys[index].Values["idDispensador"].ToString();
                lsDispensadorBL.solicitarConfiguracion(idDispensador);


            }

        }

        /// <summary>
        /// Links the position to the dispenser chosen in the position form and stores the grade
        /// count typed by the user.
        /// </summary>
        protected void ButtonAgregarPosicion_Click(object sender, EventArgs e)
        {
            IOTControl.DispensadorBL lsDispensadorBL = new IOTControl.DispensadorBL();

            Entidades.Posicion posicion = new Entidades.Posicion();
            posicion.numeroPosicionLocal = int.Parse(this.TextBoxPosicion.Text);
            posicion.numeroGrados = int.Parse(this.TextBoxGrados.Text);
            posicion.activo = this.CheckBoxPosicionActiva.Checked;
            posicion.idDispensador = this.DropDownListDispensador.SelectedValue;
            lsDispensadorBL.insertarPosicion(posicion);
            // Only the positions grid is rebound; the grade form's position list refreshes when
            // the dispenser selection changes or dispensers are reloaded.
            cargarPosiciones();
        }

        /// <summary>
        /// Same toggle pattern as the island grid, using idPosicion and activo from the row's data
        /// keys.
        /// </summary>
        protected void GridViewPosicion_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Editar"))
            {
                int index = int.Parse(e.CommandArgument.ToString());
                IOTControl.PosicionBL lsPosicionBL = new IOTControl.PosicionBL();
                
                int idPosicion = int.Parse(GridViewPosicion.DataKeys[index].Values["idPosicion"].ToString());
                bool activo = bool.Parse(GridViewPosicion.DataKeys[index].Values["activo"].ToString());
                lsPosicionBL.cambiarEstadoPosicion(idPosicion, !activo);
                this.cargarPosiciones();

            }
        }

        /// <summary>
        /// Volume and height go through double.Parse under the request's culture, so the decimal
        /// separator typed must match that culture.
        /// </summary>
        protected void ButtonAgregarTanque_Click(object sender, EventArgs e)
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();

            Entidades.Tanque tanque = new Entidades.Tanque();
            tanque.numeroTanqueLocal = int.Parse(this.TextBoxNumeroTanque.Text);
            tanque.volumenTanque =  double.Parse(this.TextBoxVolumenTanque.Text);
            tanque.alturaTanque= double.Parse(this.TextBoxAlturaTanque.Text);
            tanque.activo = this.CheckBoxTanqueActivo.Checked;
            tanque.idProducto = int.Parse(this.DropDownListProductoTanque.SelectedValue);
            tanque.idEstacion = vlSessionIslero.idEstacion;
            lsEstacionBL.insertarTanque(tanque);
            // Reloading tanks also refreshes the grade form's tank list and its price levels.
            this.cargarTanques();
        }

        /// <summary>
        /// Toggles a tank's active flag, then reloads tanks and the dependent price-level list.
        /// </summary>
        protected void GridViewTanques_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Editar"))
            {
                int index = int.Parse(e.CommandArgument.ToString());
                IOTControl.TanqueBL lsTanqueBL = new IOTControl.TanqueBL();

                int idTanque = int.Parse(GridViewTanques.DataKeys[index].Values["idTanque"].ToString());
                bool activo = bool.Parse(GridViewTanques.DataKeys[index].Values["activo"].ToString());
                lsTanqueBL.cambiarEstadoTanque(idTanque, !activo);
                this.cargarTanques();

            }
        }

        protected void ButtonAgregarPrecioProducto_Click(object sender, EventArgs e)
        {
            IOTControl.EstacionBL lsEstacionBL = new IOTControl.EstacionBL();

            Entidades.PrecioProducto lsPrecioProducto = new Entidades.PrecioProducto();
            lsPrecioProducto.idEstacion = vlSessionIslero.idEstacion;
            lsPrecioProducto.precio = decimal.Parse(this.TextBoxPrecioProducto.Text);
            lsPrecioProducto.idFamiliaProducto = this.DropDownListFamiliaProducto.SelectedValue;
            // For a DropDownList, Text returns the selected value, so this reads idNivelPrecio
            // just as SelectedValue would.
            lsPrecioProducto.idNivelPrecio = int.Parse(this.DropDownListNivelPrecio.Text);
            lsEstacionBL.insertarPrecioProducto(lsPrecioProducto);
            this.cargarPreciosProducto();
            // Rebuilds the grade form's price levels for the selected tank so that list is read
            // again after the insert; skipped when there are no tanks.
            if (this.DropDownListTanqueGrado.SelectedIndex != -1)
                this.cargarNivelPrecioTanque(int.Parse(this.DropDownListTanqueGrado.SelectedValue));

        }

        /// <summary>
        /// New grades are always stored active; the tank, price level and position come from the
        /// cascading lists, so all three must hold items or int.Parse fails on an empty value.
        /// </summary>
        protected void ButtonAgregarGrado_Click(object sender, EventArgs e)
        {
            IOTControl.PosicionBL lsPosicionBL = new IOTControl.PosicionBL();
            Entidades.Grado lsGrado = new Entidades.Grado();
            lsGrado.numeroGradoLocal = int.Parse(this.TextBoxNumeroGrado.Text);
            lsGrado.idTanque = int.Parse(this.DropDownListTanqueGrado.SelectedValue);
            lsGrado.idNivelPrecio = int.Parse(this.DropDownListNivelPrecioGrado.SelectedValue);
            lsGrado.idPosicion = int.Parse(this.DropDownListPosicionGrado.SelectedValue);
            lsGrado.activo = true;
            lsPosicionBL.insertarGrado(lsGrado);
            this.cargarGrados();
        }

        /// <summary>
        /// Cascade step: a new dispenser choice rebuilds the grade form's position list.
        /// </summary>
        protected void DropDownListDispensadorGrado_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.cargarPosicionesDispensador(this.DropDownListDispensadorGrado.SelectedValue);
        }

        /// <summary>
        /// Cascade step: a new tank choice rebuilds the grade form's price-level list.
        /// </summary>
        protected void DropDownListTanqueGrado_SelectedIndexChanged(object sender, EventArgs e)
        {            
            this.cargarNivelPrecioTanque(int.Parse(this.DropDownListTanqueGrado.SelectedValue));

        }
    }
}
