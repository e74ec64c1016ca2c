/*
 * Reads a new record's fields from the form, builds an Islero with the station id taken from the
 * SessionSky session object, and passes it to IsleroBL.InsertarIslero. The returned id decides
 * what follows: a positive id clears the form and shows a success message with that id, while -1
 * and 0 show their own failure texts. Page_Load reads the session object on every request, so the
 * confirm handler needs a SessionSky to have been stored under "SessionSky" before this page is
 * reached.
 */
using Entidades;
using IOTControl;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class InsertarVendedor : System.Web.UI.Page
    {
        /// <summary>
        /// Read again on every request in Page_Load; if the session key is absent this is null, and
        /// the confirm handler then fails at IdEstacion and lands in its catch block.
        /// </summary>
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!this.Page.IsPostBack)
            {
                TextBoxCedula.Focus();
            }
        }

        /// <summary>
        /// Resets both dropdowns to "-1", which Convert.ToBoolean cannot parse, so confirming again
        /// without picking both options throws and shows the catch message.
        /// </summary>
        private void LimpiarFormulario()
        {
            DropDownListActivo.SelectedValue = "-1";
            DropDownListEsAdmin.SelectedValue = "-1";
            TextBoxApellidos.Text = "";
            TextBoxCedula.Text = "";
            TextBoxClave.Text = "";            
            TextBoxConfirmacionClave.Text = "";
            TextBoxDireccion.Text = "";
            TextBoxNombres.Text = "";
            TextBoxTelefono.Text = "";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("Vendedores.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Disabled for the duration of the call and re-enabled at the end, after success, a
            // failure code or a caught exception alike.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                IsleroBL negocios = new IsleroBL();       
                Islero islero = new Islero();                                
                islero.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                islero.esAdmin = Convert.ToBoolean(DropDownListEsAdmin.SelectedValue);                
                islero.apellidos = TextBoxApellidos.Text;
                islero.cedula = TextBoxCedula.Text;
                islero.clave = TextBoxClave.Text;
                islero.Direccion = TextBoxDireccion.Text;                
                islero.idEstacion = sessionSky.IdEstacion;
                // This -1 is overwritten by the return value of InsertarIslero; from then on
                // idIslero holds the outcome code or the new id.
                islero.idIslero = -1;
                islero.nombres = TextBoxNombres.Text;
                islero.Telefono = TextBoxTelefono.Text;
                islero.idIslero = negocios.InsertarIslero(islero);   
                    
                if (islero.idIslero > 0) 
                {                    
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + islero.idIslero.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";

                    // Non-positive codes other than -1 and 0 match no case, so only the red style
                    // is applied and the label keeps whatever text it already had.
                    switch (islero.idIslero)
                    {
                        case -1:
                            LabelMensaje.Text = "Cedula ya existe. No se adiciono registro.";
                            break;
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                    }
                }              
                        
            }
            catch (Exception exp)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + exp.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
    }
}
