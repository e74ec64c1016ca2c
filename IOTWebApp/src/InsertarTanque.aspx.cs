/*
 * Creates a tank for the session's station through TanqueBL.InsertarTanque, using the values
 * entered in the form. Page_Load fills the product list once. The confirm button converts the
 * inputs, sends them, and reads the returned id as the outcome: a positive value is the new tank's
 * id, -1 means the tank number already exists, and 0 means the insert failed. The form is cleared
 * only on success, so a rejected entry stays on screen for correction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IOTControl;

namespace IOTWebApp
{
    public partial class InsertarTanque : System.Web.UI.Page
    {
        /// <summary>
        /// Read from session on every request; the confirm handler takes the station id from it.
        /// </summary>
        Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // Products are bound only on the first request; postbacks keep the list and selection
            // through view state.
            if (!Page.IsPostBack)
            {
                TraerProductoCombustible();
                TextBoxNumeroTanqueLocal.Focus();
            }
        }

        private void LimpiarFormulario()
        {
            // "-1" is the placeholder value of each list; for products it is the "Seleccionar"
            // item added in TraerProductoCombustible.
            DropDownListActivo.SelectedValue             = "-1";
            DropDownListProducto.SelectedValue           = "-1";
            TextBoxAlturaTanque.Text                     = "";
            TextBoxNumeroTanqueLocal.Text                = "";
            TextBoxVolumenTanque.Text                    = "";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoTanques.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Disabled while the insert runs and re-enabled at the end, whether or not it
            // succeeded.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                TanqueBL obj = new TanqueBL();

                Entidades.Tanque newTanque = new Entidades.Tanque();
                // Convert.ToBoolean accepts only "True"/"False" in any case; the placeholder "-1",
                // empty text or an unparsable number throws and lands in the catch below, and
                // doubles are read in the current culture.
                newTanque.activo            = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                newTanque.alturaTanque      = Convert.ToDouble(TextBoxAlturaTanque.Text);
                newTanque.idEstacion        = sessionSky.IdEstacion;
                newTanque.idProducto        = Convert.ToInt32(DropDownListProducto.SelectedValue);
                newTanque.numeroTanqueLocal = Convert.ToInt32(TextBoxNumeroTanqueLocal.Text);
                newTanque.volumenTanque     = Convert.ToDouble(TextBoxVolumenTanque.Text);

                // The returned id doubles as the outcome code checked below.
                newTanque.idTanque = obj.InsertarTanque(newTanque);

                if (newTanque.idTanque > 0)
                {
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + newTanque.idTanque.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    // Negative results other than -1 set only the error style and leave the
                    // message text as it was.
                    switch (newTanque.idTanque)
                    {
                        case -1:
                            {
                                LabelMensaje.Text = "Numero de tanque ya existe. No se adiciono registro.";
                            }
                            break;
                        case 0:
                            {
                                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// Binds every product as id/name pairs sorted by name, with "Seleccionar" / "-1" inserted
        /// at the top and selected.
        /// </summary>
        private void TraerProductoCombustible()
        {
            List<Entidades.Producto> listaProducto = new ProductoBL().traerProductos();

            List<KeyValuePair<int, string>> miListaKeyValuePair = new List<KeyValuePair<int, string>>();
            foreach (Entidades.Producto producto in listaProducto)
            {
                int parKey = producto.idProducto;
                string parValue = producto.nombreProducto;

                miListaKeyValuePair.Add(new KeyValuePair<int, string>(parKey, parValue));
            }

            DropDownListProducto.Items.Clear();
            DropDownListProducto.DataSource = miListaKeyValuePair.OrderBy(item => item.Value);
            DropDownListProducto.DataValueField = "Key";
            DropDownListProducto.DataTextField = "Value";
            DropDownListProducto.DataBind();
            DropDownListProducto.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListProducto.SelectedValue = "-1";
        }
    }
}
