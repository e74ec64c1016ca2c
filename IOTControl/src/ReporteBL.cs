using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Reportes de la web: cada metodo devuelve el DataSet que la pagina entrega a su .rdlc
    /// (una tabla por fuente de datos, en el orden en que la pagina las toma).
    /// </summary>
    public class ReporteBL
    {
        public DataSet TraerReporteDetalleVentasCombustible(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteDetalleVentasCombustible(idEstacion, fechaInicial, fechaFinal);
        }

        /// <summary>Turnos abiertos ese dia; fechaCierre DateTime.MinValue = turno abierto.</summary>
        public List<Turno> TraerTurnosPorEstacionYFecha(int idEstacion, DateTime fecha)
        {
            List<Turno> turnos = new List<Turno>();
            foreach (DataRow fila in new ReporteDA().TraerTurnosPorEstacionYFecha(idEstacion, fecha).Rows)
            {
                turnos.Add(new Turno
                {
                    idTurno = Convert.ToInt32(fila["IdTurno"]),
                    idTurnoLocal = Convert.ToInt32(fila["IdTurnoLocal"]),
                    idIslero = Convert.ToInt32(fila["IdIslero"]),
                    nombres = fila["Nombres"].ToString(),
                    apellidos = fila["Apellidos"].ToString(),
                    fechaApertura = Convert.ToDateTime(fila["FechaApertura"]),
                    fechaCierre = fila["FechaCierre"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(fila["FechaCierre"])
                });
            }
            return turnos;
        }

        /// <summary>Cortes cerrados que abrieron entre las dos fechas.</summary>
        public List<Cortes> TraerCortesPorEstacionYFecha(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            List<Cortes> cortes = new List<Cortes>();
            foreach (DataRow fila in new ReporteDA().TraerCortesPorEstacionYFecha(idEstacion, fechaInicial, fechaFinal).Rows)
            {
                cortes.Add(new Cortes
                {
                    IdCorte = Convert.ToInt32(fila["IdCorte"]),
                    IdEstacion = Convert.ToInt32(fila["IdEstacion"]),
                    IdCorteLocal = Convert.ToInt32(fila["IdCorteLocal"]),
                    IdCorteProgramado = Convert.ToInt32(fila["IdCorteProgramado"]),
                    FechaApertura = Convert.ToDateTime(fila["FechaApertura"]),
                    FechaCierre = Convert.ToDateTime(fila["FechaCierre"])
                });
            }
            return cortes;
        }

        /// <summary>idIslero 0 = todos los isleros.</summary>
        public DataSet TraerReporteVentasCombustibleIslero(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            return new ReporteDA().TraerReporteVentasCombustibleIslero(idEstacion, fechaInicial, fechaFinal, idIslero);
        }

        public DataSet TraerReporteDetalleVentasCombustibleIslero(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            return new ReporteDA().TraerReporteDetalleVentasCombustibleIslero(idEstacion, fechaInicial, fechaFinal, idIslero);
        }

        public DataSet TraerReporteDetalleVentasCombustibleCanastaIslero(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            return new ReporteDA().TraerReporteDetalleVentasCombustibleCanastaIslero(idEstacion, fechaInicial, fechaFinal, idIslero);
        }

        public DataSet TraerReporteResumenVentasEDS(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteResumenVentasEDS(idEstacion, fechaInicial, fechaFinal);
        }

        /// <summary>Entre la apertura de un turno y el cierre de otro; trae tambien T3 por posicion y T4 por turno.</summary>
        public DataSet TraerReporteResumenVentasEDSPorDia(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteResumenVentasEDS(idEstacion, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteComprobanteDiarioVentasCombustible(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteComprobanteDiarioVentasCombustible(idEstacion, fechaInicial, fechaFinal);
        }

        /// <summary>Lecturas de totalizadores por posicion y grado contra lo vendido (la autoverificacion de VentaDA).</summary>
        public DataSet TraerReporteLecturasElectronicas(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new VentaDA().TraerReporteAutoverficacion(idEstacion, fechaInicial.ToString("yyyy-MM-dd HH:mm:ss"), fechaFinal.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public DataSet TraerReporteVentasMercadoPago(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteVentasMercadoPago(idEstacion, fechaInicial, fechaFinal);
        }

        /// <summary>idIslero -2 = todos; fechaInicioTurno DateTime.MinValue = por fechas, si no por turno.</summary>
        public DataSet TraerReporteConsolidadoPuntored(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero, DateTime fechaInicioTurno)
        {
            return new ReporteDA().TraerReporteConsolidadoPuntored(idEstacion, fechaInicial, fechaFinal, idIslero, fechaInicioTurno);
        }

        /// <summary>
        /// T0 la estacion, T1 la venta, T2 sus pagos. T0 lleva Encabezado y PieDePagina solo si la
        /// estacion personalizo su recibo (la pagina elige el formato por esa columna).
        /// </summary>
        public DataSet TraerReporteCopiaRecibo(int idEstacion, int idVenta)
        {
            DataSet ds = new ReporteDA().TraerReporteCopiaRecibo(idEstacion, idVenta);
            DataTable estacion = ds.Tables[0];
            if (estacion.Rows.Count == 0 || estacion.Rows[0]["Encabezado"].ToString() == "")
            {
                estacion.Columns.Remove("Encabezado");
                estacion.Columns.Remove("PieDePagina");
            }
            return ds;
        }

        public DataSet TraerReporteEficienciaPorFlujoCombustible(int idEstacion)
        {
            return new ReporteDA().TraerReporteEficienciaPorFlujoCombustible(idEstacion);
        }

        /// <summary>El resumen del turno de VentaBL (producto, formas de pago, tienda, consignaciones) mas T4 por posicion.</summary>
        public DataSet TraerReporteConsolidadoTurno(int idEstacion, int idIslero, DateTime fechaInicioTurno, int idTurno)
        {
            DataSet ds = new VentaBL().traerResumenTurno(idIslero, fechaInicioTurno, idEstacion);
            DataTable porPosicion = new ReporteDA().TraerVentasTurnoPorPosicion(idEstacion, idIslero, fechaInicioTurno).Copy();
            porPosicion.TableName = "VentasPorPosicion";
            ds.Tables.Add(porPosicion);
            return ds;
        }

        public DataSet TraerReporteDetalleVentasCanastaTurno(int idEstacion, int idIslero, DateTime fechaInicioTurno, int idTurno)
        {
            return new ReporteDA().TraerReporteDetalleVentasCanastaTurno(idEstacion, idIslero, fechaInicioTurno);
        }

        /// <summary>horaCorte "HH:mm": el corte que cerro a esa hora del dia.</summary>
        public DataSet TraerReporteCorte(string horaCorte, DateTime fechaDia, int idEstacion)
        {
            return new ReporteDA().TraerReporteCorte(horaCorte, fechaDia, idEstacion);
        }

        public DataSet TraerReporteCorteDia(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteCorteDia(idEstacion, fechaInicial, fechaFinal);
        }

        /// <summary>Tienda del dia: T0 por producto (Producto, Cantidad, Dinero), T1 por islero (Islero, Dinero).</summary>
        public DataSet TraerKPIsDashboardCanastillaDiario(int idEstacion, DateTime fecha)
        {
            return new ReporteDA().TraerKPIsDashboardCanastillaDiario(idEstacion, fecha);
        }

        /// <summary>KPIs del dashboard del mes por seccion ("Inventario Combustible" o "Ventas Combustible").</summary>
        public DataSet TraerKPIsDashboardEDS(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, string seccion)
        {
            return new ReporteDA().TraerKPIsDashboardEDS(idEstacion, fechaInicial, fechaFinal, seccion);
        }

        /// <summary>KPIs de combustible del dia (ReporteDA); T2 queda como matriz: Hora y una columna de volumen por producto de T0.</summary>
        public DataSet TraerKPIsDashboardDiario(int idEstacion, DateTime fecha)
        {
            DataSet dsDatos = new ReporteDA().TraerKPIsDashboardDiario(idEstacion, fecha);
            DataTable dtHoras = new DataTable(dsDatos.Tables[2].TableName);
            dtHoras.Columns.Add("Hora", typeof(int));
            foreach (DataRow drProducto in dsDatos.Tables[0].Rows)
            {
                dtHoras.Columns.Add(drProducto["Producto"].ToString(), typeof(decimal)).DefaultValue = 0m;
            }
            DataRow drHora = null;
            foreach (DataRow dr in dsDatos.Tables[2].Rows)
            {
                if (drHora == null || Convert.ToInt32(drHora["Hora"]) != Convert.ToInt32(dr["Hora"]))
                {
                    drHora = dtHoras.NewRow();
                    drHora["Hora"] = Convert.ToInt32(dr["Hora"]);
                    dtHoras.Rows.Add(drHora);
                }
                drHora[dr["Producto"].ToString()] = dr["Volumen"];
            }
            DataTable[] vlTablas = new DataTable[dsDatos.Tables.Count];
            dsDatos.Tables.CopyTo(vlTablas, 0);
            vlTablas[2] = dtHoras;
            dsDatos.Tables.Clear();
            dsDatos.Tables.AddRange(vlTablas);
            return dsDatos;
        }
        /// <summary>Facturas POS de combustible (una por numero, o las de las ventas entre las dos fechas).</summary>
        public DataSet TraerFacturasCombustible(int idEstacion, int numeroFactura)
        {
            return new ReporteDA().TraerFacturasCombustible(idEstacion, false, false, numeroFactura, DateTime.MinValue, DateTime.MinValue);
        }

        public DataSet TraerFacturasCombustible(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerFacturasCombustible(idEstacion, false, false, -1, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteFacturasAnuladas(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerFacturasCombustible(idEstacion, false, true, -1, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteFacturasAnuladas(int idEstacion, int numeroFactura)
        {
            return new ReporteDA().TraerFacturasCombustible(idEstacion, false, true, numeroFactura, DateTime.MinValue, DateTime.MinValue);
        }

        public DataSet TraerReporteFacturasElectronicasAnuladas(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerFacturasCombustible(idEstacion, true, true, -1, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteFacturasElectronicasAnuladas(int idEstacion, int numeroFactura)
        {
            return new ReporteDA().TraerFacturasCombustible(idEstacion, true, true, numeroFactura, DateTime.MinValue, DateTime.MinValue);
        }

        /// <summary>Facturas electronicas (y de contingencia) de las ventas entre las dos fechas.</summary>
        public DataSet TraerReporteFacturasTurno(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerFacturasCombustible(idEstacion, true, false, -1, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteFacturasTurnoNumFactura(int idEstacion, int numeroFactura)
        {
            return new ReporteDA().TraerFacturasCombustible(idEstacion, true, false, numeroFactura, DateTime.MinValue, DateTime.MinValue);
        }

        /// <summary>islas: numeros de isla separados por coma; null = todas.</summary>
        public DataSet TraerReporteVentasCanastillaTurnos(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, string islas)
        {
            return new ReporteDA().TraerReporteVentasCanastillaTurnos(idEstacion, fechaInicial, fechaFinal, islas);
        }

        public DataSet TraerReporteComprobanteDiarioVentasCanasta(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteComprobanteDiarioVentasCanasta(idEstacion, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteCopiaReciboCanastilla(int idEstacion, int idVenta)
        {
            return new ReporteDA().TraerReporteCopiaReciboCanastilla(idEstacion, idVenta);
        }

        /// <summary>Ventas de flota del cliente en todas las estaciones; placa "Todas" o "-1" = todas.</summary>
        public DataSet TraerReporteVentasCombustibleFlota(int idClienteEDS, string placa, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteVentasCombustibleFlota(idClienteEDS, -1, -1, placa, fechaInicial, fechaFinal);
        }

        /// <summary>Ventas de flota de todos los clientes: de la estacion, o de los clientes del propietario (-1 = sin ese filtro).</summary>
        public DataSet TraerReporteVentasCombustibleFlotaTodosLosClientes(int idEstacion, int idPropietarioEDS, string placa, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteVentasCombustibleFlota(-1, idEstacion, idPropietarioEDS, placa, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteDetalleMovimientoSaldoCuentaCliente(int idCuentaCliente, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteDetalleMovimientoSaldoCuentaCliente(idCuentaCliente, fechaInicial, fechaFinal);
        }

        /// <summary>Una fila por dia entre las dos fechas (como mucho 1000 dias).</summary>
        public DataSet TraerReporteConciliacionInventarioCombustible(int idTanque, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteConciliacionInventarioCombustible(idTanque, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteTablaAforo(int idTanque)
        {
            return new ReporteDA().TraerReporteTablaAforo(idTanque);
        }

        public DataSet TraerReporteCalibraciones(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            return new ReporteDA().TraerReporteCalibraciones(idEstacion, fechaInicial, fechaFinal);
        }

        public DataSet TraerReporteProximosServiciosDispensadores(int idEstacion)
        {
            return new ReporteDA().TraerReporteProximosServiciosDispensadores(idEstacion);
        }
    }
}
