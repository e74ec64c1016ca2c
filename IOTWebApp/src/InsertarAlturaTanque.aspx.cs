/*
 * Lets a user whose station has the INVCO module record one manual tank reading: height, water
 * height and measurement time for a tank picked from a list. Page_Load checks the session, and on
 * the first request it fills in the current time and loads the tank list through TraerTanques. The
 * confirm handler converts the fields and calls EstacionBL.insertarAlturaTanque with the source
 * fixed as USUARIO. It then shows the outcome in LabelMensaje and resets the form through
 * LimpiarFormulario.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IOTWebApp
{
    public partial class InsertarAlturaTanque : System.Web.UI.Page
    {
        private Entidades.SessionSky sessionSky;
        #region Init
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];
            // Users whose station modules lack INVCO go to the logout page. Response.Redirect with
            // one argument ends the request, so nothing below runs for them.
            if (!sessionSky.ModulosEstacion.Contains("INVCO"))
            {
                Response.Redirect("LogOut.aspx");
            }
            // The time and the list are filled only on the first request. On postbacks the
            // controls keep their values through view state, and binding the list again would lose
            // the chosen tank.
            if (!Page.IsPostBack)
            {
                TextBoxFechaMedicion.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                TraerTanques(sessionSky.IdEstacion);
                DropDownListTanque.Focus();
            }
        }
        #endregion

        #region Methods
        private void LimpiarFormulario()
        {
            // This relies on the "-1" placeholder that TraerTanques inserts. The time is set back
            // to now instead of being cleared.
            DropDownListTanque.SelectedValue = "-1";
            TextBoxAltura.Text = "";
            TextBoxAlturaAgua.Text = "";
            TextBoxFechaMedicion.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion

        #region Events
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("AlturasTanque.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            try
            {
                IOTControl.EstacionBL objeto = new IOTControl.EstacionBL();
                // Text that does not parse, such as an empty height or a bad date, throws here.
                // The catch block then shows the message and no insert is attempted.
                DateTime fechaMedicion = Convert.ToDateTime(TextBoxFechaMedicion.Text);
                decimal altura = Convert.ToDecimal(TextBoxAltura.Text);
                decimal alturaAgua = Convert.ToDecimal(TextBoxAlturaAgua.Text);
                int idUsuario = sessionSky.UsuarioRegistrado.IdUsuario;
                int idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
                string medio = "USUARIO";
                if (objeto.insertarAlturaTanque(idTanque, fechaMedicion, altura, alturaAgua, idUsuario, medio))
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text =  $"Actividad ejecutada exitosamente.";
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = $"Ocurrió un error al ejecutar la actividad.";
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = $"Ocurrió el siguiente error: {ex.Message.ToString()}";
            }
            LinkButtonConfirmar.Enabled = true;
            // This runs after success, failure and exceptions alike, so the entered values are
            // cleared whenever the handler finishes.
            LimpiarFormulario();
        }
        #endregion

        private void TraerTanques(int idEstacion)
        {
            IOTControl.EstacionBL objeto = new IOTControl.EstacionBL();
            List<Entidades.Tanque> tanques = objeto.traerTanques(sessionSky.IdEstacion);
            List<KeyValuePair<int, string>> k = new List<KeyValuePair<int, string>>();
            foreach (Entidades.Tanque t in tanques)
            {
                int v1 = t.idTanque;
                string v2 = t.numeroYNombreProducto;
                k.Add(new KeyValuePair<int, string>(v1, v2));
            }
            DropDownListTanque.Items.Clear();
            // The list is sorted by display text. The placeholder is inserted at index 0 after
            // binding, so it stays first whatever the tank names are.
            DropDownListTanque.DataSource = k.OrderBy(item => item.Value);
            DropDownListTanque.DataValueField = "Key";
            DropDownListTanque.DataTextField = "Value";
            DropDownListTanque.DataBind();
            DropDownListTanque.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListTanque.SelectedValue = "-1";
        }
    }
}
