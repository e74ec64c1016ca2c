/*
 * Lists the station's sellers in a paged grid, lets the user pick one for editing or add a new
 * one, and exports the list as an Excel-typed HTML file. No client filter is involved:
 * TraerIsleros loads by the session's station id on first load and again on paging and export. The
 * chosen seller's id reaches the edit page only through the session object, which is written back
 * after each change.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class Vendedores : System.Web.UI.Page
    {
        /// <summary>
        /// Reloaded from the session on each request; changes are kept by writing it back to
        /// Session.
        /// </summary>
        Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            if (!this.Page.IsPostBack)
            {
                // Primero lo dejamos en -1 para cuando regrese se libere
                sessionSky.IdIslero = -1;
                Session["SessionSky"] = sessionSky;

                // No module check runs here; the grid is loaded straight from the session's
                // station.
                TraerIsleros(sessionSky.IdEstacion);
            }

        }

        private void TraerIsleros(int idEstacion)
        {
            IOTControl.IsleroBL vendedorBL = new IOTControl.IsleroBL();
            List<Entidades.Islero> vendedores = vendedorBL.TraerIsleros(idEstacion);

            GridViewIsleros.DataSource = vendedores;
            GridViewIsleros.DataBind();

            // The export link is shown only when the station has at least one seller, and it keeps
            // that state across postbacks.
            if (vendedores.Count.Equals(0))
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
            Response.Redirect("InsertarVendedor.aspx");
        }
        protected void GridViewIsleros_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid does not keep its data between postbacks, so the page change is followed by
            // a reload.
            GridViewIsleros.PageIndex = e.NewPageIndex;
            TraerIsleros(sessionSky.IdEstacion);
        }
        protected void GridViewIsleros_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // Row index within the current page, matching the DataKeys index for that page.
                int index = Convert.ToInt32(e.CommandArgument);
                // The first data key of the row becomes the selected seller id for the edit page.
                sessionSky.IdIslero = Convert.ToInt32(GridViewIsleros.DataKeys[index].Values[0]);
                Session["SessionSky"] = sessionSky;

                Response.Redirect("ActualizarVendedor.aspx");
            }
        }
        protected void GridViewIsleros_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Column 4 holds a bool rendered as "True"/"False" and shown as "Si" or "No"; the
                // index follows the markup column order.
                if (e.Row.Cells[4].Text.Equals("True"))
                {
                    e.Row.Cells[4].Text = "Si";
                }
                else
                {
                    e.Row.Cells[4].Text = "No";
                }
            } 
        }
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {

            string filename = "Datos.xls";

            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";

            //No estoy dispuesto a decir que entendi esta linea pero supongo que 
            //lo que se hace al usar un objeto de tipo stringWriter es Guardar el contenido de 
            //la vista, en un string con formato html
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            //prepara las cabeceras del mensaje
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            //Define que el contenido es un archivo de Excel
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);

            // With paging off, the reload binds every seller, so the file holds the full list.
            GridViewIsleros.AllowPaging = false;
            TraerIsleros(sessionSky.IdEstacion);
            GridViewIsleros.GridLines = GridLines.Both;
            GridViewIsleros.HeaderStyle.Font.Bold = true;
            GridViewIsleros.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ends the request so the page's own HTML is not appended to the file.
            Response.End();
        }
        /// <summary>
        /// Empty so the grid can render outside the page's form without the form check throwing.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
