/*
 * Flat row for exporting vehicles: client and account names, plate and identifier, the configured
 * limits and accumulated visits and values. Every column is a string, so numbers and flags must be
 * formatted before they are assigned.
 */
using System;

namespace Entidades
{
    public class VehiculoExportarModel
    {
        public string NombreCliente { get; set; }
        public string NombreCuenta { get; set; }
        public string Placa { get; set; }
        public string IdTipoIdentificador { get; set; }
        public string Identificador { get; set; }
        public string VisitasDia { get; set; }
        public string VisitasSemana { get; set; }
        public string VisitasMes { get; set; }
        public string PorVolumen { get; set; }
        public string ValorVisita { get; set; }
        public string ValorSemana { get; set; }
        public string ValorMes { get; set; }
        /// <summary>
        /// The accumulated columns include AcumuladoValorDia, which has no matching limit column
        /// above, where values run per visit, week and month.
        /// </summary>
        public string AcumuladoVisitasDia { get; set; }
        public string AcumuladoVisitasSemana { get; set; }
        public string AcumuladoVisitasMes { get; set; }
        public string AcumuladoValorDia { get; set; }
        public string AcumuladoValorSemana { get; set; }
        public string AcumuladoValorMes { get; set; }
        /// <summary>
        /// CORR to SUPR are one string column each, filled per row.
        /// </summary>
        public string CORR { get; set; }
        public string DIES { get; set; }
        public string EXTR { get; set; }
        public string PLUS { get; set; }
        public string PREM { get; set; }
        public string SUPM { get; set; }
        public string SUPR { get; set; }
        /// <summary>
        /// One string column per weekday, from DOMINGO to SABADO.
        /// </summary>
        public string DOMINGO { get; set; }
        public string LUNES { get; set; }
        public string MARTES { get; set; }
        public string MIERCOLES { get; set; }
        public string JUEVES { get; set; }
        public string VIERNES { get; set; }
        public string SABADO { get; set; }
    }
}
