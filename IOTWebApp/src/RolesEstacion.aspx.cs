/*
 * Lists the session station's roles in a paged grid and lets the user add a role, open one for
 * editing, or download the whole list as an Excel-readable HTML table. Selecting a row stores its
 * id in the session object before redirecting. The export turns paging off and rebinds, so every
 * row is rendered into the response, not only the current page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class RolesEstacion : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!IsPostBack)
            {
                TraerRolesEstacion(sessionSky.IdEstacion);
            }
        }

        /// <summary>
        /// Binds the roles and shows the export link only when there is at least one row to export.
        /// </summary>
        private void TraerRolesEstacion(int idEstacion)
        {
            RolEstacionBL rolEstacionBL = new RolEstacionBL();
            List<RolEstacion> lstRolEstacion = rolEstacionBL.TraerRolesEstacion(sessionSky.IdEstacion);
            GridViewRolesUsuarios.DataSource = lstRolEstacion;
            GridViewRolesUsuarios.DataBind();
            if (lstRolEstacion.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarRolEstacion.aspx");
        }

        protected void GridViewRolesUsuarios_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid is rebound from a fresh list on every page change, because its data source
            // is not kept across postbacks.
            GridViewRolesUsuarios.PageIndex = e.NewPageIndex;
            TraerRolesEstacion(sessionSky.IdEstacion);
        }

        protected void GridViewRolesUsuarios_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // For the Select command the argument is the row index within the current page,
                // which is also how Rows is indexed; the first cell must hold the role id.
                int indiceRegistroSeleccionado = Convert.ToInt32(e.CommandArgument);
                sessionSky.IdRolEstacion = Convert.ToInt32(GridViewRolesUsuarios.Rows[indiceRegistroSeleccionado].Cells[0].Text);

                // Stored back in Session so ActualizarRolEstacion.aspx can read IdRolEstacion.
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarRolEstacion.aspx");

            }
        }
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string nombreArchivo = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter strWriter = new StringWriter();
            HtmlTextWriter htmlTextWriter = new HtmlTextWriter(strWriter);

            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + nombreArchivo);
            // Turning paging off and rebinding puts every role into the rendered HTML;
            // Response.End then stops the normal page markup from being appended after it.
            GridViewRolesUsuarios.AllowPaging = false;
            TraerRolesEstacion(sessionSky.IdEstacion);
            GridViewRolesUsuarios.GridLines = GridLines.Both;
            GridViewRolesUsuarios.HeaderStyle.Font.Bold = true;
            GridViewRolesUsuarios.RenderControl(htmlTextWriter);
            Response.Write(strWriter.ToString());
            Response.End();
        }

        /// <summary>
        /// Left empty so that rendering the grid directly with RenderControl does not raise the
        /// usual error for a server control outside a server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
    }
}
