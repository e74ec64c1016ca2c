// Stand-in for Microsoft ReportViewer WebForms (not served by any registry): only the members the pages use.
namespace Microsoft.Reporting.WebForms
{
    public enum ProcessingMode
    {
        Local,
        Remote
    }
}
