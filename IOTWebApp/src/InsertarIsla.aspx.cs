/*
 * Code-behind for a form that adds an island, identified by its local number, to the station held
 * in the session. Confirming builds an Entidades.Isla from the form and the session's IdEstacion
 * and hands it to a new IslaBL. The returned value is stored as the island id, and it decides
 * which message is shown. The form is cleared only on success, and cancelling returns to
 * MapeoIslas.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class InsertarIsla : System.Web.UI.Page
    {
        // Definición de atributos de la clase.
        private Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The session is read on every request because the confirm handler needs its
            // IdEstacion.
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];
            
            if (!Page.IsPostBack)
            {
                this.TextBoxNumeroIslaLocal.Focus();
            }
        }
        //Limpiar Formulario
        void LimpiarFormulario()
        {
            // The "-1" value selects the Activo placeholder, so that list must contain such an
            // item.
            DropDownListActivo.SelectedValue = "-1";
            TextBoxNumeroIslaLocal.Text = "";
        }

        #region "Botones"
        /// <summary>
        /// Cancelar.
        /// </summary>
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoIslas.aspx");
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
                IslaBL islaBL = new IslaBL();

                Entidades.Isla isla = new Entidades.Isla();
                
                // Convert.ToBoolean throws FormatException for anything other than "True" or
                // "False" text, such as a "-1" placeholder; the catch below then shows that
                // message.
                isla.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                isla.IdEstacion = this.sessionSky.IdEstacion;
                // An empty or non-numeric island number also throws here, and nothing is inserted.
                isla.numeroLocal = Convert.ToInt32(TextBoxNumeroIslaLocal.Text);

                // The return value doubles as id and status. A positive value is the new idIsla,
                // -1 means the local number is already taken, and 0 means the insert failed.
                isla.idIsla = islaBL.InsertarIsla(isla);

                if (isla.idIsla > 0)
                {
                    LimpiarFormulario();
                    this.LabelMensaje.CssClass = "alert alert-success";
                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + isla.idIsla.ToString();
                }
                else
                {
                    this.LabelMensaje.CssClass = "alert alert-danger";
                    switch (isla.idIsla)
                        {
                            case -1:
                                this.LabelMensaje.Text = "Numero de isla ya existe. No se adiciono registro.";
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
      }        
}
