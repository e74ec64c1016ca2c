/*
 * Lists the tanks of the session's station in a paged grid, with actions to add a tank, open one
 * for editing, or export the list as a spreadsheet. Selecting a row stores the tank id in
 * SessionSky, writes the object back to the session and redirects to ActualizarTanque.aspx, where
 * the edit page finds it. TraerTanques fetches from TanqueBL, binds and toggles the export link;
 * the first load, paging and export all use it.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class MapeoTanques : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!this.Page.IsPostBack)
            {
                this.sessionSky.IdIsla = -1;
                Session["SessionSky"] = sessionSky;
                TraerTanques(sessionSky.IdEstacion);
            }
        }
        private void TraerTanques(int idEstacion)
        {
            TanqueBL vlNegocios = new TanqueBL();
            List<Tanque> lstData = vlNegocios.TraerTanques(idEstacion);
            
            GridViewTanques.DataSource = lstData;            
            GridViewTanques.DataBind();
            // Rows covers only the displayed page; when no tanks come back the export link is
            // hidden.
            if (GridViewTanques.Rows.Count.Equals(0))
            {
                this.LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                this.LinkButtonExportarExcel.Visible = true;
            }
            
        }
        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarTanque.aspx");
        }

        protected void GridViewTanques_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Each page change fetches the tanks again, since the grid keeps no data between
            // requests.
            GridViewTanques.PageIndex = e.NewPageIndex;
            TraerTanques(this.sessionSky.IdEstacion);
        }

        protected void GridViewTanques_RowCommand(object sender, GridViewCommandEventArgs e)
        {

            if (e.CommandName.Equals("Select"))
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                // The tank id is the first data key of the clicked row, and rowIndex refers to the
                // displayed page, as DataKeys does.
                sessionSky.IdTanque = Convert.ToInt32(GridViewTanques.DataKeys[rowIndex].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarTanque.aspx");                
            }
        }

        protected void GridViewTanques_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The sixth column shows the flag; only the exact text "True" becomes "Si",
                // anything else "No".
                if (e.Row.Cells[5].Text.Equals("True"))
                {
                    e.Row.Cells[5].Text = "Si";
                }
                else
                {
                    e.Row.Cells[5].Text = "No";
                }
            }
        }
        protected void GridViewTanques_Sorting(object sender, GridViewSortEventArgs e)
        {

        }

        /// <summary>
        /// Renders every tank into an HTML table and sends it as Datos.xls with an Excel content
        /// type. Paging must be off and the data rebound before RenderControl, or only the current
        /// page would be exported. Response.End prevents the normal page output from being
        /// appended.
        /// </summary>
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string filename = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);
            GridViewTanques.AllowPaging = false;
            TraerTanques(this.sessionSky.IdEstacion);
            GridViewTanques.GridLines = GridLines.Both;
            GridViewTanques.HeaderStyle.Font.Bold = true;
            GridViewTanques.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }
        /// <summary>
        /// The empty override lets the grid render outside the server form during export instead of
        /// throwing.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /*required to avoid the run time error "
               Control 'GridView1' of type 'Grid View' must be placed inside a form tag with runat=server."*/
        }

    }
}
