namespace IOTWebApp {
    
    
    public partial class LogPaquetes {
        
        /// <summary>
        /// Control LinkButtonActualizar.
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizar;
        
        /// <summary>
        /// Control TextBoxFecha.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;
        
        /// <summary>
        /// Control CalendarExtenderFechaInicial.
        /// </summary>
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;
        
        /// <summary>
        /// Control ImageCalendarioFecha.
        /// </summary>
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFecha;
        
        /// <summary>
        /// Control RequiredFieldValidatorFecha.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFecha;
        
        /// <summary>
        /// Control CompareValidatorLatitud.
        /// </summary>
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorLatitud;
        
        /// <summary>
        /// Control LinkButtonConsultar.
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        
        /// <summary>
        /// Control GridViewLog.
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GridViewLog;
        
        /// <summary>
        /// Control LinkButtonExportarExcel.
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
        
        /// <summary>
        /// Control LabelMensaje.
        /// </summary>
        /// <remarks>
        /// Campo generado automáticamente.
        /// Para modificarlo, mueva la declaración del campo del archivo del diseñador al archivo de código subyacente.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
