/*
 * Lets a user look up a basket sale by receipt number and void it with a reason, and separately
 * list the station's basket sales within an optional date range. Page_Load sends the user to
 * LogOut.aspx unless the session's station modules include "CANAS". On the first request it also
 * resets the session's sale id and plate, and fills the responsible box from the logged-in user.
 * The void flow is Consultar, then Confirmar, which calls VentaBL. Consultar loads the matching
 * sales, locks the inputs and shows Confirmar; Limpiar unlocks the form again. Selecting a grid
 * row stores that sale id in the session and opens VentaCanastilla.aspx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class AnularVentaCanastilla : System.Web.UI.Page
    {
        /// <summary>
        /// Session state read from Session["SessionSky"] on every load; any change made to it is
        /// written back under the same key before a redirect, so the next page sees it.
        /// </summary>
        private SessionSky sessionSky;

        #region Eventos

        protected void Page_Load(object sender, EventArgs e)
        {
            this.sessionSky = (SessionSky)Session["SessionSky"];

            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!Page.IsPostBack)
            {
                // Only the first request resets these values; postbacks keep whatever the session
                // already holds.
                sessionSky.IdVenta = -1;
                sessionSky.Placa = "-1";
                Session["SessionSky"] = sessionSky;
                TextBoxResponsable.Text = sessionSky.UsuarioRegistrado.Nombre + " " +
                                          sessionSky.UsuarioRegistrado.Apellido;
                TextBoxIdVentaCanasta.Focus();
            }
        }
        /// <summary>
        /// Boton cancelar. Direcciona al menu de canastilla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MenuCanastilla.aspx");
        }

        /// <summary>
        /// Voids the sale whose id is in TextBoxIdVentaCanasta. A successful Consultar disables
        /// both that box and the motive box, so the reason has to be typed before querying and the
        /// id used here is the one that was queried.
        /// </summary>
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            //Desabilita el boton para que no se pueda oprimir multiples veces
            LinkButtonConfirmar.Enabled = false;

            // An empty reason stops here and re-enables the button so the user can correct the
            // form and retry.
            if (String.IsNullOrEmpty(TextBoxMotivo.Text))
            {
                LabelMensaje.Text = "Ingrese el motivo en el formulario para poder anular la venta de canasta";
                LabelMensaje.Visible = true;
                LinkButtonConfirmar.Enabled = true;
                LinkButtonConfirmar.Focus();
                return;
            }

            VentaBL ventaBl = new VentaBL();
            int idEstacion = sessionSky.IdEstacion;

            int idVentaCanastilla = Convert.ToInt32(TextBoxIdVentaCanasta.Text);
            string responsable = TextBoxResponsable.Text;
            string motivo = TextBoxMotivo.Text;

            // The result is read as: greater than 0 means voided, -1 means the sale was already
            // voided.
            int rta = ventaBl.AnularVentaCanastilla(idEstacion, idVentaCanastilla, responsable, motivo);
            if (rta > 0)
            {
                LabelMensaje.CssClass = "alert alert-success";
                LabelMensaje.Text = "Se anuló la venta satisfactoriamente.";
                // After a successful void Confirmar is hidden, so it cannot be pressed again for
                // the same sale on this screen.
                LinkButtonConfirmar.Visible = false;
            }

            if (rta == -1)
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = "Esta Venta ya está Anulada";
            }

            // These last steps run for every result, so the message is shown and the button is
            // usable again.
            LabelMensaje.Visible = true;
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// Hides earlier results and actions first, so a query that finds nothing leaves only the
        /// warning on screen.
        /// </summary>
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LinkButtonConsultar.Enabled = false;
            LabelMensaje.Text = "";
            LabelMensaje.Visible = false;
            LinkButtonConfirmar.Visible = false;
            LinkButtonLimpiar.Visible = false;
            GridViewVentasCanastilla.Visible = false;
            var consultaValida = false;
            CanastillaBL canastillaBL = new CanastillaBL();
            var listado = new List<Entidades.VentaCanastilla>();

            int idRecibo;
            // An empty or non-numeric receipt skips the lookup; for example "12a" fails TryParse,
            // listado stays empty and the warning branch runs.
            if (!TextBoxIdVentaCanasta.Text.Equals("") && int.TryParse(TextBoxIdVentaCanasta.Text, out idRecibo))
            {
                listado = canastillaBL.TraerVentasCanastillaPorRecibo(sessionSky.IdEstacion,
                    idRecibo);
            }

            if (listado.Count > 0)
            {
                GridViewVentasCanastilla.DataSource = listado;
                GridViewVentasCanastilla.DataBind();
                GridViewVentasCanastilla.Visible = true;
                LinkButtonConfirmar.Visible = true;
                consultaValida = true;
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = "La consulta por Recibo no produjo resultados. ";
                LabelMensaje.Visible = true;
                consultaValida = false;
            }

            // A valid query locks the id, responsible and motive boxes so the values confirmed are
            // the ones that were queried.
            if (consultaValida)
            {
                LinkButtonConfirmar.Visible = true; //Activar opcion de Confirmar
                LinkButtonLimpiar.Visible = true; // Activar Opcion de Limpiar
                TextBoxIdVentaCanasta.Enabled = false; //Bloquear CajaTexto de Ventas
                TextBoxResponsable.Enabled = false;
                TextBoxMotivo.Enabled = false;
            }

            LinkButtonConsultar.Enabled = true;
            LinkButtonConsultar.Focus();
        }

        /// <summary>
        /// Limpiar Pantalla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkButtonLimpiar_Click(object sender, EventArgs e)
        {
            GridViewVentasCanastilla.Visible = false;
            LabelMensaje.Text = "";
            LabelMensaje.Visible = false;
            LinkButtonConfirmar.Visible = false;
            LinkButtonLimpiar.Visible = false;
            TextBoxIdVentaCanasta.Enabled = true;
            TextBoxIdVentaCanasta.Text = "";
            TextBoxMotivo.Enabled = true;
            TextBoxMotivo.Text = "";
        }

        protected void LinkButtonLimpiarFecha_Click(object sender, EventArgs e)
        {
            GridViewVentasCanastilla.Visible = false;
            TextBoxFechaInicial.Text = "";
            TextBoxFechaFinal.Text = "";
            LabelMensaje.Text = "";
            LabelMensaje.Visible = false;
        }

        /// <summary>
        /// CommandArgument carries the clicked row index; the first data key of that row is the
        /// sale id stored in the session before redirecting.
        /// </summary>
        protected void GridViewVentasCanastilla_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {
            if ((e.CommandName.Equals("Select")))
            {
                Int32 indiceFila = Convert.ToInt32(e.CommandArgument);

                sessionSky.IdVentaCanastilla = Convert.ToInt32(GridViewVentasCanastilla.DataKeys[indiceFila].Values[0]);

                Session["SessionSky"] = sessionSky;
                Response.Redirect("VentaCanastilla.aspx");
            }
        }

        protected void LinkButtonConsultarFecha_Click(object sender, EventArgs e)
        {
            TraerUltimasVentasCanastilla();
        }

        #endregion

        #region Eventos Ordenamiento GridView

        /// <summary>
        /// Sort direction kept in ViewState across postbacks; it reads as "Ascending" while nothing
        /// has been stored.
        /// </summary>
        private string DireccionOrdenar
        {
            get
            {
                if (ViewState["DireccionOrdenar"] == null)
                {
                    return "Ascending";
                }
                else
                {
                    return ViewState["DireccionOrdenar"].ToString();
                }
            }

            set { ViewState["DireccionOrdenar"] = value; }
        }


        #endregion

        #region Metodos

        /// <summary>
        /// Validates that both dates or neither are given, fills missing bounds with
        /// DateTime.MinValue and MaxValue, fetches the station's sales and, when a property name is
        /// passed, sorts by it before binding the grid.
        /// </summary>
        private void TraerUltimasVentasCanastilla(string expresionOrdenar = null)
        {
            //Valida
            if (((TextBoxFechaInicial.Text.Length > 0 && TextBoxFechaFinal.Text.Length == 0) ||
                 (TextBoxFechaFinal.Text.Length > 0 && TextBoxFechaInicial.Text.Length == 0)))
            {
                ErrorMsg.Visible = true;
                // The message is appended to ErrorMsg rather than replacing it, so repeated
                // failures add up in the same element.
                ErrorMsg.InnerText += ("debe ingresar tanto la fecha inicial como la final");
                return;
            }

            var idEstacion = sessionSky.IdEstacion;

            // An empty or unparsable initial date becomes MinValue; with no dates at all the range
            // is MinValue to MaxValue.
            DateTime fechaInicialConsulta = DateTime.MinValue;
            if (TextBoxFechaInicial.Text.Length > 0)
            {
                if (!DateTime.TryParse(TextBoxFechaInicial.Text, out fechaInicialConsulta))
                    fechaInicialConsulta = System.DateTime.MinValue;
        }

        DateTime fechaFinalConsulta = DateTime.MaxValue;
            if (TextBoxFechaFinal.Text.Length > 0)
            {
                if (!DateTime.TryParse(TextBoxFechaFinal.Text, out fechaFinalConsulta))
                    fechaFinalConsulta = System.DateTime.MaxValue;
    }

    // For example, an initial date of 10/05 with a final date of 01/05 is rejected here before any
    // data is fetched.
    if (fechaInicialConsulta > fechaFinalConsulta)
            {
                ErrorMsg.Visible = true;
                ErrorMsg.InnerText +=("la fecha inicial debe ser inferior a la final");
                return;
            }

            //Trae lo ventas
            CanastillaBL CanastillaBL = new CanastillaBL();
            var listaVentasCanastilla = CanastillaBL.TraerUltimasVentasCanastillaPorEstacion(idEstacion, null, null, fechaInicialConsulta, fechaFinalConsulta);

            if (expresionOrdenar != null)
            {
                // The direction is flipped before sorting. With nothing in ViewState the getter
                // gives "Ascending", this stores "Descending", and the list is sorted descending;
                // the next call sorts ascending.
                this.DireccionOrdenar = this.DireccionOrdenar == "Ascending" ? "Descending" : "Ascending";

                // expresionOrdenar must be the name of a public property of VentaCanastilla;
                // reflection reads that property from each item to get the sort key.
                PropertyInfo propertyInfo = typeof(Entidades.VentaCanastilla).GetProperty(expresionOrdenar);

                if (this.DireccionOrdenar == "Ascending")
                {
                    listaVentasCanastilla = (from x in listaVentasCanastilla
                        orderby propertyInfo.GetValue(x, null)
                        select x).ToList();
                }
                else
                {
                    listaVentasCanastilla = (from x in listaVentasCanastilla
                        orderby propertyInfo.GetValue(x, null) descending
                        select x).ToList();
                }
            }

            GridViewVentasCanastilla.DataSource = listaVentasCanastilla;
            GridViewVentasCanastilla.DataBind();
            GridViewVentasCanastilla.Visible = true;
        }

        #endregion
    }
}
