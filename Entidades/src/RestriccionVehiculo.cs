/*
 * Limits set for one plate under a station owner: visit counts per day, week and month, values per
 * visit, week and month, a PorVolumen flag, and child lists of days, stations and product
 * families.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class RestriccionVehiculo
    {
        public int IdRestriccionVehiculo { get; set; }
        public int IdPropietarioEDS { get; set; }
        public string Placa { get; set; }
        public bool Activa { get; set; }
        public bool PorVolumen { get; set; }
        public int VisitasDia { get; set; }
        public int VisitasSemana { get; set; }
        public int VisitasMes { get; set; }
        public decimal ValorVisita { get; set; }
        public decimal ValorSemana { get; set; }
        public decimal ValorMes { get; set; }
        /// <summary>
        /// The child lists start empty, not null; each child holds its own IdRestriccionVehiculo,
        /// set apart from the parent's.
        /// </summary>
        public List<RestriccionDia> RestriccionesDia { get; set; } = new List<RestriccionDia>();
        public List<RestriccionEstacion> RestriccionesEstacion { get; set; } = new List<RestriccionEstacion>();
        public List<RestriccionFamiliaProducto> RestriccionesFamiliaProducto { get; set; } = new List<RestriccionFamiliaProducto>();
    }
}
