// Stand-in for Microsoft ReportViewer WebForms (not served by any registry): only the members the pages use.
using System.Data;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>Rows for the report data set of the same name.</summary>
    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }
        public DataTable Value { get; set; }
    }
}
