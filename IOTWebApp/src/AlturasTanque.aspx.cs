/*
 * Lists the latest height readings for one of the station's tanks. The user picks a tank from a
 * drop-down, the grid is filled from the business layer, and the grid can be paged or downloaded
 * as an HTML table sent with an Excel content type. The page needs a session object whose station
 * modules include INVCO. The drop-down's selected value is the only state kept between requests,
 * and paging and export both read it again and reload the readings.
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
    public partial class AlturasTanque : System.Web.UI.Page
    {
        /// <summary>
        /// Loaded from the session on every request in Page_Load, and the other handlers rely on it
        /// being set there.
        /// </summary>
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // A missing session, or a station without the INVCO module, sends the user to log out;
            // Redirect ends the response, so the lines below do not run for them.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("INVCO"))
            {
                Response.Redirect("LogOut.aspx");
            }
            // The tank list is bound only on the first request; on postbacks view state keeps the
            // items and the user's selection.
            if (!this.Page.IsPostBack)
            {
                TraerTanques(sessionSky.IdEstacion);
                DropDownListTanque.Focus();
            }
        }

        protected void DropDownListTanque_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The placeholder item has value -1, and choosing it leaves the grid as it was.
            if (!DropDownListTanque.SelectedValue.Equals("-1"))
            {
                int idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
                TraerUltimasAlturasTanque(idTanque);
            }
        }
        /// <summary>
        /// Reads the station from the session object and builds id/label pairs for each tank, which
        /// are then sorted by label as strings.
        /// </summary>
        private void TraerTanques(int idEstacion)
        {
            EstacionBL estacionBL = new EstacionBL();
            List<Tanque> lstTanques = estacionBL.traerTanques(sessionSky.IdEstacion);
            List<KeyValuePair<int, string>> lstResultado = new List<KeyValuePair<int, string>>();
            foreach(Tanque item in lstTanques)
            {
                int clave = item.idTanque;
                string valor = item.numeroYNombreProducto;
                lstResultado.Add(new KeyValuePair<int, string>(clave, valor));
            }
            DropDownListTanque.Items.Clear();
            DropDownListTanque.DataSource = lstResultado.OrderBy(item => item.Value);
            DropDownListTanque.DataValueField = "Key";
            DropDownListTanque.DataTextField = "Value";
            DropDownListTanque.DataBind();
            // Inserted after DataBind so that binding does not wipe it; it stays at index 0 and is
            // the default choice.
            DropDownListTanque.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTanque.SelectedValue = "-1";
        }
        private void TraerUltimasAlturasTanque(int idTanque)
        {
            //---Llena Gridview alturas tanque
            List<AlturaTanque> lstAlturasTanque = new TanqueBL().TraerUltimasAlturasTanque(idTanque);
            GridViewAlturasTanque.DataSource = lstAlturasTanque;
            GridViewAlturasTanque.DataBind();
            //---Esconde o muestra el boton exportar a excel
            if (lstAlturasTanque.Count.Equals(0))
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
            Response.Redirect("InsertarAlturaTanque.aspx");
        }

        protected void GridViewAlturasTanque_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            //---Metodo que se ejecuta cuando la pagina cambia
            int idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
            // The new page index must be set before rebinding, because DataBind renders the page
            // that PageIndex names.
            GridViewAlturasTanque.PageIndex = e.NewPageIndex;
            this.TraerUltimasAlturasTanque(idTanque);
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
            // Paging is turned off before the reload, so the rendered table holds every reading
            // and not just the current page.
            GridViewAlturasTanque.AllowPaging = false;
            this.TraerUltimasAlturasTanque(Convert.ToInt32(DropDownListTanque.SelectedValue));
            GridViewAlturasTanque.GridLines = GridLines.Both;
            GridViewAlturasTanque.HeaderStyle.Font.Bold = true;
            // The grid markup is captured in the string writer and then sent as the whole response
            // body.
            GridViewAlturasTanque.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ending the response keeps the normal page markup from being appended after the
            // exported table.
            Response.End();
        }
        /// <summary>
        /// Left empty to skip the check that a control renders inside a form with runat=server,
        /// which the export's RenderControl call would otherwise fail.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
