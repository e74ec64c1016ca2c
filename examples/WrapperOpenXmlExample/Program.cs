/*
 * Builds a workbook at the path in args[0] by driving the Spreadsheet wrapper over an open
 * SpreadsheetDocument. It fills the "Resumen" sheet with a styled table, single cells, cell
 * formats, conditional formats and data blocks. It then adds "Tablas" and "Graficos" sheets with
 * tables and charts. Each sheet-level call takes a WorksheetPart, which TraerHoja looks up by
 * sheet name, so a sheet must be added before it is looked up. One DataTable and one product list
 * feed every data and table call.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Wrapper.OpenXml;

namespace WrapperOpenXmlExample
{
    /// <summary>
    /// Row type of the product list that is passed to AddData and AddTable alongside the DataTable.
    /// </summary>
    public class ProductoVenta
    {
        public string Nombre { get; set; }
        public int Cantidad { get; set; }
        public decimal Precio { get; set; }
    }

    public class Program
    {
        /// <summary>
        /// Writes a workbook to args[0] using every public Spreadsheet call.
        /// </summary>
        public static void Main(string[] args)
        {
            using (SpreadsheetDocument documento = SpreadsheetDocument.Create(args[0], SpreadsheetDocumentType.Workbook))
            {
                Spreadsheet hoja = new Spreadsheet(documento, "Resumen");
                WorkbookPart libro = documento.WorkbookPart;
                // TraerHoja throws if the workbook has no sheet named "Resumen" at this point.
                WorksheetPart resumen = TraerHoja(libro, "Resumen");

                DataTable ventas = new DataTable("Ventas");
                ventas.Columns.Add("Producto", typeof(string));
                ventas.Columns.Add("Volumen", typeof(decimal));
                ventas.Columns.Add("Dinero", typeof(int));
                ventas.Rows.Add("Corriente", 10.5m, 105000);
                ventas.Rows.Add("Extra", 4.25m, 55000);
                List<ProductoVenta> productos = new List<ProductoVenta>
                {
                    new ProductoVenta { Nombre = "Aceite", Cantidad = 2, Precio = 35000m },
                    new ProductoVenta { Nombre = "Agua", Cantidad = 5, Precio = 2500m }
                };
                // Both root-element overloads write at A1 of the first sheet, so a workbook holds one of them.
                hoja.AddTable(ventas, TableStyleType.Light1, libro.Workbook);

                // Rows and cells are appended, so they are written top to bottom and left to right.
                hoja.Add("Ventas del turno", 5, 1, resumen);
                hoja.Add("Total", "A6", resumen);
                hoja.Add(1234.5m, "B6", resumen);
                hoja.Add(-20, 7, 2, resumen);
                hoja.FormatCell(5, 1, resumen, CellStyleType.Title);
                hoja.FormatCell("A6", resumen, CellStyleType.Bold);
                // 6, 2, 7, 2 spans the same cells as the "B6:B7" range used below.
                hoja.FormatCells(6, 2, 7, 2, resumen, CellStyleType.Currency);
                // B7 holds -20, so LessThan "0" marks it Bad; B6 holds 1234.5, so GreaterThan
                // "1000" marks it Good.
                hoja.AddConditionalFormatting(6, 2, 7, 2, resumen, ConditionalFormattingType.Bad, ConditionalFormattingOperatorValues.LessThan, "0");
                hoja.AddConditionalFormatting("B6:B7", resumen, ConditionalFormattingType.Good, ConditionalFormattingOperatorValues.GreaterThan, "1000");

                // ventas has three columns, so a block at A9 ends by C and leaves column D free
                // before the block at E9.
                hoja.AddData(ventas, 9, 1, resumen);
                hoja.AddData(ventas, "E9", resumen);
                hoja.AddData(productos, 13, 1, resumen);
                hoja.AddData(productos, "E13", resumen);
                hoja.FormatCells("A9:C9", resumen, CellStyleType.Heading1);

                hoja.AddSheet("Tablas", libro);
                // The lookup comes after AddSheet because TraerHoja finds sheets only by name.
                WorksheetPart tablas = TraerHoja(libro, "Tablas");
                hoja.AddTable(ventas, TableStyleType.Medium2, 1, 1, libro, tablas);
                hoja.AddTable(ventas, TableStyleType.Light9, "E1", libro, tablas);
                hoja.AddTable(productos, TableStyleType.Medium9, 6, 1, libro, tablas);
                hoja.AddTable(productos, TableStyleType.Dark2, "E6", libro, tablas);

                hoja.AddSheet("Graficos", libro);
                WorksheetPart graficos = TraerHoja(libro, "Graficos");
                hoja.Add2DGraph(new object[][] { new object[] { 1, 10, 3 }, new object[] { 2, 14, 5 }, new object[] { 3, 9, 8 } }, 1, 1, graficos);
                // Builds 3 groups of 4 rows {i, j, i*j}; for example, i=2 and j=3 gives {2, 3, 6}.
                // It is placed at row 20, below the 2D chart.
                hoja.Add3DGraph(Enumerable.Range(1, 3).Select(i => Enumerable.Range(1, 4).Select(j => new object[] { i, j, i * j }).ToArray()).ToArray(), 20, 1, graficos);
            }
        }

        private static WorksheetPart TraerHoja(WorkbookPart libro, string nombre)
        {
            // Maps the sheet name to its relationship id and then to the part; First throws
            // InvalidOperationException when no sheet has that name.
            return (WorksheetPart)libro.GetPartById(libro.Workbook.Sheets.Elements<Sheet>().First(s => s.Name == nombre).Id);
        }
    }
}
