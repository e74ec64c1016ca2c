namespace IOTWebApp
{
    public partial class Dashboard
    {
        protected global::System.Web.UI.WebControls.Label LabelFecha;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizar;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_PorcentajeVariacionInventarioCombustible;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_PorcentajeVariacionAcumuladaInventarioCombustible;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VolumenCombustible;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_AlturaAguaTanques;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_EstimacionDiasInventarioCombustible;

        protected global::System.Web.UI.WebControls.GridView GridViewResumenEstimacionDiasInventarioCombustible;

        protected global::System.Web.UI.WebControls.Label LabelVentasCombustibleEnTransacciones;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasCombustibleEnTransacciones;

        protected global::System.Web.UI.WebControls.Label LabelVentasCombustibleEnDinero;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasCombustiblePorFormaPago;

        protected global::System.Web.UI.WebControls.Label LabelVentasCombustibleEnVolumen;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasCombustibleEnVolumen;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasCombustiblePorIslero;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasCombustiblePorPosicion;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasCombustiblePorCliente;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_CumplimientoMetaVentaCombustible;
    }
}
