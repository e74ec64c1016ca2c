/*
 * An error code and message pair, both kept as strings.
 */
using System;

namespace Entidades
{
    public class ErrorAcumulacion
    {
        public string errorCode { get; set; }
        public string errorMsg { get; set; }
    }
}
