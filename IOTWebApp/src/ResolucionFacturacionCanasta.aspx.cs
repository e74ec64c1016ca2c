/*
 * Lists the billing resolutions for the station held in the session's SessionSky object in a paged
 * grid, with add, edit and Excel export actions. Each request reloads SessionSky from session
 * state. The grid is bound on first load and rebound on page changes and on export. Selecting a
 * row writes its id into SessionSky before redirecting to the edit page.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class ResolucionFacturacionCanasta : System.Web.UI.Page
    {
        SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Assumes the session already holds a SessionSky; the event handlers below read
            // IdEstacion and write IdResolucionFacturacion through this field.
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!IsPostBack)
            {
                TraerResolucionesFacturacion(sessionSky.IdEstacion);
            }
        }

        private void TraerResolucionesFacturacion(int idEstacion)
        {
            ResolucionFacturacionBL resolucionFacturacionCanastaBL = new ResolucionFacturacionBL();
            List<ResolucionFacturacion> resoluciones = resolucionFacturacionCanastaBL.TraerResolucionesFacturacion(idEstacion);
            GridViewResolucionFacturacion.DataSource = resoluciones;
            GridViewResolucionFacturacion.DataBind();

            // The export link is hidden when the station has no resolutions, so an empty sheet is
            // never offered.
            if (resoluciones.Count.Equals(0))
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
            Response.Redirect("InsertarResolucionFacturacion.aspx");
        }

        protected void GridViewResolucionFacturacion_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewResolucionFacturacion.PageIndex = e.NewPageIndex;
            // Setting PageIndex alone shows nothing new; the grid must be rebound for the chosen
            // page's rows to appear.
            TraerResolucionesFacturacion(sessionSky.IdEstacion);
        }

        protected void GridViewResolucionFacturacion_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                int index = Convert.ToInt32(e.CommandArgument);
                // The resolution id is parsed from the first column's text, so that column must
                // show the numeric id or the conversion throws.
                sessionSky.IdResolucionFacturacion = Convert.ToInt32(GridViewResolucionFacturacion.Rows[index].Cells[0].Text);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarResolucionFacturacion.aspx");
            }
        }
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            String nombre = "Datos.xls"; // name of the Excel file.
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + nombre);
            // With paging off, the rebind puts every resolution into the rendered table instead of
            // only the current page's rows.
            GridViewResolucionFacturacion.AllowPaging = false;
            TraerResolucionesFacturacion(sessionSky.IdEstacion);
            GridViewResolucionFacturacion.GridLines = GridLines.Both;
            GridViewResolucionFacturacion.HeaderStyle.Font.Bold = true;
            // Exports every row, rebound above with paging off.
            GridViewResolucionFacturacion.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ending the response stops the normal page render, so the download holds only the
            // grid's HTML.
            Response.End();
        }

        /// <summary>
        /// The empty override suppresses the check that would otherwise throw when the grid is
        /// rendered outside a server form during export.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
