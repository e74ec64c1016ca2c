/*
 * Lets an EDS owner download their basket products as an Excel-readable HTML table, and upload an
 * .xls or .xlsx sheet of products to add or change. The import saves the upload in the folder
 * named by the CarpetaCargues setting and reads six columns of every row after the header into
 * ProductoCanastaModel objects, with every value kept as a string. It hands the list to
 * CanastillaBL along with the owner, station and user ids from the session. The outcome, including
 * any exception message, is written to LabelMensaje. WriteHtmlTable builds a similar HTML table
 * for any type from its public properties.
 */
using OfficeOpenXml;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Table = System.Web.UI.WebControls.Table;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class SubirProductosCanastilla : System.Web.UI.Page
    {
        /// <summary>
        /// Read from Session on every request; the handlers use its owner, station and user ids.
        /// </summary>
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {

            // The grid is created in code and never added to the page; with AutoGenerateColumns
            // left at its default, it produces one column per property of the product objects.
            var canastillaBl = new CanastillaBL();
            var productosCanasta = canastillaBl.TraerProductosCanasta(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            var fileName = "Datos.xls";
            var dg = new DataGrid()
            {
                AllowPaging = false,
                DataSource = productosCanasta
            };

            dg.DataBind();

            Response.Clear();
            Response.Buffer = true;
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.Charset = "";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
            Response.ContentType = "application/vnd.ms-excel";

            StringWriter sw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(sw);
            dg.RenderControl(hw);
            Response.Write(sw.ToString());
            // Ending the response here stops the page's own markup from following the table in the
            // downloaded file.
            Response.End();
        }

        protected void LinkButtonImportarExcel_Click(object sender, EventArgs e)
        {
            try
            {
                List<ProductoCanastaModel> lstProductoCanasta = new List<ProductoCanastaModel>();

                // The setting must end with a directory separator, because the file name is
                // appended to it by plain concatenation below.
                var path = System.Configuration.ConfigurationManager.AppSettings["CarpetaCargues"];

                // SaveAs needs the folder to exist, so it is created when missing.
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                if (FileUpload1.HasFile)
                {
                    // GetFileName keeps only the name part, in case the browser sent a full client
                    // path.
                    string filename = System.IO.Path.GetFileName(FileUpload1.FileName);
                    path = path + filename;
                    FileUpload1.SaveAs(path);

                    //Validar extension del archivo
                    var splitFileName = filename.Split('.');
                    // Lower-cased so .XLS and .Xlsx are handled like .xls and .xlsx. Any other
                    // extension, for example .csv, is still saved but matches no case, leaves the
                    // list empty and ends in the failure message.
                    string fileExtension = System.IO.Path.GetExtension(filename).ToLower();

                    switch (fileExtension)
                    {
                        case ".xls":
                            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                            {
                                // NPOI reads the binary .xls format, and only the first sheet is
                                // imported.
                                HSSFWorkbook workbook = new HSSFWorkbook(file);
                                ISheet sheet = workbook.GetSheetAt(0);

                                // Row 0 is the header. LastRowNum is the zero-based index of the
                                // last row, so the loop uses <= to include it: a header plus 3
                                // products gives LastRowNum 3 and reads rows 1 to 3.
                                for (int row = 1; row <= sheet.LastRowNum; row++)
                                {
                                    // Rows never written in the file come back null and are
                                    // skipped; a row that exists but has all cells blank still
                                    // adds a product made of empty strings.
                                    if (sheet.GetRow(row) != null)
                                    {
                                            ProductoCanastaModel producto = new ProductoCanastaModel();

                                            // CREATE_NULL_AS_BLANK turns a missing cell into a
                                            // Blank one instead of null, so the switch always sees
                                            // a type. Numeric cells become the double's text in
                                            // the current culture, so 2500 gives "2500". Text is
                                            // upper-cased for name and description, and blanks
                                            // become empty strings. Any other type, such as a
                                            // formula or a boolean, leaves the property at the
                                            // model's default.
                                            switch (sheet.GetRow(row).GetCell(0, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellType)
                                            {
                                                case CellType.Numeric:
                                                    producto.Nombre = (sheet.GetRow(row).GetCell(0).NumericCellValue).ToString();
                                                    break;
                                                case CellType.String:
                                                    producto.Nombre = sheet.GetRow(row).GetCell(0).StringCellValue.ToString().ToUpper();
                                                    break;
                                                case CellType.Blank:
                                                    producto.Nombre = string.Empty;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            switch (sheet.GetRow(row).GetCell(1, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellType)
                                            {
                                                case CellType.Numeric:

                                                    producto.Descripcion = (sheet.GetRow(row).GetCell(1).NumericCellValue).ToString();
                                                    break;
                                                case CellType.String:
                                                    producto.Descripcion = sheet.GetRow(row).GetCell(1).StringCellValue.ToString().ToUpper();
                                                    break;
                                                case CellType.Blank:
                                                    producto.Descripcion = string.Empty;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            switch (sheet.GetRow(row).GetCell(2, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellType)
                                            {
                                                case CellType.Numeric:

                                                    // Barcodes stored as numbers arrive as doubles and
                                                    // use the same double-to-string rule; any leading
                                                    // zeros were already gone from the numeric cell.
                                                    producto.CodigoBarras = (sheet.GetRow(row).GetCell(2).NumericCellValue).ToString();
                                                    break;
                                                case CellType.String:
                                                    producto.CodigoBarras = sheet.GetRow(row).GetCell(2).StringCellValue.ToString();
                                                    break;
                                                case CellType.Blank:
                                                    producto.CodigoBarras = string.Empty;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            switch (sheet.GetRow(row).GetCell(3, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellType)
                                            {
                                                case CellType.Numeric:
                                                    producto.CodigoSistema = (sheet.GetRow(row).GetCell(3).NumericCellValue).ToString();
                                                    break;
                                                case CellType.String:
                                                    producto.CodigoSistema = sheet.GetRow(row).GetCell(3).StringCellValue.ToString();
                                                    break;
                                                case CellType.Blank:
                                                    producto.CodigoSistema = string.Empty;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            // Price and tax stay strings: a numeric 19 becomes
                                            // "19", and 0.5 becomes the current culture's decimal
                                            // text.
                                            switch (sheet.GetRow(row).GetCell(4, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellType)
                                            {
                                                case CellType.Numeric:
                                                    producto.Precio = (sheet.GetRow(row).GetCell(4).NumericCellValue).ToString();
                                                    break;
                                                case CellType.String:
                                                    producto.Precio = sheet.GetRow(row).GetCell(4).StringCellValue.ToString();
                                                    break;
                                                case CellType.Blank:
                                                    producto.Precio = string.Empty;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            switch (sheet.GetRow(row).GetCell(5, MissingCellPolicy.CREATE_NULL_AS_BLANK).CellType)
                                            {
                                                case CellType.Numeric:
                                                    producto.Impuesto = (sheet.GetRow(row).GetCell(5).NumericCellValue).ToString();
                                                    break;
                                                case CellType.String:
                                                    producto.Impuesto = sheet.GetRow(row).GetCell(5).StringCellValue.ToString();
                                                    break;
                                                case CellType.Blank:
                                                    producto.Impuesto = string.Empty;
                                                    break;
                                                default:
                                                    break;
                                            }

                                        // Added once for each existing row, after all six columns
                                        // have been read.
                                        lstProductoCanasta.Add(producto);

                                    }
                                }


                            }
                            break;
                        case ".xlsx":
                            var package = new ExcelPackage(new FileInfo(path));
                            ExcelWorksheet excelWorksheet = package.Workbook.Worksheets[1];
                            // Dimension spans the used cells, and its first row is taken as the
                            // header and skipped. An empty sheet has a null Dimension, which
                            // throws here and is caught by the catch below.
                            int rowStart = excelWorksheet.Dimension.Start.Row + 1;
                            for (int rowIterator = rowStart; rowIterator <= excelWorksheet.Dimension.End.Row; rowIterator++)
                            {

                                ProductoCanastaModel producto = new ProductoCanastaModel();
                                // Cells is indexed from 1, so columns 1 to 6 match the .xls
                                // columns 0 to 5. Convert.ToString turns an empty cell's null into
                                // an empty string, and on this path only the name is upper-cased.
                                producto.Nombre = Convert.ToString(excelWorksheet.Cells[rowIterator, 1].Value).ToUpper();
                                producto.Descripcion = Convert.ToString(excelWorksheet.Cells[rowIterator, 2].Value);
                                producto.CodigoBarras = Convert.ToString(excelWorksheet.Cells[rowIterator, 3].Value);
                                producto.CodigoSistema = Convert.ToString(excelWorksheet.Cells[rowIterator, 4].Value);
                                producto.Precio = Convert.ToString(excelWorksheet.Cells[rowIterator, 5].Value);
                                producto.Impuesto = Convert.ToString(excelWorksheet.Cells[rowIterator, 6].Value);

                                lstProductoCanasta.Add(producto);

                            }
                            break;

                        default:
                            break;
                    }

                    // An empty list, whether from an unsupported extension or a sheet with no data
                    // rows, is reported as a failed upload and nothing is sent.
                    if (lstProductoCanasta.Count != 0)
                    {
                        CanastillaBL canastillaBl = new CanastillaBL();
                        // The whole list goes in one call, together with the session's owner,
                        // station and user ids.
                        canastillaBl.SubirProductosCanasta(lstProductoCanasta, sessionSky.UsuarioRegistrado.IdPropietarioEDS, sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdUsuario);
                        // Green marks success; the failure branches set only the text.
                        LabelMensaje.ForeColor = Color.Green;
                        LabelMensaje.Text = "Se han modificado o agregado algunos productos de canasta";
                    }
                    else
                    {
                        LabelMensaje.Text = "No fué posible cargar el archivo";
                    }
                }
                else
                {
                    LabelMensaje.Text = "No fué posible cargar el archivo";
                }


            }
            catch (Exception exception)
            {
                // Any exception from saving, reading or uploading is shown here with its message
                // appended, so a malformed file leaves the page working.
                LabelMensaje.Text = "No fué posible completar la operación, verifique el formato del archivo " + exception.Message;
            }
        }

        /// <summary>
        /// Builds an HTML table with one header cell per public property of T and one row per item,
        /// converting each value with its property's TypeConverter. It then writes the markup both
        /// to output and to the response as an .xls download.
        /// </summary>
        public void WriteHtmlTable<T>(IEnumerable<T> data, TextWriter output)
        {
            using (StringWriter sw = new StringWriter())
            {
                string nombreArchivo = "Datos.xls";
                using (HtmlTextWriter htw = new HtmlTextWriter(sw))
                {
                    Table table = new Table();
                    // Create the header row
                    TableRow row = new TableRow();
                    // Read once from the type, so the header and every data row use the same
                    // property order.
                    PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(typeof(T));
                    foreach (PropertyDescriptor prop in propertyDescriptorCollection)
                    {
                        TableHeaderCell hcell = new TableHeaderCell();
                        hcell.Text = prop.Name;
                        hcell.BackColor = System.Drawing.Color.Yellow;
                        row.Cells.Add(hcell);
                    }

                    table.Rows.Add(row);
                    // Create the data rows
                    foreach (T item in data)
                    {
                        row = new TableRow();
                        foreach (PropertyDescriptor prop in propertyDescriptorCollection)
                        {
                            TableCell cell = new TableCell();
                            cell.Text = prop.Converter.ConvertToString(prop.GetValue(item));
                            row.Cells.Add(cell);
                        }

                        table.Rows.Add(row);
                    }

                    table.RenderControl(htw);
                    // Write out the HTML we've generated
                    output.Write(sw.ToString());

                    // Clearing the content and headers drops anything already buffered, and
                    // Response.End ends the request after the table is sent.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.ClearContent();
                    Response.ClearHeaders();
                    Response.Charset = "";
                    Response.Cache.SetCacheability(HttpCacheability.NoCache);
                    Response.ContentType = "application/xls";
                    Response.AddHeader("Content-Type", "application/xls");
                    Response.ContentType = "application/vnd.ms-excel";
                    Response.AddHeader("Content-Disposition", "attachment;filename=" + nombreArchivo);
                    Response.Write(sw.ToString());
                    Response.End();
                }

            }
        }

        /// <summary>
        /// Empty override so RenderControl can be called on controls outside a server-side form
        /// without the page raising an error.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
    }
}
