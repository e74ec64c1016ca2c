/*
 * Shows the current state of the session's station. Positions, fuel prices and tank levels come as
 * three tables of one DataSet from EstacionBL and feed three grids. Row-bound handlers choose
 * status images from data-key values, and the refresh button reloads everything and records the
 * time.
 */
using IOTControl;
using Entidades;
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class EstadoEDS : System.Web.UI.Page
    {
        SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                TraerEstadoEDS(sessionSky.IdEstacion);
            }
        }
        protected void GridViewPosiciones_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The second data-key value forms the image name, e.g. 2 gives
                // ~/Images/EstadoPosicion2.png; the text of cell 3 becomes the tooltip.
                String IdSiguiente = GridViewPosiciones.DataKeys[e.Row.RowIndex].Values[1].ToString();
                Image image = (Image)e.Row.FindControl("ImageEstadoPosicion");
                image.ImageUrl = "~/Images/EstadoPosicion" + IdSiguiente + ".png";
                image.ToolTip = e.Row.Cells[3].Text;
            }
        }
        protected void GridViewTanquesCombustible_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The second data key is a fraction of capacity scaled to percent. For example,
                // 0.35 gives 35, which falls in the band above 20 and up to 50 and shows
                // EstadoTanqueDescargado.png. Each band includes its upper bound: 5, 20, 50, 80,
                // then anything above 80.
                Decimal vlPorcentajeNivelTanque = Convert.ToDecimal(GridViewTanquesCombustible.DataKeys[e.Row.RowIndex].Values[1].ToString()) * 100;
                Image image = (Image)e.Row.FindControl("ImageEstadoTanque");
                image.ImageUrl = "~/Images/";
                image.ToolTip = e.Row.Cells[3].Text;
                if (vlPorcentajeNivelTanque <= 5)
                    image.ImageUrl += "EstadoTanqueVacio.png";
                else if (vlPorcentajeNivelTanque > 5 && vlPorcentajeNivelTanque <= 20)
                    image.ImageUrl += "EstadoTanqueBajo.png";
                else if (vlPorcentajeNivelTanque > 20 && vlPorcentajeNivelTanque <= 50)
                    image.ImageUrl += "EstadoTanqueDescargado.png";
                else if (vlPorcentajeNivelTanque > 50 && vlPorcentajeNivelTanque <= 80)
                    image.ImageUrl += "EstadoTanqueCargado.png";
                else if (vlPorcentajeNivelTanque > 80)
                    image.ImageUrl += "EstadoTanqueLleno.png";
            }
        }
        protected void LinkButtonActualizar_Click(object sender, EventArgs e)
        {
            TraerEstadoEDS(sessionSky.IdEstacion);
        }
        private void TraerEstadoEDS(Int32 idEstacion)
        {
            EstacionBL estacionBL = new EstacionBL();
            DataSet dsDatos = estacionBL.TraerEstadoEDS(idEstacion);
            // Messages are cleared first so a refresh hides those left by the previous load.
            LabelMensajePosiciones.Text = "";
            LabelMensajePreciosCombustible.Text = "";
            LabelMensajeTanquesCombustible.Text = "";
            // Each table is bound in its own try, so a missing table only affects its own grid and
            // shows its own message.
            try
            {
                GridViewPosiciones.DataSource = dsDatos.Tables[0];
                GridViewPosiciones.DataBind();
            }
            catch
            {
                LabelMensajePosiciones.Text = "No se han encontrado resultados.";
            }
            try
            {
                GridViewPreciosCombustible.DataSource = dsDatos.Tables[1];
                GridViewPreciosCombustible.DataBind();
            }
            catch
            {
                LabelMensajePreciosCombustible.Text = "No se han encontrado resultados.";
            }
            try
            {
                GridViewTanquesCombustible.DataSource = dsDatos.Tables[2];
                GridViewTanquesCombustible.DataBind();
            }
            catch
            {
                LabelMensajeTanquesCombustible.Text = "No se han encontrado resultados.";
            }
            LabelFechaActualizacion.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        }
    }
}
