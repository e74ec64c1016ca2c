/*
 * Invoice detail with header totals as doubles and a nested item class for each line. Names are
 * lower camel case, so a serializer that uses names as written emits them unchanged.
 */
using System;
using System.Collections.Generic;

namespace Entidades.Leal
{
    public class DetalleFacturaLealModel
    {
        /// <summary>
        /// Null on a new instance; callers must create the list before adding items.
        /// </summary>
        public List<itemFacturaLeal> items { get; set; }
        public int totalPersonas { get; set; }
        public string clave { get; set; }
        public string noFactura { get; set; }
        public string formaPago { get; set; }
        public DateTime fecha { get; set; }
        public DateTime fechaApertura { get; set; }
        public DateTime fechaCierre { get; set; }
        public int codVendedor { get; set; }
        public double subTotal { get; set; }
        public double propina { get; set; }
        public double impuestoTotal { get; set; }

        /// <summary>
        /// A nested type, referred to from outside as DetalleFacturaLealModel.itemFacturaLeal.
        /// </summary>
        public class itemFacturaLeal
        {
            public int idLinea { get; set; }
            public int codigoItem { get; set; }
            public string descripcion { get; set; }
            public string descripcionAdicional { get; set; }
            public string tipoImpuesto { get; set; }
            public int cantidad { get; set; }
            public double precioUnidad { get; set; }
            public double impuestoUnidad { get; set; }
            public double precioTotal { get; set; }
        }
    }
}
