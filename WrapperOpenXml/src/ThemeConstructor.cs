/*
 * Builds a DrawingML theme from one literal XML string parsed by the Open XML SDK Theme
 * constructor. The colour and font schemes are written out in full, and the format scheme is
 * assembled from three repeated fragments.
 */
using DocumentFormat.OpenXml.Drawing;

namespace Wrapper.OpenXml
{
    /// <summary>
    /// Office colours and fonts with solid fills, plain lines and no effects in every style list.
    /// </summary>
    public static class ThemeConstructor
    {
        public static Theme GetTheme()
        {
            // phClr is the placeholder colour, so each use takes whatever scheme colour the
            // referencing element supplies instead of a fixed one.
            string solido = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";
            // Line width is in EMUs, at 12700 EMUs per point, so 9525 gives a 0.75 pt line.
            string linea = "<a:ln w=\"9525\">" + solido + "</a:ln>";
            string efecto = "<a:effectStyle><a:effectLst/></a:effectStyle>";
            // Every style list holds three copies of the same fragment. Whichever of the three
            // entries a shape refers to, it gets the same solid fill, the same thin line or the
            // same empty effect list.
            return new Theme(
                "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office Theme\"><a:themeElements>" +
                "<a:clrScheme name=\"Office\">" +
                "<a:dk1><a:srgbClr val=\"000000\"/></a:dk1><a:lt1><a:srgbClr val=\"FFFFFF\"/></a:lt1>" +
                "<a:dk2><a:srgbClr val=\"1F497D\"/></a:dk2><a:lt2><a:srgbClr val=\"EEECE1\"/></a:lt2>" +
                "<a:accent1><a:srgbClr val=\"4F81BD\"/></a:accent1><a:accent2><a:srgbClr val=\"C0504D\"/></a:accent2>" +
                "<a:accent3><a:srgbClr val=\"9BBB59\"/></a:accent3><a:accent4><a:srgbClr val=\"8064A2\"/></a:accent4>" +
                "<a:accent5><a:srgbClr val=\"4BACC6\"/></a:accent5><a:accent6><a:srgbClr val=\"F79646\"/></a:accent6>" +
                "<a:hlink><a:srgbClr val=\"0000FF\"/></a:hlink><a:folHlink><a:srgbClr val=\"800080\"/></a:folHlink>" +
                "</a:clrScheme>" +
                "<a:fontScheme name=\"Office\">" +
                "<a:majorFont><a:latin typeface=\"Cambria\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont>" +
                "<a:minorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont>" +
                "</a:fontScheme>" +
                "<a:fmtScheme name=\"Office\">" +
                "<a:fillStyleLst>" + solido + solido + solido + "</a:fillStyleLst>" +
                "<a:lnStyleLst>" + linea + linea + linea + "</a:lnStyleLst>" +
                "<a:effectStyleLst>" + efecto + efecto + efecto + "</a:effectStyleLst>" +
                "<a:bgFillStyleLst>" + solido + solido + solido + "</a:bgFillStyleLst>" +
                "</a:fmtScheme>" +
                "</a:themeElements></a:theme>");
        }
    }
}
