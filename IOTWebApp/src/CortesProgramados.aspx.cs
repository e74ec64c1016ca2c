/*
 * Lists the scheduled cuts of the session's station and is open only to stations whose modules
 * include "RFULL". TraerCortesProgramados fetches the list and fills in Spanish weekday names from
 * the numeric day. It binds the grid and shows the export link only when there are rows. The first
 * load, paging and export each call it again. Selecting a row stores its key in the session and
 * moves to the update page, and the add button opens the insert page.
 */
namespace IOTWebApp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using Entidades;
    using IOTControl;
    using System.IO;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    public partial class CortesProgramados : System.Web.UI.Page
    {
        #region Variables

        /// <summary>
        /// Overwritten from the session on each load; holds the station id and receives the
        /// selected cut id.
        /// </summary>
        SessionSky sessionSky = new SessionSky();

        #endregion Variables

        #region Metodos

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Valida que tenga modulo RFULL
            if (!sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                // Stations without the module are sent away before the grid is loaded.
                Response.Redirect("LogOut.aspx");
            }

            if (!Page.IsPostBack)
            {
                // Only the first display binds here; postbacks keep the grid through view state,
                // and paging and export rebind themselves.
                TraerCortesProgramados(sessionSky.IdEstacion);
            }
        }

        private void TraerCortesProgramados(int idEstacion)
        {
            CortesProgramadosBL objCortesProgramadosBL = new CortesProgramadosBL();
            List<CortesProgramadosEstacion> lista = objCortesProgramadosBL.TraerCortesProgramadosEstacion(idEstacion);

            // Day numbers map 0 to Domingo through 6 to Sabado; any other value leaves DiaSemana
            // as it came from the business layer.
            foreach (CortesProgramadosEstacion valor in lista )
            {
                if (valor.Dia==0)
                {
                    valor.DiaSemana = "Domingo";
                }

                if (valor.Dia == 1)
                {
                    valor.DiaSemana = "Lunes";
                }

                if (valor.Dia == 2)
                {
                    valor.DiaSemana = "Martes";
                }

                if (valor.Dia == 3)
                {
                    valor.DiaSemana = "Miercoles";
                }

                if (valor.Dia == 4)
                {
                    valor.DiaSemana = "Jueves";
                }

                if (valor.Dia == 5)
                {
                    valor.DiaSemana = "Viernes";
                }

                if (valor.Dia == 6)
                {
                    valor.DiaSemana = "Sabado";
                }
            }

            // Binds using the grid's current PageIndex and AllowPaging, so callers set those
            // before calling.
            GridViewCortesProgramados.DataSource = lista;
            GridViewCortesProgramados.DataBind();

            // Mostrar o no el link para exportar a excel
            if (lista.Count.Equals(0))
            {
                // Recomputed on every rebind, so the export link disappears as soon as the station
                // has no cuts.
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            // The download holds the grid's HTML markup under an Excel content type and a .xls
            // name, not a binary workbook.
            string nombreArchivo = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + nombreArchivo);
            // Paging is turned off before rebinding so every row is rendered, not just the current
            // page.
            GridViewCortesProgramados.AllowPaging = false;
            TraerCortesProgramados(sessionSky.IdEstacion);
            GridViewCortesProgramados.GridLines = GridLines.Both;
            GridViewCortesProgramados.HeaderStyle.Font.Bold = true;
            GridViewCortesProgramados.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ends the response so only the grid markup is sent instead of the rest of the page.
            Response.End();
        }

        // Lets the grid render outside the server form for the export.
        public override void VerifyRenderingInServerForm(Control control)
        {
        }

        protected void GridViewCortesProgramados_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // For a Select command the argument is the row index within the current page,
                // which is the same index DataKeys uses.
                int index = Convert.ToInt32(e.CommandArgument);
                sessionSky.IdCorteProgramado = Convert.ToInt32(GridViewCortesProgramados.DataKeys[index].Values[0]);
                Session["SessionSky"] = sessionSky;

                // The chosen id reaches the next page only through the session object saved just
                // above.
                Response.Redirect("ActualizarCorteProgramado.aspx");
            }
        }

        protected void GridViewCortesProgramados_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new index must be set before rebinding, or the grid would show the old page
            // again.
            GridViewCortesProgramados.PageIndex = e.NewPageIndex;

            TraerCortesProgramados(sessionSky.IdEstacion);
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarCorteProgramado.aspx");
        }

        #endregion
    }
}
