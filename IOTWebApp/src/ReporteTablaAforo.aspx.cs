/*
 * Renders the tabla de aforo report for one tank picked from the current station's tanks.
 * Page_Load fills the tank list on the first request. The query button fetches a DataSet for the
 * chosen tank through TraerReporte; when it has tables, the button loads the .rdlc file, passes
 * the station name and tank label as parameters and binds the first table. An empty result or a
 * failed fetch shows a message instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using Microsoft.Reporting.WebForms;
using IOTControl;

namespace IOTWebApp
{
    public partial class ReporteTablaAforo : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session object is read on every request, but the tank list is filled only on the
            // first, so postbacks keep the user's choice.
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!IsPostBack)
            {
                TraerTanques(sessionSky.IdEstacion);
            }
        }
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";
            // The tank id is the only query input; the station name and the tank's label reach the
            // report only as display parameters.
            int idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
            string estacion = sessionSky.NombreEstacion;
            string tanque = DropDownListTanque.SelectedItem.Text;
            System.Data.DataSet dataSet = TraerReporte(idTanque);
            // Only the presence of a table is checked; an exception inside TraerReporte also ends
            // here with zero tables and the message.
            if (dataSet.Tables.Count > 0)
            {
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteTablaAforo.rdlc");
                // These names must match the parameters declared in the .rdlc.
                ReportParameter reportParameterEDS = new ReportParameter("ReportParameterEDS", estacion);
                ReportParameter reportParameterTanque = new ReportParameter("ReportParameterTanque", tanque);
                ReportViewerPrincipal.LocalReport.SetParameters(reportParameterEDS);
                ReportViewerPrincipal.LocalReport.SetParameters(reportParameterTanque);
                // The data source name must match the dataset in the .rdlc; clearing first keeps a
                // previous query's table from staying bound.
                ReportDataSource reportDataSource = new ReportDataSource("DataSetTablaAforo", dataSet.Tables[0]);
                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);
                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }

        private System.Data.DataSet TraerReporte(int idTanque)
        {
            // Any exception is turned into an empty DataSet, so the caller shows its message
            // rather than an error page.
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                return reporteBL.TraerReporteTablaAforo(idTanque);
            }
            catch (Exception exception)
            {
                return new System.Data.DataSet();
            }
        }
        private void TraerTanques(int idEstacion)
        {
            EstacionBL estacionBL = new EstacionBL();
            // The tanks become id/label pairs sorted by label, and "Seleccionar" (-1) is inserted
            // after binding so it stays first.
            List<Tanque> listaTanques = estacionBL.traerTanques(sessionSky.IdEstacion);
            List<KeyValuePair<int, string>> itemsTanques = new List<KeyValuePair<int, string>>();
            foreach (Tanque tanque in listaTanques)
            {
                int key = tanque.idTanque;
                string value = tanque.numeroYNombreProducto;
                itemsTanques.Add(new KeyValuePair<int, string>(key, value));
            }
            DropDownListTanque.Items.Clear();
            DropDownListTanque.DataSource = itemsTanques.OrderBy(item => item.Value);
            DropDownListTanque.DataValueField = "Key";
            DropDownListTanque.DataTextField = "Value";
            DropDownListTanque.DataBind();
            DropDownListTanque.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTanque.SelectedValue = "-1";
        }
    }
}
