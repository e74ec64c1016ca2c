/*
 * Declares the contract for writing Open XML documents, plus the enums its methods take. IDocument
 * holds table insertion into a part's root element, and ISpreadsheet extends it with sheet
 * creation, cell values, styling, conditional formatting, bulk data, tables and graphs. Most
 * spreadsheet operations come in pairs: one finds cells by unsigned x and y coordinates, the other
 * by a cell reference or span string. Each call is handed the WorkbookPart or WorksheetPart it
 * acts on.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Data;

namespace Wrapper.OpenXml
{
    /// <summary>
    /// Chooses the kind of style a conditional format applies; Bad is 0 and Good is 1.
    /// </summary>
    public enum ConditionalFormattingType
    {
        Bad,
        Good
    }

    public interface IDocument
    {
        void AddTable(DataTable t, TableStyleType s, DocumentFormat.OpenXml.OpenXmlPartRootElement e);
        /// <summary>
        /// This overload takes rows as a sequence of T instead of a DataTable.
        /// </summary>
        void AddTable<T>(IEnumerable<T> t, TableStyleType s, DocumentFormat.OpenXml.OpenXmlPartRootElement e);
    }

    public interface ISpreadsheet : IDocument
    {
        void AddSheet(string name, WorkbookPart workbookPart);
        void Add(Object obj, uint x, uint y, WorksheetPart worksheetPart);
        void Add(Object obj, string refferance, WorksheetPart worksheetPart);
        void FormatCell(uint x, uint y, WorksheetPart worksheetPart, CellStyleType t);
        void FormatCell(string refferance, WorksheetPart worksheetPart, CellStyleType t);
        void FormatCells(uint x0, uint y0, uint x1, uint y1, WorksheetPart worksheetPart, CellStyleType t);
        void FormatCells(string span, WorksheetPart worksheetPart, CellStyleType t);
        /// <summary>
        /// The rule covers the rectangle from (x0, y0) to (x1, y1); v gives the comparison operator
        /// and value its operand.
        /// </summary>
        void AddConditionalFormatting(uint x0, uint y0, uint x1, uint y1, WorksheetPart wokrsheetPart, ConditionalFormattingType t, ConditionalFormattingOperatorValues v, string value);
        void AddConditionalFormatting(string span, WorksheetPart wokrsheetPart, ConditionalFormattingType t, ConditionalFormattingOperatorValues v, string value);
        
        void AddData(DataTable t, uint x, uint y, WorksheetPart worksheetPart);
        void AddData(DataTable t, string startingCell, WorksheetPart worksheetPart);
        void AddData<T>(IEnumerable<T> t, uint x, uint y, WorksheetPart worksheetPart);
        void AddData<T>(IEnumerable<T> t, string startingCell, WorksheetPart worksheetPart);
        /// <summary>
        /// Unlike the AddData overloads, the table overloads take the WorkbookPart as well as the
        /// WorksheetPart.
        /// </summary>
        void AddTable(DataTable t, TableStyleType s, uint x, uint y, WorkbookPart workbookPart, WorksheetPart worksheetPart);
        void AddTable(DataTable t, TableStyleType s, string startingCell, WorkbookPart workbookPart, WorksheetPart worksheetPart);
        void AddTable<T>(IEnumerable<T> t, TableStyleType s, uint x, uint y, WorkbookPart workbookPart, WorksheetPart worksheetPart);
        void AddTable<T>(IEnumerable<T> t, TableStyleType s, string startingCell, WorkbookPart workbookPart, WorksheetPart worksheetPart);
        /// <summary>
        /// Graph data is a jagged array: Add2DGraph takes rows of values, and Add3DGraph takes one
        /// more level of nesting.
        /// </summary>
        void Add2DGraph(object[][] values, uint x, uint y, WorksheetPart worksheetPart);
        void Add3DGraph(object[][][] values, uint x, uint y, WorksheetPart worksheetPart);
    }

    /// <summary>
    /// Table style names fall into three groups, numbered from zero in order: Light1 is 0, Medium1
    /// is 21, Dark1 is 49 and Dark14 is 62.
    /// </summary>
    public enum TableStyleType
    {
        Light1,Light2,Light3,Light4,Light5,Light6,Light7,
        Light8,Light9,Light10,Light11,Light12,Light13,
        Light14,Light15,Light16,Light17,Light18,Light19,
        Light20,Light21,Medium1,Medium2,Medium3,Medium4,
        Medium5,Medium6,Medium7,Medium8,Medium9,Medium10,
        Medium11,Medium12,Medium13,Medium14,Medium15,
        Medium16,Medium17,Medium18,Medium19,Medium20,
        Medium21,Medium22,Medium23,Medium24,Medium25,
        Medium26,Medium27,Medium28,Dark1,Dark2,Dark3,
        Dark4,Dark5,Dark6,Dark7,Dark8,Dark9,Dark10,
        Dark11,Dark12,Dark13,Dark14
    }
}
