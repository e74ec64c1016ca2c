/*
 * Lists the discounts of a client chosen in a combo box, for pages whose SessionSky includes the
 * "FLOTL" module. The grid supports paging, column sorting by reflection on DescuentoClienteEDS
 * properties with a direction toggled in view state, and export of all rows as a spreadsheet
 * download. Selecting a row stores its discount id in SessionSky and redirects to
 * ActualizarDescuentoClienteEDS.aspx. The add button goes to InsertarDescuentoClienteEDS.aspx.
 */
using IOTControl;
using Entidades;
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using AjaxControlToolkit;
using System.Web.UI.WebControls;
using System.Linq;
using System.Reflection;
using System.IO;

namespace IOTWebApp
{
    public partial class DescuentosClienteEDS : Page
    {
        SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (sessionSky == null || sessionSky.ModulosEstacion.Contains("FLOTL") == false)
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!Page.IsPostBack)
            {
                // Reset to -1 so no discount chosen earlier carries into this visit, then the
                // object is written back to the session.
                sessionSky.IdDescuentoClienteEDS = -1;
                Session["SessionSky"] = sessionSky;
                TraerClientesEDS(sessionSky.IdEstacion);
                ComboBoxClienteEDS.Focus();
            }
        }
        protected void ComboBoxClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "-1" is the "Seleccionar" placeholder that TraerClientesEDS inserts.
            if (ComboBoxClienteEDS.SelectedValue.Equals("-1") == false)
            {
                Int32 idClienteEDS = Convert.ToInt32(ComboBoxClienteEDS.SelectedValue);
                // Passing a sort expression toggles the direction. With empty view state the first
                // selection sorts FechaCreacion ascending, and the next selection sorts it
                // descending.
                TraerDescuentosClienteEDS(idClienteEDS, "FechaCreacion");
            }
        }
        protected void GridViewCuentasClienteEDS_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            Int32 idClienteEDS = Convert.ToInt32(ComboBoxClienteEDS.SelectedValue);
            GridViewDescuentosClienteEDS.PageIndex = e.NewPageIndex;
            string expresionOrdenar = ViewState["ExpresionOrdenar"] as string;
            // Flips the direction in advance because TraerDescuentosClienteEDS flips it again, so
            // paging keeps the current order. For example, Ascending becomes Descending here and
            // Ascending again there. With no stored expression the list is bound unsorted.
            if (expresionOrdenar != null)
                DireccionOrdenar = (DireccionOrdenar == "Ascending") ? "Descending" : "Ascending";
            TraerDescuentosClienteEDS(idClienteEDS, expresionOrdenar);
        }
        protected void GridViewCuentasClienteEDS_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select") == true)
            {
                // CommandArgument is the row index within the current page, which also indexes
                // DataKeys; the first key value is the discount id.
                Int32 fila = Convert.ToInt32(e.CommandArgument);
                sessionSky.IdDescuentoClienteEDS = Convert.ToInt32(GridViewDescuentosClienteEDS.DataKeys[fila].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarDescuentoClienteEDS.aspx");
            }
        }
        /// <summary>
        /// Sort direction kept in view state across postbacks. It defaults to Descending so the
        /// first toggle yields Ascending. All columns share it, so clicking a different column also
        /// flips the direction.
        /// </summary>
        string DireccionOrdenar
        {
            get
            {
                if (ViewState["DireccionOrdenar"] == null)
                    return "Descending";
                else
                    return ViewState["DireccionOrdenar"].ToString();
            }
            set
            {
                ViewState["DireccionOrdenar"] = value;
            }
        }
        protected void GridViewDescuentosClienteEDS_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Cells are addressed by column position: cell 2 is a boolean percent flag, cell 1
                // the value, and cell 5 another boolean shown as Si or No. With the flag true, 15
                // shows as 15%. Otherwise the text is parsed as a decimal and shown in the current
                // culture's currency format.
                if (e.Row.Cells[2].Text.Equals("True"))
                {
                    e.Row.Cells[2].Text = "Porcentaje";
                    e.Row.Cells[1].Text = e.Row.Cells[1].Text + "%";
                }
                else
                {
                    e.Row.Cells[2].Text = "Dinero";
                    e.Row.Cells[1].Text = Convert.ToDecimal(e.Row.Cells[1].Text).ToString("c");
                }
                if (e.Row.Cells[5].Text.Equals("True"))
                    e.Row.Cells[5].Text = "Si";
                else
                    e.Row.Cells[5].Text = "No";
            }
        }
        protected void GridViewDescuentosClienteEDS_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Sorting does nothing while the placeholder is selected.
            if (ComboBoxClienteEDS.SelectedValue.Equals("-1") == false)
            {
                Int32 idClienteEDS = Convert.ToInt32(ComboBoxClienteEDS.SelectedValue);
                TraerDescuentosClienteEDS(idClienteEDS, e.SortExpression);
            }
        }
        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarDescuentoClienteEDS.aspx");
        }
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            String path = "Datos.xls";
            // Starts a fresh buffered response that carries only the attachment headers and the
            // grid markup.
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + path);
            // Turning paging off and rebinding through the page-index handler with page 0 puts
            // every row into the export, in the current sort order.
            GridViewDescuentosClienteEDS.AllowPaging = false;
            GridViewCuentasClienteEDS_PageIndexChanging(sender, new GridViewPageEventArgs(0));
            GridViewDescuentosClienteEDS.GridLines = GridLines.Both;
            GridViewDescuentosClienteEDS.HeaderStyle.Font.Bold = true;
            // Writes the grid's HTML into the string writer. The empty VerifyRenderingInServerForm
            // override lets this call render outside the form.
            GridViewDescuentosClienteEDS.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ends the response so the page's own markup is not appended to the downloaded file.
            Response.End();
        }
        private void TraerClientesEDS(Int32 idEstacion)
        {
            ClienteEDSBL clienteEDSBL = new ClienteEDSBL();
            List<ClienteEDS> vlLstClientesEDS = new List<ClienteEDS>();
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC") //CLIC == CLIENTE
            {
                vlLstClientesEDS = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            }
            else
            {
                vlLstClientesEDS = clienteEDSBL.TraerClientesEDS(idEstacion);
            }
            List<KeyValuePair<Int32, String>> lstClientesEDS = new List<KeyValuePair<Int32, String>>();
            foreach (ClienteEDS item in vlLstClientesEDS)
            {
                Int32 value = item.IdClienteEDS;
                String text = item.Nombre;
                lstClientesEDS.Add(new KeyValuePair<Int32, String>(value, text));
            }
            ComboBoxClienteEDS.Items.Clear();
            // Orders by the pair's Value, which is the client name, not the id.
            ComboBoxClienteEDS.DataSource = lstClientesEDS.OrderBy(item => item.Value);
            ComboBoxClienteEDS.DataValueField = "Key";
            ComboBoxClienteEDS.DataTextField = "Value";
            ComboBoxClienteEDS.DataBind();
            // The placeholder is inserted after binding so it stays first regardless of the sort.
            ComboBoxClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            ComboBoxClienteEDS.SelectedValue = "-1";
        }
        private void TraerDescuentosClienteEDS(int idClienteEDS, string expresionOrdenar = null)
        {
            DescuentoClienteEDSBL descuentoClienteEDSBL = new DescuentoClienteEDSBL();
            List<DescuentoClienteEDS> lstDescuentosClienteEDS = descuentoClienteEDSBL.TraerDescuentosClienteEDS(idClienteEDS);
            // Each call with an expression flips the direction and stores the expression for later
            // paging and export.
            if (expresionOrdenar != null)
            {
                DireccionOrdenar = (DireccionOrdenar == "Ascending") ? "Descending" : "Ascending";
                ViewState["ExpresionOrdenar"] = expresionOrdenar;
                // Finds the property named by the sort expression, so the grid's SortExpression
                // values must match DescuentoClienteEDS property names. The boxed values are
                // compared by the default object comparer.
                PropertyInfo prop = typeof(DescuentoClienteEDS).GetProperty(expresionOrdenar);
                if (DireccionOrdenar == "Ascending")
                    lstDescuentosClienteEDS = lstDescuentosClienteEDS.OrderBy(x => prop.GetValue(x, null)).ToList();
                else
                    lstDescuentosClienteEDS = lstDescuentosClienteEDS.OrderByDescending(x => prop.GetValue(x, null)).ToList();
            }
            GridViewDescuentosClienteEDS.DataSource = lstDescuentosClienteEDS;
            GridViewDescuentosClienteEDS.DataBind();
            // Export is offered only when the list has rows.
            if (lstDescuentosClienteEDS.Count.Equals(0))
                LinkButtonExportarExcel.Visible = false;
            else
                LinkButtonExportarExcel.Visible = true;
        }
        /// <summary>
        /// Empty override so RenderControl can render the grid outside a server form during export
        /// without ASP.NET raising an HttpException.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            return;
        }
    }
}
