/*
 * Holds one integer product code and nothing else.
 */
using System;

namespace Entidades
{
    public class ProductoTipoSistema
    {
        public int codigoProductoSistema { get; set; }
    }
}
