// Stand-in for Microsoft ReportViewer WebForms (not served by any registry): only the members the pages use.
namespace Microsoft.Reporting.WebForms
{
    /// <summary>Rendering warning; the stand-in never produces any.</summary>
    public class Warning
    {
        public string Message { get; set; }
    }
}
