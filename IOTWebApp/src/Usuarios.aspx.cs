/*
 * Lists the users belonging to the logged-in user's station owner in a paged grid. Links let the
 * user add a user, open one for editing, or download the grid as an HTML table served as an Excel
 * file. The chosen user reaches the edit page through IdUsuario in the shared session object, and
 * the first load resets it to -1. Paging and export both rebind by calling TraerUsuarios again
 * with the same owner id.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;
using System.IO;

namespace IOTWebApp
{
    public partial class Usuarios : System.Web.UI.Page
    {
        #region Atributos

        /// <summary>
        /// Loaded from the session on every request and written back whenever IdUsuario changes.
        /// </summary>
        private SessionSky sessionSky;

        #endregion

        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                // Resetting to -1 and storing it back on the first load keeps an earlier selection
                // from carrying over.
                sessionSky.IdUsuario = -1;
                Session["SessionSky"] = sessionSky;
                TraerUsuarios(sessionSky.UsuarioRegistrado.IdPropietarioEDS);                      
            }
        }
        #endregion

        #region Metodos

        /// <summary>
        /// Binds the owner's users to the grid and shows the export link only when there is at
        /// least one user.
        /// </summary>
        private void TraerUsuarios(int idPropietarioEDS)
        {
            UsuarioBL usuarioBL = new UsuarioBL();
            List<Usuario> usuarios =usuarioBL.TraerUsuarios(idPropietarioEDS);
            GridViewUsuarios.DataSource = usuarios;
            GridViewUsuarios.DataBind();
            if (usuarios.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }




        #endregion

        #region Eventos

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarUsuario.aspx");         
        }

        protected void GridViewUsuarios_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid keeps no data source between requests, so after the page index changes it
            // must be bound again.
            GridViewUsuarios.PageIndex = e.NewPageIndex;
            TraerUsuarios(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
        }

        protected void GridViewUsuarios_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // CommandArgument is the row index within the current page, and Rows holds only
                // that page's rows, so the first cell of that row must hold the user id.
                int index = Convert.ToInt32(e.CommandArgument);
                sessionSky.IdUsuario = Convert.ToInt32(GridViewUsuarios.Rows[index].Cells[0].Text);
                // Stored in the session before the redirect so ActualizarUsuario.aspx can read the
                // chosen id.
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarUsuario.aspx");
            }
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            // The body is HTML markup; the .xls name and the Excel content type make the browser
            // hand it to a spreadsheet program.
            string fileName = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
       
            // Paging is turned off before rebinding so every user is written, not just the visible
            // page.
            GridViewUsuarios.AllowPaging = false;
            TraerUsuarios(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            GridViewUsuarios.GridLines = GridLines.Both;
            //sets font
            GridViewUsuarios.HeaderStyle.Font.Bold = true;
            // Rendering the grid outside its form would trip the server-form check, which the
            // override at the end of the class suppresses.
            GridViewUsuarios.RenderControl(htw);
            Response.Write(sw.ToString());
            // Ending the response keeps the normal page markup from being added after the grid.
            Response.End();

        }

        #endregion

        /// <summary>
        /// Left empty so rendering the grid directly for export does not throw for lacking an
        /// enclosing server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
