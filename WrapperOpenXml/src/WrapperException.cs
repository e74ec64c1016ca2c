/*
 * Exception for the wrapper. The second constructor inserts arg into the {0} placeholder of format
 * through String.Format.
 */
using System;

namespace Wrapper.OpenXml
{
    public class WrapperException : Exception
    {
        public WrapperException(string message) : base(message)
        {
        }
        public WrapperException(string format, string arg) : base(String.Format(format, arg))
        {
        }
    }
}
