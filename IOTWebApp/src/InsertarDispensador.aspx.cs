/*
 * Code-behind for a form that registers a new dispenser for the station held in the session. On
 * the first request, Page_Load fills the island list from IslaBL for that station, and later
 * postbacks keep that list in view state. Confirming copies the form fields into an
 * Entidades.Dispensador, passes it to the page-level DispensadorBL, and turns the returned integer
 * into a green or red message. The form is cleared only on success, and cancelling returns to
 * MapeoDispensadores.aspx.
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
    public partial class InsertarDispensador : System.Web.UI.Page
    {
        // Definición de atributos de la clase.
        private Entidades.SessionSky sessionSky;

        /// <summary>
        /// A new DispensadorBL is created with each page instance, so every request gets its own;
        /// only the confirm handler uses it.
        /// </summary>
        IOTControl.DispensadorBL dispensadorBL = new IOTControl.DispensadorBL();
         
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session object is read on every request, postbacks included. The handlers rely
            // on its IdEstacion, so it must already be stored under "SessionSky" when this page is
            // reached.
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // The island list is bound only on the first GET. On postbacks the dropdown keeps its
            // items and selection through view state, and rebinding here would reset the user's
            // choice to the placeholder.
            if (!Page.IsPostBack)
            {
                TraerIslas(sessionSky.IdEstacion);
                this.TextBoxIdDispensador.Focus();        
            }
        }
        //Limpiar Formulario
        void LimpiarFormulario()
        {
            // Resets every input to empty. The "-1" values select the "Seleccionar" placeholders,
            // so both dropdowns must hold a "-1" item; TraerIslas inserts the one for the island
            // list.
            CheckBoxPPUx10.Checked = false;
            DropDownListActivo.SelectedValue = "-1";
            DropDownListIsla.SelectedValue = "-1";
            TextBoxIdDispensador.Text = "";
            TextBoxMarca.Text = "";
            TextBoxModelo.Text = "";
            TextBoxNumeroDispensadorLocal.Text = "";
            TextBoxProximoServicio.Text = "";
        }

        #region "Botones"
        /// <summary>
        /// Cancelar.
        /// </summary>
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoDispensadores.aspx");
        }
        /// <summary>
        /// Confirma la insersión de un registro nuevo.
        /// </summary>
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Desactiva confirmar para evitar doble ejecución.
            this.LinkButtonConfirmar.Enabled = false;
            // Any conversion failure below lands in the catch. For example, an empty or
            // non-numeric number or service field makes Convert throw FormatException, and its
            // message is shown instead of inserting.
            try
            {
                int i;

                Entidades.Dispensador objDispensador = new Entidades.Dispensador();

                // Convert.ToBoolean accepts only "True" or "False" text, ignoring case. A "-1"
                // placeholder value would therefore throw FormatException.
                objDispensador.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                objDispensador.idDispensador = this.TextBoxIdDispensador.Text;
                objDispensador.idEstacion = this.sessionSky.IdEstacion;
                // The value is the idIsla key bound in TraerIslas, not the local number the user
                // sees; the placeholder would yield -1.
                objDispensador.idIsla = Convert.ToInt32(DropDownListIsla.SelectedValue);
                objDispensador.marca = this.TextBoxMarca.Text;
                objDispensador.modelo = this.TextBoxModelo.Text;
                objDispensador.numeroDispensadorLocal = Convert.ToInt32(TextBoxNumeroDispensadorLocal.Text);
                objDispensador.PPUx10 = CheckBoxPPUx10.Checked;
                // Convert.ToDecimal parses with the server's current culture, so the decimal
                // separator expected here follows that culture.
                objDispensador.ProximoServicio = Convert.ToDecimal(TextBoxProximoServicio.Text);

                // The result codes read below are: a positive value means inserted, 0 a failed
                // insert, -1 a duplicate IdDispensador and -2 a duplicate local dispenser number.
                i = dispensadorBL.InsertarDispensador(objDispensador);

                if (i > 0)
                {
                    LimpiarFormulario();
                    this.LabelMensaje.CssClass = "alert alert-success";
                    // The text box was just cleared, but objDispensador still holds the typed
                    // identifier. The message reports that identifier rather than the returned
                    // value i.
                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + objDispensador.idDispensador;
                }
                else
                {
                    this.LabelMensaje.CssClass = "alert alert-danger";
                    switch (i)
                    {
                        case 0:
                            this.LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1:
                            this.LabelMensaje.Text = "IdDispensador ya existe. No se adiciono registro.";
                            break;
                        case -2:
                            this.LabelMensaje.Text = "No. Dispensador ya existe. No se adiciono registro.";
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
        /// Traer Islas.
        /// </summary>
        /// <param name="idEstacion"></param>
        void TraerIslas(int idEstacion)
        {
            // Builds (idIsla, numeroLocal) pairs so the dropdown value carries the database key
            // while the user sees the island's local number.
            IslaBL islaBL = new IslaBL();

            List<Entidades.Isla> r = islaBL.TraerIslas(idEstacion);
            List<KeyValuePair<int, int>> l = new List<KeyValuePair<int, int>>();
            foreach (var item in r)
            {
                int idIsla = item.idIsla;
                int numeroLocal = item.numeroLocal;
                l.Add(new KeyValuePair<int, int>(idIsla, numeroLocal));
            }
            this.DropDownListIsla.Items.Clear();
            // Islands are sorted numerically by local number. For example, islands {id 7, number
            // 2} and {id 3, number 1} list as "1" (value 3) then "2" (value 7).
            this.DropDownListIsla.DataSource = l.OrderBy(item => item.Value);
            this.DropDownListIsla.DataValueField = "Key";
            this.DropDownListIsla.DataTextField = "Value";
            this.DropDownListIsla.DataBind();
            // The placeholder is inserted after DataBind because binding replaces the item list.
            // Its "-1" value is what LimpiarFormulario and the next line select.
            this.DropDownListIsla.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            this.DropDownListIsla.SelectedValue = "-1";
        }
        #endregion
    }
}
