/*
 * Lists the positions of the session's station in a paged grid, with actions to add a position,
 * edit the selected one, or export them to a spreadsheet. The edit page gets its target through
 * SessionSky: the Select command stores the position id, saves the object back to the session and
 * redirects. The first load clears the id to -1 first. TraerPosiciones fetches through PosicionBL
 * and sets the export link's visibility, and paging and export both call it.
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
    public partial class MapeoPosiciones : System.Web.UI.Page
    {
        private SessionSky sessionSky;        
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!this.Page.IsPostBack)
            {
                // -1 marks no position selected; a real id is stored only when a row is selected.
                this.sessionSky.IdPosicion = -1;
                Session["SessionSky"] = sessionSky;
                TraerPosiciones(sessionSky.IdEstacion);
            }
        }
        private void TraerPosiciones(int idEstacion)
        {
            PosicionBL vlNegocios = new PosicionBL();
            List<Posicion> lstData = vlNegocios.TraerPosiciones(idEstacion);

            GridViewPosiciones.DataSource = lstData;
            GridViewPosiciones.DataBind();
            
            // Checks the rows of the displayed page; with an empty list none are bound and export
            // is hidden.
            if (GridViewPosiciones.Rows.Count.Equals(0))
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
            Response.Redirect("InsertarPosicion.aspx");
        }

        protected void GridViewPosiciones_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid keeps no data across postbacks, so the full list is fetched again and the
            // new page index picks the slice shown.
            GridViewPosiciones.PageIndex = e.NewPageIndex;
            TraerPosiciones(sessionSky.IdEstacion);
        }

        protected void GridViewPosiciones_RowCommand(object sender, GridViewCommandEventArgs e)
        {

            if (e.CommandName.Equals("Select"))
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                // Values[0] is the first key declared in DataKeyNames; rowIndex counts rows on the
                // displayed page, just as DataKeys does.
                sessionSky.IdPosicion = Convert.ToInt32(GridViewPosiciones.DataKeys[rowIndex].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarPosicion.aspx");                
            }
        }

        protected void GridViewPosiciones_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The fourth column's flag text is replaced: exactly "True" gives "Si", any other
                // value gives "No".
                if (e.Row.Cells[3].Text.Equals("True"))
                {
                    e.Row.Cells[3].Text = "Si";
                }
                else
                {
                    e.Row.Cells[3].Text = "No";
                }
            }
        }
        protected void GridViewPosiciones_Sorting(object sender, GridViewSortEventArgs e)
        {

        }

        /// <summary>
        /// Writes the grid as HTML with an Excel content type, as an attachment named Datos.xls.
        /// Paging is switched off and the data fetched again before rendering so that all positions
        /// are included; Response.End then ends the request before the page's own markup is sent.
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
            GridViewPosiciones.AllowPaging = false;
            TraerPosiciones(sessionSky.IdEstacion);
            GridViewPosiciones.GridLines = GridLines.Both;
            GridViewPosiciones.HeaderStyle.Font.Bold = true;
            GridViewPosiciones.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }
        /// <summary>
        /// Empty on purpose so that RenderControl may render the grid outside the server form in
        /// the export handler without the base method throwing.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /*required to avoid the run time error "
               Control 'GridView1' of type 'Grid View' must be placed inside a form tag with runat=server."*/
        }

    }
}
