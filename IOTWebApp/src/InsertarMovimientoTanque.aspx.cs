/*
 * Code-behind for a form that records a volume movement on one of the station's tanks. Page_Load
 * first redirects any session whose station modules lack "INVCO". On the first request it then
 * fills the tank and movement-type dropdowns from EstacionBL and TanqueBL. Confirming builds an
 * Entidades.MovimientoTanque from the form, the session's station and user, and the current time,
 * then passes it to TanqueBL.InsertarMovimientoTanque. The form is cleared after every attempt,
 * and only a returned -1 counts as failure.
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
    public partial class InsertarMovimientoTanque : System.Web.UI.Page
    {
        // Definición de atributos de la clase.
        private Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both ModulosEstacion and UsuarioRegistrado are read from this object, so it must be
            // in the session before the page is used.
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // The module check runs on every request, postbacks included, before any catalog or
            // handler code. Response.Redirect(url) ends the response, so nothing after it runs for
            // such a session.
            if (!sessionSky.ModulosEstacion.Contains("INVCO"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // The lists are bound only on the first GET; view state keeps their items and
            // selection across postbacks.
            if (!Page.IsPostBack)
            {
                this.TraerTanques(sessionSky.IdEstacion);
                this.TraerTiposMovimientoTanqueVisibles();
                this.DropDownListTanque.Focus();
            }
        }
        //Limpiar Formulario
        void LimpiarFormulario()
        {
            // Both catalog methods insert a "-1" placeholder, which these assignments select.
            DropDownListTanque.SelectedValue = "-1";
            DropDownListTipoMovimiento.SelectedValue = "-1";
            TextBoxComentario.Text = "";
            TextBoxVolumen.Text = "";
        }

        #region "Botones"
        /// <summary>
        /// Cancelar.
        /// </summary>
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MovimientosTanque.aspx");
        }
        /// <summary>
        /// Confirma la insersión de un registro nuevo.
        /// </summary>
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Desactiva confirmar para evitar doble ejecución.
            this.LinkButtonConfirmar.Enabled = false;
            try
            {
                TanqueBL tanqueBL = new TanqueBL();

                Entidades.MovimientoTanque movimientoTanque = new Entidades.MovimientoTanque();
                movimientoTanque.Comentario = this.TextBoxComentario.Text;
                // The movement is stamped with the server's local clock at the moment of
                // confirming; the user enters no date.
                movimientoTanque.FechaMovimiento = DateTime.Now;
                movimientoTanque.IdEstacion = this.sessionSky.IdEstacion;
                movimientoTanque.IdTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
                movimientoTanque.IdTipoMovimientoTanque = Convert.ToInt32(DropDownListTipoMovimiento.SelectedValue);
                movimientoTanque.IdUsuario = this.sessionSky.UsuarioRegistrado.IdUsuario;
                // Marks the row as entered by a person, with IdUsuario taken from the logged-in
                // user held in the session.
                movimientoTanque.TipoUsuario = "USUARIO";
                // Convert.ToDecimal follows the server culture. An empty or non-numeric volume
                // throws FormatException and ends in the catch below.
                movimientoTanque.Volumen = Convert.ToDecimal(TextBoxVolumen.Text);

                // The returned value is stored as the movement id and is also read as the status.
                movimientoTanque.IdMovimientoTanque = tanqueBL.InsertarMovimientoTanque(movimientoTanque);

                // Only -1 is treated as failure. Any other return, 0 included, is shown as the new
                // record id.
                if (!movimientoTanque.IdMovimientoTanque.Equals(-1))
                {
                    this.LabelMensaje.CssClass = "alert alert-success";
                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + movimientoTanque.IdMovimientoTanque.ToString();
                }
                else
                {
                    this.LabelMensaje.CssClass = "alert alert-danger";
                    this.LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
                }
            }
            catch (Exception ex)
            {
                this.LabelMensaje.CssClass = "alert alert-danger";
                this.LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            // Activa Confirmar.
            this.LinkButtonConfirmar.Enabled = true;
            // This runs after success, failure and caught exceptions alike, so the user re-enters
            // every field after an error.
            LimpiarFormulario();
        }     

        #endregion
        #region "Catálogos"
        /// <summary>
        /// TraerTanques.
        /// </summary>
        /// <param name="idEstacion"></param>
        private void TraerTanques(int idEstacion)
        {          
            EstacionBL estacionBL = new EstacionBL();
            // Tanks come from EstacionBL for the session's station. Each id becomes the item value
            // and numeroYNombreProducto becomes its visible text.
            List<Entidades.Tanque> r = estacionBL.traerTanques(sessionSky.IdEstacion);
            List<KeyValuePair<int, string>> l = new List<KeyValuePair<int, string>>();

            foreach (var item in r)
            {
                int idTanque = item.idTanque;
                string numeroYNombreProducto = item.numeroYNombreProducto; 
                l.Add(new KeyValuePair<int, string>(idTanque, numeroYNombreProducto));
            }

            this.DropDownListTanque.Items.Clear();
            // Items are sorted by text as strings, so texts starting with digits order character
            // by character; for example, "10…" comes before "2…".
            this.DropDownListTanque.DataSource = l.OrderBy(item => item.Value);
            this.DropDownListTanque.DataValueField = "Key";
            this.DropDownListTanque.DataTextField = "Value";
            this.DropDownListTanque.DataBind();
            this.DropDownListTanque.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            this.DropDownListTanque.SelectedValue = "-1";
        }

        /// <summary>
        /// Traer TiposMovimientoTanqueVisibles.
        /// </summary>
        private void TraerTiposMovimientoTanqueVisibles()
        {
            TanqueBL tanqueBL = new TanqueBL();

            // The movement types come from TanqueBL, which takes no station argument.
            List<Entidades.TipoMovimientoTanque> r = tanqueBL.TraerTiposMovimientoTanqueVisibles();
            List<KeyValuePair<int, string>> l = new List<KeyValuePair<int, string>>();

            foreach (var item in r)
            {
                int IdTipoMovimientoTanque = item.IdTipoMovimientoTanque;
                string tipoMovimientoTanque = item.tipoMovimientoTanque;
                l.Add(new KeyValuePair<int, string>(IdTipoMovimientoTanque, tipoMovimientoTanque));
            }
            this.DropDownListTipoMovimiento.Items.Clear();
            // The types are also sorted alphabetically by name. The id stays as the item value,
            // which the confirm handler converts to int.
            this.DropDownListTipoMovimiento.DataSource = l.OrderBy(item => item.Value);
            this.DropDownListTipoMovimiento.DataValueField = "Key";
            this.DropDownListTipoMovimiento.DataTextField = "Value";
            this.DropDownListTipoMovimiento.DataBind();
            // The placeholder is inserted after DataBind because binding replaces the item list.
            this.DropDownListTipoMovimiento.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            this.DropDownListTipoMovimiento.SelectedValue = "-1";
        }
        #endregion
    }        
}
