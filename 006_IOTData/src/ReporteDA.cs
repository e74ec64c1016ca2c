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
        private const string SqlDias = "v.IdEstacion = @idEstacion AND v.FechaFinal >= @fechaInicial AND v.FechaFinal < @fechaFinal + INTERVAL 1 DAY ";

        /// <summary>Turnos abiertos el dia de pFecha.</summary>
        public DataTable TraerTurnosPorEstacionYFecha(int pIdEstacion, DateTime pFecha)
        {
            return Conexion.TraerTabla(
                "SELECT t.IdTurno, t.IdTurnoLocal, t.IdIslero, COALESCE(i.Nombres, '') AS Nombres, COALESCE(i.Apellidos, '') AS Apellidos, "
                + "t.FechaApertura, t.FechaCierre FROM Turno t LEFT JOIN Islero i ON i.IdIslero = t.IdIslero "
                + "WHERE t.IdEstacion = @idEstacion AND t.FechaApertura >= @dia AND t.FechaApertura < @dia + INTERVAL 1 DAY ORDER BY t.FechaApertura",
                "@idEstacion", pIdEstacion, "@dia", pFecha.Date);
        }

        /// <summary>Cortes cerrados que abrieron entre las dos fechas.</summary>
        public DataTable TraerCortesPorEstacionYFecha(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            return Conexion.TraerTabla(
                "SELECT IdCorte, IdEstacion, IdCorteLocal, IdCorteProgramado, FechaApertura, FechaCierre FROM Corte "
                + "WHERE IdEstacion = @idEstacion AND FechaApertura BETWEEN @fechaInicial AND @fechaFinal AND FechaCierre IS NOT NULL ORDER BY FechaApertura",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal);
        }

        /// <summary>Por islero y producto en los dias dados; pIdIslero 0 = todos.</summary>
        public DataSet TraerReporteVentasCombustibleIslero(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal, int pIdIslero)
        {
            return Conexion.TraerDataSet(
                "SELECT CONCAT_WS(' ', i.Nombres, i.Apellidos) AS Islero, COALESCE(pr.NombreProducto, '') AS NombreProducto, COUNT(*) AS NumeroVentas, "
                + "SUM(v.Volumen) AS Volumen, SUM(v.DineroNeto) AS Dinero "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto LEFT JOIN Islero i ON i.IdIslero = v.IdIslero "
                + "WHERE " + SqlDias + "AND (@idIslero = 0 OR v.IdIslero = @idIslero) "
                + "GROUP BY v.IdIslero, i.Nombres, i.Apellidos, pr.NombreProducto ORDER BY Islero, NombreProducto",
                "@idEstacion", pIdEstacion, "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal, "@idIslero", pIdIslero);
        }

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
            const string tienda = "vc.IdEstacion = @idEstacion AND vc.Anulada = 0 AND vc.IdIslero = @idIslero AND vc.Fecha >= @fechaInicial "
                + "AND vc.Fecha < @fechaFinal + INTERVAL 1 DAY ";
            return Conexion.TraerDataSet(
                SqlDetalleVentas + "WHERE " + SqlDias + "AND v.IdIslero = @idIslero ORDER BY v.FechaFinal, v.IdVentaLocal; "
                + "SELECT 'Combustible' AS Tipo, COUNT(*) AS Transacciones, COALESCE(SUM(v.DineroNeto), 0) AS Total FROM Venta v "
                + "WHERE " + SqlDias + "AND v.IdIslero = @idIslero "
                + "UNION ALL SELECT 'Canastilla', COUNT(*), COALESCE(SUM(vc.ValorNeto), 0) FROM VentaCanastilla vc WHERE " + tienda + "; "
                + "SELECT COALESCE(pr.NombreProducto, '') AS Producto, SUM(v.Volumen) AS Cantidad, SUM(v.DineroNeto) AS Total "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto WHERE " + SqlDias + "AND v.IdIslero = @idIslero GROUP BY pr.NombreProducto "
                + "UNION ALL SELECT d.NombreProducto, SUM(d.Cantidad), SUM(d.Total) FROM VentaCanastilla vc "
                + "JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = vc.IdVentaCanastilla WHERE " + tienda + "GROUP BY d.NombreProducto; "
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
            const string rango = "v.IdEstacion = @idEstacion AND v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal ";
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
            const string rango = "v.IdEstacion = @idEstacion AND v.FechaFinal BETWEEN @fechaInicial AND @fechaFinal ";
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
            string filtro = pFechaInicioTurno == DateTime.MinValue
                ? "t.Fecha >= @fechaInicial AND t.Fecha < @fechaFinal + INTERVAL 1 DAY AND (@idIslero = -2 OR t.IdIslero = @idIslero) "
                : "t.IdIslero = @idIslero AND t.FechaInicioTurno = @fechaInicioTurno ";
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
            return Conexion.TraerDataSet(
                "SELECT vc.Recibo, vc.Fecha, d.NombreProducto, d.Cantidad, d.PrecioUnitario, d.Impuesto, d.Total "
                + "FROM VentaCanastilla vc JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = vc.IdVentaCanastilla "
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
            return Conexion.TraerDataSet(SqlCorte(true), "@idEstacion", pIdEstacion, "@ini", pFechaInicial, "@fin", pFechaFinal);
        }

        private static string SqlCorte(bool pLecturas)
        {
            const string ventas = "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "WHERE v.IdEstacion = @idEstacion AND v.FechaFinal >= @ini AND v.FechaFinal < @fin ";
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
            const string ventasDia = "FROM VentaCanastilla vc {0} WHERE vc.IdEstacion = @idEstacion AND vc.Anulada = 0 AND vc.Fecha >= @dia AND vc.Fecha < @dia + INTERVAL 1 DAY ";
            return Conexion.TraerDataSet(
                "SELECT COALESCE(NULLIF(d.NombreProducto, ''), p.NombreProducto, '') AS Producto, SUM(d.Cantidad) AS Cantidad, SUM(d.Total) AS Dinero "
                + string.Format(ventasDia, "JOIN DetalleVentaCanastilla d ON d.IdVentaCanastilla = vc.IdVentaCanastilla "
                    + "LEFT JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla")
                + "GROUP BY 1 ORDER BY Dinero DESC; "
                + "SELECT COALESCE(CONCAT_WS(' ', i.Nombres, i.Apellidos), '') AS Islero, SUM(vc.ValorNeto) AS Dinero "
                + string.Format(ventasDia, "LEFT JOIN Islero i ON i.IdIslero = vc.IdIslero")
                + "GROUP BY vc.IdIslero ORDER BY Dinero DESC LIMIT 10;",
                "@idEstacion", pIdEstacion, "@dia", pFecha.Date);
        }
    }
}
