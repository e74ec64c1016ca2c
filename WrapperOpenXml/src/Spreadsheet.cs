/*
 * Builds an Excel workbook through the Open XML SDK. The constructors create the workbook part
 * with styles, a theme and one worksheet. Most public methods then write values, DataTables,
 * reflected object lists, Excel tables, conditional formats and charts into a WorksheetPart the
 * caller passes in. Cells are addressed by a 1-based row x and column y, or by an A1 reference
 * that getCordinates turns into that pair and getHeader turns back into letters. Writes go through
 * addToRow, which keeps a row's cells in column order, and formatting requires the cell to be
 * written first.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.Linq;
using ss = DocumentFormat.OpenXml.Spreadsheet;
using System.Data;
using System.Reflection;

namespace Wrapper.OpenXml
{
    /// <summary>
    /// Holds no fields of its own; every call works only on the parts passed in, so callers take
    /// the WorkbookPart and WorksheetParts from the document.
    /// </summary>
    public class Spreadsheet: ISpreadsheet, IDocument
    {

        /// <summary>
        /// Fills d with a workbook, stylesheet, theme and one worksheet whose sheet is named
        /// Sheet1.
        /// </summary>
        public Spreadsheet(SpreadsheetDocument d)
        {
            createDefaultParts(d);
        }
        /// <summary>
        /// Same as the other constructor, but the first sheet is named firstSheetName.
        /// </summary>
        public Spreadsheet(SpreadsheetDocument d, string firstSheetName) {
            createDefaultParts(d, firstSheetName);
        }
        /// <summary>
        /// The new sheet id is the current sheet count plus one, e.g. 2 when only the default sheet
        /// exists; the Sheet element points at the new worksheet part by its relationship id.
        /// </summary>
        public void AddSheet(string name, WorkbookPart workbookPart)
        {
            WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            worksheetPart.Worksheet = new ss.Worksheet(new ss.SheetData());

            uint sheetId = (uint)(workbookPart.Workbook.Sheets.Count() + 1);
            ss.Sheet s = new ss.Sheet() { Name = name, SheetId = sheetId, Id = workbookPart.GetIdOfPart(worksheetPart) };
            workbookPart.Workbook.Sheets.Append(s);
        }
        /// <summary>
        /// x is the row and y the column, both 1-based, so Add(v, 3, 2, ws) writes to B3.
        /// </summary>
        public void Add(object obj, uint x, uint y, WorksheetPart worksheetPart)
        {
            add(obj, x, y, worksheetPart);
        }
        /// <summary>
        /// A reference such as "b12" is parsed case-insensitively into row 12, column 2.
        /// </summary>
        public void Add(object obj, string refferance, WorksheetPart worksheetPart) {
            uint[] cord = getCordinates(refferance);
            add(obj, cord[0],cord[1], worksheetPart);
        }
        /// <summary>
        /// The cell must already exist, otherwise formatCell throws WrapperException; t's numeric
        /// value becomes the cell's style index.
        /// </summary>
        public void FormatCell(uint x, uint y, WorksheetPart worksheetPart, CellStyleType t)
        {
            formatCell(x, y, worksheetPart, t);
        }
        public void FormatCell(string refferance, WorksheetPart worksheetPart, CellStyleType t) {
            uint[] cord = getCordinates(refferance);
            formatCell(cord[0], cord[1], worksheetPart, t);
        }
        /// <summary>
        /// Both corners are inclusive: (2,1) to (3,2) styles A2, B2, A3 and B3. The spans are
        /// unsigned, so the first corner must be the top-left one.
        /// </summary>
        public void FormatCells(uint x0,uint y0, uint x1, uint y1, WorksheetPart worksheetPart,CellStyleType t) 
        {
            uint spanX = x1 - x0;
            uint spanY = y1 - y0;
            for (uint x = 0; x <= spanX; ++x)
            {
                for (uint y = 0; y <= spanY; ++y)
                {
                    formatCell(x0 + x, y0 + y, worksheetPart, t);
                }
            }
        }
        /// <summary>
        /// span is two A1 references joined by a colon, such as "A2:B3", and is handled like the
        /// coordinate overload.
        /// </summary>
        public void FormatCells(string span,WorksheetPart worksheetPart, CellStyleType t) {
            string[] s = span.Split(':');
            uint[] o = getCordinates(s[0]);
            uint[] final = getCordinates(s[1]);
            uint spanX = final[0] - o[0];
            uint spanY = final[1] - o[1];
            for (uint x = 0; x <= spanX; ++x)
            {
                for (uint y = 0; y <= spanY; ++y)
                {
                    formatCell(o[0] + x, o[1] + y, worksheetPart, t);
                }
            }
        }
        public void AddConditionalFormatting(uint x0, uint y0, uint x1, uint y1, WorksheetPart worksheetPart, ConditionalFormattingType t, ss.ConditionalFormattingOperatorValues v, string value) 
        {
            // Column letters come from y and row numbers from x, e.g. x0=2, y0=1, x1=5, y1=3 gives
            // "A2:C5".
            string span = String.Format("{0}{1}:{2}{3}",getHeader(y0), x0, getHeader(y1), x1);
            addConditionalFormatting(span, worksheetPart, t, v, value);
        }
        public void AddConditionalFormatting(string span, WorksheetPart worksheetPart, ConditionalFormattingType t, ss.ConditionalFormattingOperatorValues v, string value)
        {
            addConditionalFormatting(span, worksheetPart, t, v, value);
        }
        /// <summary>
        /// Writes a header row of column names at row x, then one row per DataRow below it.
        /// </summary>
        public void AddData(DataTable t, uint x, uint y,WorksheetPart worksheetPart) {
            addData(t, x, y, worksheetPart);
        }
        public void AddData(DataTable t, string startingCell, WorksheetPart worksheetPart) {
            uint[] cords = getCordinates(startingCell);
            addData(t, cords[0], cords[1], worksheetPart);
        }
        /// <summary>
        /// The items are first turned into a DataTable by reflection over the public properties of
        /// T.
        /// </summary>
        public void AddData<T>(IEnumerable<T> t, uint x, uint y, WorksheetPart worksheetPart) {
            DataTable adapted = getDataTable(t);
            addData(adapted, x, y, worksheetPart);
        }
        public void AddData<T>(IEnumerable<T> t, string startingCell, WorksheetPart worksheetPart) {
            uint[] cords = getCordinates(startingCell);
            DataTable adapted = getDataTable(t);
            addData(adapted, cords[0], cords[1], worksheetPart);
        }
        /// <summary>
        /// Writes the data as AddData does, then registers an Excel table over it with style s.
        /// </summary>
        public void AddTable(DataTable t,TableStyleType s,uint x, uint y,WorkbookPart workbookPart, WorksheetPart worksheetPart) {
            addTable(t, s, x, y,workbookPart, worksheetPart);
        }
        public void AddTable(DataTable t,TableStyleType s,string startingCell,WorkbookPart workbookPart,WorksheetPart worksheetPart) {
            uint[] cords = getCordinates(startingCell);
            addTable(t, s,cords[0],cords[1],workbookPart, worksheetPart);
        }
        public void AddTable<T>(IEnumerable<T> t,TableStyleType s, uint x, uint y, WorkbookPart workbookPart, WorksheetPart worksheetPart) {
            DataTable adapted = getDataTable(t);
            addTable(adapted, s, x, y, workbookPart, worksheetPart);
        }
        public void AddTable<T>(IEnumerable<T> t, TableStyleType s, string startingCell, WorkbookPart workbookPart, WorksheetPart worksheetPart) {
            uint[] cords = getCordinates(startingCell);
            DataTable adapted = getDataTable(t);
            addTable(adapted, s, cords[0], cords[1], workbookPart, worksheetPart);
        }
        /// <summary>
        /// values[i] is one point { x, y1, y2, ... }; the points are written from row x, column y, and a
        /// scatter chart with one series per y column is drawn beside them.
        /// </summary>
        public void Add2DGraph(Object[][] values, uint x, uint y, WorksheetPart worksheetPart) {
            // The points fill rows x to last, with the x values in column y.
            addRows(values, x, y, worksheetPart);
            uint last = x + (uint)values.Length - 1;
            // Series k-1 takes its x values from column y and its y values from column y+k, e.g.
            // three points {x, y1, y2} at x=2, y=1 give series 0 B2:B4 and series 1 C2:C4, both
            // against A2:A4.
            string series = String.Concat(Enumerable.Range(1, values[0].Length - 1).Select(k => String.Format(
                "<c:ser><c:idx val=\"{0}\"/><c:order val=\"{0}\"/><c:xVal><c:numRef><c:f>{1}</c:f></c:numRef></c:xVal><c:yVal><c:numRef><c:f>{2}</c:f></c:numRef></c:yVal><c:smooth val=\"0\"/></c:ser>",
                k - 1, getRange(worksheetPart, y, x, last), getRange(worksheetPart, y + (uint)k, x, last))));
            // Two value axes with ids 1 and 2 cross each other at bottom and left; the chart
            // starts in the first column right of the data, D in the example above.
            addChart("<c:plotArea><c:scatterChart><c:scatterStyle val=\"lineMarker\"/>" + series + "<c:axId val=\"1\"/><c:axId val=\"2\"/></c:scatterChart>" +
                getAxis("valAx", 1, "b", 2) + getAxis("valAx", 2, "l", 1) + "</c:plotArea>", x, y + (uint)values[0].Length, worksheetPart);
        }
        /// <summary>
        /// values[i][j] is the point { x, y, z } of a grid: the y values head the columns from row x,
        /// column y + 1, each grid row starts with its x value, and a surface chart with one series per
        /// y column is drawn beside them.
        /// </summary>
        public void Add3DGraph(Object[][][] values, uint x, uint y, WorksheetPart worksheetPart) {
            // The header row is an empty corner cell followed by the y of each point in the first
            // grid row; every later row is that grid row's first x followed by its z values.
            Object[][] rows = new Object[][] { new Object[] { "" }.Concat(values[0].Select(p => p[1])).ToArray() }
                .Concat(values.Select(r => new Object[] { r[0][0] }.Concat(r.Select(p => p[2])).ToArray())).ToArray();
            addRows(rows, x, y, worksheetPart);
            // The header takes row x, so the grid data ends at row x + values.Length.
            uint last = x + (uint)values.Length;
            // Series k-1 is named by header cell (x, y+k) and uses column y as categories and
            // column y+k as values; a 2x3 grid at x=1, y=1 gives series 0 named B1 with A2:A3 and
            // B2:B3.
            string series = String.Concat(Enumerable.Range(1, values[0].Length).Select(k => String.Format(
                "<c:ser><c:idx val=\"{0}\"/><c:order val=\"{0}\"/><c:tx><c:strRef><c:f>{1}</c:f></c:strRef></c:tx><c:cat><c:numRef><c:f>{2}</c:f></c:numRef></c:cat><c:val><c:numRef><c:f>{3}</c:f></c:numRef></c:val></c:ser>",
                k - 1, getRange(worksheetPart, y + (uint)k, x, x), getRange(worksheetPart, y, x + 1, last), getRange(worksheetPart, y + (uint)k, x + 1, last))));
            // The surface chart has category, value and series axes with ids 1 to 3 and a 15 by 20
            // degree rotation; it starts right of the written block, column E in that example.
            addChart("<c:view3D><c:rotX val=\"15\"/><c:rotY val=\"20\"/></c:view3D><c:plotArea><c:surface3DChart>" + series + "<c:axId val=\"1\"/><c:axId val=\"2\"/><c:axId val=\"3\"/></c:surface3DChart>" +
                getAxis("catAx", 1, "b", 2) + getAxis("valAx", 2, "l", 1) + getAxis("serAx", 3, "b", 2) + "</c:plotArea>", x, y + (uint)rows[0].Length, worksheetPart);
        }
        public void AddTable(DataTable t, TableStyleType s, OpenXmlPartRootElement e)
        {
            // e must be the Workbook root element; the table starts at A1 of the first worksheet
            // part of its workbook part.
            ss.Workbook workbook = e as ss.Workbook;
            addTable(t, s, 1, 1, workbook.WorkbookPart, workbook.WorkbookPart.WorksheetParts.First());
        }
        public void AddTable<T>(IEnumerable<T> t, TableStyleType s, OpenXmlPartRootElement e)
        {
            ss.Workbook workbook = e as ss.Workbook;
            DataTable adapted = getDataTable(t);
            addTable(adapted, s, 1,1, workbook.WorkbookPart,workbook.WorkbookPart.WorksheetParts.First());
        }

        /// <summary>
        /// Rules are grouped by exact reference text, so "A1:B2" and "a1:b2" form separate blocks.
        /// A second rule on the same span joins the existing block.
        /// </summary>
        private void addConditionalFormatting(string span, WorksheetPart worksheetPart, ConditionalFormattingType t, ss.ConditionalFormattingOperatorValues v, string value) {
            int priority = 1;
            var conditionalFormatting = worksheetPart.Worksheet.Descendants<ss.ConditionalFormatting>().Cast<ss.ConditionalFormatting>()
                .Where(c => c.SequenceOfReferences.InnerText == span)
                .FirstOrDefault();
            if (conditionalFormatting == null)
            {
                // The schema orders conditionalFormatting before drawing and tableParts, so a new block goes
                // in front of an existing Drawing or TableParts element instead of after it.
                OpenXmlElement table = (OpenXmlElement)worksheetPart.Worksheet.GetFirstChild<ss.Drawing>() ?? worksheetPart.Worksheet.Descendants<ss.TableParts>().FirstOrDefault();
                if (table == null)
                {
                    conditionalFormatting = worksheetPart.Worksheet.AppendChild<ss.ConditionalFormatting>(new ss.ConditionalFormatting() { SequenceOfReferences = new ListValue<StringValue>() { InnerText = span } });
                }
                else
                {
                    conditionalFormatting = worksheetPart.Worksheet.InsertBefore<ss.ConditionalFormatting>(new ss.ConditionalFormatting() { SequenceOfReferences = new ListValue<StringValue>() { InnerText = span } }, table);
                }

            }
            else
            {
                // The priority is one more than the rules already in the block, e.g. 2 after one
                // rule.
                priority = conditionalFormatting.Descendants<ss.ConditionalFormattingRule>().Cast<ss.ConditionalFormattingRule>().Select(r => r).Count() + 1;
            }
            // The CellIs rule compares each cell with the formula using operator v; t's numeric
            // value is used as the differential format id in the stylesheet.
            var conditionalFormattingRule = new ss.ConditionalFormattingRule()
            {
                Type = ss.ConditionalFormatValues.CellIs,
                FormatId = (uint)(int)t,
                Operator = v,
                Priority = priority
            };
            var formula = new ss.Formula();
            // value is used as the formula text, such as a number or a cell reference.
            formula.Text = value;
            conditionalFormattingRule.Append(formula);

            conditionalFormatting.Append(conditionalFormattingRule);

        }

        private void formatCell(uint x, uint y, WorksheetPart worksheetPart, CellStyleType t)
        {
            // The row is found by index and the cell by its A1 reference; no cell is created here,
            // so both must exist.
            ss.SheetData sheetData = worksheetPart.Worksheet.GetFirstChild<ss.SheetData>();
            ss.Row row = getRow(sheetData, x);
            if(row == null){
                throw new WrapperException("Invalid Cell! Cell must be added before formatting.");
            }
            ss.Cell cell = getCell(row,getHeader(y) + x);
            if (cell == null) {
                throw new WrapperException("Invalid Cell! Cell must be added before formatting.");
            }
            cell.StyleIndex = (UInt32Value)((uint)(int)t);
        }
        private ss.Cell getCell(ss.Row row, string refferance) {
            // References are compared exactly, relying on the upper-case letters that getHeader
            // produces.
            return row.ChildElements.Cast<ss.Cell>().Where(c => c.CellReference == refferance).FirstOrDefault();
        }
        private DataTable getDataTable<T>(IEnumerable<T> t) {
            // One column per public property of T, named after it; the table name is the name of
            // T, which addTable later requires to contain no spaces.
            PropertyInfo[] props = typeof(T).GetProperties();
            DataTable dt = new DataTable(typeof(T).Name);
            foreach (PropertyInfo prp in props)
            {
                // Collection properties are reduced to an int column holding their element count.
                if (typeof(System.Collections.ICollection).IsAssignableFrom(prp.PropertyType))
                {
                    dt.Columns.Add(new DataColumn(prp.Name, typeof(int)));
                }
                else
                {
                    // DataColumn cannot hold a Nullable type, so an int? property maps to int and
                    // a null becomes DBNull further down.
                    dt.Columns.Add(new DataColumn(prp.Name, Nullable.GetUnderlyingType(prp.PropertyType) ?? prp.PropertyType));
                }
            }
            foreach (T item in t)
            {
                DataRow dr = dt.NewRow();
                foreach (PropertyInfo prop in props)
                {
                    if (typeof(System.Collections.ICollection).IsAssignableFrom(prop.PropertyType))
                    {
                        // dynamic lets Length or Count be read without knowing the collection type
                        // at compile time.
                        dynamic value = prop.GetValue(item, null);
                        if (prop.PropertyType.IsArray)
                        {
                            dr[prop.Name] = value.Length;
                        }
                        else
                        {
                            // With no member named Count the ICollection count is used; with a
                            // Count member and no Count method it is read dynamically; a type with
                            // a method named Count throws WrapperException.
                            MemberInfo[] mii = prop.PropertyType.GetMembers();
                            MemberInfo mi = mii.Where(m => m.Name.Equals("Count")).FirstOrDefault();
                            MethodInfo[] mif = prop.PropertyType.GetMethods();
                            MethodInfo cn = mif.Where(m => m.Name.Equals("Count")).FirstOrDefault();
                            if (mi == null)
                            {
                                dr[prop.Name] = ((System.Collections.ICollection)value).Count;
                            }
                            else
                            {
                                if (cn == null)
                                {
                                    dr[prop.Name] = value.Count;
                                }
                                else
                                {
                                    throw new WrapperException("Unknown Type In Custom Object {0}", value.GetType().ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        // A null property value is stored as DBNull, which createCell writes as an
                        // empty text cell.
                        dr[prop.Name] = prop.GetValue(item, null) ?? DBNull.Value;
                    }
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        private ss.Row getRow(ss.SheetData sd, uint index) {
            // Rows are matched on RowIndex, which every row written by this class carries.
            return sd.ChildElements.Cast<ss.Row>().Where(row => row.RowIndex.Value == (uint)index).FirstOrDefault();

        }
        private String getHeader(uint i) {
            // Converts a 1-based column number to letters in bijective base 26: 28 gives rem 1, so
            // B, then dividend 1 gives A, for AB; 0 gives an empty string.
            uint dividend = i;
            string acc = String.Empty;
            while (dividend > 0)
            {
                uint rem = (dividend - 1) % 26;
                acc = Convert.ToChar(65 + rem).ToString() + acc;
                dividend = (dividend - rem) / 26;
            }
            return acc;
        }
        
        private uint[] getCordinates(string startingCell){
            // Digits are joined into the row and every other character is upper-cased as a column
            // letter, so "ab12" gives [12, 28]. A reference without digits makes uint.Parse throw
            // FormatException.
            uint[] cords = new uint[2];
            string num = string.Empty;
            var col = new List<string>();
            foreach (char c in startingCell.ToCharArray()){
                uint o;
                if (!uint.TryParse(c.ToString(), out o))
                {
                    col.Add(c.ToString().ToUpper());
                    continue;
                }
                num += o.ToString();
            }
            cords[0] = uint.Parse(num);
            cords[1] = getColNumber(col);
            return cords;
        }
        private uint getColNumber(List<string> col)
        {
            // The list index gives A=1 through Z=26, read as base 26, so [A, B] gives 1 * 26 + 2 =
            // 28.
            List<string> o = new List<string>() { "", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O" ,"P", "Q" , "R" , "S" ,"T" ,"U" ,"V" ,"W" ,"X" ,"Y" ,"Z" };
            if (col.Count < 2)
            {
                return (uint)o.IndexOf(col[0]);
            }
            else
            {
                uint ret = (uint)o.IndexOf(col[0]);
                for (int i = 1; i < col.Count; i++)
                {
                    ret = (uint)(ret * 26 + o.IndexOf(col[i]));
                }
                return ret;
            }
        }
        private ss.Row createRow(uint col,uint index) {
            return new ss.Row() { RowIndex = index };
        }
        private ss.Row createRow(uint col,uint index, Object[] row) {
            // Builds a new row holding the values from column col onward.
            ss.Row r = new ss.Row() { RowIndex = index };
            addToRow(r, col, index, row);
            return r;
        }
        /// <summary>
        /// Cells are placed in column order among the existing cells of the row, starting at column
        /// col, e.g. col 2 with three values fills B, C and D; a cell already at that reference is
        /// replaced.
        /// </summary>
        private void addToRow(ss.Row r, uint col, uint index, Object[] row) {
            for (uint i = 0; i < row.Length; i++)
            {
                ss.Cell cell = createCell(getHeader(col + (uint)(i)), index, row[i]);
                // The first existing cell at or right of the target column is found by parsing its
                // reference, so a new cell goes before it, replaces it or is appended.
                ss.Cell next = r.ChildElements.Cast<ss.Cell>().Where(c => getCordinates(c.CellReference)[1] >= col + i).FirstOrDefault();
                if (next == null) r.Append(cell);
                else if (next.CellReference == cell.CellReference) r.ReplaceChild(cell, next);
                else r.InsertBefore(cell, next);
            }
        }
        private ss.Cell createCell(string header, uint index, Object value){
            ss.Cell cell = new ss.Cell();
            cell.CellReference = header + index;
            // Booleans, dates and strings become inline-string cells with their ToString text, so
            // a DateTime uses the current culture's format. Int32 becomes a typed number. Any
            // other type, such as a double, is written untyped in invariant culture, so 1.5 stays
            // "1.5" under any locale. value must not be null, since its type is read.
            string type = value.GetType().Name;
            switch (type)
            {
                case "Boolean":
                case "DateTime":
                case "DBNull":
                case "String":
                    cell.DataType = ss.CellValues.InlineString;
                    ss.InlineString inlineString = new ss.InlineString();
                    ss.Text text = new ss.Text();
                    text.Text = value.ToString();
                    inlineString.AppendChild(text);
                    cell.AppendChild(inlineString);
                    break;
                case "Int32":
                    cell.DataType = ss.CellValues.Number;
                    cell.AppendChild(new ss.CellValue() { Text = value.ToString() });
                    break;
                default:
                    cell.AppendChild(new ss.CellValue() { Text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) });
                    break;
            }
            return cell;
        }
        //create default parts
        private void createDefaultParts(SpreadsheetDocument doc) 
        {
            // The styles and theme parts are added before the worksheet; cell style indexes and
            // conditional format ids refer to that stylesheet.
            WorkbookPart workbookPart = doc.AddWorkbookPart();
            workbookPart.Workbook = new ss.Workbook();
            addStyleSheet(workbookPart);
            addTheme(workbookPart);
            WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            worksheetPart.Worksheet = new ss.Worksheet(new ss.SheetData());

            // Sheet id 1 fits AddSheet's count-plus-one numbering for later sheets.
            ss.Sheets sheets = doc.WorkbookPart.Workbook.AppendChild<ss.Sheets>(new ss.Sheets());
            ss.Sheet sheet1 = new ss.Sheet() { Id = doc.WorkbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Sheet1" };
            sheets.Append(sheet1);
        }
        private void createDefaultParts(SpreadsheetDocument doc,string s)
        {
            WorkbookPart workbookPart = doc.AddWorkbookPart();
            workbookPart.Workbook = new ss.Workbook();
            addStyleSheet(workbookPart);
            addTheme(workbookPart);
            WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            worksheetPart.Worksheet = new ss.Worksheet(new ss.SheetData());

            ss.Sheets sheets = doc.WorkbookPart.Workbook.AppendChild<ss.Sheets>(new ss.Sheets());
            ss.Sheet sheet1 = new ss.Sheet() { Id = doc.WorkbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = s };
            sheets.Append(sheet1);
        }
        private void addStyleSheet(WorkbookPart workbookPart) {
            WorkbookStylesPart stylePart = workbookPart.AddNewPart<WorkbookStylesPart>();
            // Every workbook gets the stylesheet from StylesheetConstructor, which the style and
            // format ids written by this class refer to.
            stylePart.Stylesheet = StylesheetConstructor.GetStylesheet();
        }
        private void addTheme(WorkbookPart workbookPart) {
            ThemePart themePart = workbookPart.AddNewPart<ThemePart>();
            themePart.Theme = ThemeConstructor.GetTheme();
        }
        //add general
        private void add (Object obj, uint x, uint y, WorksheetPart worksheetPart) 
        {
            // A single value is wrapped so the row helpers treat it as a one-cell row.
            object[] values = { obj };
            ss.SheetData sd = worksheetPart.Worksheet.GetFirstChild<ss.SheetData>();
            // A missing row is created with the cell; an existing row gets the cell merged in
            // column order.
            ss.Row row = getRow(sd, x);
            if (row == null)
            {
                sd.AppendChild<ss.Row>(createRow(y, x, values));
            }
            else {
                addToRow(row, y, x, values);
            }
        }
        //add data type methods
        private void addData(DataTable t,uint x, uint y,WorksheetPart worksheetPart) {
            // Writes the column names at row x, then each DataRow on the next row, merging into
            // rows that already exist; x=3, y=2 with two columns and four rows fills B3:C7.
            ss.SheetData sd = worksheetPart.Worksheet.GetFirstChild<ss.SheetData>();
            List<string> col = new List<string>();
            ss.Row row = getRow(sd, x);
            foreach (DataColumn cell in t.Columns){
                col.Add(cell.ColumnName);
            }
            if (row == null){
                // x++ moves on to the first data row after the header.
                sd.AppendChild<ss.Row>(createRow(y, x++, col.ToArray()));
            }
            else {
                addToRow(row, y, x++, col.ToArray());
            }
            foreach (DataRow r in t.Rows)
            {
                row = getRow(sd, x); 
                if (row == null)
                {
                    sd.AppendChild<ss.Row>(createRow(y, x++, r.ItemArray));
                }
                else {
                    addToRow(row, y, x++, r.ItemArray);
                }
            }
        }
        //add graph methods
        private void addRows(Object[][] rows, uint x, uint y, WorksheetPart worksheetPart) {
            ss.SheetData sd = worksheetPart.Worksheet.GetFirstChild<ss.SheetData>();
            // Row i of the array goes to sheet row x + i, starting at column y.
            for (uint i = 0; i < rows.Length; i++)
            {
                ss.Row row = getRow(sd, x + i);
                if (row == null) sd.AppendChild<ss.Row>(createRow(y, x + i, rows[i]));
                else addToRow(row, y, x + i, rows[i]);
            }
        }
        /// <summary>
        /// Absolute reference to rows x0..x1 of column y on the worksheet's own sheet, e.g. 'Sheet1'!$B$2:$B$5.
        /// </summary>
        private string getRange(WorksheetPart worksheetPart, uint y, uint x0, uint x1) {
            // The sheet name is found through the relationship id that links the workbook's Sheet
            // element to this part, and quotes are doubled, so a sheet named It's becomes 'It''s'.
            WorkbookPart workbookPart = worksheetPart.GetParentParts().OfType<WorkbookPart>().First();
            string name = workbookPart.Workbook.Sheets.Elements<ss.Sheet>().First(s => s.Id == workbookPart.GetIdOfPart(worksheetPart)).Name;
            return String.Format("'{0}'!${1}${2}:${1}${3}", name.Replace("'", "''"), getHeader(y), x0, x1);
        }
        private string getAxis(string type, int id, string position, int crossId) {
            // getAxis("valAx", 1, "b", 2) gives a value axis with id 1 at the bottom, scaled min
            // to max, crossing axis 2.
            return String.Format("<c:{0}><c:axId val=\"{1}\"/><c:scaling><c:orientation val=\"minMax\"/></c:scaling><c:delete val=\"0\"/><c:axPos val=\"{2}\"/><c:crossAx val=\"{3}\"/></c:{0}>", type, id, position, crossId);
        }
        /// <summary>
        /// Adds a chart part with the given chart content to the sheet's drawing, anchored from row x,
        /// column y over 8 columns and 15 rows.
        /// </summary>
        private void addChart(string chart, uint x, uint y, WorksheetPart worksheetPart) {
            // All charts on a worksheet share one DrawingsPart; the Drawing element that links it
            // is added only when the part is created.
            DrawingsPart drawingsPart = worksheetPart.DrawingsPart;
            if (drawingsPart == null)
            {
                drawingsPart = worksheetPart.AddNewPart<DrawingsPart>();
                drawingsPart.WorksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing();
                // The schema orders drawing before tableParts.
                ss.Drawing drawing = new ss.Drawing() { Id = worksheetPart.GetIdOfPart(drawingsPart) };
                ss.TableParts tableParts = worksheetPart.Worksheet.GetFirstChild<ss.TableParts>();
                if (tableParts == null) worksheetPart.Worksheet.Append(drawing);
                else worksheetPart.Worksheet.InsertBefore(drawing, tableParts);
            }
            ChartPart chartPart = drawingsPart.AddNewPart<ChartPart>();
            chartPart.ChartSpace = new DocumentFormat.OpenXml.Drawing.Charts.ChartSpace(
                "<c:chartSpace xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\"><c:chart>" + chart +
                "<c:legend><c:legendPos val=\"r\"/></c:legend><c:plotVisOnly val=\"1\"/></c:chart></c:chartSpace>");
            // The non-visual id is the anchor count plus 2, so the first chart gets id 2 and the
            // name Chart 2, and the next gets 3.
            int n = drawingsPart.WorksheetDrawing.ChildElements.Count + 2;
            // Anchor indexes are 0-based, hence y - 1 and x - 1; the graphic frame reaches the
            // chart part through its relationship id.
            drawingsPart.WorksheetDrawing.Append(new DocumentFormat.OpenXml.Drawing.Spreadsheet.TwoCellAnchor(String.Format(
                "<xdr:twoCellAnchor xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\">" +
                "<xdr:from><xdr:col>{0}</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>{1}</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>" +
                "<xdr:to><xdr:col>{2}</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>{3}</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:to>" +
                "<xdr:graphicFrame macro=\"\"><xdr:nvGraphicFramePr><xdr:cNvPr id=\"{4}\" name=\"Chart {4}\"/><xdr:cNvGraphicFramePr/></xdr:nvGraphicFramePr>" +
                "<xdr:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"0\" cy=\"0\"/></xdr:xfrm><a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/chart\">" +
                "<c:chart xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" r:id=\"{5}\"/>" +
                "</a:graphicData></a:graphic></xdr:graphicFrame><xdr:clientData/></xdr:twoCellAnchor>",
                y - 1, x - 1, y + 7, x + 14, n, drawingsPart.GetIdOfPart(chartPart))));
        }

        /// <summary>
        /// Writes the data, adds a table definition part, lists it in the sheet's TableParts and
        /// then fills in the table.
        /// </summary>
        private void addTable(DataTable t,TableStyleType s, uint x, uint y,WorkbookPart workbookPart, WorksheetPart worksheetPart) 
        {
            // The display name is built from the table name, and a space in it throws
            // WrapperException before anything is written.
            if (t.TableName.Contains(' ')) {
                throw new WrapperException( "Table name contains invalid characters. No white space allowed!");
            }
            addData(t, x, y, worksheetPart);
            TableDefinitionPart tableDefinitionPart = worksheetPart.AddNewPart<TableDefinitionPart>();
            ss.TableParts tableParts;
            tableParts = worksheetPart.Worksheet.Descendants<ss.TableParts>().FirstOrDefault();
            ss.TablePart tablePart = new ss.TablePart();
            tablePart.Id = worksheetPart.GetIdOfPart(tableDefinitionPart);
            if (tableParts == null)
            {
                // TableParts is appended last, which keeps it after conditional formatting and
                // drawing, since both of those insert themselves before it.
                tableParts = new ss.TableParts() { Count = 1U };
                worksheetPart.Worksheet.Append(tableParts);
            }
            else
            {
                tableParts.Count = (uint)tableParts.Count + 1;
            }
            tableParts.Append(tablePart);

            // The reference covers the header and every data row: y=2, x=3, two columns and four
            // rows give B3:C7.
            string a1 = String.Format("{0}{1}:{2}{3}", getHeader(y) , x, getHeader(y + (uint)t.Columns.Count - 1), x + (uint)t.Rows.Count);
            // Id and names come from the workbook-wide table count, so they stay unique across sheets.
            uint tableId = (uint)workbookPart.WorksheetParts.Sum(w => w.TableDefinitionParts.Count());
            ss.Table table = new ss.Table()
            {
                Id = tableId,
                Name = "table" + tableId,
                DisplayName = t.TableName + tableId,
                Reference = a1,
                TotalsRowShown = false
            };

            ss.AutoFilter autoFilter = new ss.AutoFilter() { Reference = a1 };
            // Column ids start at 1, and the names match the header cells that addData wrote.
            ss.TableColumns cols = new ss.TableColumns() { Count = (uint)t.Columns.Count };
            for (uint i = 0; i < t.Columns.Count; ++i)
            {
                cols.Append(
                    new ss.TableColumn() { Id = (uint)i + 1, Name= t.Columns[(int)i].ColumnName }
                    );
            }
            // The style name is TableStyle followed by the name of the TableStyleType member, with
            // only row stripes shown.
            ss.TableStyleInfo styleInfo = new ss.TableStyleInfo()
            {
                Name = "TableStyle" + (s).ToString(),
                ShowFirstColumn = false,
                ShowLastColumn = false,
                ShowRowStripes = true,
                ShowColumnStripes = false
            };
            table.Append(autoFilter);
            table.Append(cols);
            table.Append(styleInfo);
            tableDefinitionPart.Table = table;
        }
    }
}
