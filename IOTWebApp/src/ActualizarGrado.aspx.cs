/*
 * Edits one grade. On the first request it fills the price level, position and tank lists, the
 * last two for the session's station. It then loads the grade whose id is in the session and
 * selects its values in those lists. On confirm it builds a grade from the form with the session's
 * grade id and passes it to the business layer, whose integer result decides the message. The
 * three list loaders must run before the stored values are selected, since each DropDownList
 * accepts only values among its items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;

namespace IOTWebApp
{
    public partial class ActualizarGrado : System.Web.UI.Page
    {
        private GradoBL gradoBL = new GradoBL();
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Kept in a field so the confirm handler, which runs after Page_Load in the same
            // postback, can read the grade id.
            sessionSky = (SessionSky)Session["SessionSky"];

            // The form is filled only on the first request. On postbacks the controls keep the
            // user's choices for the confirm handler.
            if (!this.Page.IsPostBack)
            {
                // A grade id of -1 in the session leaves the form and all three lists empty, since
                // the loaders run only inside this branch.
                if (!sessionSky.IdGrado.Equals(-1))
                {
                    TraerNivelPrecio();
                    TraerPosiciones(sessionSky.IdEstacion);
                    TraerTanques(sessionSky.IdEstacion);

                    Grado g = gradoBL.TraerGrado(sessionSky.IdGrado);

                    // bool.ToString gives True or False, the text that Convert.ToBoolean reads
                    // back on confirm.
                    DropDownListActivo.SelectedValue = g.activo.ToString();
                    DropDownListNivelPrecio.SelectedValue = g.idNivelPrecio.ToString();
                    DropDownListPosicion.SelectedValue = g.idPosicion.ToString();
                    DropDownListTanque.SelectedValue = g.idTanque.ToString();
                    TextBoxId.Text = g.idGrado.ToString();
                    TextBoxNumeroGradoLocal.Text = g.numeroGradoLocal.ToString();
                    TextBoxNumeroGradoLocal.Focus();
                }
            }
        }

        #region "Eventos"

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
                grado.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                // The id comes from the session and not from TextBoxId, so the grade updated is
                // the one chosen before the page opened.
                grado.idGrado = sessionSky.IdGrado;
                grado.idNivelPrecio = Convert.ToInt32(DropDownListNivelPrecio.SelectedValue);
                grado.idPosicion = Convert.ToInt32(DropDownListPosicion.SelectedValue);
                grado.idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
                // Text that is not a whole number throws here. The catch block reports it, so no
                // update is sent.
                grado.numeroGradoLocal = Convert.ToInt32(TextBoxNumeroGradoLocal.Text);

                // A positive result means the grade was updated. 0 is a general failure and -1 a
                // repeated grade number.
                int x = gradoBL.ActualizarGrado(grado);

                if (x > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + grado.idGrado.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (x)
                    {
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se actualizo registro.";
                            break;
                        case -1:
                            LabelMensaje.Text = "Numero de grado ya existe. No se adiciono registro.";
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

        #endregion

        #region "Metodos"

        /// <summary>
        /// Loads all price levels sorted by name as text, so a name like 10 sorts before 2. A first
        /// Seleccionar entry with value -1 is selected.
        /// </summary>
        private void TraerNivelPrecio()
        {
            List<NivelPrecio> nivelPrecios = new ProductoBL().traerNivelesPrecio();
            List<KeyValuePair<int, string>> lista = new List<KeyValuePair<int, string>>();

            foreach (var item in nivelPrecios)
            {
                int clave = item.idNivelPrecio;
                string valor = item.nivelPrecio;
                lista.Add(new KeyValuePair<int, string>(clave, valor));
            }

            DropDownListNivelPrecio.Items.Clear();
            DropDownListNivelPrecio.DataSource = lista.OrderBy(item => item.Value);
            DropDownListNivelPrecio.DataValueField = "Key";
            DropDownListNivelPrecio.DataTextField = "Value";
            DropDownListNivelPrecio.DataBind();
            DropDownListNivelPrecio.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListNivelPrecio.SelectedValue = "-1";
        }

        /// <summary>
        /// Lists the positions of the given station, keyed by position id and shown by local
        /// number. The int sort puts 2 before 10, and a Seleccionar entry with value -1 leads the
        /// list and is selected.
        /// </summary>
        private void TraerPosiciones(int idEstacion)
        {
            List<Posicion> posiciones= new PosicionBL().TraerPosiciones(idEstacion);
            List<KeyValuePair<int, int>> lista = new List<KeyValuePair<int, int>>();

            foreach (var item in posiciones)
            {
                int clave = item.idPosicion;
                int valor = item.numeroPosicionLocal;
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
        /// Lists the tanks of the given station, keyed by tank id and shown by the combined number
        /// and product text. They are sorted as text, with a leading Seleccionar entry of value -1
        /// selected.
        /// </summary>
        private void TraerTanques(int idEstacion)
        {
            List<Tanque> tanques = new TanqueBL().TraerTanques(idEstacion);
            List<KeyValuePair<int, string>> lista = new List<KeyValuePair<int, string>>();

            foreach (var item in tanques)
            {
                int clave = item.idTanque;
                string valor = item.numeroYNombreProducto;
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

        #endregion
    }
}
