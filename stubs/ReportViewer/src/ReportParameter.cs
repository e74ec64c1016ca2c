// Stand-in for Microsoft ReportViewer WebForms (not served by any registry): only the members the pages use.
namespace Microsoft.Reporting.WebForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
