/*
 * Everything a fuel receipt copy shows, in one flat object: station header and footer strings,
 * sale figures as decimals, customer data and the payment breakdown.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class CopiaReciboCombustible
    {
        public string NombreEstacion { get; set; }
        public string Nit { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string PieDePagina { get; set; }
        public int IdVentaLocal { get; set; }
        public DateTime FechaFinal { get; set; }
        public int NumeroPosicionLocal { get; set; }
        public string NombreProducto { get; set; }
        public decimal Precio { get; set; }
        public decimal Volumen { get; set; }
        public decimal Dinero { get; set; }
        public decimal Descuento { get; set; }
        public decimal DineroNeto { get; set; }
        public string NombreCliente { get; set; }
        public string Placa { get; set; }
        public int Kilometraje { get; set; }
        /// <summary>
        /// A list of pairs rather than a dictionary, so the same payment form can appear twice; the
        /// list is null until assigned.
        /// </summary>
        public List<KeyValuePair<string, decimal>> FormaPago { get; set; }
    }
}
