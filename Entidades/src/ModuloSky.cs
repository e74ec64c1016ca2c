/*
 * Module lookup pair: a string id and a display name.
 */
using System;

namespace Entidades
{
    public class ModuloSky
    {
        public string IdModuloSKY { get; set; }
        public string ModuloSKY { get; set; }
    }
}
