/*
 * A client account type as a string id and a description.
 */
using System;

namespace Entidades
{
    public class TipoCuentaCliente
    {
        public string IdTipoCuentaCliente { get; set; }
        public string Descripcion { get; set; }
    }
}
