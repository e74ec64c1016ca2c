/*
 * Adds a basket storage location to the station held in the session. Page_Load loads SessionSky
 * into a field, sends users without the CANAS module to LogOut.aspx, and fills the island list on
 * the first request only. The confirm handler builds a BodegaCanasta from the form and the
 * session's station, inserts it through BodegaBL, and uses the returned id to choose between a
 * success message that clears the form and an error message.
 */
using System;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    /// <summary>Adiciona una bodega de canastilla a la estacion (BodegaCanasta y ProductosBodega enlazan aqui).</summary>
    public partial class InsertarBodegaCanasta : System.Web.UI.Page
    {
        /// <summary>
        /// Set again on every request, postbacks included, so the click handlers, which run after
        /// Page_Load, can read IdEstacion from it.
        /// </summary>
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }
            // View state keeps the list items across postbacks, so adding them again there would
            // repeat every island.
            if (!Page.IsPostBack)
            {
                // Isla 0: bodega que no pertenece a una isla.
                DropDownListIsla.Items.Add(new ListItem("Ninguna", "0"));
                foreach (Isla isla in new CanastillaBL().TraerIslasEstacion(sessionSky.IdEstacion))
                {
                    // Text and value are both the island's local number, so NumIsla stores
                    // numeroLocal rather than a record id.
                    DropDownListIsla.Items.Add(new ListItem(isla.numeroLocal.ToString(), isla.numeroLocal.ToString()));
                }
                TextBoxNombre.Focus();
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("BodegaCanasta.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            try
            {
                Entidades.BodegaCanasta bodega = new Entidades.BodegaCanasta();
                bodega.IdEstacion = sessionSky.IdEstacion;
                bodega.Nombre = TextBoxNombre.Text;
                bodega.NumIsla = Convert.ToInt32(DropDownListIsla.SelectedValue);
                // Convert.ToBoolean accepts only "True" or "False", so a value such as "-1" throws
                // FormatException and is reported by the catch below.
                bodega.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                // Id nuevo, -1 si la estacion ya tiene una bodega con ese nombre.
                int idBodega = new BodegaBL().InsertarBodegaCanasta(bodega);
                if (idBodega > 0)
                {
                    TextBoxNombre.Text = "";
                    DropDownListActivo.SelectedValue = "-1";
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + idBodega;
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = idBodega == -1 ? "Nombre bodega ya existe. No se adiciono registro." : "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message;
            }
        }
    }
}
