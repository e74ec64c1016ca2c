/*
 * Lists the station's customers in a grid with a name filter, column sorting, paging, an
 * Excel-typed export and a link to edit a customer. Users with role CLIC see the customers shared
 * under their station owner, and everyone else sees the customers of the current station.
 * TraerClientesEDS does all the loading: it fetches, filters in memory, optionally sorts by
 * reflection, binds, and shows or hides the export link. Sort column and direction are held in
 * view state. The customer picked for editing travels to the edit page in the session object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class ClientesEDS : System.Web.UI.Page
    {
        SessionSky sessionSky;

        /// <summary>
        /// Starts as Descending so the first sort, which flips it, is ascending. After that it
        /// alternates on every sorted load, whichever column is chosen.
        /// </summary>
        private string DireccionOrdenar
        {
            get
            {
                if (ViewState["DireccionOrdenar"] == null)
                {
                    return "Descending";
                }
                return ViewState["DireccionOrdenar"].ToString();
            }
            set
            {
                ViewState["DireccionOrdenar"] = value;
            }
        }
       
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Access requires the FLOTL module on the station; other users are redirected to log
            // out, and the response ends there.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!this.Page.IsPostBack)
            {
                // Resets the selected customer on a fresh visit and writes the object back to the
                // session.
                sessionSky.IdClienteEDS = -1;
                Session["SessionSky"] = sessionSky;
                // The first load sorts by Nombre ascending and records Nombre as the sort column.
                TraerClientesEDS("Nombre");
            }
        }
        protected void GridViewClientesEDS_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewClientesEDS.PageIndex = e.NewPageIndex;
            // This is null only before any sorted load, and in that case the list is reloaded in
            // the order the business layer returns it.
            string expresion = ViewState["ExpresionOrdenar"] as string;
            if (expresion != null)
            {
                // Pre-flip the direction so the call below keeps the current sort order.
                DireccionOrdenar = DireccionOrdenar == "Ascending" ? "Descending" : "Ascending";
            }
            this.TraerClientesEDS(expresion);
        }

        protected void GridViewClientesEDS_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                // DataKeys is indexed by the row index carried in CommandArgument, and its first
                // value is the customer id handed to the edit page via the session.
                sessionSky.IdClienteEDS = Convert.ToInt32(GridViewClientesEDS.DataKeys[rowIndex].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarClienteEDS.aspx");
            }
        }

        protected void GridViewClientesEDS_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Cell 7 holds a bound boolean rendered as True or False; True becomes Si and any
                // other text becomes No.
                if (e.Row.Cells[7].Text.Equals("True"))
                {
                    e.Row.Cells[7].Text = "Si";
                }
                else
                {
                    e.Row.Cells[7].Text = "No";
                }
            }
        }

        protected void GridViewClientesEDS_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Example: after the initial load by Nombre ascending, clicking any header sorts that
            // column descending, and a second click sorts it ascending.
            this.TraerClientesEDS(e.SortExpression);
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarClienteEDS.aspx");
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string filename = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter stringWrite = new StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);
            GridViewClientesEDS.AllowPaging = false;
            // With paging off, calling the paging handler with page 0 rebuilds every filtered row
            // in the saved sort order before rendering.
            GridViewClientesEDS_PageIndexChanging(sender, new GridViewPageEventArgs(0));
            GridViewClientesEDS.GridLines = GridLines.Both;
            GridViewClientesEDS.HeaderStyle.Font.Bold = true;
            GridViewClientesEDS.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }

        protected void LinkButtonFiltrar_Click(object sender, EventArgs e)
        {
            // No sort column is passed, so rows stay in business-layer order while the saved sort
            // stays in view state for paging.
            this.TraerClientesEDS();
        }

        protected void LinkButtonLimpiar_Click(object sender, EventArgs e)
        {
            TextBoxFiltroNombre.Text = "";
            this.TraerClientesEDS();
        }
        private void TraerClientesEDS(string expresionOrdenar = null)
        {
            //--Obtiene lista clientesEDS--
            int idEstacion = sessionSky.IdEstacion;
            ClienteEDSBL clienteEDSBL = new ClienteEDSBL();
            List<ClienteEDS> lstResultado = new List<ClienteEDS>();
            // Role CLIC reads customers by station owner instead of by the current station.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
            {
                lstResultado = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            }
            else
            {
                lstResultado = clienteEDSBL.TraerClientesEDS(idEstacion);
            }
            //---Filtra el grid---
            string filtro = TextBoxFiltroNombre.Text;
            if (!filtro.Equals(""))
            {
                // Case-insensitive substring match on Nombre, done by upper-casing both sides; an
                // empty filter keeps all rows.
                lstResultado = lstResultado.Where(x => x.Nombre.ToUpper().Contains(filtro.ToUpper())).ToList();
            }
            //---Ordena los registros del Grid---
            if (expresionOrdenar != null)
            {
                DireccionOrdenar = DireccionOrdenar == "Ascending" ? "Descending" : "Ascending";
                ViewState["ExpresionOrdenar"] = expresionOrdenar;
                // The sort expression must be an exact public property name of ClienteEDS, because
                // it is resolved by reflection.
                var propertyInfo = typeof(ClienteEDS).GetProperty(expresionOrdenar);
                if (DireccionOrdenar == "Ascending")
                {
                    lstResultado = lstResultado.OrderBy(x => propertyInfo.GetValue(x, null)).ToList();
                }
                else
                {
                    lstResultado = lstResultado.OrderByDescending(x => propertyInfo.GetValue(x, null)).ToList();
                }
            }
            //---Llena GridVew y muestra boton exportar a excel
            GridViewClientesEDS.DataSource = lstResultado;
            GridViewClientesEDS.DataBind();
            //---Esconde o muestra el boton exportar a excel
            if (lstResultado.Count.Equals(0))
            {
                // With no rows there is nothing to export, so the link is hidden.
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }
        /// <summary>
        /// This empty override lets RenderControl run on the grid outside the server form during
        /// export.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
