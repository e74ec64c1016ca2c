namespace IOTWebApp {
    
    
    public partial class MapeoIslas {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
        protected global::System.Web.UI.WebControls.GridView GridViewIslas;
    }
}
