/*
 * Builds the spreadsheet stylesheet from one literal SpreadsheetML string, which the Open XML SDK
 * Stylesheet constructor parses. Fonts, fills and borders are pools, and each cellXfs entry
 * combines one of each by zero-based index. The dxfs hold the differential formats used by
 * conditional formatting. Callers pick a style only by its position, as the summary maps it, so
 * reordering entries changes which style every caller gets.
 */
using DocumentFormat.OpenXml.Spreadsheet;

namespace Wrapper.OpenXml
{
    /// <summary>
    /// cellXfs index i is the CellStyleType with value i (Normal, Heading2, Heading1, Title, Heading3,
    /// Heading4, Good, Bad, Neutral, Note, Comma, Comma0, Currency, Currency0, Percent, Bold) and dxf
    /// index i is the ConditionalFormattingType with value i (Bad, Good).
    /// </summary>
    public static class StylesheetConstructor
    {
        /// <summary>
        /// A new Stylesheet is built on every call, so each workbook receives its own element tree.
        /// Appending a font, fill or border gives it the next index, and the count attribute on its
        /// parent must be raised to match the new number of children (now 8 fonts, 6 fills, 4
        /// borders, 16 cellXfs and 2 dxfs). Fills 0 and 1 are the none and gray125 pair that
        /// SpreadsheetML reserves, so real fills start at 2. Inserting into cellXfs or dxfs instead
        /// of appending shifts every later style index.
        /// </summary>
        public static Stylesheet GetStylesheet()
        {
            // Worked trace: cellXfs 1 (Heading2) takes fontId 3, bold 13 pt Calibri, and borderId
            // 2, a thick bottom border. cellXfs 9 (Note) takes fillId 5 and the thin four-sided
            // borderId 1. Entries 10 to 14 set only a built-in numFmtId with applyNumberFormat,
            // which is why no numFmts section is declared. dxf 0 repeats the font colour and fill
            // colour of cellXfs 7 (Bad), and dxf 1 repeats those of cellXfs 6 (Good). In the dxfs
            // the fill colour sits in bgColor, as differential fills take it.
            return new Stylesheet(
                "<x:styleSheet xmlns:x=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">" +
                "<x:fonts count=\"8\">" +
                "<x:font><x:sz val=\"11\"/><x:name val=\"Calibri\"/></x:font>" +
                "<x:font><x:b/><x:sz val=\"18\"/><x:name val=\"Calibri\"/></x:font>" +
                "<x:font><x:b/><x:sz val=\"15\"/><x:name val=\"Calibri\"/></x:font>" +
                "<x:font><x:b/><x:sz val=\"13\"/><x:name val=\"Calibri\"/></x:font>" +
                "<x:font><x:b/><x:sz val=\"11\"/><x:name val=\"Calibri\"/></x:font>" +
                "<x:font><x:sz val=\"11\"/><x:color rgb=\"FF006100\"/><x:name val=\"Calibri\"/></x:font>" +
                "<x:font><x:sz val=\"11\"/><x:color rgb=\"FF9C0006\"/><x:name val=\"Calibri\"/></x:font>" +
                "<x:font><x:sz val=\"11\"/><x:color rgb=\"FF9C6500\"/><x:name val=\"Calibri\"/></x:font>" +
                "</x:fonts>" +
                "<x:fills count=\"6\">" +
                "<x:fill><x:patternFill patternType=\"none\"/></x:fill>" +
                "<x:fill><x:patternFill patternType=\"gray125\"/></x:fill>" +
                "<x:fill><x:patternFill patternType=\"solid\"><x:fgColor rgb=\"FFC6EFCE\"/></x:patternFill></x:fill>" +
                "<x:fill><x:patternFill patternType=\"solid\"><x:fgColor rgb=\"FFFFC7CE\"/></x:patternFill></x:fill>" +
                "<x:fill><x:patternFill patternType=\"solid\"><x:fgColor rgb=\"FFFFEB9C\"/></x:patternFill></x:fill>" +
                "<x:fill><x:patternFill patternType=\"solid\"><x:fgColor rgb=\"FFFFFFCC\"/></x:patternFill></x:fill>" +
                "</x:fills>" +
                "<x:borders count=\"4\">" +
                "<x:border><x:left/><x:right/><x:top/><x:bottom/><x:diagonal/></x:border>" +
                "<x:border><x:left style=\"thin\"><x:color rgb=\"FFB2B2B2\"/></x:left><x:right style=\"thin\"><x:color rgb=\"FFB2B2B2\"/></x:right>" +
                "<x:top style=\"thin\"><x:color rgb=\"FFB2B2B2\"/></x:top><x:bottom style=\"thin\"><x:color rgb=\"FFB2B2B2\"/></x:bottom><x:diagonal/></x:border>" +
                "<x:border><x:left/><x:right/><x:top/><x:bottom style=\"thick\"><x:color rgb=\"FF4F81BD\"/></x:bottom><x:diagonal/></x:border>" +
                "<x:border><x:left/><x:right/><x:top/><x:bottom style=\"medium\"><x:color rgb=\"FFA7BFDE\"/></x:bottom><x:diagonal/></x:border>" +
                "</x:borders>" +
                "<x:cellStyleXfs count=\"1\"><x:xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/></x:cellStyleXfs>" +
                "<x:cellXfs count=\"16\">" +
                "<x:xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"3\" fillId=\"0\" borderId=\"2\" xfId=\"0\" applyFont=\"1\" applyBorder=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"2\" fillId=\"0\" borderId=\"2\" xfId=\"0\" applyFont=\"1\" applyBorder=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"1\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"4\" fillId=\"0\" borderId=\"3\" xfId=\"0\" applyFont=\"1\" applyBorder=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"4\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"5\" fillId=\"2\" borderId=\"0\" xfId=\"0\" applyFont=\"1\" applyFill=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"6\" fillId=\"3\" borderId=\"0\" xfId=\"0\" applyFont=\"1\" applyFill=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"7\" fillId=\"4\" borderId=\"0\" xfId=\"0\" applyFont=\"1\" applyFill=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"0\" fillId=\"5\" borderId=\"1\" xfId=\"0\" applyFill=\"1\" applyBorder=\"1\"/>" +
                "<x:xf numFmtId=\"43\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/>" +
                "<x:xf numFmtId=\"41\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/>" +
                "<x:xf numFmtId=\"44\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/>" +
                "<x:xf numFmtId=\"42\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/>" +
                "<x:xf numFmtId=\"9\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/>" +
                "<x:xf numFmtId=\"0\" fontId=\"4\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/>" +
                "</x:cellXfs>" +
                "<x:cellStyles count=\"1\"><x:cellStyle name=\"Normal\" xfId=\"0\" builtinId=\"0\"/></x:cellStyles>" +
                "<x:dxfs count=\"2\">" +
                "<x:dxf><x:font><x:color rgb=\"FF9C0006\"/></x:font><x:fill><x:patternFill><x:bgColor rgb=\"FFFFC7CE\"/></x:patternFill></x:fill></x:dxf>" +
                "<x:dxf><x:font><x:color rgb=\"FF006100\"/></x:font><x:fill><x:patternFill><x:bgColor rgb=\"FFC6EFCE\"/></x:patternFill></x:fill></x:dxf>" +
                "</x:dxfs>" +
                "</x:styleSheet>");
        }
    }
}
