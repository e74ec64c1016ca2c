/*
 * Form that creates a grado for the session's station, linked to a tank, a price level and a
 * position. On first load three Traer methods fill those lists with id/label pairs sorted by
 * label, each topped by a "Seleccionar" item of value -1. Confirming converts the inputs, passes
 * the Grado to GradoBL and reads its return value as a new id or an error code. Conversion and
 * business-layer exceptions are shown as text in LabelMensaje.
 */
namespace IOTWebApp
{
    using Entidades;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using IOTControl;

    public partial class InsertarGrado : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        /// <summary>
        /// Created with each page instance, so every request gets its own business object.
        /// </summary>
        GradoBL gradoBL = new GradoBL();

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Lists are filled only on the first request; on postbacks view state keeps them and
            // the user's selections.
            if (!Page.IsPostBack)
            {
                TraerNivelPrecio();
                TraerPosiciones(this.sessionSky.IdEstacion);
                TraerTanques(this.sessionSky.IdEstacion);
                TextBoxNumeroGradoLocal.Focus();
            }
        }

        private void LimpiarFormulario()
        {
            TextBoxNumeroGradoLocal.Text = "";

            DropDownListTanque.SelectedValue = "-1";
            DropDownListNivelPrecio.SelectedValue = "-1";
            DropDownListPosicion.SelectedValue = "-1";
            // Resetting to -1 needs each list to contain an item with that value; the three bound
            // lists get it from the Traer methods.
            DropDownListActivo.SelectedValue = "-1";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoGrados.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            try
            {
                Grado grado = new Grado();

                // Expects "True" or "False"; any other value, such as the placeholder, throws a
                // FormatException that the catch below reports.
                grado.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                grado.idNivelPrecio = Convert.ToInt32(DropDownListNivelPrecio.SelectedValue);
                grado.idPosicion = Convert.ToInt32(DropDownListPosicion.SelectedValue);
                grado.idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
                // Non-numeric or empty text throws here, before anything is sent to the business
                // layer.
                grado.numeroGradoLocal = Convert.ToInt32(TextBoxNumeroGradoLocal.Text);

                grado.idGrado = gradoBL.InsertarGrado(grado);
                // Positive means the new record's id; 0 is a generic failure, -1 a duplicate id
                // and -2 a duplicate local number.
                if (grado.idGrado > 0)
                {
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + grado.idGrado;
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (grado.idGrado == 0)
                    {
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                    }
                    else if (grado.idGrado == -1)
                    {
                        LabelMensaje.Text = "IdGrado ya existe. No se adiciono registro.";
                    }
                    else if (grado.idGrado == -2)
                    {
                        LabelMensaje.Text = "No. Grado ya existe. No se adiciono registro.";
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: "+ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// Shows each price level's name and submits its id, sorted alphabetically by name.
        /// </summary>
        private void TraerNivelPrecio()
        {
            ProductoBL productoBL = new ProductoBL();
            List<NivelPrecio> ListaNivelesPrecio = productoBL.traerNivelesPrecio();

            List<KeyValuePair<int, string>> lista = new List<KeyValuePair<int, string>>();

            foreach (NivelPrecio nivelPrecio in ListaNivelesPrecio)
            {
                int clave = nivelPrecio.idNivelPrecio;
                string valor = nivelPrecio.nivelPrecio;
                lista.Add(new KeyValuePair<int, string>(clave, valor));
            }

            DropDownListNivelPrecio.Items.Clear();
            // OrderBy is lazy; the sort runs when DataBind enumerates the source.
            DropDownListNivelPrecio.DataSource = lista.OrderBy(item => item.Value);
            DropDownListNivelPrecio.DataValueField = "Key";
            DropDownListNivelPrecio.DataTextField = "Value";
            DropDownListNivelPrecio.DataBind();

            // Inserted after DataBind because binding replaces the items, which would drop an
            // earlier placeholder.
            DropDownListNivelPrecio.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListNivelPrecio.SelectedValue = "-1";
        }

        /// <summary>
        /// Shows each position's local number and submits its id; the int values sort numerically,
        /// so 1, 10, 2 come out as 1, 2, 10.
        /// </summary>
        private void TraerPosiciones(int idEstacion)
        {
            PosicionBL posicionBL = new PosicionBL();
            List<Posicion> ListaPosiciones = posicionBL.TraerPosiciones(idEstacion);

            List<KeyValuePair<int, int>> lista = new List<KeyValuePair<int, int>>();

            foreach (Posicion posicion in ListaPosiciones)
            {
                int clave = posicion.idPosicion;
                int valor = posicion.numeroPosicionLocal;
                lista.Add(new KeyValuePair<int, int>(clave, valor));
            }

            DropDownListPosicion.Items.Clear();
            DropDownListPosicion.DataSource = lista.OrderBy(item => item.Value);
            DropDownListPosicion.DataValueField = "Key";
            DropDownListPosicion.DataTextField = "Value";
            DropDownListPosicion.DataBind();

            DropDownListPosicion.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListPosicion.SelectedValue = "-1";
        }

        /// <summary>
        /// Tank labels are strings and sort as text, so a label beginning "10" comes before one
        /// beginning "2".
        /// </summary>
        private void TraerTanques(int idEstacion)
        {
            TanqueBL tanqueBL = new TanqueBL();
            List<Tanque> ListaTanques = tanqueBL.TraerTanques(idEstacion);

            List<KeyValuePair<int, string>> lista = new List<KeyValuePair<int, string>>();

            foreach (Tanque tanque in ListaTanques)
            {
                int clave = tanque.idTanque;
                string valor = tanque.numeroYNombreProducto;
                lista.Add(new KeyValuePair<int, string>(clave, valor));
            }

            DropDownListTanque.Items.Clear();
            DropDownListTanque.DataSource = lista.OrderBy(item => item.Value);
            DropDownListTanque.DataValueField = "Key";
            DropDownListTanque.DataTextField = "Value";
            DropDownListTanque.DataBind();

            DropDownListTanque.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTanque.SelectedValue = "-1";
        }
    }
}
