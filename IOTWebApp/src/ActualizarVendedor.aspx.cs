/*
 * Edits one seller record. On the first request the form is filled from the record whose id is
 * held in the session object. On confirm, a new entity is built from the form and sent to the
 * business layer for update, and the result code is turned into a styled message. The record id
 * and station id sent with the update come from the session, not from the form.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class ActualizarVendedor : System.Web.UI.Page
    {
       
        /// <summary>
        /// Re-read from session state on every request, since a page instance lives for one
        /// request; the confirm handler depends on Page_Load having set it.
        /// </summary>
        private Entidades.SessionSky sessionSky;
        private IOTControl.IsleroBL isleroBl = new IOTControl.IsleroBL();
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // Fills the form only on the first request, so postbacks keep the user's edits; an
            // IdIslero of -1 leaves the form empty.
            if (!this.Page.IsPostBack && !sessionSky.IdIslero.Equals(-1))
            {
                Entidades.Islero lsIslero  =  this.isleroBl.traerIslero(sessionSky.IdIslero);

                this.TextBoxApellidos.Text =lsIslero.apellidos;
                this.TextBoxCedula.Text = lsIslero.cedula;

                this.TextBoxDireccion.Text = lsIslero.Direccion;
                this.TextBoxId.Text = lsIslero.idIslero.ToString();
                this.TextBoxNombres.Text = lsIslero.nombres;
                this.TextBoxTelefono.Text = lsIslero.Telefono;
                // bool.ToString() yields "True" or "False", so both lists need items with exactly
                // those values for the selection to match, and Convert.ToBoolean reads them back
                // on confirm.
                this.DropDownListActivo.SelectedValue = lsIslero.activo.ToString();
                this.DropDownListEsAdmin.SelectedValue = lsIslero.esAdmin.ToString();
                this.TextBoxId.Focus();
               
            }
        }

       
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {

            Response.Redirect("Vendedores.aspx");

        }
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {

            // Disabled while the update runs and re-enabled at the end on both the success and the
            // failure paths.
            this.LinkButtonConfirmar.Enabled = false;
            try
            {                
                Entidades.Islero lsIslero = new Entidades.Islero();

                lsIslero.activo = Convert.ToBoolean(this.DropDownListActivo.SelectedValue);
                lsIslero.esAdmin = Convert.ToBoolean(DropDownListEsAdmin.SelectedValue);
                lsIslero.apellidos = this.TextBoxApellidos.Text;
                lsIslero.cedula = this.TextBoxCedula.Text;
                lsIslero.clave = this.TextBoxClave.Text;
                lsIslero.Direccion = this.TextBoxDireccion.Text;
                lsIslero.idEstacion = sessionSky.IdEstacion;
                lsIslero.idIslero = sessionSky.IdIslero;
                lsIslero.nombres = this.TextBoxNombres.Text;
                lsIslero.Telefono = this.TextBoxTelefono.Text;     
                               

                int RetOperacion = this.isleroBl.ActualizarIslero(lsIslero);
                // Result codes: above zero is success, -1 means the cedula already exists, and 0
                // gives the failed-insert message; any other negative value sets only the danger
                // style and leaves the previous label text.
                if (RetOperacion > 0)
                {
                    this.LabelMensaje.CssClass = "alert alert-success";

                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + lsIslero.idIslero.ToString();
                   
                }
                else
                {
                    this.LabelMensaje.CssClass = "alert alert-danger";
                    if (RetOperacion != -1  )
                    {
                        if( RetOperacion == 0) this.LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                    }
                    else                     
                        this.LabelMensaje.Text = "Cedula ya existe. No se adiciono registro.";                    
                }


            }
            catch (Exception ex)
            {
                this.LabelMensaje.CssClass = "alert alert-danger";
                this.LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            this.LinkButtonConfirmar.Enabled = true;
            this.LinkButtonConfirmar.Focus();
        }
    }
}
