/*
 * Builds the SQL behind the station reports and dashboards and runs it through Conexion. Each
 * method returns either one DataTable or a DataSet whose tables follow the order of the
 * semicolon-separated SELECTs, so moving a statement shifts every later table index. The shared
 * fragments are the sales-detail columns, the day window, the store line name, the tank state and
 * SqlCorte; they are concatenated into many queries, so editing one changes every report that uses
 * it. Filters use sentinels such as -1, 0, -2, null or DateTime.MinValue to mean no filter. Date
 * ranges are either an inclusive BETWEEN on full timestamps or a half-open day window that adds
 * one day to the end date.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Datos de los reportes: DataSets sobre las ventas, turnos y cortes que escriben las librerias
    /// (Venta, PagoVenta, Turno, Corte, VentaCanastilla ...). Cada tabla es una fuente del .rdlc.
    /// </summary>
    public class ReporteDA
    {
        /// <summary>Ventas de combustible de la estacion entre dos fechas (FechaFinal de la venta).</summary>
        public DataSet TraerReporteDetalleVentasCombustible(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // BETWEEN compares full timestamps and includes both ends, so pFechaFinal must carry
            // the end time. If it is midnight of the last day, that day's later sales are left
            // out, unlike the SqlDias reports, which add a day.
            return Conexion.TraerDataSet(
                SqlDetalleVentas + "WHERE v.IdEstacion = @idEstacion AND v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal ORDER BY v.FechaFinal, v.IdVentaLocal",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>Columnas del detalle de ventas de combustible (reportes de detalle).</summary>
        private const string SqlDetalleVentas =
            "SELECT v.IdVentaLocal, v.FechaFinal, v.NumeroPosicionLocal, v.NumeroGradoLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, "
            + "CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Islero, v.Precio, v.Volumen, v.Dinero, v.Descuento, v.DineroNeto, "
            + "COALESCE(v.Placa, '') AS Placa, v.IdTipoTransaccion "
            + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto LEFT JOIN Islero i ON i.IdIslero = v.IdIslero ";

        /// <summary>Ventas de los dias @fechaInicial a @fechaFinal (incluido) de la estacion.</summary>
        /// <summary>Nombre de una linea de tienda (d): el suyo o, si no trae, el del producto (p, ProductoCanastilla).</summary>
        private const string SqlNombreLineaCanastilla = "COALESCE(NULLIF(d.NombreProducto, ''), p.NombreProducto, '')";
        private const string SqlDias = "v.IdEstacion = @idEstacion AND v.FechaFinal >= @fechaInicial AND v.FechaFinal < @fechaFinal + INTERVAL 1 DAY ";

        /// <summary>Turnos abiertos el dia de pFecha.</summary>
        public DataTable TraerTurnosPorEstacionYFecha(int pIdEstacion, DateTime pFecha)
        {
            // pFecha.Date drops the time, so @dia is midnight and the window covers exactly one
            // calendar day of FechaApertura. A turn that opened the evening before is left out
            // even if it was still running that day. The LEFT JOIN keeps turns whose islero row is
            // missing, with blank names.
            return Conexion.TraerTabla(
                "SELECT t.IdTurno, t.IdTurnoLocal, t.IdIslero, COALESCE(i.Nombres, '') AS Nombres, COALESCE(i.Apellidos, '') AS Apellidos, "
                + "t.FechaApertura, t.FechaCierre FROM Turno t LEFT JOIN Islero i ON i.IdIslero = t.IdIslero "
                + "WHERE t.IdEstacion = @idEstacion AND t.FechaApertura >= @dia AND t.FechaApertura < @dia + INTERVAL 1 DAY ORDER BY t.FechaApertura",
                "@idEstacion", pIdEstacion, "@dia", pFecha.Date);
        }

        /// <summary>Cortes cerrados que abrieron entre las dos fechas.</summary>
        public DataTable TraerCortesPorEstacionYFecha(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // Only the opening time is tested against the range, and both ends count. A corte that
            // is still open (FechaCierre null) is dropped, while one that opened inside the range
            // and closed after it is kept.
            return Conexion.TraerTabla(
                "SELECT IdCorte, IdEstacion, IdCorteLocal, IdCorteProgramado, FechaApertura, FechaCierre FROM Corte "
                + "WHERE IdEstacion = @idEstacion AND FechaApertura BETWEEN @fechaInicial AND @fechaFinal AND FechaCierre IS NOT NULL ORDER BY FechaApertura",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>Por islero y producto en los dias dados; pIdIslero 0 = todos.</summary>
        public DataSet TraerReporteVentasCombustibleIslero(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal, int pIdIslero)
        {
            // When @idIslero is 0 the islero test always passes, so one query serves both the
            // all-isleros report and the single-islero report. Grouping by IdIslero as well as by
            // the names keeps two isleros who share a name in separate rows. NumeroVentas counts
            // sale rows, and Dinero sums DineroNeto.
            return Conexion.TraerDataSet(
                "SELECT CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Islero, COALESCE(pr.NombreProducto, '') AS NombreProducto, COUNT(*) AS NumeroVentas, "
                + "SUM(v.Volumen) AS Volumen, SUM(v.DineroNeto) AS Dinero "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto LEFT JOIN Islero i ON i.IdIslero = v.IdIslero "
                + "WHERE " + SqlDias + "AND (@idIslero = 0 OR v.IdIslero = @idIslero) "
                + "GROUP BY v.IdIslero, i.Nombres, i.Apellidos, pr.NombreProducto ORDER BY Islero, NombreProducto",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal, "@idIslero", pIdIslero);
        }

        /// <summary>
        /// Uses the same columns as the general detail report, limited to one islero over the
        /// SqlDias day window. Unlike TraerReporteVentasCombustibleIslero, 0 has no all-isleros
        /// meaning here, so 0 matches only sales whose IdIslero is 0.
        /// </summary>
        public DataSet TraerReporteDetalleVentasCombustibleIslero(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal, int pIdIslero)
        {
            return Conexion.TraerDataSet(SqlDetalleVentas + "WHERE " + SqlDias + "AND v.IdIslero = @idIslero ORDER BY v.FechaFinal, v.IdVentaLocal",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal, "@idIslero", pIdIslero);
        }

        /// <summary>
        /// Combustible y tienda del islero en los dias dados: T0 detalle de combustible, T1 transacciones
        /// por tipo, T2 por producto, T3 por forma de pago, T4 tienda gravada (con impuesto), T5 exento.
        /// </summary>
        public DataSet TraerReporteDetalleVentasCombustibleCanastaIslero(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal, int pIdIslero)
        {
            // The store counterpart of SqlDias, applied to VentaCanastilla.Fecha. It uses the same
            // half-open day window and the same islero, and drops every store sale whose Anulada
            // is not 0. It ends in a space so GROUP BY or more AND clauses can follow.
            const string tienda = "vc.IdEstacion = @idEstacion AND vc.Anulada = 0 AND vc.IdIslero = @idIslero AND vc.Fecha >= @fechaInicial "
                + "AND vc.Fecha < @fechaFinal + INTERVAL 1 DAY ";
            // Six statements, one per result table. An aggregate SELECT without GROUP BY returns
            // one row even when nothing matches, and COALESCE(...,0) turns its null sums into 0,
            // so T1 and T5 always hold one Combustible row and one Canastilla row. T2 and T3 merge
            // fuel and store figures with UNION ALL; in T2 fuel quantities are volumes and store
            // quantities are units. In T3, annulled payments of both kinds are dropped before
            // grouping, and a code missing from FormaPago shows as its raw id.
            return Conexion.TraerDataSet(
                SqlDetalleVentas + "WHERE " + SqlDias + "AND v.IdIslero = @idIslero ORDER BY v.FechaFinal, v.IdVentaLocal; "
                + "SELECT 'Combustible' AS Tipo, COUNT(*) AS Transacciones, COALESCE(SUM(v.DineroNeto), 0) AS Total FROM Venta v "
                + "WHERE " + SqlDias + "AND v.IdIslero = @idIslero "
                + "UNION ALL SELECT 'Canastilla', COUNT(*), COALESCE(SUM(vc.ValorNeto), 0) FROM VentaCanastilla vc WHERE " + tienda + "; "
                + "SELECT COALESCE(pr.NombreProducto, '') AS Producto, SUM(v.Volumen) AS Cantidad, SUM(v.DineroNeto) AS Total "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto WHERE " + SqlDias + "AND v.IdIslero = @idIslero GROUP BY pr.NombreProducto "
                + "UNION ALL SELECT " + SqlNombreLineaCanastilla + ", SUM(d.Cantidad), SUM(d.Total) FROM VentaCanastilla vc "
                + "JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = vc.IdVentaCanastilla "
                + "LEFT JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla WHERE " + tienda + "GROUP BY 1; "
                + "SELECT COALESCE(fp.FormaPago, p.IdFormaPago) AS FormaPago, SUM(p.Valor) AS Valor FROM ("
                + "SELECT pv.IdFormaPago, pv.Valor FROM PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta WHERE " + SqlDias
                + "AND v.IdIslero = @idIslero AND pv.Anulado = 0 "
                + "UNION ALL SELECT pc.IdFormaPago, pc.Valor FROM PagoVentaCanastilla pc JOIN VentaCanastilla vc ON vc.IdVentaCanastilla = pc.IdVentaCanastilla "
                + "WHERE " + tienda + "AND pc.Anulado = 0) p LEFT JOIN FormaPago fp ON fp.IdFormaPago = p.IdFormaPago GROUP BY p.IdFormaPago, fp.FormaPago; "
                + "SELECT COUNT(*) AS Transacciones, COALESCE(SUM(vc.ValorBruto), 0) AS Base, COALESCE(SUM(vc.Impuesto), 0) AS Impuesto, "
                + "COALESCE(SUM(vc.ValorNeto), 0) AS Total FROM VentaCanastilla vc WHERE " + tienda + "AND vc.Impuesto > 0; "
                + "SELECT 'Combustible' AS Concepto, COALESCE(SUM(v.DineroNeto), 0) AS Total FROM Venta v WHERE " + SqlDias + "AND v.IdIslero = @idIslero "
                + "UNION ALL SELECT 'Canastilla', COALESCE(SUM(vc.ValorNeto), 0) FROM VentaCanastilla vc WHERE " + tienda + "AND vc.Impuesto = 0;",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal, "@idIslero", pIdIslero);
        }

        /// <summary>
        /// Resumen de ventas entre dos fechas: T0 por forma de pago, T1 por cliente (credito; contado
        /// aparte), T2 por producto, T3 por posicion, T4 por turno.
        /// </summary>
        public DataSet TraerReporteResumenVentasEDS(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // An inclusive BETWEEN on the full FechaFinal timestamp, shared by all five
            // statements. The trailing space lets the next clause follow directly.
            const string rango = "v.IdEstacion = @idEstacion AND v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal ";
            // T1 names each sale by its authorization's ClienteEDS, then by the authorization's
            // own Nombre, and uses 'Contado' when there is no authorization. GROUP BY 1 groups on
            // that text, so different clients with the same name share a row. T4 groups by
            // FechaInicioTurno plus islero, giving one row per turn. T0 counts only payments that
            // are not annulled.
            return Conexion.TraerDataSet(
                "SELECT COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, COUNT(*) AS NumeroPagos, SUM(pv.Valor) AS Valor "
                + "FROM PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago "
                + "WHERE " + rango + "AND pv.Anulado = 0 GROUP BY pv.IdFormaPago, fp.FormaPago ORDER BY FormaPago; "
                + "SELECT COALESCE(cl.Nombre, a.Nombre, 'Contado') AS Cliente, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.DineroNeto) AS Dinero "
                + "FROM Venta v LEFT JOIN AutorizacionOnLine a ON a.IdAutorizacionOnLine = v.IdAutorizacionOnLine "
                + "LEFT JOIN ClienteEDS cl ON cl.IdClienteEDS = a.IdClienteEDS WHERE " + rango + "GROUP BY 1 ORDER BY 1; "
                + "SELECT COALESCE(pr.NombreProducto, '') AS NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.DineroNeto) AS Dinero "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto WHERE " + rango + "GROUP BY pr.NombreProducto ORDER BY 1; "
                + "SELECT v.NumeroPosicionLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, "
                + "SUM(v.DineroNeto) AS Dinero FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto WHERE " + rango
                + "GROUP BY v.NumeroPosicionLocal, pr.NombreProducto ORDER BY 1, 2; "
                + "SELECT v.FechaInicioTurno, CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Islero, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, "
                + "SUM(v.DineroNeto) AS Dinero FROM Venta v LEFT JOIN Islero i ON i.IdIslero = v.IdIslero WHERE " + rango
                + "GROUP BY v.FechaInicioTurno, v.IdIslero, i.Nombres, i.Apellidos ORDER BY 1;",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>
        /// Comprobante diario: T0 estacion, T1 por terminal, T2 transacciones y recibos, T3 por producto,
        /// T4 por forma de pago, T5 ventas gravadas (el combustible no tiene IVA: ceros), T6 exentas por producto.
        /// </summary>
        public DataSet TraerReporteComprobanteDiarioVentasCombustible(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // Inclusive timestamp range shared by every statement below except the station header
            // and the constant T5 row.
            const string rango = "v.IdEstacion = @idEstacion AND v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal ";
            // T2 takes the lowest and highest IdVentaLocal in the range as the first and last
            // receipt. It always returns one row, and with no sales the receipt values are null.
            // T5 is a constant row of zeros that is not read from Venta. T1 groups by terminal. T3
            // and T6 both group by product name, and T6 repeats T3's money column without volume.
            return Conexion.TraerDataSet(
                "SELECT NombreEstacion, COALESCE(Nit, '') AS Nit, COALESCE(Direccion, '') AS Direccion, COALESCE(Telefono, '') AS Telefono "
                + "FROM Estacion WHERE IdEstacion = @idEstacion; "
                + "SELECT v.NumeroTerminalLocal, COUNT(*) AS Transacciones, SUM(v.DineroNeto) AS Dinero FROM Venta v WHERE " + rango
                + "GROUP BY v.NumeroTerminalLocal ORDER BY 1; "
                + "SELECT COUNT(*) AS Transacciones, MIN(v.IdVentaLocal) AS ReciboInicial, MAX(v.IdVentaLocal) AS ReciboFinal FROM Venta v WHERE " + rango + "; "
                + "SELECT COALESCE(pr.NombreProducto, '') AS NombreProducto, SUM(v.Volumen) AS Volumen, SUM(v.DineroNeto) AS Dinero "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto WHERE " + rango + "GROUP BY pr.NombreProducto ORDER BY 1; "
                + "SELECT COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, SUM(pv.Valor) AS Valor FROM PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta "
                + "LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago WHERE " + rango + "AND pv.Anulado = 0 GROUP BY pv.IdFormaPago, fp.FormaPago ORDER BY 1; "
                + "SELECT 0.000 AS Base, 0.000 AS Impuesto, 0.000 AS Total; "
                + "SELECT COALESCE(pr.NombreProducto, '') AS NombreProducto, SUM(v.DineroNeto) AS Total "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto WHERE " + rango + "GROUP BY pr.NombreProducto ORDER BY 1;",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>Ventas pagadas con Mercado Pago (forma de pago MPAGO) y su registro de sincronizacion.</summary>
        public DataSet TraerReporteVentasMercadoPago(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // Takes only payments with IdFormaPago 'MPAGO' that are not annulled, so a sale with
            // two such payments appears twice. VentaMercadoPago is matched by station and local
            // sale number. A sale without that record shows an empty ExternalId and Sincronizada
            // 0.
            return Conexion.TraerDataSet(
                "SELECT v.IdVentaLocal, v.FechaFinal, v.NumeroPosicionLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, v.Volumen, "
                + "pv.Valor, COALESCE(pv.Referencia, '') AS Referencia, COALESCE(m.ExternalId, '') AS ExternalId, COALESCE(m.Sincronizada, 0) AS Sincronizada "
                + "FROM PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "LEFT JOIN VentaMercadoPago m ON m.IdEstacion = v.IdEstacion AND m.IdVentaLocal = v.IdVentaLocal "
                + "WHERE v.IdEstacion = @idEstacion AND v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal AND pv.IdFormaPago = 'MPAGO' AND pv.Anulado = 0 "
                + "ORDER BY v.FechaFinal, v.IdVentaLocal",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>
        /// Transacciones Puntored: las del turno (islero y apertura) si pFechaInicioTurno no es
        /// DateTime.MinValue; si no, las de los dias dados del islero (-2 = todos).
        /// </summary>
        public DataSet TraerReporteConsolidadoPuntored(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal, int pIdIslero, DateTime pFechaInicioTurno)
        {
            // The branch is chosen in C#, so only one set of conditions reaches MySQL. With
            // pFechaInicioTurno = DateTime.MinValue and pIdIslero = -2, it takes every islero's
            // transactions from the start of pFechaInicial through the whole day of pFechaFinal.
            // Any other pFechaInicioTurno keeps only that islero's rows whose FechaInicioTurno
            // equals it exactly, and the two dates are ignored.
            string filtro = pFechaInicioTurno == DateTime.MinValue
                ? "t.Fecha >= @fechaInicial AND t.Fecha < @fechaFinal + INTERVAL 1 DAY AND (@idIslero = -2 OR t.IdIslero = @idIslero) "
                : "t.IdIslero = @idIslero AND t.FechaInicioTurno = @fechaInicioTurno ";
            // All five parameters are passed whichever filter was chosen. Grouping by islero and
            // TipoTransaccion gives one row per pair, with its count and summed Valor.
            return Conexion.TraerDataSet(
                "SELECT CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Islero, t.TipoTransaccion, COUNT(*) AS Transacciones, SUM(t.Valor) AS Valor "
                + "FROM TransaccionPuntored t LEFT JOIN Islero i ON i.IdIslero = t.IdIslero WHERE t.IdEstacion = @idEstacion AND " + filtro
                + "GROUP BY t.IdIslero, i.Nombres, i.Apellidos, t.TipoTransaccion ORDER BY 1, 2",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal, "@idIslero", pIdIslero,
                "@fechaInicioTurno", pFechaInicioTurno);
        }

        /// <summary>
        /// Copia del recibo de la venta pIdVenta: T0 la estacion (con su encabezado y pie de recibo),
        /// T1 la venta, T2 sus pagos.
        /// </summary>
        public DataSet TraerReporteCopiaRecibo(int pIdEstacion, int pIdVenta)
        {
            // The sale query and the payment query both also require the station, so a pIdVenta
            // from another station returns T0 filled and T1 and T2 empty. The client name comes
            // from ClienteEDS, then from the authorization, and is otherwise blank. Payments skip
            // annulled ones and are ordered by IdPagoVenta.
            return Conexion.TraerDataSet(
                "SELECT NombreEstacion, COALESCE(Nit, '') AS Nit, COALESCE(Direccion, '') AS Direccion, COALESCE(Telefono, '') AS Telefono, "
                + "COALESCE(EncabezadoRecibo, '') AS Encabezado, COALESCE(PieDePaginaRecibo, '') AS PieDePagina FROM Estacion WHERE IdEstacion = @idEstacion; "
                + "SELECT v.IdVentaLocal, v.FechaFinal, v.NumeroPosicionLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, v.Precio, v.Volumen, "
                + "v.Dinero, v.Descuento, v.DineroNeto, COALESCE(cl.Nombre, a.Nombre, '') AS NombreCliente, COALESCE(v.Placa, '') AS Placa, v.Kilometraje "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "LEFT JOIN AutorizacionOnLine a ON a.IdAutorizacionOnLine = v.IdAutorizacionOnLine LEFT JOIN ClienteEDS cl ON cl.IdClienteEDS = a.IdClienteEDS "
                + "WHERE v.IdVenta = @idVenta AND v.IdEstacion = @idEstacion; "
                + "SELECT COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, pv.Valor FROM PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta "
                + "LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago WHERE pv.IdVenta = @idVenta AND v.IdEstacion = @idEstacion AND pv.Anulado = 0 "
                + "ORDER BY pv.IdPagoVenta;",
                "@idEstacion", pIdEstacion, "@idVenta", pIdVenta);
        }

        /// <summary>Flujo de despacho (volumen por minuto) maximo y promedio por posicion y producto.</summary>
        public DataSet TraerReporteEficienciaPorFlujoCombustible(int pIdEstacion)
        {
            // For each sale, Volumen * 60 divided by the seconds between FechaInicial and
            // FechaFinal gives volume per minute: 30 units in 90 seconds gives 30 * 60 / 90 = 20.
            // The FechaFinal > FechaInicial condition drops sales with no duration or a reversed
            // one. No date filter applies, so the station's whole sales history is scanned.
            return Conexion.TraerDataSet(
                "SELECT v.NumeroPosicionLocal AS Posicion, COALESCE(pr.NombreProducto, '') AS Producto, "
                + "ROUND(MAX(v.Volumen * 60 / TIMESTAMPDIFF(SECOND, v.FechaInicial, v.FechaFinal)), 2) AS Maximo, "
                + "ROUND(AVG(v.Volumen * 60 / TIMESTAMPDIFF(SECOND, v.FechaInicial, v.FechaFinal)), 2) AS Promedio "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "WHERE v.IdEstacion = @idEstacion AND v.FechaFinal > v.FechaInicial GROUP BY v.NumeroPosicionLocal, pr.NombreProducto ORDER BY 1, 2",
                "@idEstacion", pIdEstacion);
        }

        /// <summary>Ventas del turno por posicion y producto.</summary>
        public DataTable TraerVentasTurnoPorPosicion(int pIdEstacion, int pIdIslero, DateTime pFechaInicioTurno)
        {
            // A turn is identified by the islero plus its exact FechaInicioTurno, the same key the
            // store-turn report and the Puntored turn filter use.
            return Conexion.TraerTabla(
                "SELECT v.NumeroPosicionLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, "
                + "SUM(v.DineroNeto) AS Dinero FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "WHERE v.IdEstacion = @idEstacion AND v.IdIslero = @idIslero AND v.FechaInicioTurno = @fechaInicioTurno "
                + "GROUP BY v.NumeroPosicionLocal, pr.NombreProducto ORDER BY 1, 2",
                "@idEstacion", pIdEstacion, "@idIslero", pIdIslero, "@fechaInicioTurno", pFechaInicioTurno);
        }

        /// <summary>Lineas de las ventas de tienda no anuladas del turno.</summary>
        public DataSet TraerReporteDetalleVentasCanastaTurno(int pIdEstacion, int pIdIslero, DateTime pFechaInicioTurno)
        {
            // Uses the same turn key as TraerVentasTurnoPorPosicion and returns one row per store
            // line. Ordering by sale time, receipt and line id keeps each receipt's lines
            // together, in IdDetalleVentaCanastilla order.
            return Conexion.TraerDataSet(
                "SELECT vc.Recibo, vc.Fecha, " + SqlNombreLineaCanastilla + " AS NombreProducto, d.Cantidad, d.PrecioUnitario, d.Impuesto, d.Total "
                + "FROM VentaCanastilla vc JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = vc.IdVentaCanastilla "
                + "LEFT JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla "
                + "WHERE vc.IdEstacion = @idEstacion AND vc.IdIslero = @idIslero AND vc.FechaInicioTurno = @fechaInicioTurno AND vc.Anulada = 0 "
                + "ORDER BY vc.Fecha, vc.Recibo, d.IdDetalleVentaCanastilla",
                "@idEstacion", pIdEstacion, "@idIslero", pIdIslero, "@fechaInicioTurno", pFechaInicioTurno);
        }

        /// <summary>
        /// Corte de la estacion que cerro el dia pFechaDia a la hora pHoraCorte ("HH:mm"): T0 el corte,
        /// T1 ventas por producto, T2 por posicion y grado. Sin corte: tablas vacias.
        /// </summary>
        public DataSet TraerReporteCorte(string pHoraCorte, DateTime pFechaDia, int pIdEstacion)
        {
            // The batch runs in two steps. The SET clears @ini and @fin; without it, the variables
            // would keep whatever the session last held. SELECT ... INTO then fills them from the
            // newest corte that closed that day within the hour of pHoraCorte; MySQL's HOUR of
            // "14:30" is 14, so any close from 14:00 to 14:59 matches. If no corte matches, both
            // variables stay NULL, every comparison in SqlCorte is unknown, and the tables come
            // back empty. Neither step returns a result set, so T0 is still the corte row.
            return Conexion.TraerDataSet(
                "SET @ini = NULL, @fin = NULL; "
                + "SELECT FechaApertura, FechaCierre INTO @ini, @fin FROM Corte WHERE IdEstacion = @idEstacion AND FechaCierre >= @dia "
                + "AND FechaCierre < @dia + INTERVAL 1 DAY AND HOUR(FechaCierre) = HOUR(@horaCorte) ORDER BY IdCorte DESC LIMIT 1; "
                + SqlCorte(false),
                "@idEstacion", pIdEstacion, "@dia", pFechaDia.Date, "@horaCorte", pHoraCorte);
        }

        /// <summary>El corte que va de pFechaInicial a pFechaFinal: como TraerReporteCorte mas T3 lecturas de totalizadores.</summary>
        public DataSet TraerReporteCorteDia(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // Here @ini and @fin arrive as parameters instead of being looked up. T0 therefore
            // shows a corte only when the two values equal its FechaApertura and FechaCierre
            // exactly, but the sales tables are filled for the range either way.
            return Conexion.TraerDataSet(SqlCorte(true), "@idEstacion", pIdEstacion, "@ini", pFechaInicial, "@fin", pFechaFinal);
        }

        private static string SqlCorte(bool pLecturas)
        {
            // The sales window runs from the corte's opening, included, to its closing, excluded,
            // so a sale that finishes exactly at the close falls into the next corte.
            const string ventas = "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "WHERE v.IdEstacion = @idEstacion AND v.FechaFinal >= @ini AND v.FechaFinal < @fin ";
            // The totalizer statement takes, for each position and grade, the lowest starting and
            // highest ending volume and money readings in the window. It skips rows whose
            // IdVentaOriginal is set. For example, two sales on one grade with readings 1000 to
            // 1040 and 1040 to 1065 give VolumenInicial 1000 and VolumenFinal 1065.
            return "SELECT IdCorteLocal, FechaApertura, FechaCierre FROM Corte WHERE IdEstacion = @idEstacion AND FechaApertura = @ini AND FechaCierre = @fin; "
                + "SELECT COALESCE(pr.NombreProducto, '') AS NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, SUM(v.DineroNeto) AS Dinero "
                + ventas + "GROUP BY pr.NombreProducto ORDER BY 1; "
                + "SELECT v.NumeroPosicionLocal, v.NumeroGradoLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, COUNT(*) AS NumeroVentas, "
                + "SUM(v.Volumen) AS Volumen, SUM(v.DineroNeto) AS Dinero " + ventas + "GROUP BY v.NumeroPosicionLocal, v.NumeroGradoLocal, pr.NombreProducto ORDER BY 1, 2; "
                + (pLecturas ? "SELECT v.NumeroPosicionLocal, v.NumeroGradoLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, "
                    + "MIN(v.VolumenInicial) AS VolumenInicial, MAX(v.VolumenFinal) AS VolumenFinal, MIN(v.DineroInicial) AS DineroInicial, "
                    + "MAX(v.DineroFinal) AS DineroFinal " + ventas + "AND v.IdVentaOriginal IS NULL "
                    + "GROUP BY v.NumeroPosicionLocal, v.NumeroGradoLocal, pr.NombreProducto ORDER BY 1, 2;" : "");
        }

        /// <summary>Ventas de tienda no anuladas del dia: T0 por producto, T1 los 10 isleros que mas vendieron.</summary>
        public DataSet TraerKPIsDashboardCanastillaDiario(int pIdEstacion, DateTime pFecha)
        {
            // {0} is a join slot filled by string.Format, so one day filter serves both the line
            // query and the islero query. The text must contain no other braces, or string.Format
            // would throw. @dia is pFecha.Date, which gives a half-open window of one day.
            const string ventasDia = "FROM VentaCanastilla vc {0} WHERE vc.IdEstacion = @idEstacion AND vc.Anulada = 0 AND vc.Fecha >= @dia AND vc.Fecha < @dia + INTERVAL 1 DAY ";
            // T0 groups by the computed line name (GROUP BY 1), so lines of different products
            // with the same name are merged. T1 sums each sale's ValorNeto per islero, sorts by
            // money descending and keeps the first 10.
            return Conexion.TraerDataSet(
                "SELECT " + SqlNombreLineaCanastilla + " AS Producto, SUM(d.Cantidad) AS Cantidad, SUM(d.Total) AS Dinero "
                + string.Format(ventasDia, "JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = vc.IdVentaCanastilla "
                    + "LEFT JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla")
                + "GROUP BY 1 ORDER BY Dinero DESC; "
                + "SELECT COALESCE(CONCAT_WS(' ', i.Nombres, i.Apellidos), '') AS Islero, SUM(vc.ValorNeto) AS Dinero "
                + string.Format(ventasDia, "LEFT JOIN Islero i ON i.IdIslero = vc.IdIslero")
                + "GROUP BY vc.IdIslero ORDER BY Dinero DESC LIMIT 10;",
                "@idEstacion", pIdEstacion, "@dia", pFecha.Date);
        }

        /// <summary>Tanques activos con su ultima medida hasta @fechaFinal: volumen (o el de la tabla de aforo) y altura de agua.</summary>
        private const string SqlEstadoTanques =
            "SELECT t.NumeroTanqueLocal AS Tanque, pr.NombreProducto AS Producto, COALESCE(a.Volumen, (SELECT ta.Volumen FROM TablaAforo ta "
            + "WHERE ta.IdTanque = t.IdTanque AND ta.Altura <= a.Altura ORDER BY ta.Altura DESC LIMIT 1), 0) AS VolumenCombustible, t.VolumenTanque, "
            + "COALESCE(a.AlturaAgua, 0) AS AlturaAgua FROM Tanque t JOIN Producto pr ON pr.IdProducto = t.IdProducto "
            + "LEFT JOIN AlturaTanque a ON a.IdAlturaTanque = (SELECT a2.IdAlturaTanque FROM AlturaTanque a2 WHERE a2.IdTanque = t.IdTanque "
            + "AND a2.FechaMedicion <= @fechaFinal ORDER BY a2.FechaMedicion DESC, a2.IdAlturaTanque DESC LIMIT 1) "
            + "WHERE t.IdEstacion = @idEstacion AND t.Activo = 1";

        /// <summary>
        /// KPIs del dashboard. "Inventario Combustible": T0 tanques (Producto, VolumenCombustible, VolumenTanque), T1 agua
        /// (Tanque, AlturaAgua). "Ventas Combustible" (ventas entre las fechas): T0 productos, T1 por producto (Producto,
        /// Transacciones, Dinero, Volumen), T2 FormaPago, T3 Islero, T4 Posicion, T5 Cliente (credito) con su Dinero, T6 promedio
        /// mensual de volumen de los tres meses anteriores de cada producto vendido (Producto, Volumen).
        /// </summary>
        public DataSet TraerKPIsDashboardEDS(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal, string pSeccion)
        {
            // This is an exact, case-sensitive C# comparison, so any other pSeccion, including
            // null or a misspelling, falls through to the sales section.
            if (pSeccion == "Inventario Combustible")
            {
                // SqlEstadoTanques runs twice: once as T0, and once as the derived table x so that
                // T1 can label tank 3 as "T3". Only the station and @fechaFinal are used, so
                // pFechaInicial has no effect in this section.
                return Conexion.TraerDataSet(SqlEstadoTanques + " ORDER BY t.NumeroTanqueLocal; "
                    + "SELECT CONCAT('T', x.Tanque) AS Tanque, x.AlturaAgua FROM (" + SqlEstadoTanques + ") x ORDER BY x.Tanque;",
                    "@idEstacion", pIdEstacion, "@fechaFinal", pFechaFinal);
            }
            const string rango = "v.IdEstacion = @idEstacion AND v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal ";
            // Holds the product join plus the inclusive range, so statements that append to it go
            // straight on with GROUP BY or ORDER BY.
            const string ventas = "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto WHERE " + rango;
            // T5 uses inner joins through the account, so only sales whose authorization is tied
            // to a CuentaClienteEDS count. T6 runs a correlated subquery for each product sold in
            // the range: that product's volume over the three months before @fechaInicial, divided
            // by 3, so 9000 units over those months gives 3000. A product with no sales in the
            // range gets no T6 row, even if it sold earlier.
            return Conexion.TraerDataSet(
                "SELECT DISTINCT COALESCE(pr.NombreProducto, '') AS Producto " + ventas + "ORDER BY 1; "
                + "SELECT COALESCE(pr.NombreProducto, '') AS Producto, COUNT(*) AS Transacciones, SUM(v.Dinero) AS Dinero, SUM(v.Volumen) AS Volumen "
                + ventas + "GROUP BY 1 ORDER BY 1; "
                + "SELECT COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, SUM(pv.Valor) AS Dinero FROM PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta "
                + "LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago WHERE " + rango + "AND pv.Anulado = 0 GROUP BY 1 ORDER BY 2 DESC; "
                + "SELECT COALESCE(CONCAT_WS(' ', i.Nombres, i.Apellidos), '') AS Islero, SUM(v.Dinero) AS Dinero FROM Venta v "
                + "LEFT JOIN Islero i ON i.IdIslero = v.IdIslero WHERE " + rango + "GROUP BY v.IdIslero ORDER BY 2 DESC; "
                + "SELECT CONCAT('P', v.NumeroPosicionLocal) AS Posicion, SUM(v.Dinero) AS Dinero FROM Venta v WHERE " + rango
                + "GROUP BY v.NumeroPosicionLocal ORDER BY v.NumeroPosicionLocal; "
                + "SELECT cl.Nombre AS Cliente, SUM(v.Dinero) AS Dinero FROM Venta v JOIN AutorizacionOnLine a ON a.IdAutorizacionOnLine = v.IdAutorizacionOnLine "
                + "JOIN CuentaClienteEDS cu ON cu.IdCuentaClienteEDS = a.IdCuentaClienteEDS JOIN ClienteEDS cl ON cl.IdClienteEDS = cu.IdClienteEDS "
                + "WHERE " + rango + "GROUP BY cl.IdClienteEDS ORDER BY 2 DESC; "
                + "SELECT COALESCE(pr.NombreProducto, '') AS Producto, COALESCE((SELECT SUM(h.Volumen) FROM Venta h WHERE h.IdEstacion = @idEstacion "
                + "AND h.IdProducto = v.IdProducto AND h.FechaFinal >= @fechaInicial - INTERVAL 3 MONTH AND h.FechaFinal < @fechaInicial), 0) / 3 AS Volumen "
                + ventas + "GROUP BY v.IdProducto ORDER BY 1;",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>
        /// KPIs de las ventas de combustible del dia: T0 productos, T1 por producto (Producto, Cantidad, Dinero, Volumen),
        /// T2 volumen por hora y producto (Hora, Producto, Volumen), T3 los 10 isleros que mas vendieron, T4 las 10 posiciones
        /// con mas volumen, T5 por forma de pago, T6 estado de los tanques al final del dia.
        /// </summary>
        public DataSet TraerKPIsDashboardDiario(int pIdEstacion, DateTime pFecha)
        {
            // @fechaFinal here is pFecha.Date.AddDays(1), computed in C# rather than supplied by
            // the caller, so this is a half-open window over exactly one day.
            const string dia = "v.IdEstacion = @idEstacion AND v.FechaFinal >= @dia AND v.FechaFinal < @fechaFinal ";
            const string ventas = "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto WHERE " + dia;
            // Sales without a product row are labeled 'Sin producto' rather than left blank. T2
            // groups by the hour of FechaFinal (0 to 23), so an hour with no sales has no row. T3
            // and T4 keep the top 10 by money and by volume. T6 appends SqlEstadoTanques, whose
            // @fechaFinal is the midnight that ends the day, so each tank shows its last
            // measurement up to and including that instant.
            return Conexion.TraerDataSet(
                "SELECT DISTINCT COALESCE(pr.NombreProducto, 'Sin producto') AS Producto " + ventas + "ORDER BY 1; "
                + "SELECT COALESCE(pr.NombreProducto, 'Sin producto') AS Producto, COUNT(*) AS Cantidad, SUM(v.Dinero) AS Dinero, SUM(v.Volumen) AS Volumen "
                + ventas + "GROUP BY 1 ORDER BY 1; "
                + "SELECT HOUR(v.FechaFinal) AS Hora, COALESCE(pr.NombreProducto, 'Sin producto') AS Producto, SUM(v.Volumen) AS Volumen " + ventas + "GROUP BY 1, 2 ORDER BY 1; "
                + "SELECT COALESCE(CONCAT_WS(' ', i.Nombres, i.Apellidos), '') AS Islero, SUM(v.Dinero) AS Dinero FROM Venta v "
                + "LEFT JOIN Islero i ON i.IdIslero = v.IdIslero WHERE " + dia + "GROUP BY v.IdIslero ORDER BY 2 DESC LIMIT 10; "
                + "SELECT CONCAT('P', v.NumeroPosicionLocal) AS Posicion, SUM(v.Volumen) AS Volumen FROM Venta v WHERE " + dia
                + "GROUP BY v.NumeroPosicionLocal ORDER BY 2 DESC LIMIT 10; "
                + "SELECT COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, SUM(pv.Valor) AS Dinero FROM PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta "
                + "LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago WHERE " + dia + "AND pv.Anulado = 0 GROUP BY 1 ORDER BY 2 DESC; "
                + SqlEstadoTanques + " ORDER BY t.NumeroTanqueLocal;",
                "@idEstacion", pIdEstacion, "@dia", pFecha.Date, "@fechaFinal", pFecha.Date.AddDays(1));
        }
        // ------------------------------------------------------------ facturas, tienda, flota, tanques (W35-W38)

        /// <summary>
        /// Facturas de combustible de la estacion: ventas (Venta) con recibo en el rango de una resolucion
        /// de combustible, con su nota debito y su anulacion. pElectronica: resoluciones electronicas o de
        /// contingencia, si no POS; pAnuladas: solo las anuladas. pFactura -1 = por fecha de la venta.
        /// </summary>
        public DataSet TraerFacturasCombustible(int pIdEstacion, bool pElectronica, bool pAnuladas, int pFactura, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // A sale is matched to a resolution when its IdVentaLocal lies between RangoInicial
            // and RangoFinal, so a sale inside the ranges of two matching resolutions gives one
            // row per resolution. Debit notes are summed per resolution and invoice before the
            // join, so several notes add up without duplicating rows. @electronica is compared as
            // a boolean: true keeps every type except 'Facturacion POS'. @factura = -1 filters by
            // sale date; any other value selects that receipt number and ignores the dates.
            return Conexion.TraerDataSet(
                "SELECT COALESCE(r.Prefijo, '') AS Prefijo, v.IdVentaLocal AS Factura, v.FechaFinal AS Fecha, r.NumeroDocumento AS Resolucion, "
                + "COALESCE(v.Placa, '') AS Placa, COALESCE(pr.NombreProducto, '') AS NombreProducto, v.Volumen, v.DineroNeto AS Valor, "
                + "COALESCE(nd.Monto, 0) AS NotaDebito, IF(fa.IdFacturaAnulada IS NULL, 'No', 'Si') AS Anulada, COALESCE(fa.Motivo, '') AS Motivo, "
                + "fa.Fecha AS FechaAnulacion, COALESCE(u.Usuario, '') AS UsuarioAnulacion "
                + "FROM ResolucionFacturacion r JOIN Venta v ON v.IdEstacion = r.IdEstacion AND v.IdVentaLocal BETWEEN r.RangoInicial AND r.RangoFinal "
                + "LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "LEFT JOIN FacturaAnulada fa ON fa.IdResolucionFacturacion = r.IdResolucionFacturacion AND fa.Factura = v.IdVentaLocal "
                + "LEFT JOIN Usuario u ON u.IdUsuario = fa.IdUsuario "
                + "LEFT JOIN (SELECT IdResolucionFacturacion, Factura, SUM(Monto) AS Monto FROM NotaDebito GROUP BY IdResolucionFacturacion, Factura) nd "
                + "ON nd.IdResolucionFacturacion = r.IdResolucionFacturacion AND nd.Factura = v.IdVentaLocal "
                + "WHERE r.IdEstacion = @idEstacion AND r.TipoResolucion <> 'Canasta' AND (r.TipoFactura <> 'Facturacion POS') = @electronica "
                + "AND (@anuladas = 0 OR fa.IdFacturaAnulada IS NOT NULL) "
                + "AND IF(@factura = -1, v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal, v.IdVentaLocal = @factura) "
                + "ORDER BY v.FechaFinal, v.IdVentaLocal, r.IdResolucionFacturacion",
                "@idEstacion", pIdEstacion, "@electronica", pElectronica, "@anuladas", pAnuladas, "@factura", pFactura,
                "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>Ventas de tienda no anuladas entre las dos fechas; pIslas: numeros de isla separados por coma, null = todas.</summary>
        public DataSet TraerReporteVentasCanastillaTurnos(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal, string pIslas)
        {
            // FIND_IN_SET compares exact comma-separated items: pIslas "1,3" matches isla 3, but
            // "1, 3" does not, because that item is " 3". A null pIslas turns the filter off.
            // Dates use an inclusive BETWEEN on full timestamps.
            return Conexion.TraerDataSet(
                "SELECT vc.Recibo, vc.Fecha, vc.NumeroIslaLocal, CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Islero, vc.FechaInicioTurno, "
                + "vc.ValorBruto, vc.Descuento, vc.Impuesto, vc.ValorNeto FROM VentaCanastilla vc LEFT JOIN Islero i ON i.IdIslero = vc.IdIslero "
                + "WHERE vc.IdEstacion = @idEstacion AND vc.Anulada = 0 AND vc.Fecha BETWEEN @fechaInicial AND @fechaFinal "
                + "AND (@islas IS NULL OR FIND_IN_SET(vc.NumeroIslaLocal, @islas) > 0) ORDER BY vc.Fecha, vc.Recibo",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal, "@islas", pIslas);
        }

        /// <summary>
        /// Comprobante diario de la tienda (ventas no anuladas): T0 estacion, T1 por terminal, T2 transacciones y
        /// recibos, T3 por producto, T4 por forma de pago, T5 lineas gravadas (con impuesto), T6 exentas por producto.
        /// </summary>
        public DataSet TraerReporteComprobanteDiarioVentasCanasta(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // Shared by every statement except the station header. It drops annulled store sales,
            // and its trailing space lets more conditions follow.
            const string rango = "vc.IdEstacion = @idEstacion AND vc.Anulada = 0 AND vc.Fecha BETWEEN @fechaInicial AND @fechaFinal ";
            // Joins each sale to its lines and to the store product, so the line-level tables can
            // append AND or GROUP BY directly.
            const string lineas = "FROM VentaCanastilla vc JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = vc.IdVentaCanastilla "
                + "LEFT JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla WHERE " + rango;
            const string producto = SqlNombreLineaCanastilla + " AS NombreProducto";
            // T5 counts a line as taxed when its Impuesto is above zero and takes Base as Total
            // minus Impuesto: a line with Total 119 and Impuesto 19 adds 100 to Base. T6 groups
            // the untaxed lines by name. T2 always returns one row, and with no sales its receipt
            // values are null.
            return Conexion.TraerDataSet(
                "SELECT NombreEstacion, COALESCE(Nit, '') AS Nit, COALESCE(Direccion, '') AS Direccion, COALESCE(Telefono, '') AS Telefono "
                + "FROM Estacion WHERE IdEstacion = @idEstacion; "
                + "SELECT vc.NumeroTerminalLocal, COUNT(*) AS Transacciones, SUM(vc.ValorNeto) AS Dinero FROM VentaCanastilla vc WHERE " + rango
                + "GROUP BY vc.NumeroTerminalLocal ORDER BY 1; "
                + "SELECT COUNT(*) AS Transacciones, MIN(vc.Recibo) AS ReciboInicial, MAX(vc.Recibo) AS ReciboFinal FROM VentaCanastilla vc WHERE " + rango + "; "
                + "SELECT " + producto + ", SUM(d.Cantidad) AS Cantidad, SUM(d.Total) AS Dinero " + lineas + "GROUP BY 1 ORDER BY 1; "
                + "SELECT COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, SUM(pv.Valor) AS Valor FROM PagoVentaCanastilla pv "
                + "JOIN VentaCanastilla vc ON vc.IdVentaCanastilla = pv.IdVentaCanastilla LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago "
                + "WHERE " + rango + "AND pv.Anulado = 0 GROUP BY pv.IdFormaPago, fp.FormaPago ORDER BY 1; "
                + "SELECT COALESCE(SUM(d.Total - d.Impuesto), 0) AS Base, COALESCE(SUM(d.Impuesto), 0) AS Impuesto, COALESCE(SUM(d.Total), 0) AS Total "
                + lineas + "AND d.Impuesto > 0; "
                + "SELECT " + producto + ", SUM(d.Total) AS Total " + lineas + "AND d.Impuesto = 0 GROUP BY 1 ORDER BY 1;",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>Copia del recibo de la venta de tienda pIdVenta: T0 la estacion, T1 la venta, T2 su detalle, T3 sus pagos.</summary>
        public DataSet TraerReporteCopiaReciboCanastilla(int pIdEstacion, int pIdVenta)
        {
            // Both the id and the station must match, so a store sale from another station leaves
            // T1 to T3 empty while T0 still returns the station.
            const string venta = "vc.IdVentaCanastilla = @idVenta AND vc.IdEstacion = @idEstacion ";
            // T1 includes annulled sales together with their Anulada flag, while T3 leaves out
            // annulled payments. Lines keep the order of IdDetalleVentaCanastilla.
            return Conexion.TraerDataSet(
                "SELECT NombreEstacion, COALESCE(Nit, '') AS Nit, COALESCE(Direccion, '') AS Direccion, COALESCE(Telefono, '') AS Telefono "
                + "FROM Estacion WHERE IdEstacion = @idEstacion; "
                + "SELECT COALESCE(vc.Prefijo, '') AS Prefijo, vc.Recibo, vc.Fecha, COALESCE(vc.Cliente, '') AS Cliente, COALESCE(vc.Nit, '') AS Nit, "
                + "CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Islero, vc.ValorBruto, vc.Descuento, vc.Impuesto, vc.ValorNeto, vc.Anulada "
                + "FROM VentaCanastilla vc LEFT JOIN Islero i ON i.IdIslero = vc.IdIslero WHERE " + venta + "; "
                + "SELECT " + SqlNombreLineaCanastilla + " AS NombreProducto, d.Cantidad, d.PrecioUnitario, d.Impuesto, d.Total "
                + "FROM VentaCanastilla vc JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = vc.IdVentaCanastilla "
                + "LEFT JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla WHERE " + venta + "ORDER BY d.IdDetalleVentaCanastilla; "
                + "SELECT COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, pv.Valor FROM VentaCanastilla vc "
                + "JOIN PagoVentaCanastilla pv ON pv.IdVentaCanastilla = vc.IdVentaCanastilla LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago "
                + "WHERE " + venta + "AND pv.Anulado = 0 ORDER BY pv.IdPagoVentaCanastilla;",
                "@idEstacion", pIdEstacion, "@idVenta", pIdVenta);
        }

        /// <summary>
        /// Ventas de combustible cargadas a cuentas de flota (por su autorizacion o su movimiento VENTA en la
        /// cuenta) entre las dos fechas. pPlaca "Todas" o "-1" = todas; -1 en los ids = sin ese filtro.
        /// </summary>
        public DataSet TraerReporteVentasCombustibleFlota(int pIdClienteEDS, int pIdEstacion, int pIdPropietarioEDS, string pPlaca, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // The account comes from the authorization when there is one, otherwise from the
            // sale's VENTA movement. The inner join on that account drops sales that have neither.
            // Every filter has a sentinel: 'Todas' or '-1' for the plate, and -1 for client,
            // station and owner. Passing all the sentinels returns every fleet sale of the period
            // across all stations.
            return Conexion.TraerDataSet(
                "SELECT cl.Nombre AS Cliente, cu.Nombre AS Cuenta, COALESCE(v.Placa, '') AS Placa, e.NombreEstacion, v.IdVentaLocal, v.FechaFinal, "
                + "v.NumeroPosicionLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, v.Precio, v.Volumen, v.Dinero, v.Descuento, v.DineroNeto, v.Kilometraje "
                + "FROM Venta v LEFT JOIN AutorizacionOnLine a ON a.IdAutorizacionOnLine = v.IdAutorizacionOnLine "
                + "LEFT JOIN MovimientoSaldoCuenta m ON m.IdVenta = v.IdVenta AND m.IdTipoMovimiento = 'VENTA' "
                + "JOIN CuentaClienteEDS cu ON cu.IdCuentaClienteEDS = COALESCE(a.IdCuentaClienteEDS, m.IdCuentaClienteEDS) "
                + "JOIN ClienteEDS cl ON cl.IdClienteEDS = cu.IdClienteEDS JOIN Estacion e ON e.IdEstacion = v.IdEstacion "
                + "LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "WHERE v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal AND (@placa IN ('Todas', '-1') OR v.Placa = @placa) "
                + "AND (@idCliente = -1 OR cl.IdClienteEDS = @idCliente) AND (@idEstacion = -1 OR v.IdEstacion = @idEstacion) "
                + "AND (@idPropietario = -1 OR cl.IdPropietarioEDS = @idPropietario) ORDER BY cl.Nombre, v.FechaFinal, v.IdVentaLocal",
                "@idCliente", pIdClienteEDS, "@idEstacion", pIdEstacion, "@idPropietario", pIdPropietarioEDS, "@placa", pPlaca,
                "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>Movimientos de saldo de la cuenta (apertura, recargas, ajustes, ventas a credito) entre las dos fechas.</summary>
        public DataSet TraerReporteDetalleMovimientoSaldoCuentaCliente(int pIdCuentaCliente, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // Saldo is read as stored on each movement, not recomputed. A movement not tied to a
            // sale shows a null Recibo and an empty plate. Movements with the same Fecha are
            // ordered by movement id.
            return Conexion.TraerDataSet(
                "SELECT m.Fecha, m.IdTipoMovimiento AS TipoMovimiento, m.Valor, m.Saldo, COALESCE(m.Observacion, '') AS Observacion, "
                + "COALESCE(e.NombreEstacion, '') AS Estacion, v.IdVentaLocal AS Recibo, COALESCE(v.Placa, '') AS Placa, COALESCE(u.Usuario, '') AS Usuario "
                + "FROM MovimientoSaldoCuenta m LEFT JOIN Venta v ON v.IdVenta = m.IdVenta LEFT JOIN Estacion e ON e.IdEstacion = m.IdEstacion "
                + "LEFT JOIN Usuario u ON u.IdUsuario = m.IdUsuario "
                + "WHERE m.IdCuentaClienteEDS = @idCuenta AND m.Fecha BETWEEN @fechaInicial AND @fechaFinal ORDER BY m.Fecha, m.IdMovimientoSaldoCuenta",
                "@idCuenta", pIdCuentaCliente, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>
        /// Conciliacion diaria del tanque: inventario medido al empezar el dia (ultima altura antes, su volumen o el
        /// de la tabla de aforo), descargues, ventas de sus grados, movimientos manuales (el traslado sale del
        /// tanque), inventario teorico, medido al final del dia, diferencia y su porcentaje sobre lo vendido.
        /// </summary>
        public DataSet TraerReporteConciliacionInventarioCombustible(int pIdTanque, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // lectura gives the volume at the last measurement strictly before the instant put in
            // {0}. It uses the measured Volumen if present; otherwise it takes the aforo row with
            // the highest Altura not above the measured height, without interpolating. For
            // example, with rows at 100 and 120 and a reading of 115, it returns the volume at
            // 100. With no earlier measurement it yields 0.
            const string lectura = "COALESCE((SELECT COALESCE(a.Volumen, (SELECT ta.Volumen FROM TablaAforo ta WHERE ta.IdTanque = a.IdTanque "
                + "AND ta.Altura <= a.Altura ORDER BY ta.Altura DESC LIMIT 1), 0) FROM AlturaTanque a WHERE a.IdTanque = @idTanque AND a.FechaMedicion < {0} "
                + "ORDER BY a.FechaMedicion DESC, a.IdAlturaTanque DESC LIMIT 1), 0)";
            // A half-open one-day window on the column put in {0}, measured from each generated
            // day d.Dia.
            const string dia = "{0} >= d.Dia AND {0} < d.Dia + INTERVAL 1 DAY";
            // The recursive CTE yields one row per calendar day from DATE(@fechaInicial) through
            // DATE(@fechaFinal), so days with no activity still appear; if the end date comes
            // before the start, only the start day is produced. InventarioFinal is read before the
            // next midnight. Movement type 2 is subtracted and every other type is added. Example:
            // a start of 1000, unloads of 500, sales of 300 and movements of -20 give a
            // theoretical 1180. A final reading of 1170 then gives Diferencia -10 and
            // PorcentajeVariacion -10 * 100 / 300 = -3.33. With no sales the percentage is 0.
            return Conexion.TraerDataSet(
                "WITH RECURSIVE dias AS (SELECT DATE(@fechaInicial) AS Dia UNION ALL SELECT Dia + INTERVAL 1 DAY FROM dias WHERE Dia < DATE(@fechaFinal)) "
                + "SELECT c.*, c.InventarioInicial + c.Descargues - c.Ventas + c.Movimientos AS InventarioTeorico, "
                + "c.InventarioFinal - (c.InventarioInicial + c.Descargues - c.Ventas + c.Movimientos) AS Diferencia, "
                + "ROUND(IF(c.Ventas > 0, (c.InventarioFinal - (c.InventarioInicial + c.Descargues - c.Ventas + c.Movimientos)) * 100 / c.Ventas, 0), 2) AS PorcentajeVariacion "
                + "FROM (SELECT d.Dia AS Fecha, " + string.Format(lectura, "d.Dia") + " AS InventarioInicial, "
                + "(SELECT COALESCE(SUM(dt.VolumenFinal - dt.VolumenInicial), 0) FROM DescargueTanque dt WHERE dt.IdTanque = @idTanque AND "
                + string.Format(dia, "dt.FechaFinal") + ") AS Descargues, "
                + "(SELECT COALESCE(SUM(v.Volumen), 0) FROM Venta v JOIN Grado g ON g.IdGrado = v.IdGrado WHERE g.IdTanque = @idTanque AND "
                + string.Format(dia, "v.FechaFinal") + ") AS Ventas, "
                + "(SELECT COALESCE(SUM(IF(mt.IdTipoMovimientoTanque = 2, -mt.Volumen, mt.Volumen)), 0) FROM MovimientoTanque mt WHERE mt.IdTanque = @idTanque AND "
                + string.Format(dia, "mt.FechaMovimiento") + ") AS Movimientos, "
                + string.Format(lectura, "d.Dia + INTERVAL 1 DAY") + " AS InventarioFinal FROM dias d) c ORDER BY c.Fecha",
                "@idTanque", pIdTanque, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        public DataSet TraerReporteTablaAforo(int pIdTanque)
        {
            // Rows come back in ascending Altura, the same table the tank-volume lookups search
            // downwards from a measured height.
            return Conexion.TraerDataSet("SELECT Altura, Volumen FROM TablaAforo WHERE IdTanque = @idTanque ORDER BY Altura", "@idTanque", pIdTanque);
        }

        /// <summary>Calibraciones (movimientos de tanque tipo 1, retorno al tanque) de los dias pFechaInicial a pFechaFinal incluido.</summary>
        public DataSet TraerReporteCalibraciones(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            // Both dates are cut to midnight with .Date before the query, so any times passed in
            // are ignored and the whole end day counts. The user name is joined only when
            // TipoUsuario is 'USUARIO'; other kinds show blank.
            return Conexion.TraerDataSet(
                "SELECT m.FechaMovimiento, t.NumeroTanqueLocal, COALESCE(pr.NombreProducto, '') AS NombreProducto, m.Volumen, "
                + "COALESCE(m.Comentario, '') AS Comentario, COALESCE(u.Usuario, '') AS Usuario FROM MovimientoTanque m JOIN Tanque t ON t.IdTanque = m.IdTanque "
                + "LEFT JOIN Producto pr ON pr.IdProducto = t.IdProducto LEFT JOIN Usuario u ON u.IdUsuario = m.IdUsuario AND m.TipoUsuario = 'USUARIO' "
                + "WHERE t.IdEstacion = @idEstacion AND m.IdTipoMovimientoTanque = 1 AND m.FechaMovimiento >= @fechaInicial "
                + "AND m.FechaMovimiento < @fechaFinal + INTERVAL 1 DAY ORDER BY m.FechaMovimiento, m.IdMovimientoTanque",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial.Date, "@fechaFinal", pFechaFinal.Date);
        }

        /// <summary>Dispensadores activos: volumen de su proximo servicio y volumen vendido por sus posiciones.</summary>
        public DataSet TraerReporteProximosServiciosDispensadores(int pIdEstacion)
        {
            // The LEFT JOINs keep dispensers that have no positions or no sales, and COALESCE
            // gives them a VolumenVendido of 0. The sum covers every sale of those positions ever
            // recorded, with no date window, and is set beside ProximoServicio.
            return Conexion.TraerDataSet(
                "SELECT d.NumeroDispensadorLocal, d.ProximoServicio, COALESCE(SUM(v.Volumen), 0) AS VolumenVendido FROM Dispensador d "
                + "LEFT JOIN Posicion p ON p.IdDispensador = d.IdDispensador LEFT JOIN Venta v ON v.IdPosicion = p.IdPosicion AND v.IdEstacion = d.IdEstacion "
                + "WHERE d.IdEstacion = @idEstacion AND d.Activo = 1 GROUP BY d.IdDispensador, d.NumeroDispensadorLocal, d.ProximoServicio "
                + "ORDER BY d.NumeroDispensadorLocal",
                "@idEstacion", pIdEstacion);
        }
    }
}
