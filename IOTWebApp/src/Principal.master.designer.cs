namespace IOTWebApp
{
    public partial class Principal
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm formPrincipal;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkDashboard1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkEstadoEDS1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkLogPaquetes1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkResolucionFacturacionCanasta1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkCanastilla1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkFlotaLocal1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkInventarioCombustible1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkMapeoEDS1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkPrecios1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkPersonalizacionRecibo1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkCortes1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkReportes1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkFacturas1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkFacturasElectronicas1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkUsuarios1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkVendedores1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkVentasCombustible1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkTransacciones;

        protected global::System.Web.UI.WebControls.Label LabelUsuario;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkDashboard2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkEstadoEDS2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkLogPaquetes2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkResolucionFacturacionCanasta2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkCanastilla2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkFlotaLocal2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkInventarioCombustible2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkMapeoEDS2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkPrecios2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkPersonalizacionRecibo2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkCortes2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkReportes2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkFacturas2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkFacturasElectronicas2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkUsuarios2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkVendedores2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkVentasCombustible2;

        protected global::System.Web.UI.WebControls.HyperLink HyperLinkTransacciones2;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListEstacion;

        protected global::System.Web.UI.WebControls.SiteMapPath SiteMapPathSky;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonFavoritos;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LabelMensaje;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    }
}
