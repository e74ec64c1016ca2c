// Stand-in for Microsoft ReportViewer WebForms (not served by any registry): only the members the pages use.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>
    /// Shows its LocalReport as HTML. Like the real viewer, the LocalReport (path, parameters, data
    /// sources) is kept in the session and outlives postbacks of the same page.
    /// </summary>
    public class ReportViewer : WebControl
    {
        private LocalReport localReport;

        public ReportViewer() : base(HtmlTextWriterTag.Div) { }

        public ProcessingMode ProcessingMode { get; set; }

        public LocalReport LocalReport
        {
            get
            {
                if (localReport == null)
                {
                    HttpContext contexto = HttpContext.Current;
                    string clave = "ReportViewer:" + (contexto == null ? "" : contexto.Request.Path) + ":" + UniqueID;
                    if (contexto != null && contexto.Session != null && Page != null && Page.IsPostBack)
                        localReport = contexto.Session[clave] as LocalReport;
                    if (localReport == null)
                        localReport = new LocalReport();
                    if (contexto != null && contexto.Session != null)
                        contexto.Session[clave] = localReport;
                }
                return localReport;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(LocalReport.ReportPath))
                writer.Write(LocalReport.RenderHtml());
        }
    }
}
