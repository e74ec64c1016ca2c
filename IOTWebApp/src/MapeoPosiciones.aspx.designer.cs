namespace IOTWebApp {
    
    
    public partial class MapeoPosiciones {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
        protected global::System.Web.UI.WebControls.GridView GridViewPosiciones;
    }
}
