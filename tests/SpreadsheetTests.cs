/*
 * Checks the Wrapper.OpenXml Spreadsheet helper against real OpenXml packages. The first test
 * writes a workbook through the wrapper, then reopens the file read-only, validates the whole
 * package and reads back cells, table ranges, styles and chart parts. The wrapper calls cover
 * tables built from objects and from a DataTable, single cells, a currency style, conditional
 * formatting, a second sheet and two charts. Two further tests expect a WrapperException, one for
 * formatting a cell that was never written and one for a table whose name contains a space.
 * TraerHoja and TraerCelda look up a sheet by its name and a cell by its reference for the
 * assertions.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Validation;
using Wrapper.OpenXml;
using Xunit;

namespace IOT.Tests
{
    public class SpreadsheetTests
    {
        /// <summary>
        /// Row type for AddTable: each public property becomes a column, so Nombre, Precio, Lotes
        /// and Existencias are read back from A2, B2, C2 and D2.
        /// </summary>
        public class Producto
        {
            public string Nombre { get; set; }
            public decimal Precio { get; set; }
            public IList Lotes { get; set; }
            public int? Existencias { get; set; }
        }

        /// <summary>
        /// One workbook exercises every writer, and the reopened package must pass the OpenXml
        /// validator with no errors.
        /// </summary>
        [Fact]
        public void EscribeCeldasEstiloTablasYGraficos()
        {
            // A random temp file name keeps concurrent runs from sharing a file.
            string ruta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            DataTable ventas = new DataTable("Ventas");
            ventas.Columns.Add("Producto", typeof(string));
            ventas.Columns.Add("Dinero", typeof(int));
            ventas.Rows.Add("Corriente", 105000);
            ventas.Rows.Add("Extra", 55000);
            // The second product leaves Existencias null and has an empty Lotes list, so the table
            // also has to write a row with missing values.
            Producto[] productos = { new Producto { Nombre = "Aceite", Precio = 35000.5m, Lotes = new ArrayList { 1, 2 }, Existencias = 4 },
                new Producto { Nombre = "Filtro", Precio = 12000m, Lotes = new ArrayList() } };
            using (SpreadsheetDocument documento = SpreadsheetDocument.Create(ruta, SpreadsheetDocumentType.Workbook))
            {
                // The wrapper adds the first worksheet itself; the read-back later finds it under
                // the name Sheet1.
                Spreadsheet hoja = new Spreadsheet(documento);
                WorkbookPart libro = documento.WorkbookPart;
                WorksheetPart primera = libro.WorksheetParts.First();
                hoja.AddTable(productos, TableStyleType.Medium2, libro.Workbook);
                hoja.Add("Total", 5, 1, primera);
                hoja.Add(12.5m, "B5", primera);
                hoja.FormatCell("B5", primera, CellStyleType.Currency);
                // C6 is written twice, first 3 and then 5. The row-6 assertion below expects only
                // the second value, so the second Add replaces the first cell rather than adding
                // another.
                hoja.Add(3, "C6", primera);
                // A6 is added after C6, but the read-back expects the cells in column order A6
                // then C6, so the new cell has to be inserted before the existing one.
                hoja.Add("Saldo", 6, 1, primera);
                hoja.Add(5, "C6", primera);
                hoja.AddConditionalFormatting("B5:B5", primera, ConditionalFormattingType.Bad, ConditionalFormattingOperatorValues.LessThan, "0");
                hoja.AddSheet("Datos", libro);
                WorksheetPart datos = TraerHoja(libro, "Datos");
                hoja.AddTable(ventas, TableStyleType.Light9, "A1", libro, datos);
                // Data starts at row 10, column 1, with one row per point: {1,10} fills A10:B10
                // and {2,14} fills A11:B11, which is why B11 is expected to read 14.
                hoja.Add2DGraph(new object[][] { new object[] { 1, 10 }, new object[] { 2, 14 } }, 10, 1, datos);
                hoja.Add3DGraph(new[] { new[] { new object[] { 1, 1, 1 }, new object[] { 1, 2, 2 } }, new[] { new object[] { 2, 1, 2 }, new object[] { 2, 2, 4 } } }, 20, 1, datos);
            }
            // The package is reopened read-only from disk, so the assertions see only what was
            // saved when the first using block disposed the document.
            using (SpreadsheetDocument documento = SpreadsheetDocument.Open(ruta, false))
            {
                // An empty error list means the parts that the wrapper generated (styles, tables,
                // drawings, charts) form a schema-valid package.
                Assert.Empty(new OpenXmlValidator().Validate(documento));
                WorksheetPart primera = TraerHoja(documento.WorkbookPart, "Sheet1");
                WorksheetPart datos = TraerHoja(documento.WorkbookPart, "Datos");
                Assert.Equal("Aceite", TraerCelda(primera, "A2").InnerText);
                Assert.Equal("35000.5", TraerCelda(primera, "B2").InnerText);
                Assert.Equal("2", TraerCelda(primera, "C2").InnerText);
                Assert.Equal("4", TraerCelda(primera, "D2").InnerText);
                Assert.Equal("12.5", TraerCelda(primera, "B5").InnerText);
                Assert.Equal((uint)CellStyleType.Currency, TraerCelda(primera, "B5").StyleIndex.Value);
                // Row 6 must hold exactly two cells, in order, which checks both the overwrite of
                // C6 and the insertion of A6 ahead of it.
                Assert.Equal(new[] { "A6 Saldo", "C6 5" }, primera.Worksheet.Descendants<Row>().Single(r => r.RowIndex.Value == 6).Elements<Cell>().Select(c => c.CellReference.Value + " " + c.InnerText));
                Table tabla = datos.TableDefinitionParts.Single().Table;
                // Two columns plus a header row and two data rows give the range A1:B3.
                Assert.Equal("A1:B3", tabla.Reference.Value);
                // Tables on different sheets must still get distinct ids within the workbook.
                Assert.NotEqual(primera.TableDefinitionParts.Single().Table.Id.Value, tabla.Id.Value);
                Assert.Equal("14", TraerCelda(datos, "B11").InnerText);
                // Both the 2D and the 3D graph land in the same drawings part of the Datos sheet.
                Assert.Equal(2, datos.DrawingsPart.ChartParts.Count());
            }
            File.Delete(ruta);
        }

        [Fact]
        public void FormatearCeldaInexistenteLanzaWrapperException()
        {
            // The package is built in memory, so this test leaves no file behind.
            using (SpreadsheetDocument documento = SpreadsheetDocument.Create(new MemoryStream(), SpreadsheetDocumentType.Workbook))
            {
                Spreadsheet hoja = new Spreadsheet(documento, "Hoja");
                // C3 was never written, so the wrapper has no cell to style and must throw its own
                // exception type.
                Assert.Throws<WrapperException>(() => hoja.FormatCell("C3", documento.WorkbookPart.WorksheetParts.First(), CellStyleType.Bold));
            }
        }

        [Fact]
        public void TablaConEspacioEnElNombreLanzaWrapperException()
        {
            // The DataTable name becomes the table name, and the wrapper rejects a name containing
            // a space.
            using (SpreadsheetDocument documento = SpreadsheetDocument.Create(new MemoryStream(), SpreadsheetDocumentType.Workbook))
            {
                Spreadsheet hoja = new Spreadsheet(documento, "Hoja");
                Assert.Throws<WrapperException>(() => hoja.AddTable(new DataTable("Mis Ventas"), TableStyleType.Light1, documento.WorkbookPart.Workbook));
            }
        }

        /// <summary>
        /// Finds the Sheet entry by its display name and follows its relationship id to the
        /// worksheet part; First throws if no sheet has that name.
        /// </summary>
        private static WorksheetPart TraerHoja(WorkbookPart libro, string nombre)
        {
            return (WorksheetPart)libro.GetPartById(libro.Workbook.Sheets.Elements<Sheet>().First(s => s.Name == nombre).Id);
        }

        /// <summary>
        /// Searches every cell in the worksheet for an exact reference such as B5; First throws if
        /// no such cell was written.
        /// </summary>
        private static Cell TraerCelda(WorksheetPart hoja, string referencia)
        {
            return hoja.Worksheet.Descendants<Cell>().First(c => c.CellReference == referencia);
        }
    }
}
