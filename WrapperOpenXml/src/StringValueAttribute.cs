/*
 * Holds one string, set in the constructor and exposed read-only through Value.
 */
using System;

namespace Wrapper.OpenXml
{
    public class StringValueAttribute : System.Attribute
    {
        private string _value;

        public StringValueAttribute(string value)
        {
            _value = value;

        }

        public string Value
        {
            get { return _value; }
        }
    }
}
