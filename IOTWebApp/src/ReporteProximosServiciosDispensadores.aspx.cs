/*
 * Lists upcoming dispenser services for the session's station in a GridView and marks each row
 * with a colour icon. On first load GenerarReporte gets the table through TraerReporte and binds
 * it. The RowDataBound handler then works out each row's difference and picks the icon.
 */
using System;
using System.Data;
using System.Web.UI;
using Entidades;
using IOTControl;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class ReporteProximosServiciosDispensadores : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected System.Web.UI.WebControls.GridView GridViewReporte;
        protected System.Web.UI.WebControls.Label LabelMensaje;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!this.IsPostBack)
            {
                GenerarReporte(this.sessionSky.IdEstacion);
            }
        }

        protected void GenerarReporte(int idEstacion)
        {
            this.LabelMensaje.Text = "";

            DataSet dataSetReporte = TraerReporte(idEstacion);

            if (dataSetReporte.Tables.Count > 0)
            {
                this.GridViewReporte.DataSource = dataSetReporte.Tables[0];
                this.GridViewReporte.DataBind();
            }
            else
            {
                this.LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }

        protected void GridViewReporte_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // This reads the rendered text of the second and third columns, so those columns
                // must hold plain numbers that the current culture can parse. For 25000 and 18500
                // the difference is 6500.
                decimal diferencia = Convert.ToDecimal(e.Row.Cells[1].Text) - Convert.ToDecimal(e.Row.Cells[2].Text);

                // Both controls are looked up by ID in the row's template, which must define them
                // or the assignments below throw.
                Label Label_Diferencia = (Label)e.Row.FindControl("LabelDiferencia");

                Label_Diferencia.Text = diferencia.ToString("n");

                System.Web.UI.WebControls.Image ImageProximoSerivicio = (System.Web.UI.WebControls.Image)e.Row.FindControl("ImageProximoServicio");

                // Above 10000 shows green, between 1000 and 10000 shows yellow, and below 1000
                // shows red; 6500 falls in the yellow band.
                if (diferencia > 10000)
                {
                    ImageProximoSerivicio.ImageUrl = "~/Images/ProximoServicioVerde.png";
                    ImageProximoSerivicio.ToolTip = diferencia.ToString("n");
                }

                if (diferencia < 10000 && diferencia > 1000)
                {
                    ImageProximoSerivicio.ImageUrl = "~/Images/ProximoServicioAmarillo.png";
                    ImageProximoSerivicio.ToolTip = diferencia.ToString("n");
                }

                if (diferencia < 1000)
                {
                    ImageProximoSerivicio.ImageUrl = "~/Images/ProximoServicioRojo.png";
                    ImageProximoSerivicio.ToolTip = diferencia.ToString("n");
                }
            }
        }

        /// <summary>
        /// Any exception from ReporteBL becomes an empty DataSet, which GenerarReporte reports as
        /// no results.
        /// </summary>
        private DataSet TraerReporte(int idEstacion)
        {
            try
            {
                ReporteBL reporteBL = new ReporteBL();

                return reporteBL.TraerReporteProximosServiciosDispensadores(idEstacion);
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
    }
}
