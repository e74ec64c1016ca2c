/*
 * Loads one tank's data into an edit form and saves the edited values back through TanqueBL. The
 * tank and station being edited come from the SessionSky object stored in session. On the first
 * request only, Page_Load fills the product list and then the controls. The confirm handler builds
 * a new Tanque from the controls plus the session ids and reports the outcome in LabelMensaje.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IOTWebApp
{
    public partial class ActualizarTanque : System.Web.UI.Page
    {
        /// <summary>
        /// A new business-layer object is made with each page instance, since ASP.NET builds a new
        /// page object for every request.
        /// </summary>
        TanqueBL tanqueBL = new IOTControl.TanqueBL();
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a SessionSky in session there is nothing to edit, so the request goes to
            // LogOut.aspx. Response.Redirect ends the response there, so the code below does not
            // run in that case.
            sessionSky = (SessionSky)Session["SessionSky"];
            if (sessionSky == null)
            {
                Response.Redirect("LogOut.aspx");
            }
            
            if (!Page.IsPostBack)
            {
                // An IdTanque of -1 means no tank was chosen, and the form keeps its markup
                // defaults.
                if (!sessionSky.IdTanque.Equals(-1))
                {
                    // The product list is filled before the tank is read, because selecting
                    // tanque.idProducto needs a list item with that value to exist already.
                    TraerProductoCombustible();

                    Tanque tanque = tanqueBL.TraerTanque(sessionSky.IdTanque);

                    // The value comes from bool.ToString(), so the Activo list must hold items
                    // valued "True" and "False".
                    DropDownListActivo.SelectedValue = tanque.activo.ToString();
                    DropDownListProducto.SelectedValue = tanque.idProducto.ToString();
                    TextBoxAlturaTanque.Text = tanque.alturaTanque.ToString();
                    TextBoxId.Text = tanque.idTanque.ToString();
                    TextBoxNumeroTanqueLocal.Text = tanque.numeroTanqueLocal.ToString();
                    TextBoxVolumenTanque.Text = tanque.volumenTanque.ToString();

                    TextBoxNumeroTanqueLocal.Focus();
                }
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoTanques.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // The button is turned off while the save runs and turned back on below, whether the
            // save succeeded or threw.
            LinkButtonConfirmar.Enabled = false;

            try
            {
                Tanque tanque = new Tanque();

                // Text that Convert cannot parse, such as a letter in the height box, throws
                // FormatException. The catch below turns that into the error message.
                tanque.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                tanque.alturaTanque = Convert.ToDouble(TextBoxAlturaTanque.Text);
                tanque.idEstacion = sessionSky.IdEstacion;
                tanque.idProducto = Convert.ToInt32(DropDownListProducto.SelectedValue);
                // The ids come from the session, not from TextBoxId, so editing that box does not
                // change which record is updated.
                tanque.idTanque = sessionSky.IdTanque;
                tanque.numeroTanqueLocal = Convert.ToInt32(TextBoxNumeroTanqueLocal.Text);
                tanque.volumenTanque = Convert.ToDouble(TextBoxVolumenTanque.Text);

                Int32 x = tanqueBL.ActualizarTanque(tanque);
                // ActualizarTanque returning above 0 means success, -1 means the local tank number
                // is taken and 0 means failure. Any other value below 1 gets the red style and
                // leaves the label text unchanged.
                if (x > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + tanque.idTanque.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (x.Equals(-1))
                        LabelMensaje.Text = "Numero de tanque ya existe. No se adiciono registro.";
                    else
                    {
                        if (x.Equals(0))
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se actualizo registro.";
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
        /// Fills DropDownListProducto with every product sorted by name, using the id as value and
        /// the name as text. It then puts a "Seleccionar" entry valued -1 at the top and selects
        /// it. For products 3 "Diesel" and 1 "ACPM", the list reads Seleccionar(-1), ACPM(1),
        /// Diesel(3).
        /// </summary>
        private void TraerProductoCombustible()
        {
            ProductoBL productoBL = new ProductoBL();
            List<Producto> productosBD = productoBL.traerProductos();

            List<KeyValuePair<Int32, String>> productos = new List<KeyValuePair<int, string>>();
            foreach (Producto item in productosBD)
            {
                int idProduct = item.idProducto;
                String nombreProducto = item.nombreProducto;
                productos.Add(new KeyValuePair<int, string>(idProduct, nombreProducto));
            }

            DropDownListProducto.Items.Clear();

            DropDownListProducto.DataSource = productos.OrderBy(item => item.Value);
            DropDownListProducto.DataValueField = "Key";
            DropDownListProducto.DataTextField = "Value";
            DropDownListProducto.DataBind();

            DropDownListProducto.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListProducto.SelectedValue = "-1";

        }
    }
}
