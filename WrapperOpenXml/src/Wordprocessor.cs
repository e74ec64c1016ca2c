/*
 * Declares Wordprocessor, an IWordprocessor implementation constructed from an Open XML
 * WordprocessingDocument.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;

namespace Wrapper.OpenXml
{
    public class Wordprocessor : IWordprocessor
    {
        public Wordprocessor(WordprocessingDocument d)
        {
        }
    }
}
