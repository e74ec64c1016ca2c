/*
 * Names cell styles by number; the values are assigned out of declaration order.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Wrapper.OpenXml
{
    public enum CellStyleType
    {
        Normal,
        Title = 3,
        Heading1 = 2,
        Heading2 = 1,
        /// <summary>
        /// Heading3 is 4, so later members count on from it: Heading4 is 5 and Bold is 15.
        /// </summary>
        Heading3 = 4,
        Heading4,
        Good,
        Bad,
        Neutral,
        Note,
        Comma,
        Comma0,
        Currency,
        Currency0,
        Percent,
        Bold
    }
}
