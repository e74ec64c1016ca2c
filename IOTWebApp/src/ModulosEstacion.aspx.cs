/*
 * Lists the modules configured for the station in the session, in a grid that can be filtered,
 * sorted and paged. All reloads go through TraerModulosEstacion, which applies a case-insensitive
 * substring filter on the module name. It then sorts by a property name whose column and direction
 * are kept in view state. Selecting a row stores its second data key in the session and opens the
 * update page; the export rebinds every row without paging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;
using System.Reflection;

namespace IOTWebApp
{
    public partial class ModulosEstacion : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                // The selected module id is cleared on first load, so the update page is not fed a
                // stale selection.
                sessionSky.IdModuloSky = "";
                Session["SessionSky"] = sessionSky;
                // The sort expression passed here flips the default "Descending" direction, so the
                // first display is sorted ascending by ModuloSKY.
                TraerModulosEstacion("ModuloSKY");
            }
        }

        protected void GridViewModulosEstacion_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            this.GridViewModulosEstacion.PageIndex = e.NewPageIndex;
            // With no expression passed, the stored sort column and direction are reused
            // unchanged, and so is the filter text.
            TraerModulosEstacion();
        }

        protected void GridViewModulosEstacion_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                int codigoIndex;
                codigoIndex = Convert.ToInt32(e.CommandArgument);
                // Uses the second key of the DataKeyNames declared in the markup for the selected
                // row.
                sessionSky.IdModuloSky = Convert.ToString(GridViewModulosEstacion.DataKeys[codigoIndex].Values[1]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarModuloEstacion.aspx");
            }
        }

        protected void GridViewModulosEstacion_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The seventh column's "True" is shown as "Si"; any other text is shown as "No".
                if (e.Row.Cells[6].Text.Equals("True"))
                {
                    e.Row.Cells[6].Text = "Si";
                }
                else
                {
                    e.Row.Cells[6].Text = "No";
                }
            }

        }

        /// <summary>
        /// Sort direction is stored in view state so it survives postbacks; when it is absent it
        /// reads as "Descending".
        /// </summary>
        private string DireccionOrdenar
        {
            get
            {
                if (this.ViewState["DireccionOrdenar"] == null)
                {
                    return "Descending";
                }
                else
                {
                    return this.ViewState["DireccionOrdenar"].ToString();
                }
            }
            set { this.ViewState["DireccionOrdenar"] = value; }
        }

        /// <summary>
        /// Every header click flips the direction, whatever the column. For example, clicking
        /// column A gives Ascending, and then clicking column B gives Descending on B.
        /// </summary>
        protected void GridViewModulosEstacion_Sorting(object sender, GridViewSortEventArgs e)
        {
            TraerModulosEstacion(e.SortExpression);
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarModuloEstacion.aspx");
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            //para excel

            string nombreArchivo = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            System.IO.StringWriter stringWriter = new System.IO.StringWriter();
            HtmlTextWriter htmlTextWriter = new HtmlTextWriter(stringWriter);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + nombreArchivo);
            // Paging is turned off and the data reloaded, so the export has every row that passes
            // the current filter, in the stored sort order.
            this.GridViewModulosEstacion.AllowPaging = false;
            TraerModulosEstacion();
            this.GridViewModulosEstacion.GridLines = GridLines.Both;
            this.GridViewModulosEstacion.HeaderStyle.Font.Bold = true;
            this.GridViewModulosEstacion.RenderControl(htmlTextWriter);
            Response.Write(stringWriter.ToString());
            Response.End();
        }

        protected void LinkButtonFiltrar_Click(object sender, EventArgs e)
        {
            TraerModulosEstacion();
        }

        /// <summary>
        /// Clears the filter and rebinds, keeping the current sort.
        /// </summary>
        protected void LinkButtonLimpiar_Click(object sender, EventArgs e)
        {
            this.TextBoxFiltroModulo.Text = "";
            TraerModulosEstacion();
        }

        private void TraerModulosEstacion(string expresionOrdenar = null)
        {
            int idEstacion = sessionSky.IdEstacion;
            List<ModuloSkyEstacion> resultado = new ModuloSkyBL().TraerModulosSkyEstacion(idEstacion); ;

            string filtro = this.TextBoxFiltroModulo.Text;
            // The filter is a case-insensitive substring match. For example, "sky" matches
            // "ModuloSKY". An empty box means no filtering.
            if (!filtro.Equals(""))
            {
                resultado = (from x in resultado
                             where x.ModuloSKY.ToUpper().Contains(filtro.ToUpper())
                            select x).ToList();
            }
            if (expresionOrdenar != null)
            {
                // Direction flips only when a new sort expression is supplied, which happens on a
                // Sorting event and on first load.
                DireccionOrdenar = DireccionOrdenar == "Descending" ? "Ascending" : "Descending";
                this.ViewState["ExpresionOrdenar"] = expresionOrdenar;
            }
            // When no expression is passed, the last one used comes from view state; if none was
            // ever stored, the list stays in its original order.
            expresionOrdenar = expresionOrdenar ?? (string)this.ViewState["ExpresionOrdenar"];
            if (expresionOrdenar != null)
            {
                // The sort expression must be the exact name of a public property of
                // ModuloSkyEstacion. The property's values are compared as objects, using their
                // default ordering.
                PropertyInfo propertyInfo = typeof(ModuloSkyEstacion).GetProperty(expresionOrdenar);
                if (DireccionOrdenar == "Ascending")
                {
                    resultado = resultado.OrderBy(x => (propertyInfo.GetValue(x, null))).ToList();

                }
                else
                {
                    resultado = resultado.OrderByDescending(x => (propertyInfo.GetValue(x, null))).ToList();
                }
            }
            this.GridViewModulosEstacion.DataSource = resultado;
            this.GridViewModulosEstacion.DataBind();
            // The export link is hidden when no modules match the filter.
            if (resultado.Count.Equals(0))
            {
                this.LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }

        }

        /// <summary>
        /// Left empty so the grid can be rendered outside the server form for the export; the base
        /// method throws otherwise.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
