/*
 * Lists the accounts of one station client in a pageable grid, and lets the user open one for
 * editing, add a new one or download them all as a spreadsheet. Page_Load checks the FLOTL module
 * and, on first load, fills the client drop-down. Picking a client binds the grid through
 * TraerCuentasClienteEDS, which paging and export call again with the same selected value. The
 * SessionSky object in the session is shared state: the page resets its IdCuentaClienteEDS to -1
 * and later writes the chosen account's key into it before redirecting.
 */
using Entidades;
using System;
using IOTControl;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;

namespace IOTWebApp
{
    public partial class CuentasClienteEDS : System.Web.UI.Page
    {
        /// <summary>
        /// Loaded from the session at the start of every request in Page_Load; the handlers and
        /// helpers below count on it being set there first.
        /// </summary>
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)(Session["SessionSky"]);                        
            // Users whose station modules lack FLOTL are sent to LogOut.aspx; Redirect ends the
            // response, so nothing below runs for them.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            { Response.Redirect("LogOut.aspx"); }

            if (!this.Page.IsPostBack)
            {
                // Only on the first GET: clears any account chosen earlier and writes the object
                // back, so the session holds -1 until a row is picked.
                sessionSky.IdCuentaClienteEDS = -1;
                Session["SessionSky"] = sessionSky;
                this.TraerClientesEDS(sessionSky.IdEstacion);
                DropDownListClienteEDS.Focus();
            }


        }

        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 is the "Seleccionar" placeholder that TraerClientesEDS inserts, so choosing it
            // leaves the grid as it was.
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
            {
                int idClienteEDS;
                idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                this.TraerCuentasClienteEDS(idClienteEDS);
            }
        }

        protected void GridViewCuentasClienteEDS_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            int idClienteEDS;
            idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
            // The grid is bound by hand, so after moving to the new page it has to be bound again
            // or it shows no rows.
            GridViewCuentasClienteEDS.PageIndex = e.NewPageIndex;
            this.TraerCuentasClienteEDS(idClienteEDS);
        }

        protected void GridViewCuentasClienteEDS_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                int fila;
                // For the Select command the argument is the row's index within the current page,
                // which is also how DataKeys is indexed, so the key comes from the clicked row.
                fila = Convert.ToInt32(e.CommandArgument);
                // Values[0] is the row's first data key; it is saved into the session before
                // Redirect ends this request, so it survives the redirect.
                sessionSky.IdCuentaClienteEDS = Convert.ToInt32(GridViewCuentasClienteEDS.DataKeys[fila].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarCuentaClienteEDS.aspx");
            }
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarCuentaClienteEDS.aspx");
        }


        private void TraerClientesEDS(int idEstacion)
        {
            ClienteEDSBL clienteEDSBL;
            List<ClienteEDS> clientesEDS;
            List<KeyValuePair<int, string>> lista;

            clienteEDSBL = new ClienteEDSBL();
            clientesEDS = new List<ClienteEDS>();


            // Users with role CLIC see the clients shared under their owner; every other role sees
            // the clients of its station.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
            { clientesEDS = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS); }
            else
            { clientesEDS = clienteEDSBL.TraerClientesEDS(idEstacion); }


            // The entities become key/value pairs so the list can bind "Key" as the item value and
            // "Value" as the text, sorted by name.
            lista = new List<KeyValuePair<int, string>>();
            foreach (var clienteEDS in clientesEDS)
            {
                int key; string value;
                key = clienteEDS.IdClienteEDS; value = clienteEDS.Nombre;
                lista.Add(new KeyValuePair<int, string>(key, value));
            }

            this.DropDownListClienteEDS.Items.Clear();
            this.DropDownListClienteEDS.DataSource = lista.OrderBy(item => item.Value);
            this.DropDownListClienteEDS.DataValueField = "Key";
            this.DropDownListClienteEDS.DataTextField = "Value";
            this.DropDownListClienteEDS.DataBind();
            // Inserted after DataBind so the placeholder stays first whatever the sort; its value
            // -1 is the one the selection handler ignores.
            this.DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            this.DropDownListClienteEDS.SelectedValue = "-1";
        }

        private void TraerCuentasClienteEDS(int idEstacion)
        {
            CuentaClienteEDSBL cuentaClienteEDSBL;
            List<CuentaClienteEDS> cuentasClienteEDS;
            cuentaClienteEDSBL = new CuentaClienteEDSBL();
            cuentasClienteEDS = cuentaClienteEDSBL.TraerCuentasClienteEDS(idEstacion);
            this.GridViewCuentasClienteEDS.DataSource = cuentasClienteEDS;
            this.GridViewCuentasClienteEDS.DataBind();
            // The export link is shown only when the chosen client has at least one account.
            if (cuentasClienteEDS.Count.Equals(0))
            { this.LinkButtonExportarExcel.Visible = false; }
            else
            { this.LinkButtonExportarExcel.Visible = true; }
        }

        protected void GridViewCuentasClienteEDS_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {                
                // Column 8 shows a boolean field as the text "True" or "False"; any text other
                // than "True" becomes "No".
                if (e.Row.Cells[8].Text.Equals("True"))
                { e.Row.Cells[8].Text = "Si"; }
                else
                { e.Row.Cells[8].Text = "No"; }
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
            StringWriter strwritter = new StringWriter();
            HtmlTextWriter htmltextwrtter = new HtmlTextWriter(strwritter);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + nombreArchivo);
            // Paging is turned off and the grid rebound, so the file holds every account and not
            // just the current page.
            GridViewCuentasClienteEDS.AllowPaging = false;
            this.TraerCuentasClienteEDS(Convert.ToInt32(DropDownListClienteEDS.SelectedValue));
            GridViewCuentasClienteEDS.GridLines = GridLines.Both;
            GridViewCuentasClienteEDS.HeaderStyle.Font.Bold = true;
            // The grid writes its HTML table into the string writer; that markup, sent with the
            // spreadsheet content type and the attachment header, is what the downloaded file
            // contains.
            GridViewCuentasClienteEDS.RenderControl(htmltextwrtter);
            Response.Write(strwritter.ToString());
            // Ends the request so none of the page's own markup follows the table in the download.
            Response.End();          
        }


        /// <summary>
        /// Left empty because the base check throws when a control renders outside the page's
        /// server form, which RenderControl in the export does.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /* Confirms that an HtmlForm control is rendered for the specified ASP.NET
               server control at run time. */
        }
           
    }
}
