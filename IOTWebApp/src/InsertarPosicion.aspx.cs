/*
 * Code-behind for a form that adds a position to one of the station's dispensers. The first
 * request fills the dispenser dropdown from DispensadorBL for the session's station. Confirming
 * converts the seven numeric text boxes to integers, builds an Entidades.Posicion with the chosen
 * dispenser's id, and passes it to the page-level PosicionBL. The returned value becomes the
 * position id and selects the message. The form is cleared only on success, and cancelling returns
 * to MapeoPosiciones.aspx.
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
    public partial class InsertarPosicion : System.Web.UI.Page
    {
        // Definición de atributos de la clase.
        private Entidades.SessionSky sessionSky;

        /// <summary>
        /// One PosicionBL is created per page instance, and only the confirm handler uses it.
        /// </summary>
        IOTControl.PosicionBL posicionBL = new IOTControl.PosicionBL();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Here the session is needed only for IdEstacion when loading dispensers; the confirm
            // handler does not read it.
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // The dispenser list is bound only on the first GET so that postbacks keep the user's
            // selection from view state.
            if (!Page.IsPostBack)
            {
                TraerDispensadores(sessionSky.IdEstacion);
                this.TextBoxNumeroPosicionLocal.Focus();        
            }
        }
        //Limpiar Formulario
        void LimpiarFormulario()
        {
            // The "-1" values select the placeholders, so both dropdowns must contain such an
            // item.
            DropDownListActivo.SelectedValue = "-1";
            DropDownListDispensador.SelectedValue = "-1";
            TextBoxMultiplo15.Text = "";
            TextBoxNoIbutton.Text = "";
            TextBoxNoImpresora.Text = "";
            TextBoxNoTag.Text = "";
            TextBoxNoBanda.Text = "";
            TextBoxNumeroGrados.Text = "";
            TextBoxNumeroPosicionLocal.Text = "";
        }

        #region "Botones"
        /// <summary>
        /// Cancelar.
        /// </summary>
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoPosiciones.aspx");
        }
        /// <summary>
        /// Confirma la insersión de un registro nuevo.
        /// </summary>
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Desactiva confirmar para evitar doble ejecución.
            this.LinkButtonConfirmar.Enabled = false;
            // Each Convert.ToInt32 throws FormatException on an empty or non-numeric box, or
            // OverflowException beyond the Int32 range. Either ends in the catch, and nothing is
            // inserted.
            try
            {
   
                Entidades.Posicion objPosicion = new Entidades.Posicion();

                objPosicion.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                // The dispenser key is a string, so it is assigned as-is; the placeholder would
                // pass "-1".
                objPosicion.idDispensador = DropDownListDispensador.SelectedValue;
                objPosicion.multipo15Posicion = Convert.ToInt32(TextBoxMultiplo15.Text);
                objPosicion.noIbutton = Convert.ToInt32(TextBoxNoIbutton.Text);
                objPosicion.noImpresora = Convert.ToInt32(TextBoxNoImpresora.Text);
                objPosicion.noTag = Convert.ToInt32(TextBoxNoTag.Text);
                objPosicion.noBanda = Convert.ToInt32(TextBoxNoBanda.Text);
                objPosicion.numeroGrados = Convert.ToInt32(TextBoxNumeroGrados.Text);
                objPosicion.numeroPosicionLocal = Convert.ToInt32(TextBoxNumeroPosicionLocal.Text);

                // A positive return is the new idPosicion, -1 means the local position number
                // already exists, and 0 means a failed insert.
                objPosicion.idPosicion = posicionBL.InsertarPosicion(objPosicion);

                if (objPosicion.idPosicion > 0)
                {
                    LimpiarFormulario();
                    this.LabelMensaje.CssClass = "alert alert-success";
                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + objPosicion.idPosicion;
                }
                else
                {
                    this.LabelMensaje.CssClass = "alert alert-danger";
                    switch (objPosicion.idPosicion)
                        {
                            case -1:
                                this.LabelMensaje.Text = "No. Posicion ya existe. No se adiciono registro.";
                                break;
                            case 0:
                                this.LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                                break;
                        }
                }
            }
            catch (Exception ex)
            {
                this.LabelMensaje.CssClass = "alert alert-danger";
                this.LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            // Activa Confirmar.
            this.LinkButtonConfirmar.Enabled = true;
            this.LinkButtonConfirmar.Focus();
        }     

        #endregion
        #region "Catálogos"
        /// <summary>
        /// Traer Dispensadores.
        /// </summary>
        /// <param name="idEstacion"></param>
        void TraerDispensadores(int idEstacion)
        {
            DispensadorBL dispensadorBL = new DispensadorBL();

            List<Entidades.Dispensador> r = dispensadorBL.TraerDispensadores(idEstacion);
            // Pairs are keyed by the dispenser's string id, so the dropdown value is that id while
            // the user sees the local dispenser number.
            List<KeyValuePair<string, int>> l = new List<KeyValuePair<string, int>>();
            foreach (var item in r)
            {
                string idDispensador = item.idDispensador;
                int numeroDispensadorLocal = item.numeroDispensadorLocal;
                l.Add(new KeyValuePair<string, int>(idDispensador, numeroDispensadorLocal ));
            }
            this.DropDownListDispensador.Items.Clear();
            // Items are ordered numerically by local number; for example, dispensers numbered 3, 1
            // and 2 list as 1, 2, 3.
            this.DropDownListDispensador.DataSource = l.OrderBy(item => item.Value);
            this.DropDownListDispensador.DataValueField = "Key";
            this.DropDownListDispensador.DataTextField = "Value";
            this.DropDownListDispensador.DataBind();
            // The placeholder is inserted after DataBind because binding replaces the item list.
            this.DropDownListDispensador.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            this.DropDownListDispensador.SelectedValue = "-1";
        }
        #endregion
    }        
}
