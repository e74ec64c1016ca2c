using Entidades;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Datos del dashboard de la estacion para el mes en curso (Dashboard.aspx): las tablas que la pagina
    /// dibuja, la variacion del inventario de combustible por familia de producto y la estimacion de los dias
    /// de inventario. Las variaciones son fracciones (0.0123 = 1.23 %).
    /// </summary>
    public class KPIsDashboard
    {
        /// <summary>Dias que se proyecta el inventario.</summary>
        private const int DiasEstimacion = 15;

        /// <summary>Por familia y dia del mes: diferencia de inventario y ventas, sumadas de sus tanques.</summary>
        private readonly SortedDictionary<string, SortedDictionary<int, decimal[]>> conciliacion = new SortedDictionary<string, SortedDictionary<int, decimal[]>>();

        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public List<Tanque> Tanques { get; set; }
        public DataTable InventarioCombustible { get; set; }
        public DataTable AlturaAguaTanques { get; set; }
        public DataTable VentasCombustible { get; set; }
        public DataTable VentasCombustiblePorFormaPago { get; set; }
        public DataTable VentasCombustiblePorIslero { get; set; }
        public DataTable VentasCombustiblePorPosicion { get; set; }
        public DataTable VentasCombustiblePorCliente { get; set; }
        public DataTable PromedioMensualVentasCombustible { get; set; }
        public DataTable PorcentajeVariacionInventarioCombustible { get; set; }
        public DataTable ComportamientoPorcentajeVariacionInventarioCombustible { get; set; }
        public DataTable EstimacionDiasInventarioCombustible { get; set; }
        public DataTable ResumenEstimacionDiasInventarioCombustible { get; set; }

        /// <summary>El mes en curso: del dia 1 a hoy.</summary>
        public KPIsDashboard()
        {
            FechaFinal = DateTime.Now;
            FechaInicial = new DateTime(FechaFinal.Year, FechaFinal.Month, 1);
            Tanques = new List<Tanque>();
            ArmarVariacion();
        }

        /// <summary>
        /// Suma la conciliacion diaria de un tanque (Fecha, Diferencia, Ventas) a su familia de producto y rehace
        /// las tablas de variacion: UltimaVariacion = diferencia / ventas del ultimo dia con ventas, VariacionAcumulada =
        /// la del mes; el comportamiento tiene por dia ("Día") la variacion acumulada hasta ese dia de cada familia.
        /// </summary>
        public void ProcesarDatosPorcentajeVariacionInventarioCombustible(string familiaProducto, DataTable dtConciliacion)
        {
            if (!conciliacion.ContainsKey(familiaProducto))
            {
                conciliacion[familiaProducto] = new SortedDictionary<int, decimal[]>();
            }
            SortedDictionary<int, decimal[]> dias = conciliacion[familiaProducto];
            foreach (DataRow dr in dtConciliacion.Rows)
            {
                int dia = Convert.ToDateTime(dr["Fecha"]).Day;
                if (!dias.ContainsKey(dia))
                {
                    dias[dia] = new decimal[2];
                }
                dias[dia][0] += Convert.ToDecimal(dr["Diferencia"]);
                dias[dia][1] += Convert.ToDecimal(dr["Ventas"]);
            }
            ArmarVariacion();
        }

        private void ArmarVariacion()
        {
            PorcentajeVariacionInventarioCombustible = new DataTable();
            PorcentajeVariacionInventarioCombustible.Columns.Add("Producto", typeof(string));
            PorcentajeVariacionInventarioCombustible.Columns.Add("UltimaVariacion", typeof(decimal));
            PorcentajeVariacionInventarioCombustible.Columns.Add("VariacionAcumulada", typeof(decimal));
            ComportamientoPorcentajeVariacionInventarioCombustible = new DataTable();
            ComportamientoPorcentajeVariacionInventarioCombustible.Columns.Add("Día", typeof(string));
            SortedDictionary<int, DataRow> filasDia = new SortedDictionary<int, DataRow>();
            foreach (KeyValuePair<string, SortedDictionary<int, decimal[]>> familia in conciliacion)
            {
                ComportamientoPorcentajeVariacionInventarioCombustible.Columns.Add(familia.Key, typeof(decimal)).DefaultValue = 0m;
            }
            foreach (KeyValuePair<string, SortedDictionary<int, decimal[]>> familia in conciliacion)
            {
                decimal diferencia = 0, ventas = 0, ultimaVariacion = 0;
                foreach (KeyValuePair<int, decimal[]> dia in familia.Value)
                {
                    diferencia += dia.Value[0];
                    ventas += dia.Value[1];
                    if (dia.Value[1] > 0)
                    {
                        ultimaVariacion = dia.Value[0] / dia.Value[1];
                    }
                    if (!filasDia.ContainsKey(dia.Key))
                    {
                        filasDia[dia.Key] = ComportamientoPorcentajeVariacionInventarioCombustible.NewRow();
                        filasDia[dia.Key]["Día"] = dia.Key.ToString();
                    }
                    filasDia[dia.Key][familia.Key] = ventas > 0 ? diferencia / ventas : 0;
                }
                PorcentajeVariacionInventarioCombustible.Rows.Add(familia.Key, ultimaVariacion, ventas > 0 ? diferencia / ventas : 0);
            }
            foreach (DataRow fila in filasDia.Values)
            {
                ComportamientoPorcentajeVariacionInventarioCombustible.Rows.Add(fila);
            }
        }

        /// <summary>
        /// Con el inventario actual de cada producto (suma de VolumenCombustible de sus tanques) y su venta diaria
        /// (Volumen del promedio mensual / 30): la proyeccion del inventario de los proximos dias ("Día" y una columna
        /// por producto) y el resumen (Producto, Inventario, VentaDiaria, DiasInventario). Solo productos con ventas.
        /// </summary>
        public void EstimarDiasInventarioCombustible(DataTable inventario, DataTable promedioMensual)
        {
            Dictionary<string, decimal> inventarioProducto = new Dictionary<string, decimal>();
            foreach (DataRow dr in inventario.Rows)
            {
                string producto = dr["Producto"].ToString();
                inventarioProducto[producto] = (inventarioProducto.ContainsKey(producto) ? inventarioProducto[producto] : 0) + Convert.ToDecimal(dr["VolumenCombustible"]);
            }
            ResumenEstimacionDiasInventarioCombustible = new DataTable();
            ResumenEstimacionDiasInventarioCombustible.Columns.Add("Producto", typeof(string));
            ResumenEstimacionDiasInventarioCombustible.Columns.Add("Inventario", typeof(decimal));
            ResumenEstimacionDiasInventarioCombustible.Columns.Add("VentaDiaria", typeof(decimal));
            ResumenEstimacionDiasInventarioCombustible.Columns.Add("DiasInventario", typeof(decimal));
            EstimacionDiasInventarioCombustible = new DataTable();
            EstimacionDiasInventarioCombustible.Columns.Add("Día", typeof(string));
            for (int dia = 0; dia <= DiasEstimacion; dia++)
            {
                EstimacionDiasInventarioCombustible.Rows.Add(FechaFinal.Date.AddDays(dia).ToString("MM-dd"));
            }
            foreach (DataRow dr in promedioMensual.Rows)
            {
                string producto = dr["Producto"].ToString();
                decimal ventaDiaria = Convert.ToDecimal(dr["Volumen"]) / 30;
                if (ventaDiaria <= 0 || EstimacionDiasInventarioCombustible.Columns.Contains(producto))
                {
                    continue;
                }
                decimal existencia = inventarioProducto.ContainsKey(producto) ? inventarioProducto[producto] : 0;
                ResumenEstimacionDiasInventarioCombustible.Rows.Add(producto, Math.Round(existencia, 3), Math.Round(ventaDiaria, 3), Math.Round(existencia / ventaDiaria, 1));
                EstimacionDiasInventarioCombustible.Columns.Add(producto, typeof(decimal));
                for (int dia = 0; dia <= DiasEstimacion; dia++)
                {
                    EstimacionDiasInventarioCombustible.Rows[dia][producto] = Math.Max(0, existencia - ventaDiaria * dia);
                }
            }
        }
    }
}
