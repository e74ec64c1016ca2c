// Stand-in for Microsoft ReportViewer WebForms (not served by any registry): only the members the pages use.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>
    /// The .rdlc at ReportPath with the parameter values and data sources the page gives. From the
    /// .rdlc (any namespace) it reads ReportParameter@Name (label: Prompt), DataSet@Name with its
    /// Field@Name (column: DataField, else Name) and each Tablix with its DataSetName, and renders the
    /// parameters, then one HTML table per Tablix with the fields of its data set as columns.
    /// </summary>
    public class LocalReport
    {
        private string reportPath;
        private XElement definicion;
        private readonly Dictionary<string, string> parametros = new Dictionary<string, string>();

        public string ReportPath
        {
            get { return reportPath; }
            set { reportPath = value; definicion = null; parametros.Clear(); }
        }

        public IList<ReportDataSource> DataSources { get; } = new List<ReportDataSource>();

        public void SetParameters(ReportParameter parameter)
        {
            if (!Elementos("ReportParameter").Any(p => (string)p.Attribute("Name") == parameter.Name))
                throw new ArgumentException("An attempt was made to set a report parameter '" + parameter.Name + "' that is not defined in this report.");
            parametros[parameter.Name] = parameter.Value;
        }

        /// <summary>
        /// The empty body means nothing is reprocessed in this stub, so RenderHtml's output depends
        /// only on the current parameters and DataSources. The real LocalReport.Refresh processes
        /// the report again with new data.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>Any format gives the HTML of the report as an .xls that Excel opens.</summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            // Format and deviceInfo are ignored here: every call returns the same HTML, labelled
            // as an Excel file. The real Render produces the format that is asked for, such as PDF
            // or Excel.
            mimeType = "application/vnd.ms-excel";
            encoding = "utf-8";
            fileNameExtension = "xls";
            streams = new string[0];
            warnings = new Warning[0];
            // A processing error, such as a missing parameter value or data source, comes back
            // inside the returned bytes as an HTML error block. The real Render throws a
            // LocalProcessingException instead.
            return Encoding.UTF8.GetBytes("<html><head><meta charset=\"utf-8\"></head><body>" + RenderHtml() + "</body></html>");
        }

        /// <summary>The report as HTML, or the processing error as the real viewer shows it.</summary>
        internal string RenderHtml()
        {
            StringBuilder html = new StringBuilder();
            try
            {
                foreach (ReportDataSource fuente in DataSources)
                    if (DataSet(fuente.Name) == null)
                        throw new InvalidOperationException("The data source '" + fuente.Name + "' is not declared in the report definition.");

                html.Append("<table class=\"parametros\">");
                foreach (XElement parametro in Elementos("ReportParameter"))
                {
                    string nombre = (string)parametro.Attribute("Name");
                    string valor;
                    if (!parametros.TryGetValue(nombre, out valor))
                        throw new InvalidOperationException("The '" + nombre + "' parameter is missing a value");
                    html.Append("<tr><th>").Append(Codificar(Hijo(parametro, "Prompt") ?? nombre)).Append("</th><td>").Append(Codificar(valor)).Append("</td></tr>");
                }
                html.Append("</table>");

                foreach (XElement tabla in Elementos("Tablix"))
                {
                    string nombreDataSet = Hijo(tabla, "DataSetName");
                    XElement dataSet = DataSet(nombreDataSet);
                    if (dataSet == null)
                        throw new InvalidOperationException("The tablix '" + (string)tabla.Attribute("Name") + "' refers to an invalid data set name '" + nombreDataSet + "'.");
                    ReportDataSource fuente = DataSources.FirstOrDefault(d => d.Name == nombreDataSet);
                    if (fuente == null)
                        throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + nombreDataSet + "'.");
                    List<XElement> campos = dataSet.Descendants().Where(e => e.Name.LocalName == "Field").ToList();

                    html.Append("<table class=\"datos\" border=\"1\"><caption>").Append(Codificar(nombreDataSet)).Append("</caption><tr>");
                    foreach (XElement campo in campos)
                        html.Append("<th>").Append(Codificar((string)campo.Attribute("Name"))).Append("</th>");
                    html.Append("</tr>");
                    foreach (DataRow fila in fuente.Value.Rows)
                    {
                        html.Append("<tr>");
                        foreach (XElement campo in campos)
                        {
                            string columna = Hijo(campo, "DataField") ?? (string)campo.Attribute("Name");
                            html.Append("<td>").Append(Codificar(fuente.Value.Columns.Contains(columna) ? Formato(fila[columna]) : "#Error")).Append("</td>");
                        }
                        html.Append("</tr>");
                    }
                    html.Append("</table>");
                }
            }
            catch (Exception ex)
            {
                return "<div class=\"error\">" + Codificar(ex.Message) + "</div>";
            }
            return html.ToString();
        }

        private IEnumerable<XElement> Elementos(string nombre)
        {
            if (definicion == null)
            {
                if (string.IsNullOrEmpty(reportPath))
                    throw new InvalidOperationException("The report definition for report '' has not been specified.");
                string ruta = reportPath.StartsWith("~") ? HostingEnvironment.MapPath(reportPath)
                    : Path.IsPathRooted(reportPath) ? reportPath : Path.Combine(HttpRuntime.AppDomainAppPath, reportPath);
                definicion = XDocument.Load(ruta).Root;
            }
            return definicion.Descendants().Where(e => e.Name.LocalName == nombre);
        }

        private XElement DataSet(string nombre)
        {
            return Elementos("DataSet").FirstOrDefault(d => (string)d.Attribute("Name") == nombre);
        }

        private static string Hijo(XElement elemento, string nombre)
        {
            return (string)elemento.Elements().FirstOrDefault(e => e.Name.LocalName == nombre);
        }

        private static string Formato(object valor)
        {
            if (valor is DateTime)
                return ((DateTime)valor).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(valor, CultureInfo.InvariantCulture);
        }

        private static string Codificar(string texto)
        {
            return HttpUtility.HtmlEncode(texto);
        }
    }
}
