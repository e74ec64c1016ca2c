/*
 * A station tank with its local number, a separate numeroTanqueVeederRoot number, product data and
 * volume and height held as double.
 */
using System;

namespace Entidades
{
    public class Tanque
    {
        public int idTanque { get; set; }
        public int idEstacion { get; set; }
        public int numeroTanqueLocal { get; set; }
        public int idProducto { get; set; }
        public int numeroTanqueVeederRoot { get; set; }
        public double volumenTanque { get; set; }
        public double alturaTanque { get; set; }
        public bool activo { get; set; }
        public string nombreProducto { get; set; }
        /// <summary>
        /// numeroYNombreProducto is stored on its own; nothing here builds it from the number and
        /// nombreProducto.
        /// </summary>
        public string numeroYNombreProducto { get; set; }
        public string familiaProducto { get; set; }
    }
}
