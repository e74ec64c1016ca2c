/*
 * Lists the fleet-owner users of a chosen station client in a paged grid. From there the user can
 * pick one for editing, go to an insert page, or export the list as an Excel-typed HTML file.
 * Page_Load checks the station's module list, resets the selected user id in the session and fills
 * the client dropdown. Choosing a client loads the grid through TraerUsuariosPropietarioFlota, and
 * paging and export call it again with the same dropdown value. The session object is read on each
 * request and written back whenever a field changes, and that is how the chosen user id reaches
 * the edit page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class UsuariosPropietarioFlota : System.Web.UI.Page
    {
        /// <summary>
        /// Reloaded from the session at the start of each request; a handler that changes it must
        /// store it back in Session for the change to outlive the request.
        /// </summary>
        Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // Without the "FLOTL" module the request ends in a redirect; Response.Redirect with
            // one argument ends the response, so nothing below runs.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!this.Page.IsPostBack)
            {

                // -1 marks that no user is selected yet, so an earlier choice does not carry over
                // when the page is opened again.
                sessionSky.IdUsuarioPropietarioFlota = -1;
                Session["SessionSky"] = sessionSky;

                TraerClientesEDS(sessionSky.IdEstacion);

                DropDownListClienteEDS.Focus();

            }
        }

        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "-1" is the "Seleccionar" placeholder; picking it leaves the grid as it was.
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
            {
                int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);

                TraerUsuariosPropietarioFlota(idClienteEDS);
            }
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarUsuarioPropietarioFlota.aspx");
        }

        protected void GridViewUsuariosPropietarioFlota_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The GridView does not keep its data source between postbacks, so after the page
            // index moves the list is fetched again for the client still selected in the dropdown.
            int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
            GridViewUsuariosPropietarioFlota.PageIndex = e.NewPageIndex;
            TraerUsuariosPropietarioFlota(idClienteEDS);
        }

        protected void GridViewUsuariosPropietarioFlota_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // For the Select command the argument is the row index within the current page,
                // which is also the index into DataKeys for that page.
                int index = Convert.ToInt32(e.CommandArgument);
                // Takes the first data key of the row; the id travels to the edit page through the
                // session, not the URL.
                sessionSky.IdUsuarioPropietarioFlota = Convert.ToInt32(GridViewUsuariosPropietarioFlota.DataKeys[index].Values[0]);
                Session["SessionSky"] = sessionSky;
                
                Response.Redirect("ActualizarUsuarioPropietarioFlota.aspx");
            }
        }

        private void TraerClientesEDS(int idEstacion)
        {
            IOTControl.ClienteEDSBL clienteEDSBL = new IOTControl.ClienteEDSBL();

            List<Entidades.ClienteEDS> listaClientesEDS = new List<Entidades.ClienteEDS>();

            // Users with role "CLIC" see the clients shared under their owner id; every other role
            // sees the clients of the current station.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
            {
                listaClientesEDS = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            }
            else
            {
                listaClientesEDS = clienteEDSBL.TraerClientesEDS(idEstacion);
            }

            List<KeyValuePair<int, string>> clientesEDS = new List<KeyValuePair<int, string>>();
            foreach (Entidades.ClienteEDS clienteEDSTemp in listaClientesEDS)
            {
                var key = clienteEDSTemp.IdClienteEDS;
                var value = clienteEDSTemp.Nombre;

                clientesEDS.Add(new KeyValuePair<int, string>(key, value));
            }

            DropDownListClienteEDS.Items.Clear();
            // Entries are ordered by name, while the client id is the value posted back; e.g.
            // clients (7,"Beta") and (3,"Alfa") list as Alfa then Beta, with values "3" and "7".
            DropDownListClienteEDS.DataSource = clientesEDS.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();

            // The placeholder is inserted after DataBind because binding replaces the item list;
            // it sits at index 0 and is selected, so no client loads until the user picks one.
            DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";


        }

        private void TraerUsuariosPropietarioFlota(int idClienteEDS)
        {
            IOTControl.UsuarioPropietarioFlotaBL usuarioPropietarioFlotaBL = new IOTControl.UsuarioPropietarioFlotaBL();
            List<Entidades.UsuarioPropietarioFlota> usuariosPropietarioFlota = usuarioPropietarioFlotaBL.TraerUsuariosPropietarioFlota(idClienteEDS);

            GridViewUsuariosPropietarioFlota.DataSource = usuariosPropietarioFlota;
            GridViewUsuariosPropietarioFlota.DataBind();

            // The export link is shown only when at least one row was loaded, and it keeps that
            // state across postbacks.
            if (usuariosPropietarioFlota.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }

        protected void GridViewUsuariosPropietarioFlota_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // A bool column renders as "True" or "False"; index 5 depends on the column order
                // in the page markup, so reordering columns means changing this index.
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

        protected void GridViewUsuariosPropietarioFlota_Sorting(object sender, GridViewSortEventArgs e)
        {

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

            // Paging is turned off and the data reloaded so that every row, not only the current
            // page, goes into the file.
            GridViewUsuariosPropietarioFlota.AllowPaging = false;
            TraerUsuariosPropietarioFlota(Convert.ToInt32(DropDownListClienteEDS.SelectedValue));
            GridViewUsuariosPropietarioFlota.GridLines = GridLines.Both;
            GridViewUsuariosPropietarioFlota.HeaderStyle.Font.Bold = true;
            // The grid is rendered into the string writer instead of the page, and that HTML
            // becomes the body of the download.
            GridViewUsuariosPropietarioFlota.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ends the request here so the normal page output is not appended after the grid HTML.
            Response.End();
        }

        /// <summary>
        /// Left empty so that calling RenderControl on the grid outside the page's form does not
        /// fail the check that server controls sit inside a form tag.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
