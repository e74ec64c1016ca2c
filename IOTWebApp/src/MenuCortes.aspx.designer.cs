namespace IOTWebApp {
    
    
    public partial class MenuCortes {
        /// <summary>
        /// Control CortesProgramados.
        /// </summary>
        /// <remarks>
        /// Campo generado automáticamente.
        /// Para modificarlo, mueva la declaración del campo del archivo del diseñador al archivo de código subyacente.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlAnchor CortesProgramados;
    }
}
