/*
 * Lists the session station's active storage locations (bodegas) in an editable grid and saves the
 * flags changed on every row. Page_Load sends the user to LogOut.aspx when the "CANAS" module is
 * missing. On the first request it resets the session's bodega id to -1 and binds the grid through
 * Cargar. Selecting a row stores its bodega id in the session and opens ProductosBodega.aspx.
 * LinkButtonCambios_Click reads each row back into a BodegaCanasta, rejects more than one
 * principal, and saves each one through BodegaBL.ActualizarBodegaCanasta.
 */
using System;
using System.Collections.Generic;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class BodegaCanasta : System.Web.UI.Page
    {
        #region variables globales

        private SessionSky sessionSky;
        private BodegaBL bodegaBL = new BodegaBL();

        #endregion

        #region Propiedades

        /// <summary>
        /// Sort direction kept in ViewState; it reads as "Descending" while nothing has been
        /// stored.
        /// </summary>
        private string DireccionOrdenar
        {
            get { return ViewState["DireccionOrdenar"] == null ? "Descending" : ViewState["DireccionOrdenar"].ToString(); }

            set { ViewState["DireccionOrdenar"] = value; }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// lectura y escritura de variables de sessiony del viewstate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.sessionSky = (SessionSky)Session["SessionSky"];

            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!Page.IsPostBack)
            {
                sessionSky.IdBodega = -1; // Variable global
                Session["SessionSky"] = sessionSky;
                Cargar();
            }
        }

        protected void foo()
        {
        }

        #endregion

        #region Metodos

        protected void Cargar()
        {

            // Only bodegas with Activo true are bound; inactive ones do not appear in the grid.
            List<Entidades.BodegaCanasta> lstProductoBodega = bodegaBL.TraerBodegasCanasta(sessionSky.IdEstacion);
            List<Entidades.BodegaCanasta> Nuevos = new List<Entidades.BodegaCanasta>();
            foreach (Entidades.BodegaCanasta filtro in lstProductoBodega)
            {
                if (filtro.Activo)
                {
                    Nuevos.Add(filtro);
                }
            }
            GridViewBodegas.DataSource = Nuevos;
            GridViewBodegas.DataBind();
        }

        /// <summary>
        /// Metodo para cambiar de pagina dentro de la grilla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridViewBodegas_PageIndexChanging(object sender,
            System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            // The new page index is set and the grid is rebound so the chosen page is shown.
            GridViewBodegas.PageIndex = e.NewPageIndex;
            Cargar();
        }


        /// <summary>
        /// Evento que se utiliza al dar click en los botones de la grilla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridViewBodegas_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {
            // CommandArgument is the clicked row index, used to read that row's first data key as
            // the bodega id.
            if (e.CommandName.Equals("Select"))
            {
                //convertir arguementos de la grilla a int
                Int32 indiceFila = Convert.ToInt32(e.CommandArgument);
                // almacenar idBodega en sessionSky /////
                sessionSky.IdBodega = Convert.ToInt32(GridViewBodegas.DataKeys[indiceFila].Values[0]);
                // Almacenar Session //
                Session["SessionSky"] = sessionSky;
                // ir a Existencias///////
                Response.Redirect("ProductosBodega.aspx");
            }
        }

        /// <summary>
        /// Cell 1 is replaced with the text "Bodega Principal" when the row's principal box is
        /// checked or the cell reads "0".
        /// </summary>
        protected void GridViewBodegas_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            //Mostrar la bodega principal en letras.
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                if (((System.Web.UI.WebControls.CheckBox)e.Row.FindControl("ckPrincipal")).Checked ==
                    true || e.Row.Cells[1].Text.Equals("0"))
                {
                    e.Row.Cells[1].Text = "Bodega Principal";
                }
            }
        }


        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarBodegaCanasta.aspx");
        }

        /// <summary>
        /// An empty override skips the framework check that a control renders inside a server form
        /// tag.
        /// </summary>
        public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
        {
        }

        #endregion

        /// <summary>
        /// Reads every data row back into a BodegaCanasta, counts principal rows, and saves only
        /// when there is at most one.
        /// </summary>
        protected void LinkButtonCambios_Click(object sender, EventArgs e)
        {
            List<Entidades.BodegaCanasta> lista = new List<Entidades.BodegaCanasta>();
            bool ok = true;
            int principales = 0;
            foreach (System.Web.UI.WebControls.GridViewRow fila in GridViewBodegas.Rows)
            {
                if (fila.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
                {
                    int cantDesdePrin = 0;
                    Entidades.BodegaCanasta BodCanastillaActual = new Entidades.BodegaCanasta();
                    BodCanastillaActual.IdBodega = int.Parse(fila.Cells[0].Text);
                    BodCanastillaActual.NumIsla = cantDesdePrin;
                    // NumIsla defaults to 0 and takes cell 1 only when it parses; "3" gives 3,
                    // while text such as "Bodega Principal" leaves it at 0.
                    if (int.TryParse(fila.Cells[1].Text, out cantDesdePrin))
                    {
                        BodCanastillaActual.NumIsla = int.Parse(fila.Cells[1].Text);
                    }

                    BodCanastillaActual.IdEstacion = int.Parse(fila.Cells[2].Text);
                    // Bound cell text is HTML-encoded, so it is decoded back; for example "&amp;"
                    // becomes "&".
                    BodCanastillaActual.Nombre = Server.HtmlDecode(fila.Cells[3].Text);
                    BodCanastillaActual.Activo = ((System.Web.UI.WebControls.CheckBox)
                        fila.FindControl("ckActivo")).Checked;
                    BodCanastillaActual.FechaActualizacion = System.DateTime.Now;
                    BodCanastillaActual.InvGlobal = ((System.Web.UI.WebControls.CheckBox)
                        fila.FindControl("ckInvGlobal")).Checked;
                    BodCanastillaActual.Principal = ((System.Web.UI.WebControls.CheckBox)
                        fila.FindControl("ckPrincipal")).Checked;
                    if (BodCanastillaActual.Principal)
                    {
                        principales = principales + 1;
                    }

                    lista.Add(BodCanastillaActual);
                }
            }

            // With two or more principal boxes checked, the method returns before any bodega is
            // saved.
            if (principales > 1)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "No puede existir mas de una bodega principal, porfavor rectifique";
                return;
            }

            foreach (Entidades.BodegaCanasta item in lista)
            {
                // The single & still calls ActualizarBodegaCanasta for every bodega after a
                // failure; ok ends false if any call failed.
                ok = ok & bodegaBL.ActualizarBodegaCanasta(item);
            }

            if (!ok)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "No se lograron actualizar correctamente todas las bodegas";
                // The grid is reloaded on both the failure and the success path, so it reflects
                // what BodegaBL now holds.
                Cargar();
                return;
            }

            LabelMensaje.CssClass = "alert alert-success";
            LabelMensaje.Text = "Se lograron actualizar correctamente todas las bodegas";
            Cargar();
        }
    }
}
