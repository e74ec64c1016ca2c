/*
 * Shows the latest movements of one tank of the session's station in a paged grid, and can send
 * that grid to the browser as a spreadsheet file. The first load fills the tank dropdown, with a
 * placeholder on top. Picking a tank, changing the grid page and exporting each query the
 * movements again for the dropdown's current value. The page works only with a session object
 * whose ModulosEstacion contains "INVCO"; anyone else is sent to log out.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class MovimientosTanque : System.Web.UI.Page
    {
        #region Attributes
        /// <summary>
        /// Read from Session["SessionSky"] at the start of every request, so the handlers that run
        /// after Load can use it.
        /// </summary>
        private SessionSky sessionSky;
        #endregion

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // A missing session object, or a station without the "INVCO" module, ends here:
            // Response.Redirect stops the request, so the code below never runs with a null
            // object.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("INVCO"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                // TraerTanques does not use its argument; it reads the station id from the
                // sessionSky field, so the field must already be set, as it is at the top of this
                // method.
                TraerTanques(sessionSky.IdEstacion);
                DropDownListTanque.Focus();
            }
        }

        protected void DropDownListTanque_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "-1" is the "Seleccionar" placeholder added in TraerTanques. Choosing it leaves the
            // grid showing whatever it last held.
            if (!DropDownListTanque.SelectedValue.Equals("-1"))
            {
                int idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
                TraerUltimosMovimientosTanque(idTanque);
            }
        }

        protected void GridViewMovimientosTanque_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewMovimientosTanque.PageIndex = e.NewPageIndex;
            // The grid keeps no data source across postbacks, so after the new page index is set,
            // the same tank is queried again.
            int idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
            TraerUltimosMovimientosTanque(idTanque);
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarMovimientoTanque.aspx");
        }
        #endregion

        #region Methods
        private void TraerTanques(int idEstacion)
        {
            EstacionBL estacionBl = new EstacionBL();
            List<Tanque> listTanques = estacionBl.traerTanques(sessionSky.IdEstacion);
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
            foreach (Tanque tanque in listTanques)
            {
                int idTanque = tanque.idTanque;
                string nombreYNumeroProducto = tanque.numeroYNombreProducto;

                list.Add(new KeyValuePair<int, string>(idTanque, nombreYNumeroProducto));
            }
            // The dropdown is cleared before binding, and the placeholder is inserted after
            // DataBind, so it stays at index 0 above the tanks sorted by text. For example, tanks
            // "Diesel" and "Corriente" give Seleccionar, Corriente, Diesel.
            DropDownListTanque.Items.Clear();
            DropDownListTanque.DataSource = list.OrderBy(item => item.Value);
            DropDownListTanque.DataValueField = "Key";
            DropDownListTanque.DataTextField = "Value";
            DropDownListTanque.DataBind();
            DropDownListTanque.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTanque.SelectedValue = "-1";
        }

        private void TraerUltimosMovimientosTanque(int idTanque)
        {
            TanqueBL tanqueBl = new TanqueBL();
            List<MovimientoTanque> listMovimientosTanque = tanqueBl.TraerUltimosMovimientosTanque(idTanque);
            GridViewMovimientosTanque.DataSource = listMovimientosTanque;
            GridViewMovimientosTanque.DataBind();
            // The export link is shown only when the tank has at least one movement.
            if (listMovimientosTanque.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string attachment = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + attachment);
            // Paging is switched off and the data bound again, so the file holds every movement
            // and not only the rows of the current page.
            GridViewMovimientosTanque.AllowPaging = false;
            TraerUltimosMovimientosTanque(Convert.ToInt32(DropDownListTanque.SelectedValue));
            GridViewMovimientosTanque.GridLines = GridLines.Both;
            GridViewMovimientosTanque.HeaderStyle.Font.Bold = true;
            GridViewMovimientosTanque.RenderControl(htw);
            Response.Write(sw.ToString());
            // Response.End stops the request right after the grid's HTML, so the page's own markup
            // is not appended to the download.
            Response.End();
        }

        /// <summary>
        /// Left empty so that RenderControl on the grid, called outside the page's server form,
        /// skips the check ASP.NET would otherwise make.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
        #endregion
    }
}
