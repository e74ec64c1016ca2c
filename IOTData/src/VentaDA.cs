/*
 * Stores and reads fuel sales, card-terminal payments, loyalty redemptions and syncs, shift
 * deposits and shop sales by building SQL strings and passing them to Conexion, with parameters
 * given as alternating name and value pairs. Every fuel sale, whatever its source, is written by
 * guardarVenta, which numbers the receipt per station, writes its payments and links any waiting
 * terminal programming. Most later calls find a fuel sale again by station and receipt
 * (IdVentaLocal) rather than by IdVenta. Payments added after the sale go through agregarPago,
 * which moves their value out of the cash (EFECT) payment. A terminal programming and its sale can
 * arrive in either order: guardarVenta links programming that came first, and
 * insertarProgramacionVenta links a sale that came first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;

namespace IOTData
{
    /// <summary>
    /// Acceso a datos de las ventas: combustible (Venta, PagoVenta, ProgramacionVenta), datafonos
    /// (PagoRedBancaria, LogDatafono), fidelizacion (RedencionVenta y sincronizacion), consignaciones
    /// de turno y tienda (VentaCanastilla, DetalleVentaCanastilla, PagoVentaCanastilla, ProductoCanastilla).
    /// IdVentaLocal es el recibo de la estacion: el siguiente numero de la estacion al guardar la venta.
    /// Estados del pago con datafono (IdEstadoTransaccionPago): NULL/PEND pendiente, APRO aprobado,
    /// RECH rechazado, PANU marcado para anular en el datafono.
    /// </summary>
    public class VentaDA
    {
        /// <summary>Columnas de una venta (incluye las de VentaResumida).</summary>
        private const string SqlVenta =
            "SELECT v.IdVenta, v.IdEstacion, v.IdVentaLocal, v.IdPosicion, v.NumeroPosicionLocal, v.IdGrado, v.NumeroGradoLocal, "
            + "v.IdProducto, COALESCE(pr.NombreProducto, '') AS NombreProducto, pr.IdFamiliaProducto, v.IdIslero, "
            + "COALESCE(i.Cedula, '') AS Cedula, COALESCE(i.Nombres, '') AS Nombres, COALESCE(i.Apellidos, '') AS Apellidos, "
            + "v.FechaInicioTurno, v.FechaInicial, v.FechaFinal, v.Volumen, v.Precio, v.Dinero, v.Descuento, v.DineroNeto, "
            + "v.VolumenInicial, v.VolumenFinal, v.DineroInicial, v.DineroFinal, COALESCE(v.Placa, '') AS Placa, v.Kilometraje, "
            + "COALESCE(v.IdentificadorWeb, '') AS IdentificadorWeb, COALESCE(v.NumeroAutorizacionOnLine, '') AS NumeroAutorizacionOnLine, "
            + "v.IdAutorizacionOnLine, v.IdTipoTransaccion, COALESCE(tt.NombreTipoTransaccion, v.IdTipoTransaccion) AS NombreTipoTransaccion, "
            + "COALESCE(v.IdEstadoTransaccionPago, '') AS IdEstadoTransaccionPago, v.EsRecuperada "
            + "FROM Venta v "
            + "LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
            + "LEFT JOIN Islero i ON i.IdIslero = v.IdIslero "
            + "LEFT JOIN TipoTransaccion tt ON tt.IdTipoTransaccion = v.IdTipoTransaccion ";

        /// <summary>Pagos vigentes de la venta @idVenta.</summary>
        private const string SqlPagosVenta =
            "SELECT pv.IdFormaPago, COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, pv.Valor, COALESCE(pv.Referencia, '') AS Referencia "
            + "FROM PagoVenta pv LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago "
            + "WHERE pv.IdVenta = @idVenta AND pv.Anulado = 0 ORDER BY pv.IdPagoVenta";

        /// <summary>Codigo de la estacion en el sistema externo @sistema (posicion 1, 2 o 3 de la estacion).</summary>
        private const string SqlCodigoEDS =
            "COALESCE(CASE @sistema WHEN e.IdTipoSistema1 THEN e.CodigoEDSSistema1 WHEN e.IdTipoSistema2 THEN e.CodigoEDSSistema2 "
            + "WHEN e.IdTipoSistema3 THEN e.CodigoEDSSistema3 END, 0) AS CodigoEDS";

        /// <summary>
        /// Shop sale columns shared by traerUltimasVentasCanastilla and traerVentaCanastilla.
        /// Missing text columns come back as empty strings, and a missing FechaInicio or FechaFin
        /// falls back to the sale date, so readers of these tables get no NULL there. The Imei
        /// column is aliased in lower case as imei, unlike the other columns.
        /// </summary>
        private const string SqlVentaCanastilla =
            "SELECT vc.IdVentaCanastilla, vc.Recibo, COALESCE(vc.Prefijo, '') AS Prefijo, vc.IdEstacion, vc.Fecha, "
            + "COALESCE(vc.NumeroDocumento, '') AS NumeroDocumento, COALESCE(vc.FechaInicio, vc.Fecha) AS FechaInicio, "
            + "COALESCE(vc.FechaFin, vc.Fecha) AS FechaFin, vc.RangoInicial, vc.RangoFinal, COALESCE(vc.Nit, '') AS Nit, "
            + "COALESCE(vc.Cliente, '') AS Cliente, COALESCE(vc.TelefonoCliente, '') AS TelefonoCliente, "
            + "COALESCE(vc.DireccionCliente, '') AS DireccionCliente, COALESCE(vc.Placa, '') AS Placa, vc.ValorBruto, vc.Impuesto, "
            + "vc.Descuento, vc.ValorNeto, vc.IdIslero, vc.FechaInicioTurno, vc.FechaInicioTurnoCerrada, vc.NumeroIslaLocal, "
            + "vc.NumeroTerminalLocal, vc.Imei AS imei, vc.Anulada, vc.FechaAnulada, vc.Responsable, vc.Motivo "
            + "FROM VentaCanastilla vc ";

        // ------------------------------------------------------------ combustible: captura

        public bool insertarVenta(IOTMensajes.MensajeVenta pMensajeVenta)
        {
            // Passes an empty authorization number, no terminal programming (0, 0) and a null
            // payment list. As a result guardarVenta finds no credit authorization and writes one
            // default payment for the whole amount. The sale is not marked as recovered.
            int recibo = guardarVenta(pMensajeVenta.idEstacion, pMensajeVenta.numeroPosicionLocal, pMensajeVenta.numeroGradoLocal,
                pMensajeVenta.idIslero, pMensajeVenta.fechaInicial, pMensajeVenta.fechaFinal, pMensajeVenta.volumen,
                pMensajeVenta.dinero, pMensajeVenta.precio, pMensajeVenta.volumenInicial, pMensajeVenta.volumenFinal,
                pMensajeVenta.dineroInicial, pMensajeVenta.dineroFinal, pMensajeVenta.placa, pMensajeVenta.kilometraje,
                pMensajeVenta.identificadorWeb, "", pMensajeVenta.idTipoTransaccion, null, false, 0, 0, null);
            // The receipt is written back into the message so the caller can reply with it. A
            // value of 0 means the insert returned no row, and the method then reports false.
            pMensajeVenta.idVentaLocal = recibo;
            return recibo > 0;
        }

        /// <summary>Guarda la venta y devuelve su recibo (IdVentaLocal).</summary>
        public int insertarVenta(Venta pVenta, int pIdProgramacionTerminal, int pNumeroTerminalLocal)
        {
            // Unlike the message overload, this one forwards the terminal's authorization number,
            // the payment state, the terminal programming and the sale's own payment list. An
            // empty or null list still yields one default payment.
            int recibo = guardarVenta(pVenta.idEstacion, pVenta.numeroPosicionLocal, pVenta.numeroGradoLocal, pVenta.idIslero,
                pVenta.fechaInicial, pVenta.fechaFinal, pVenta.volumen, pVenta.dinero, pVenta.precio, pVenta.volumenInicial,
                pVenta.volumenFinal, pVenta.dineroInicial, pVenta.dineroFinal, pVenta.placa, pVenta.kilometraje,
                pVenta.identificadorWeb, pVenta.numeroAutorizacionOnLine, pVenta.idTipoTransaccion, pVenta.idEstadoTransaccionPago,
                false, pIdProgramacionTerminal, pNumeroTerminalLocal, pVenta.pagosVenta);
            // The Venta object is updated in place as well as returned, so callers holding it see
            // the assigned receipt.
            pVenta.idVentaLocal = recibo;
            return recibo;
        }

        /// <summary>Venta enviada por la central (Beagle): se guarda como recuperada; devuelve el recibo.</summary>
        public int insertarVentaBeagle(VentaBeagleModel pVenta)
        {
            // Una venta que la central reenvia (misma posicion, fin y dinero) no se guarda dos veces.
            object existente = Conexion.Escalar(
                "SELECT IdVentaLocal FROM Venta WHERE IdEstacion = @idEstacion AND NumeroPosicionLocal = @posicion "
                + "AND FechaFinal = @fechaFinal AND Dinero = @dinero LIMIT 1",
                "@idEstacion", pVenta.IdEstacion, "@posicion", pVenta.NumeroPosicionLocal, "@fechaFinal", pVenta.FechaFinal,
                "@dinero", pVenta.Dinero);
            // A non-null result means the same sale was stored before, and its receipt is returned
            // instead of adding a row. Matching needs exact equality of FechaFinal and Dinero, so
            // a resend with any changed value is stored as a new sale.
            if (existente != null)
                return Convert.ToInt32(existente);

            // El islero es el del turno abierto en la isla del dispensador a la hora de la venta.
            object islero = Conexion.Escalar(
                "SELECT t.IdIslero FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
                + "JOIN Turno t ON t.IdEstacion = d.IdEstacion AND t.IdIsla = d.IdIsla "
                + "WHERE d.IdEstacion = @idEstacion AND p.NumeroPosicionLocal = @posicion AND t.FechaApertura <= @fecha "
                + "AND (t.FechaCierre IS NULL OR t.FechaCierre >= @fecha) ORDER BY t.FechaApertura DESC LIMIT 1",
                "@idEstacion", pVenta.IdEstacion, "@posicion", pVenta.NumeroPosicionLocal, "@fecha", pVenta.FechaInicial);

            // Without a shift covering the sale start, the seller is stored as 0. The central copy
            // carries no plate, mileage, identifier or authorization. It is always typed EFEC with
            // the default cash payment, and it is flagged EsRecuperada, which
            // TraerVentasRecuperadasResumida filters on.
            return guardarVenta(pVenta.IdEstacion, pVenta.NumeroPosicionLocal, pVenta.NumeroGradoLocal,
                islero == null ? 0 : Convert.ToInt32(islero), pVenta.FechaInicial, pVenta.FechaFinal, pVenta.Volumen, pVenta.Dinero,
                pVenta.Precio, pVenta.VolumenInicial, pVenta.VolumenFinal, pVenta.DineroInicial, pVenta.DineroFinal, "", 0, "", "",
                "EFEC", null, true, 0, 0, null);
        }

        /// <summary>
        /// Guarda una venta de combustible: resuelve posicion, grado y producto por los numeros locales,
        /// la apertura del turno del islero y la autorizacion de credito; asigna el siguiente recibo de la
        /// estacion, guarda los pagos (sin pagos: uno por el dinero, EFECT si es de contado, CREDI si no)
        /// y enlaza la programacion de la terminal. Devuelve el recibo.
        /// </summary>
        private int guardarVenta(int pIdEstacion, int pNumeroPosicionLocal, int pNumeroGradoLocal, int pIdIslero,
            DateTime pFechaInicial, DateTime pFechaFinal, decimal pVolumen, decimal pDinero, decimal pPrecio,
            decimal pVolumenInicial, decimal pVolumenFinal, decimal pDineroInicial, decimal pDineroFinal, string pPlaca,
            int pKilometraje, string pIdentificadorWeb, string pNumeroAutorizacionOnLine, string pIdTipoTransaccion,
            string pIdEstadoTransaccionPago, bool pEsRecuperada, int pIdProgramacionTerminal, int pNumeroTerminalLocal,
            List<PagoVenta> pPagos)
        {
            // These ids stay 0 when the station has no position with that local number. The sale
            // is still stored, only without links to its equipment.
            int idPosicion = 0, idGrado = 0, idProducto = 0;
            // Position, grade and tank are resolved from the local numbers in one query. Ordering
            // by Activo descending prefers an active position and grade when an inactive one has
            // the same local number. A grade with no match yields IdGrado and IdProducto 0 through
            // the left joins.
            DataTable equipo = Conexion.TraerTabla(
                "SELECT p.IdPosicion, COALESCE(g.IdGrado, 0) AS IdGrado, COALESCE(t.IdProducto, 0) AS IdProducto "
                + "FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
                + "LEFT JOIN Grado g ON g.IdPosicion = p.IdPosicion AND g.NumeroGradoLocal = @grado "
                + "LEFT JOIN Tanque t ON t.IdTanque = g.IdTanque "
                + "WHERE d.IdEstacion = @idEstacion AND p.NumeroPosicionLocal = @posicion "
                + "ORDER BY p.Activo DESC, g.Activo DESC LIMIT 1",
                "@idEstacion", pIdEstacion, "@posicion", pNumeroPosicionLocal, "@grado", pNumeroGradoLocal);
            if (equipo.Rows.Count > 0)
            {
                idPosicion = Convert.ToInt32(equipo.Rows[0]["IdPosicion"]);
                idGrado = Convert.ToInt32(equipo.Rows[0]["IdGrado"]);
                idProducto = Convert.ToInt32(equipo.Rows[0]["IdProducto"]);
            }

            // Reads the latest shift opening of this seller at or before the sale start. That
            // value becomes FechaInicioTurno, which traerResumenTurno and
            // traerUltimasVentasPorPosicion match by exact equality.
            object apertura = Conexion.Escalar(
                "SELECT FechaApertura FROM Turno WHERE IdEstacion = @idEstacion AND IdIslero = @idIslero AND FechaApertura <= @fecha "
                + "ORDER BY FechaApertura DESC LIMIT 1",
                "@idEstacion", pIdEstacion, "@idIslero", pIdIslero, "@fecha", pFechaInicial);
            // With no shift found, the sale start itself is used. Such sales therefore group under
            // a shift key that no opened shift shares.
            DateTime fechaInicioTurno = apertura == null ? pFechaInicial : Convert.ToDateTime(apertura);

            // La autorizacion de credito viene de la programacion de la terminal o del numero de autorizacion
            // que recibio la terminal (el del sistema externo o, si es numerico, el IdAutorizacionOnLine local).
            object idAutorizacion = null;
            // The programming row is read only while it has no sale yet (IdVenta IS NULL). NULLIF
            // turns a stored 0 into NULL, so the next branch still tries the authorization number.
            if (pIdProgramacionTerminal > 0)
                idAutorizacion = Conexion.Escalar(
                    "SELECT NULLIF(IdAutorizacionOnLine, 0) FROM ProgramacionVenta WHERE IdEstacion = @idEstacion "
                    + "AND NumeroTerminalLocal = @terminal AND IdProgramacionTerminal = @programacion AND IdVenta IS NULL "
                    + "ORDER BY IdProgramacionVenta DESC LIMIT 1",
                    "@idEstacion", pIdEstacion, "@terminal", pNumeroTerminalLocal, "@programacion", pIdProgramacionTerminal);
            // A non-numeric authorization number becomes -1 for the id comparison. Example: "4512"
            // is matched both as NumeroAutorizacionOnLine and as IdAutorizacionOnLine 4512, and
            // the larger id wins when both match. "A-77" is matched only by its number.
            int idLocal;
            if (!int.TryParse(pNumeroAutorizacionOnLine, out idLocal))
                idLocal = -1;
            // Runs only when the programming gave no authorization and a number was received. MAX
            // returns one row even when nothing matches, so the result can be DBNull.
            if ((idAutorizacion == null || idAutorizacion == DBNull.Value) && !string.IsNullOrEmpty(pNumeroAutorizacionOnLine))
                idAutorizacion = Conexion.Escalar(
                    "SELECT MAX(IdAutorizacionOnLine) FROM AutorizacionOnLine WHERE IdEstacion = @idEstacion "
                    + "AND (NumeroAutorizacionOnLine = @numero OR IdAutorizacionOnLine = @idLocal)",
                    "@idEstacion", pIdEstacion, "@numero", pNumeroAutorizacionOnLine, "@idLocal", idLocal);
            // DBNull from either query is folded into null, so the insert receives a single kind
            // of missing value.
            if (idAutorizacion == DBNull.Value)
                idAutorizacion = null;

            // An empty transaction type defaults to EFEC, and this also decides the default
            // payment form further down.
            string idTipoTransaccion = string.IsNullOrEmpty(pIdTipoTransaccion) ? "EFEC" : pIdTipoTransaccion;

            // The receipt is computed inside the insert. The aggregate over the station's sales
            // always yields one row, so the first sale of a station gets COALESCE(NULL, 0) + 1 =
            // 1, and a station whose highest receipt is 57 gets 58. Descuento is stored as 0 and
            // DineroNeto equals Dinero. The second statement reads the new row back by
            // LAST_INSERT_ID to learn both its IdVenta and its receipt.
            DataTable nueva = Conexion.TraerTabla(
                "INSERT INTO Venta (IdEstacion, IdVentaLocal, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal, IdProducto, IdIslero, "
                + "FechaInicioTurno, FechaInicial, FechaFinal, Volumen, Dinero, Precio, VolumenInicial, VolumenFinal, DineroInicial, DineroFinal, "
                + "Descuento, DineroNeto, Placa, Kilometraje, IdentificadorWeb, NumeroAutorizacionOnLine, IdTipoTransaccion, "
                + "IdEstadoTransaccionPago, EsRecuperada, IdAutorizacionOnLine, IdProgramacionTerminal, NumeroTerminalLocal) "
                + "SELECT @idEstacion, COALESCE(MAX(IdVentaLocal), 0) + 1, @idPosicion, @posicion, @idGrado, @grado, @idProducto, @idIslero, "
                + "@fechaInicioTurno, @fechaInicial, @fechaFinal, @volumen, @dinero, @precio, @volumenInicial, @volumenFinal, @dineroInicial, "
                + "@dineroFinal, 0, @dinero, @placa, @kilometraje, @identificadorWeb, @numeroAutorizacion, @idTipoTransaccion, @estadoPago, "
                + "@esRecuperada, @idAutorizacion, @programacion, @terminal FROM Venta WHERE IdEstacion = @idEstacion; "
                + "SELECT IdVenta, IdVentaLocal FROM Venta WHERE IdVenta = LAST_INSERT_ID();",
                "@idEstacion", pIdEstacion, "@idPosicion", idPosicion, "@posicion", pNumeroPosicionLocal, "@idGrado", idGrado,
                "@grado", pNumeroGradoLocal, "@idProducto", idProducto, "@idIslero", pIdIslero, "@fechaInicioTurno", fechaInicioTurno,
                "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal, "@volumen", pVolumen, "@dinero", pDinero, "@precio", pPrecio,
                "@volumenInicial", pVolumenInicial, "@volumenFinal", pVolumenFinal, "@dineroInicial", pDineroInicial,
                "@dineroFinal", pDineroFinal, "@placa", Texto(pPlaca), "@kilometraje", pKilometraje, "@identificadorWeb", Texto(pIdentificadorWeb),
                "@numeroAutorizacion", Texto(pNumeroAutorizacionOnLine), "@idTipoTransaccion", idTipoTransaccion,
                "@estadoPago", Texto(pIdEstadoTransaccionPago), "@esRecuperada", pEsRecuperada, "@idAutorizacion", idAutorizacion,
                "@programacion", pIdProgramacionTerminal, "@terminal", pNumeroTerminalLocal);
            // No row back means nothing was inserted. The method returns 0 and writes no payments
            // and no programming link.
            if (nueva.Rows.Count == 0)
                return 0;
            // IdVenta keys the payments and programming link below, while the receipt is what
            // callers get back.
            int idVenta = Convert.ToInt32(nueva.Rows[0]["IdVenta"]);
            int recibo = Convert.ToInt32(nueva.Rows[0]["IdVentaLocal"]);

            // Given payments are stored exactly as sent, without going through agregarPago, so
            // their sum is not compared with Dinero. Example of the default path: a CRED sale of
            // 80000 with no payments gets a single CREDI payment of 80000.
            if (pPagos != null && pPagos.Count > 0)
            {
                foreach (PagoVenta pago in pPagos)
                    Conexion.Ejecutar(
                        "INSERT INTO PagoVenta (IdVenta, IdFormaPago, Valor, Referencia) VALUES (@idVenta, @idFormaPago, @valor, @referencia)",
                        "@idVenta", idVenta, "@idFormaPago", pago.idFormaPago, "@valor", pago.valor, "@referencia", Texto(pago.referenciaPago));
            }
            else
                Conexion.Ejecutar(
                    "INSERT INTO PagoVenta (IdVenta, IdFormaPago, Valor) VALUES (@idVenta, @idFormaPago, @valor)",
                    "@idVenta", idVenta, "@idFormaPago", idTipoTransaccion == "EFEC" ? "EFECT" : "CREDI", "@valor", pDinero);

            // Links the terminal programming to this sale, covering the case where the programming
            // arrived first; insertarProgramacionVenta covers the reverse order. Every unlinked
            // row with the same station, terminal and programming number is linked, not only the
            // row whose authorization was read.
            if (pIdProgramacionTerminal > 0)
                Conexion.Ejecutar(
                    "UPDATE ProgramacionVenta SET IdVenta = @idVenta WHERE IdEstacion = @idEstacion AND NumeroTerminalLocal = @terminal "
                    + "AND IdProgramacionTerminal = @programacion AND IdVenta IS NULL",
                    "@idVenta", idVenta, "@idEstacion", pIdEstacion, "@terminal", pNumeroTerminalLocal, "@programacion", pIdProgramacionTerminal);

            return recibo;
        }

        /// <summary>Preset enviado por el controlador; devuelve el IdProgramacionVenta.</summary>
        public int insertarProgramacion(IOTMensajes.MensajePreset pMensajePreset, string pIdTipoTransaccion)
        {
            // Dispenser, position and grade ids are looked up from the local numbers inside the
            // insert. A missing position or grade is stored as 0, but a missing dispenser is
            // stored as NULL because that subquery has no COALESCE. The programming date comes
            // from the database clock, and an unset shift start (MinValue) is stored as NULL
            // through Fecha.
            object id = Conexion.Escalar(
                "INSERT INTO ProgramacionVenta (IdEstacion, FechaProgramacion, NumeroTerminalLocal, IdTipoProgramacion, ValorProgramado, Placa, "
                + "Kilometraje, IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal, IdTipoTransaccion, IdIslero, FechaInicioTurno) "
                + "SELECT @idEstacion, NOW(), @terminal, @tipo, @valor, @placa, @kilometraje, "
                + "(SELECT p.IdDispensador FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
                + "WHERE d.IdEstacion = @idEstacion AND p.NumeroPosicionLocal = @posicion LIMIT 1), "
                + "COALESCE((SELECT p.IdPosicion FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
                + "WHERE d.IdEstacion = @idEstacion AND p.NumeroPosicionLocal = @posicion LIMIT 1), 0), @posicion, "
                + "COALESCE((SELECT g.IdGrado FROM Grado g JOIN Posicion p ON p.IdPosicion = g.IdPosicion JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
                + "WHERE d.IdEstacion = @idEstacion AND p.NumeroPosicionLocal = @posicion AND g.NumeroGradoLocal = @grado LIMIT 1), 0), @grado, "
                + "@idTipoTransaccion, @idIslero, @fechaInicioTurno; SELECT LAST_INSERT_ID();",
                "@idEstacion", pMensajePreset.idEstacion, "@terminal", pMensajePreset.numeroTerminalLocal, "@tipo", Texto(pMensajePreset.tipoProgramacion),
                "@valor", pMensajePreset.valorProgramado, "@placa", Texto(pMensajePreset.placa), "@kilometraje", pMensajePreset.kilometraje,
                "@posicion", pMensajePreset.numeroPosicionLocal, "@grado", pMensajePreset.numeroGradoLocal, "@idTipoTransaccion", pIdTipoTransaccion,
                "@idIslero", pMensajePreset.idIslero, "@fechaInicioTurno", Fecha(pMensajePreset.fechaInicioTurno));
            // Converts the value of the trailing SELECT LAST_INSERT_ID() into the new
            // IdProgramacionVenta. Unlike insertarProgramacionVenta, this row is not linked to any
            // sale here.
            return Convert.ToInt32(id);
        }

        /// <summary>
        /// Programacion de la terminal (fidelizacion, autorizacion). Si la venta de esa programacion ya
        /// llego, queda enlazada a ella y la venta toma la autorizacion.
        /// </summary>
        public bool insertarProgramacionVenta(ProgramacionVenta p)
        {
            // Given ids take priority: IdPosicion and IdGrado are resolved from the local numbers
            // only when they are 0 or less. IdVenta is filled when a sale with the same station,
            // terminal and programming number is already stored, which is the case where the sale
            // arrived first. The @programacion > 0 guard leaves IdVenta NULL for programming
            // number 0, so such rows never link. An unset programming date becomes the current
            // time.
            object id = Conexion.Escalar(
                "INSERT INTO ProgramacionVenta (IdEstacion, FechaProgramacion, IdProgramacionTerminal, NumeroTerminalLocal, IdTipoProgramacion, "
                + "ValorProgramado, Placa, Kilometraje, IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal, IdTipoTransaccion, "
                + "IdentificadorWeb, IdIslero, FechaInicioTurno, FechaInicioTurnoCerrada, Precio, IdAutorizacionOnLine, IdTipoIdentificacionFidelidad, "
                + "IdentificacionFidelidad, IdTipoSistemaFidelidad, PuntosRedimidosFidelidad, IdVenta) "
                + "VALUES (@idEstacion, @fecha, @programacion, @terminal, @tipo, @valor, @placa, @kilometraje, @idDispensador, "
                + "CASE WHEN @idPosicion > 0 THEN @idPosicion ELSE COALESCE((SELECT po.IdPosicion FROM Posicion po JOIN Dispensador d ON d.IdDispensador = po.IdDispensador "
                + "WHERE d.IdEstacion = @idEstacion AND po.NumeroPosicionLocal = @posicion LIMIT 1), 0) END, @posicion, "
                + "CASE WHEN @idGrado > 0 THEN @idGrado ELSE COALESCE((SELECT g.IdGrado FROM Grado g JOIN Posicion po ON po.IdPosicion = g.IdPosicion "
                + "JOIN Dispensador d ON d.IdDispensador = po.IdDispensador WHERE d.IdEstacion = @idEstacion AND po.NumeroPosicionLocal = @posicion "
                + "AND g.NumeroGradoLocal = @grado LIMIT 1), 0) END, @grado, @idTipoTransaccion, @identificadorWeb, @idIslero, @fechaInicioTurno, "
                + "@fechaInicioTurnoCerrada, @precio, @idAutorizacion, @tipoIdentificacion, @identificacion, @sistemaFidelidad, @puntosRedimidos, "
                + "(SELECT MAX(v.IdVenta) FROM Venta v WHERE v.IdEstacion = @idEstacion AND v.NumeroTerminalLocal = @terminal "
                + "AND v.IdProgramacionTerminal = @programacion AND @programacion > 0)); "
                + "SELECT LAST_INSERT_ID();",
                "@idEstacion", p.IdEstacion, "@fecha", p.FechaProgramacion == DateTime.MinValue ? DateTime.Now : p.FechaProgramacion,
                "@programacion", p.IdProgramacionTerminal, "@terminal", p.NumeroTerminalLocal, "@tipo", Texto(p.IdTipoProgramacion),
                "@valor", p.ValorProgramado, "@placa", Texto(p.Placa), "@kilometraje", p.Kilometraje, "@idDispensador", Texto(p.IdDispensador),
                "@idPosicion", p.IdPosicion, "@posicion", p.NumeroPosicionLocal, "@idGrado", p.IdGrado, "@grado", p.NumeroGradoLocal,
                "@idTipoTransaccion", Texto(p.IdTipoTransaccion), "@identificadorWeb", Texto(p.IdentificadorWeb), "@idIslero", p.IdIslero,
                "@fechaInicioTurno", Fecha(p.FechaInicioTurno), "@fechaInicioTurnoCerrada", Fecha(p.FechaInicioTurnoCerrada), "@precio", p.Precio,
                "@idAutorizacion", p.IdAutorizacionOnLine, "@tipoIdentificacion", Texto(p.IdTipoIdentificacionFidelidad),
                "@identificacion", Texto(p.IdentificacionFidelidad), "@sistemaFidelidad", Texto(p.IdTipoSistemaFedelidad),
                "@puntosRedimidos", p.PuntosRedimidosFidelidad);
            int idProgramacion = Convert.ToInt32(id);
            // When the programming brings an authorization, it is copied onto the linked sale, but
            // only if that sale has none yet. If no sale was linked, the join finds nothing;
            // guardarVenta later picks the authorization up from the programming row.
            if (idProgramacion > 0 && p.IdAutorizacionOnLine > 0)
                Conexion.Ejecutar(
                    "UPDATE Venta v JOIN ProgramacionVenta p ON p.IdVenta = v.IdVenta SET v.IdAutorizacionOnLine = p.IdAutorizacionOnLine "
                    + "WHERE p.IdProgramacionVenta = @id AND v.IdAutorizacionOnLine IS NULL",
                    "@id", idProgramacion);
            return idProgramacion > 0;
        }

        public DataTable traerProgramacionVenta(int pIdVenta)
        {
            // Returns at most one row, the newest programming linked to the sale. Text columns
            // come back empty instead of NULL. The dates fall back step by step:
            // FechaInicioTurnoCerrada is the closed-shift date, else the shift start, else the
            // programming date.
            return Conexion.TraerTabla(
                "SELECT IdProgramacionVenta, FechaProgramacion, IdEstacion, IdProgramacionTerminal, NumeroTerminalLocal, "
                + "COALESCE(IdTipoProgramacion, '') AS IdTipoProgramacion, ValorProgramado, COALESCE(Placa, '') AS Placa, Kilometraje, "
                + "COALESCE(IdDispensador, '') AS IdDispensador, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal, "
                + "COALESCE(IdTipoTransaccion, '') AS IdTipoTransaccion, COALESCE(IdentificadorWeb, '') AS IdentificadorWeb, IdIslero, "
                + "COALESCE(FechaInicioTurno, FechaProgramacion) AS FechaInicioTurno, "
                + "COALESCE(FechaInicioTurnoCerrada, FechaInicioTurno, FechaProgramacion) AS FechaInicioTurnoCerrada, Precio, IdAutorizacionOnLine, "
                + "COALESCE(IdTipoIdentificacionFidelidad, '') AS IdTipoIdentificacionFidelidad, COALESCE(IdentificacionFidelidad, '') AS IdentificacionFidelidad, "
                + "COALESCE(IdTipoSistemaFidelidad, '') AS IdTipoSistemaFidelidad, PointsEarned, PuntosRedimidosFidelidad "
                + "FROM ProgramacionVenta WHERE IdVenta = @idVenta ORDER BY IdProgramacionVenta DESC LIMIT 1",
                "@idVenta", pIdVenta);
        }

        /// <summary>Placa, kilometraje e identificador que llegan despues de la venta (por recibo).</summary>
        public bool insertarInformacionAdicionalVenta(Venta pVenta)
        {
            // Updates only what was supplied. An empty or null plate or identifier keeps the
            // stored value, because NULLIF turns '' into NULL and COALESCE falls back. A mileage
            // of 0 or less keeps the stored mileage. The sale is found by station and receipt, and
            // true means Ejecutar reported a positive count.
            return Conexion.Ejecutar(
                "UPDATE Venta SET Placa = COALESCE(NULLIF(@placa, ''), Placa), "
                + "Kilometraje = CASE WHEN @kilometraje > 0 THEN @kilometraje ELSE Kilometraje END, "
                + "IdentificadorWeb = COALESCE(NULLIF(@identificadorWeb, ''), IdentificadorWeb) "
                + "WHERE IdEstacion = @idEstacion AND IdVentaLocal = @recibo",
                "@placa", pVenta.placa ?? "", "@kilometraje", pVenta.kilometraje, "@identificadorWeb", pVenta.identificadorWeb ?? "",
                "@idEstacion", pVenta.idEstacion, "@recibo", pVenta.idVentaLocal) > 0;
        }

        /// <summary>Agrega un pago a la venta (por recibo); lo que paga se descuenta del efectivo.</summary>
        public bool ActualizarPagoVentaCombustible(int pIdEstacion, PagoVentaCombustible pPago)
        {
            // The receipt is translated to IdVenta first. A null result means no sale has that
            // receipt, and false is returned without writing anything.
            object idVenta = Conexion.Escalar("SELECT IdVenta FROM Venta WHERE IdEstacion = @idEstacion AND IdVentaLocal = @recibo",
                "@idEstacion", pIdEstacion, "@recibo", pPago.IdVentaLocal);
            if (idVenta == null)
                return false;
            // The payment goes through agregarPago, so a payment that is not EFECT lowers the cash
            // payment by the same value.
            agregarPago(Convert.ToInt32(idVenta), pPago.IdFormaPago, pPago.Valor, pPago.Referencia);
            return true;
        }

        /// <summary>Inserta un pago; si no es en efectivo, su valor se resta del pago en efectivo de la venta.</summary>
        private void agregarPago(int pIdVenta, string pIdFormaPago, decimal pValor, string pReferencia)
        {
            // Both statements run in one call, the update first. The update acts only when the new
            // form is not EFECT, lowering every active EFECT payment of the sale by the new value,
            // clamped at 0 by GREATEST. Example: EFECT 50000 plus a card payment of 20000 leaves
            // EFECT at 30000 next to the new 20000 row. A card payment of 60000 leaves EFECT at 0.
            // A new EFECT payment is simply added.
            Conexion.Ejecutar(
                "UPDATE PagoVenta SET Valor = GREATEST(Valor - @valor, 0) WHERE IdVenta = @idVenta AND IdFormaPago = 'EFECT' "
                + "AND Anulado = 0 AND @idFormaPago <> 'EFECT'; "
                + "INSERT INTO PagoVenta (IdVenta, IdFormaPago, Valor, Referencia) VALUES (@idVenta, @idFormaPago, @valor, @referencia);",
                "@idVenta", pIdVenta, "@idFormaPago", pIdFormaPago, "@valor", pValor, "@referencia", Texto(pReferencia));
        }

        public int insertarConsignacion(ConsignacionTurno pConsignacion)
        {
            // Stores a shift deposit and returns its new id from LAST_INSERT_ID. An unset deposit
            // date becomes the current time of this process. Rows are keyed by station, seller and
            // shift start, the same key traerResumenTurno totals in its last table.
            object id = Conexion.Escalar(
                "INSERT INTO ConsignacionTurno (IdEstacion, IdIslero, FechaInicioTurno, FechaConsignacion, Valor, Referencia) "
                + "VALUES (@idEstacion, @idIslero, @fechaInicioTurno, @fecha, @valor, @referencia); SELECT LAST_INSERT_ID();",
                "@idEstacion", pConsignacion.IdEstacion, "@idIslero", pConsignacion.IdIslero, "@fechaInicioTurno", pConsignacion.FechaInicioTurno,
                "@fecha", pConsignacion.FechaConsignacion == DateTime.MinValue ? DateTime.Now : pConsignacion.FechaConsignacion,
                "@valor", pConsignacion.Valor, "@referencia", Texto(pConsignacion.Referencia));
            return Convert.ToInt32(id);
        }

        // ------------------------------------------------------------ combustible: consultas

        /// <summary>T0 la venta del recibo, T1 sus pagos.</summary>
        public DataSet traerVenta(int pRecibo, int pIdEstacion)
        {
            // The first statement stores the sale's IdVenta in the session variable @idVenta, and
            // both following queries read it, including the payment query in SqlPagosVenta. When
            // no sale has that receipt, the variable is NULL and both tables come back empty.
            return Conexion.TraerDataSet(
                "SET @idVenta = (SELECT IdVenta FROM Venta WHERE IdEstacion = @idEstacion AND IdVentaLocal = @recibo); "
                + SqlVenta + "WHERE v.IdVenta = @idVenta; " + SqlPagosVenta + ";",
                "@idEstacion", pIdEstacion, "@recibo", pRecibo);
        }

        /// <summary>T0 la ultima venta de la posicion, T1 sus pagos.</summary>
        public DataSet traerVentaporPosicion(int pIdPosicion, int pIdEstacion)
        {
            // Same two-table shape as traerVenta. The sale is the highest IdVenta of that position
            // id in the station, which is the latest one stored regardless of its shift or state.
            return Conexion.TraerDataSet(
                "SET @idVenta = (SELECT MAX(IdVenta) FROM Venta WHERE IdEstacion = @idEstacion AND IdPosicion = @idPosicion); "
                + SqlVenta + "WHERE v.IdVenta = @idVenta; " + SqlPagosVenta + ";",
                "@idEstacion", pIdEstacion, "@idPosicion", pIdPosicion);
        }

        /// <summary>Ultima venta de cada posicion en el turno del islero.</summary>
        public DataTable traerUltimasVentasPorPosicion(int pIdEstacion, DateTime pFechaInicioTurno, int pIdIslero)
        {
            // For each local position number, the highest IdVenta in the seller's shift is taken,
            // and the full SqlVenta columns are then read for those ids. The shift is matched by
            // exact equality of FechaInicioTurno, as guardarVenta stores it.
            return Conexion.TraerTabla(
                SqlVenta + "WHERE v.IdVenta IN (SELECT MAX(v2.IdVenta) FROM Venta v2 WHERE v2.IdEstacion = @idEstacion "
                + "AND v2.IdIslero = @idIslero AND v2.FechaInicioTurno = @fechaInicioTurno GROUP BY v2.NumeroPosicionLocal) "
                + "ORDER BY v.NumeroPosicionLocal",
                "@idEstacion", pIdEstacion, "@idIslero", pIdIslero, "@fechaInicioTurno", pFechaInicioTurno);
        }

        /// <summary>
        /// Resumen del turno: T0 por producto, T1 por forma de pago, T2 ventas de tienda, T3 consignaciones.
        /// </summary>
        public DataSet traerResumenTurno(int pIdIslero, DateTime pFechaInicioTurno, int pIdEstacion)
        {
            // Returns four result sets, all filtered by station, seller and exact shift start.
            // These are fuel totals per product (with DineroNeto summed as Dinero), active
            // payments per form, shop sales that are not annulled, and deposits. The last two use
            // COUNT and COALESCE(SUM, 0), so each always returns one row, with totals of 0 for an
            // empty shift. The first two return no rows when the shift has no fuel sales.
            return Conexion.TraerDataSet(
                "SELECT v.IdProducto, COALESCE(pr.NombreProducto, '') AS NombreProducto, COUNT(*) AS NumeroVentas, SUM(v.Volumen) AS Volumen, "
                + "SUM(v.DineroNeto) AS Dinero FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "WHERE v.IdEstacion = @idEstacion AND v.IdIslero = @idIslero AND v.FechaInicioTurno = @fechaInicioTurno "
                + "GROUP BY v.IdProducto, pr.NombreProducto ORDER BY v.IdProducto; "
                + "SELECT pv.IdFormaPago, COALESCE(fp.FormaPago, pv.IdFormaPago) AS FormaPago, SUM(pv.Valor) AS Valor "
                + "FROM PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta LEFT JOIN FormaPago fp ON fp.IdFormaPago = pv.IdFormaPago "
                + "WHERE v.IdEstacion = @idEstacion AND v.IdIslero = @idIslero AND v.FechaInicioTurno = @fechaInicioTurno AND pv.Anulado = 0 "
                + "GROUP BY pv.IdFormaPago, fp.FormaPago ORDER BY pv.IdFormaPago; "
                + "SELECT COUNT(*) AS NumeroVentas, COALESCE(SUM(ValorNeto), 0) AS ValorNeto FROM VentaCanastilla "
                + "WHERE IdEstacion = @idEstacion AND IdIslero = @idIslero AND FechaInicioTurno = @fechaInicioTurno AND Anulada = 0; "
                + "SELECT COUNT(*) AS NumeroConsignaciones, COALESCE(SUM(Valor), 0) AS Valor FROM ConsignacionTurno "
                + "WHERE IdEstacion = @idEstacion AND IdIslero = @idIslero AND FechaInicioTurno = @fechaInicioTurno;",
                "@idEstacion", pIdEstacion, "@idIslero", pIdIslero, "@fechaInicioTurno", pFechaInicioTurno);
        }

        /// <summary>
        /// Identificadores de credito del propietario de la estacion para operar sin conexion: los
        /// creados o con movimientos de saldo desde la ultima actualizacion de la terminal.
        /// </summary>
        public DataSet traerCreditosContingencia(int pIdEstacion, DateTime pFechaUltimaActualizacion)
        {
            // An identifier is included when it was created on or after the given date, or when
            // its account has any balance movement since then. Joining Estacion by owner brings
            // identifiers from every station of the same owner. Inactive identifiers, vehicles and
            // accounts are still returned, each with its Activo flag.
            return Conexion.TraerDataSet(
                "SELECT i.IdIdentificador, i.IdentificadorWeb, i.IdTipoIdentificador, i.Activo AS IdentificadorActivo, ve.IdVehiculo, ve.Placa, "
                + "ve.Activo AS VehiculoActivo, c.IdCuentaClienteEDS, c.Saldo, c.Activo AS CuentaActiva, cl.IdClienteEDS, cl.Nombre AS NombreCliente "
                + "FROM Identificador i JOIN Vehiculo ve ON ve.IdVehiculo = i.IdVehiculo "
                + "JOIN CuentaClienteEDS c ON c.IdCuentaClienteEDS = ve.IdCuentaClienteEDS "
                + "JOIN ClienteEDS cl ON cl.IdClienteEDS = c.IdClienteEDS "
                + "JOIN Estacion e ON e.IdPropietarioEDS = i.IdPropietarioEDS "
                + "WHERE e.IdEstacion = @idEstacion AND (i.FechaCreacion >= @fecha OR EXISTS (SELECT 1 FROM MovimientoSaldoCuenta m "
                + "WHERE m.IdCuentaClienteEDS = c.IdCuentaClienteEDS AND m.Fecha >= @fecha)) ORDER BY i.IdIdentificador",
                "@idEstacion", pIdEstacion, "@fecha", pFechaUltimaActualizacion);
        }

        public DataSet traerVentaByIdVenta(int pIdVenta, int pIdEstacion)
        {
            // Unlike TraerVentaResumida, the id must also belong to the given station, so an id
            // from another station returns an empty table.
            return Conexion.TraerDataSet(SqlVenta + "WHERE v.IdVenta = @idVenta AND v.IdEstacion = @idEstacion",
                "@idVenta", pIdVenta, "@idEstacion", pIdEstacion);
        }

        /// <summary>Ventas del mes de pFechaInicial (exportacion a Excel).</summary>
        public DataTable TraerVentasMes(int pIdEstacion, DateTime pFechaInicial)
        {
            // The range starts at midnight on the first day of pFechaInicial's month and ends
            // before the first day of the next month. For example, any time on the 17th gives the
            // 1st through to the 1st of the following month. AddMonths carries December over into
            // January of the next year.
            DateTime inicio = new DateTime(pFechaInicial.Year, pFechaInicial.Month, 1);
            // Columns are renamed for the export (Recibo, Posicion, Grado, Producto,
            // TipoTransaccion). The seller becomes a single trimmed name, which is empty when no
            // seller matches.
            return Conexion.TraerTabla(
                "SELECT v.IdVentaLocal AS Recibo, v.FechaInicial, v.FechaFinal, v.NumeroPosicionLocal AS Posicion, v.NumeroGradoLocal AS Grado, "
                + "COALESCE(pr.NombreProducto, '') AS Producto, v.Precio, v.Volumen, v.Dinero, v.Descuento, v.DineroNeto, "
                + "COALESCE(v.Placa, '') AS Placa, v.Kilometraje, COALESCE(tt.NombreTipoTransaccion, v.IdTipoTransaccion) AS TipoTransaccion, "
                + "TRIM(CONCAT(COALESCE(i.Nombres, ''), ' ', COALESCE(i.Apellidos, ''))) AS Islero, v.EsRecuperada "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto LEFT JOIN Islero i ON i.IdIslero = v.IdIslero "
                + "LEFT JOIN TipoTransaccion tt ON tt.IdTipoTransaccion = v.IdTipoTransaccion "
                + "WHERE v.IdEstacion = @idEstacion AND v.FechaFinal >= @inicio AND v.FechaFinal < @fin ORDER BY v.FechaFinal",
                "@idEstacion", pIdEstacion, "@inicio", inicio, "@fin", inicio.AddMonths(1));
        }

        public DataSet TraerUltimasVentasResumida(int pIdEstacion)
        {
            // Returns the latest ten sales by IdVenta, which is the order of storage, not of sale
            // time. Recovered sales stored late therefore appear at the top.
            return Conexion.TraerDataSet(SqlVenta + "WHERE v.IdEstacion = @idEstacion ORDER BY v.IdVenta DESC LIMIT 10",
                "@idEstacion", pIdEstacion);
        }

        public DataSet TraerVentasRecuperadasResumida(int pIdEstacion, DateTime pFecha)
        {
            // Returns only recovered sales (EsRecuperada = 1, as set by insertarVentaBeagle and
            // DividirVentaRecuperada) whose end falls on the calendar day of pFecha. The time part
            // of pFecha is ignored.
            return Conexion.TraerDataSet(
                SqlVenta + "WHERE v.IdEstacion = @idEstacion AND v.EsRecuperada = 1 AND v.FechaFinal >= @dia AND v.FechaFinal < @diaSiguiente "
                + "ORDER BY v.FechaFinal DESC",
                "@idEstacion", pIdEstacion, "@dia", pFecha.Date, "@diaSiguiente", pFecha.Date.AddDays(1));
        }

        public DataSet TraerVentaResumidaPorIdVentaLocal(int pIdEstacion, int pIdVentaLocal)
        {
            // Finds the sale by its station receipt instead of by IdVenta.
            return Conexion.TraerDataSet(SqlVenta + "WHERE v.IdEstacion = @idEstacion AND v.IdVentaLocal = @recibo",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal);
        }

        public DataSet TraerVentaResumida(int pIdVenta)
        {
            // There is no station filter here; the IdVenta alone selects the sale.
            return Conexion.TraerDataSet(SqlVenta + "WHERE v.IdVenta = @idVenta", "@idVenta", pIdVenta);
        }

        /// <summary>
        /// Busqueda de ventas. Un filtro cuenta si tiene valor: recibo, dinero, volumen e islero mayores
        /// que 0, placa no vacia (contiene), fechas distintas de MinValue (dias completos), listas solo si
        /// su bandera es true. Sin fechas devuelve las 100 ultimas.
        /// </summary>
        public DataSet TraerVentaResumidaFiltros(int pIdEstacion, int pIdVentaLocal, DateTime pFechaInicial, DateTime pFechaFinal, int pDinero,
            decimal pVolumen, string pPlaca, List<int> pPosiciones, bool pFiltrarPosiciones, List<int> pProductos, bool pFiltrarProductos,
            List<string> pTiposTransaccion, bool pFiltrarTiposTransaccion, int pIdIslero)
        {
            // Parameters are collected as alternating names and values, the form Conexion takes,
            // and each active filter appends both its SQL fragment and its pair.
            List<object> parametros = new List<object> { "@idEstacion", pIdEstacion };
            // The station always filters; every other condition is appended with AND.
            string sql = SqlVenta + "WHERE v.IdEstacion = @idEstacion";
            if (pIdVentaLocal > 0)
            {
                sql += " AND v.IdVentaLocal = @recibo";
                parametros.AddRange(new object[] { "@recibo", pIdVentaLocal });
            }
            // Dates filter only when both are set; a single set date is ignored.
            bool conFechas = pFechaInicial != DateTime.MinValue && pFechaFinal != DateTime.MinValue;
            if (conFechas)
            {
                sql += " AND v.FechaFinal >= @fechaInicial AND v.FechaFinal < @fechaFinal";
                // Covers whole days: the start is cut to midnight and the end moved to the
                // following midnight, exclusive. Example: 15:30 on day 3 to 08:00 on day 5 selects
                // FechaFinal from 00:00 on day 3 up to, but not including, 00:00 on day 6.
                parametros.AddRange(new object[] { "@fechaInicial", pFechaInicial.Date, "@fechaFinal", pFechaFinal.Date.AddDays(1) });
            }
            if (pDinero > 0)
            {
                sql += " AND v.Dinero = @dinero";
                parametros.AddRange(new object[] { "@dinero", pDinero });
            }
            if (pVolumen > 0)
            {
                sql += " AND v.Volumen = @volumen";
                parametros.AddRange(new object[] { "@volumen", pVolumen });
            }
            if (!string.IsNullOrEmpty(pPlaca))
            {
                sql += " AND v.Placa LIKE CONCAT('%', @placa, '%')";
                parametros.AddRange(new object[] { "@placa", pPlaca });
            }
            if (pIdIslero > 0)
            {
                sql += " AND v.IdIslero = @idIslero";
                parametros.AddRange(new object[] { "@idIslero", pIdIslero });
            }
            // Lista expands each list into one named parameter per value. A list is ignored unless
            // its flag is true and it has items, which also keeps an empty IN () out of the SQL.
            // Positions and products filter by database id, not by local number.
            if (pFiltrarPosiciones && pPosiciones != null && pPosiciones.Count > 0)
                sql += " AND v.IdPosicion IN (" + Lista("@pos", pPosiciones, parametros) + ")";
            if (pFiltrarProductos && pProductos != null && pProductos.Count > 0)
                sql += " AND v.IdProducto IN (" + Lista("@prod", pProductos, parametros) + ")";
            if (pFiltrarTiposTransaccion && pTiposTransaccion != null && pTiposTransaccion.Count > 0)
                sql += " AND v.IdTipoTransaccion IN (" + Lista("@tipo", pTiposTransaccion, parametros) + ")";
            // Only searches without dates are capped at 100 rows; a search with dates returns
            // every match. The IdVenta tiebreak keeps sales with the same end time in a stable
            // order.
            sql += " ORDER BY v.FechaFinal DESC, v.IdVenta DESC" + (conFechas ? "" : " LIMIT 100");
            return Conexion.TraerDataSet(sql, parametros.ToArray());
        }

        /// <summary>
        /// Autoverificacion diaria por posicion y grado: lecturas de totalizadores (primera inicial,
        /// ultima final) contra la suma de las ventas, entre los dias de pFechaInicio y pFechaFin.
        /// </summary>
        public DataSet TraerReporteAutoverficacion(int pIdEstacion, string pFechaInicio, string pFechaFin)
        {
            // Groups by position, grade and product name. The first reading is the lowest initial
            // totalizer and the last reading the highest final one. Example: VolumenInicial 1000.0
            // and VolumenFinal 1250.0 with sales summing to 248.0 give TotalVolumen 250.0 and
            // DiferenciaVolumen 2.0. Sales split off by DividirVentaRecuperada (IdVentaOriginal
            // set) are left out. The day bounds are strings passed to DATE(), so the caller
            // decides their format.
            return Conexion.TraerDataSet(
                "SELECT v.NumeroPosicionLocal AS Posicion, COALESCE(pr.NombreProducto, '') AS Producto, "
                + "MIN(v.VolumenInicial) AS VolumenInicial, MAX(v.VolumenFinal) AS VolumenFinal, MAX(v.VolumenFinal) - MIN(v.VolumenInicial) AS TotalVolumen, "
                + "MIN(v.DineroInicial) AS DineroInicial, MAX(v.DineroFinal) AS DineroFinal, MAX(v.DineroFinal) - MIN(v.DineroInicial) AS TotalDinero, "
                + "SUM(v.Dinero) AS TotalVentaDinero, SUM(v.Volumen) AS TotalVentaVolumen, "
                + "MAX(v.VolumenFinal) - MIN(v.VolumenInicial) - SUM(v.Volumen) AS DiferenciaVolumen, "
                + "MAX(v.DineroFinal) - MIN(v.DineroInicial) - SUM(v.Dinero) AS DiferenciaDinero "
                + "FROM Venta v LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "WHERE v.IdEstacion = @idEstacion AND v.IdVentaOriginal IS NULL AND DATE(v.FechaFinal) BETWEEN DATE(@inicio) AND DATE(@fin) "
                + "GROUP BY v.NumeroPosicionLocal, v.NumeroGradoLocal, pr.NombreProducto ORDER BY v.NumeroPosicionLocal, v.NumeroGradoLocal",
                "@idEstacion", pIdEstacion, "@inicio", pFechaInicio, "@fin", pFechaFin);
        }

        // ------------------------------------------------------------ combustible: cambios desde la web

        public bool ActualizarDatosVenta(int pIdVenta, string pFechaInicial, string pFechaFinal, string pPrecio, string pVolumen, string pDinero,
            string pDescuento, string pDineroNeto)
        {
            // All values arrive as strings and are bound as parameters, leaving conversion to the
            // database. Only the Venta row changes; its PagoVenta rows keep their values.
            return Conexion.Ejecutar(
                "UPDATE Venta SET FechaInicial = @fechaInicial, FechaFinal = @fechaFinal, Precio = @precio, Volumen = @volumen, Dinero = @dinero, "
                + "Descuento = @descuento, DineroNeto = @dineroNeto WHERE IdVenta = @idVenta",
                "@fechaInicial", pFechaInicial, "@fechaFinal", pFechaFinal, "@precio", pPrecio, "@volumen", pVolumen, "@dinero", pDinero,
                "@descuento", pDescuento, "@dineroNeto", pDineroNeto, "@idVenta", pIdVenta) > 0;
        }

        public bool ActualizarKilometrajeVenta(int pIdVenta, int pKilometraje)
        {
            // A mileage of 0 is written as given, unlike insertarInformacionAdicionalVenta, which
            // keeps the stored value in that case.
            return Conexion.Ejecutar("UPDATE Venta SET Kilometraje = @kilometraje WHERE IdVenta = @idVenta",
                "@kilometraje", pKilometraje, "@idVenta", pIdVenta) > 0;
        }

        public bool ActualizarPlacaVenta(int pIdVenta, string pPlaca)
        {
            // An empty plate becomes NULL through Texto, which SqlVenta reads back as ''.
            return Conexion.Ejecutar("UPDATE Venta SET Placa = @placa WHERE IdVenta = @idVenta",
                "@placa", Texto(pPlaca), "@idVenta", pIdVenta) > 0;
        }

        /// <summary>
        /// Separa pValor de la venta en una venta nueva (nuevo recibo, recuperada, descuento 0, volumen
        /// en proporcion, IdVentaOriginal = la venta); la venta original queda con el resto y su pago
        /// principal baja en pValor, que pasa a la venta nueva. Devuelve el recibo nuevo o 0.
        /// </summary>
        public int DividirVentaRecuperada(int pIdVenta, decimal pValor)
        {
            // Only Dinero and DineroNeto of the source sale are checked here; the insert below
            // copies the other columns straight from the source row.
            DataTable venta = Conexion.TraerTabla("SELECT IdEstacion, Dinero, DineroNeto FROM Venta WHERE IdVenta = @idVenta",
                "@idVenta", pIdVenta);
            // Returns 0 without writing when the sale is unknown or the value is 0 or less.
            if (venta.Rows.Count == 0 || pValor <= 0)
                return 0;
            decimal dinero = Convert.ToDecimal(venta.Rows[0]["Dinero"]);
            // Also rejects a sale with no money, since the volume share divides by Dinero, and a
            // value above DineroNeto. A value equal to DineroNeto is allowed and leaves the
            // original's DineroNeto at 0.
            if (dinero <= 0 || pValor > Convert.ToDecimal(venta.Rows[0]["DineroNeto"]))
                return 0;

            // The new row gets the station's next receipt, a volume in proportion to the value
            // rounded to three decimals, EsRecuperada 1, a discount of 0 and IdVentaOriginal
            // pointing back. Example: a sale of 10.000 volume and 50000 money split by 20000 gives
            // a new sale with ROUND(10 * 20000 / 50000, 3) = 4.000 volume and 20000 money.
            // Readings and times are copied unchanged, so both rows share the same totalizer
            // range.
            DataTable nueva = Conexion.TraerTabla(
                "INSERT INTO Venta (IdEstacion, IdVentaLocal, IdPosicion, NumeroPosicionLocal, IdGrado, NumeroGradoLocal, IdProducto, IdIslero, "
                + "FechaInicioTurno, FechaInicial, FechaFinal, Volumen, Dinero, Precio, VolumenInicial, VolumenFinal, DineroInicial, DineroFinal, "
                + "Descuento, DineroNeto, Placa, Kilometraje, IdentificadorWeb, NumeroAutorizacionOnLine, IdTipoTransaccion, EsRecuperada, "
                + "IdVentaOriginal, NumeroTerminalLocal) "
                + "SELECT v.IdEstacion, (SELECT MAX(v2.IdVentaLocal) + 1 FROM Venta v2 WHERE v2.IdEstacion = v.IdEstacion), v.IdPosicion, "
                + "v.NumeroPosicionLocal, v.IdGrado, v.NumeroGradoLocal, v.IdProducto, v.IdIslero, v.FechaInicioTurno, v.FechaInicial, v.FechaFinal, "
                + "ROUND(v.Volumen * @valor / v.Dinero, 3), @valor, v.Precio, v.VolumenInicial, v.VolumenFinal, v.DineroInicial, v.DineroFinal, "
                + "0, @valor, v.Placa, v.Kilometraje, v.IdentificadorWeb, v.NumeroAutorizacionOnLine, v.IdTipoTransaccion, 1, v.IdVenta, "
                + "v.NumeroTerminalLocal FROM Venta v WHERE v.IdVenta = @idVenta; "
                + "SELECT IdVenta, IdVentaLocal, Volumen FROM Venta WHERE IdVenta = LAST_INSERT_ID();",
                "@idVenta", pIdVenta, "@valor", pValor);
            // No row back means nothing was inserted, and the original sale has not been changed
            // yet.
            if (nueva.Rows.Count == 0)
                return 0;
            int idNueva = Convert.ToInt32(nueva.Rows[0]["IdVenta"]);

            // The form of the largest active payment is taken as the main one. With no active
            // payment, EFECT is used for the new sale's payment.
            object formaPago = Conexion.Escalar(
                "SELECT IdFormaPago FROM PagoVenta WHERE IdVenta = @idVenta AND Anulado = 0 ORDER BY Valor DESC LIMIT 1", "@idVenta", pIdVenta);
            // The original loses the volume the new row actually stored, read back after rounding,
            // so the two volumes still add up to the old total; in the example 10.000 becomes
            // 6.000. Only the single largest active payment of that form is lowered, clamped at 0.
            // The new sale gets one payment of that form for the full value.
            Conexion.Ejecutar(
                "UPDATE Venta SET Volumen = Volumen - @volumen, Dinero = Dinero - @valor, DineroNeto = DineroNeto - @valor WHERE IdVenta = @idVenta; "
                + "UPDATE PagoVenta SET Valor = GREATEST(Valor - @valor, 0) WHERE IdVenta = @idVenta AND IdFormaPago = @idFormaPago AND Anulado = 0 "
                + "ORDER BY Valor DESC LIMIT 1; "
                + "INSERT INTO PagoVenta (IdVenta, IdFormaPago, Valor) VALUES (@idNueva, @idFormaPago, @valor);",
                "@volumen", Convert.ToDecimal(nueva.Rows[0]["Volumen"]), "@valor", pValor, "@idVenta", pIdVenta, "@idNueva", idNueva,
                "@idFormaPago", formaPago == null ? "EFECT" : formaPago.ToString());
            return Convert.ToInt32(nueva.Rows[0]["IdVentaLocal"]);
        }

        /// <summary>
        /// Pasa una venta de contado (recibo) a credito del vehiculo de la placa (del propietario de la
        /// estacion): la venta queda CRED con la placa y el kilometraje, su pago en efectivo pasa a CREDI
        /// y lo pagado en efectivo se descuenta de la cuenta (movimiento VENTA). T0.Rows[0][0] = "OK" o el motivo.
        /// </summary>
        public DataSet ConvertirVentaEfectivoACredito(int pIdEstacion, int pIdVentaLocal, string pPlaca, int pKilometraje)
        {
            // The vehicle must be active, have exactly this plate and belong to the station's
            // owner; a null plate searches for ''. The given mileage is written onto the sale when
            // it is 0 or more.
            DataTable vehiculo = Conexion.TraerTabla(
                SqlVehiculoCredito + "WHERE e.IdEstacion = @idEstacion AND ve.Placa = @placa AND ve.Activo = 1 LIMIT 1",
                "@idEstacion", pIdEstacion, "@placa", pPlaca ?? "");
            return Mensaje(convertirACredito(pIdEstacion, pIdVentaLocal, vehiculo, pKilometraje));
        }

        /// <summary>Igual que la anterior, buscando el vehiculo por su identificador.</summary>
        public DataSet ConvertirVentaEfectivoACredito(int pRecibo, int pIdEstacion, string pIdentificador, string pIdTipoIdentificador)
        {
            // The identifier, its type and the vehicle must all be active.
            DataTable vehiculo = Conexion.TraerTabla(
                SqlVehiculoCredito + "JOIN Identificador i ON i.IdVehiculo = ve.IdVehiculo "
                + "WHERE e.IdEstacion = @idEstacion AND i.IdentificadorWeb = @identificador AND i.IdTipoIdentificador = @tipo "
                + "AND i.Activo = 1 AND ve.Activo = 1 LIMIT 1",
                "@idEstacion", pIdEstacion, "@identificador", pIdentificador ?? "", "@tipo", pIdTipoIdentificador ?? "");
            // Passes mileage -1, which convertirACredito treats as keeping the stored mileage.
            return Mensaje(convertirACredito(pIdEstacion, pRecibo, vehiculo, -1));
        }

        /// <summary>Vehiculo y su cuenta; SaldoDisponible = Saldo menos lo reservado por autorizaciones SKY vigentes.</summary>
        private const string SqlVehiculoCredito =
            "SELECT ve.IdVehiculo, ve.Placa, c.IdCuentaClienteEDS, c.Activo AS CuentaActiva, c.Saldo - (SELECT IFNULL(SUM(a.Dinero), 0) "
            + "FROM AutorizacionOnLine a WHERE a.IdCuentaClienteEDS = c.IdCuentaClienteEDS AND a.IdTipoSistema = 'SKY' "
            + "AND a.IdEstadoAutorizacion = 'AUTO' AND a.Sincronizado = 0 AND a.VentaZero = 0 "
            + "AND a.FechaAutorizacion >= NOW() - INTERVAL 1 DAY) AS SaldoDisponible "
            + "FROM Vehiculo ve JOIN CuentaClienteEDS c ON c.IdCuentaClienteEDS = ve.IdCuentaClienteEDS "
            + "JOIN Estacion e ON e.IdPropietarioEDS = ve.IdPropietarioEDS ";

        /// <summary>
        /// Checks run in a fixed order, and the first failure is returned as its message with
        /// nothing written: missing receipt, type other than EFEC, an APRO or PANU card state, no
        /// vehicle, inactive account, no active cash payment, and then balance. Only when every
        /// check passes is the conversion written and "OK" returned.
        /// </summary>
        private string convertirACredito(int pIdEstacion, int pIdVentaLocal, DataTable pVehiculo, int pKilometraje)
        {
            DataTable venta = Conexion.TraerTabla(
                "SELECT v.IdVenta, v.IdTipoTransaccion, v.IdEstadoTransaccionPago, (SELECT COALESCE(SUM(pv.Valor), 0) FROM PagoVenta pv WHERE pv.IdVenta = v.IdVenta "
                + "AND pv.IdFormaPago = 'EFECT' AND pv.Anulado = 0) AS ValorEfectivo FROM Venta v WHERE v.IdEstacion = @idEstacion AND v.IdVentaLocal = @recibo",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal);
            if (venta.Rows.Count == 0)
                return "No existe una venta con el recibo " + pIdVentaLocal + ".";
            if (venta.Rows[0]["IdTipoTransaccion"].ToString() != "EFEC")
                return "La venta no es de contado.";
            // Pending and rejected states, or no state at all, do not block the conversion.
            if (venta.Rows[0]["IdEstadoTransaccionPago"].ToString() == "APRO" || venta.Rows[0]["IdEstadoTransaccionPago"].ToString() == "PANU")
                return "La venta tiene un pago con datafono.";
            if (pVehiculo.Rows.Count == 0)
                return "No existe un vehículo activo con ese dato en las cuentas del propietario de la estación.";
            if (!Convert.ToBoolean(pVehiculo.Rows[0]["CuentaActiva"]))
                return "La cuenta del vehículo no está activa.";
            // The amount charged to the account is the sum of the active EFECT payments, not the
            // sale total. For example, a sale of 80000 with 30000 already paid by card charges
            // 50000.
            decimal valor = Convert.ToDecimal(venta.Rows[0]["ValorEfectivo"]);
            if (valor <= 0)
                return "La venta no tiene pago en efectivo.";
            // The check uses SaldoDisponible, so open SKY authorizations count as already spent.
            if (Convert.ToDecimal(pVehiculo.Rows[0]["SaldoDisponible"]) < valor)
                return "La cuenta del vehículo no tiene saldo suficiente.";

            int idVenta = Convert.ToInt32(venta.Rows[0]["IdVenta"]);
            // All writes run inside one database transaction sent as a single batch. The sale
            // becomes CRED with the vehicle's stored plate, its EFECT payments become CREDI, the
            // balance is lowered, and a VENTA movement of -valor is recorded. The movement's Saldo
            // is read by its own SELECT after the update, so it holds the new balance.
            Conexion.Ejecutar(
                "START TRANSACTION; "
                + "UPDATE Venta SET IdTipoTransaccion = 'CRED', Placa = @placa, Kilometraje = CASE WHEN @kilometraje >= 0 THEN @kilometraje ELSE Kilometraje END "
                + "WHERE IdVenta = @idVenta; "
                + "UPDATE PagoVenta SET IdFormaPago = 'CREDI' WHERE IdVenta = @idVenta AND IdFormaPago = 'EFECT' AND Anulado = 0; "
                + "UPDATE CuentaClienteEDS SET Saldo = Saldo - @valor WHERE IdCuentaClienteEDS = @idCuenta; "
                + "INSERT INTO MovimientoSaldoCuenta (IdCuentaClienteEDS, Fecha, IdTipoMovimiento, Valor, Saldo, Observacion, IdEstacion, IdVenta) "
                + "SELECT IdCuentaClienteEDS, NOW(), 'VENTA', -@valor, Saldo, 'Venta de contado pasada a credito', @idEstacion, @idVenta "
                + "FROM CuentaClienteEDS WHERE IdCuentaClienteEDS = @idCuenta; "
                + "COMMIT;",
                "@placa", pVehiculo.Rows[0]["Placa"].ToString(), "@kilometraje", pKilometraje, "@idVenta", idVenta, "@valor", valor,
                "@idCuenta", Convert.ToInt32(pVehiculo.Rows[0]["IdCuentaClienteEDS"]), "@idEstacion", pIdEstacion);
            return "OK";
        }

        // ------------------------------------------------------------ datafonos (Redeban / Credibanco)

        public void insertarLOGDatafono(string pIdTipoDatafono, string pTexto)
        {
            // Stores raw datafono text for the given terminal type; nothing is returned or
            // checked.
            Conexion.Ejecutar("INSERT INTO LogDatafono (IdTipoDatafono, Texto) VALUES (@tipo, @texto)", "@tipo", pIdTipoDatafono, "@texto", pTexto);
        }

        /// <summary>Ultima venta de la posicion (estacion por su codigo Redeban) si es de contado y no tiene pago con datafono.</summary>
        public DataTable traerVentaPendientePagoRedeban(string pCodigoEstacion, int pNumeroPosicionLocal)
        {
            // Looks only at the single latest sale of the position, in the station found by
            // CodigoRedeban. A row is returned only if that sale is EFEC and pending, rejected or
            // without a state, so an older unpaid sale behind a newer one is not offered. A NULL
            // state is reported as PEND, and Dinero here is the sale's DineroNeto.
            return Conexion.TraerTabla(
                "SELECT v.IdVenta AS idVenta, v.DineroNeto AS Dinero, v.Volumen, v.Precio, "
                + "COALESCE(v.IdEstadoTransaccionPago, 'PEND') AS idEstadoTransaccionPago, v.IdTipoTransaccion "
                + "FROM Venta v WHERE v.IdVenta = (SELECT MAX(v2.IdVenta) FROM Venta v2 JOIN Estacion e ON e.IdEstacion = v2.IdEstacion "
                + "WHERE e.CodigoRedeban = @codigo AND v2.NumeroPosicionLocal = @posicion) "
                + "AND v.IdTipoTransaccion = 'EFEC' AND (v.IdEstadoTransaccionPago IS NULL OR v.IdEstadoTransaccionPago IN ('PEND', 'RECH'))",
                "@codigo", pCodigoEstacion ?? "", "@posicion", pNumeroPosicionLocal);
        }

        public DataTable traerVentaPendientePagoCredibanco(string pCodigoEstacion, int pNumeroPosicionLocal)
        {
            // Uses the same lookup, so the station is still found through its CodigoRedeban
            // column.
            return traerVentaPendientePagoRedeban(pCodigoEstacion, pNumeroPosicionLocal);
        }

        /// <summary>Venta de la posicion marcada para anular su pago Redeban (PANU), con la referencia del pago.</summary>
        public DataTable traerVentaPendienteAnulacionRedeban(string pCodigoEstacion, int pNumeroPosicionLocal)
        {
            // Pairs the newest PANU sale of the position with its newest approved, non-annulled
            // REDEB payment. A PANU sale without such a payment, such as one paid through CREDB,
            // returns no row here.
            return Conexion.TraerTabla(
                "SELECT v.IdVenta AS idVenta, r.Referencia AS referencia, v.IdIslero AS idIslero "
                + "FROM Venta v JOIN Estacion e ON e.IdEstacion = v.IdEstacion "
                + "JOIN PagoRedBancaria r ON r.IdPagoRedBancaria = (SELECT MAX(r2.IdPagoRedBancaria) FROM PagoRedBancaria r2 "
                + "WHERE r2.IdVenta = v.IdVenta AND r2.IdRedBancaria = 'REDEB' AND r2.Aprobado = 1 AND r2.Anulado = 0) "
                + "WHERE e.CodigoRedeban = @codigo AND v.NumeroPosicionLocal = @posicion AND v.IdEstadoTransaccionPago = 'PANU' "
                + "ORDER BY v.IdVenta DESC LIMIT 1",
                "@codigo", pCodigoEstacion ?? "", "@posicion", pNumeroPosicionLocal);
        }

        public int insertarPagoRedeban(IOTMensajes.MensajeRespuestaRedeban m)
        {
            // The approval flag is fixed to true rather than taken from the response code.
            return registrarPagoRedBancaria("REDEB", m.codigoEstacionRedeban, m.idVenta, m.valor, m.codigoRespuesta, m.codigoAutorizacion,
                m.referencia, m.franquicia, m.ultimosDigitosTarjeta, true);
        }

        public int insertarRechazoPagoRedeban(IOTMensajes.MensajeRespuestaRedeban m)
        {
            // Sends the same fields as insertarPagoRedeban with approval fixed to false, so the
            // sale becomes RECH.
            return registrarPagoRedBancaria("REDEB", m.codigoEstacionRedeban, m.idVenta, m.valor, m.codigoRespuesta, m.codigoAutorizacion,
                m.referencia, m.franquicia, m.ultimosDigitosTarjeta, false);
        }

        /// <summary>Respuesta de Credibanco: codigo "00" = aprobada.</summary>
        public int insertarPagoCredibanco(IOTMensajes.MensajeRespuestaCredibanco m)
        {
            // The message carries its station code in codigoEstacionRedeban, which is matched
            // against the station's CodigoRedeban column.
            return registrarPagoRedBancaria("CREDB", m.codigoEstacionRedeban, m.idVenta, m.valor, m.codigoRespuesta, m.codigoAutorizacion,
                m.referencia, m.franquicia, m.ultimosDigitosTarjeta, m.codigoRespuesta == "00");
        }

        /// <summary>
        /// Guarda la respuesta del datafono para una venta pendiente de la estacion (por su codigo) y
        /// devuelve su id (0 si la venta no esta pendiente). Aprobado: el pago se agrega a la venta (sale
        /// del efectivo) y la venta queda APRO; rechazado: la venta queda RECH.
        /// </summary>
        private int registrarPagoRedBancaria(string pIdRedBancaria, string pCodigoEstacion, int pIdVenta, decimal pValor, string pCodigoRespuesta,
            string pCodigoAutorizacion, string pReferencia, string pFranquicia, string pUltimosDigitos, bool pAprobado)
        {
            // The payment row is inserted only when the sale exists, belongs to the station with
            // that code, and is still pending, rejected or without a state. A second response for
            // an APRO sale therefore adds nothing. A value of 0 or less is replaced by the sale's
            // DineroNeto. ROW_COUNT is saved first, so the read-back returns no row when nothing
            // was inserted, instead of an id left over from an earlier insert.
            DataTable pago = Conexion.TraerTabla(
                "INSERT INTO PagoRedBancaria (IdVenta, IdEstacion, IdRedBancaria, Valor, CodigoRespuesta, CodigoAutorizacion, Referencia, Franquicia, "
                + "UltimosDigitosTarjeta, Aprobado) "
                + "SELECT v.IdVenta, v.IdEstacion, @red, CASE WHEN @valor > 0 THEN @valor ELSE v.DineroNeto END, @codigoRespuesta, @codigoAutorizacion, "
                + "@referencia, @franquicia, @ultimos, @aprobado FROM Venta v JOIN Estacion e ON e.IdEstacion = v.IdEstacion "
                + "WHERE v.IdVenta = @idVenta AND e.CodigoRedeban = @codigo "
                + "AND (v.IdEstadoTransaccionPago IS NULL OR v.IdEstadoTransaccionPago IN ('PEND', 'RECH')); "
                + "SET @insertados = ROW_COUNT(); "
                + "SELECT IdPagoRedBancaria, Valor FROM PagoRedBancaria WHERE @insertados > 0 AND IdPagoRedBancaria = LAST_INSERT_ID();",
                "@red", pIdRedBancaria, "@valor", pValor, "@codigoRespuesta", Texto(pCodigoRespuesta), "@codigoAutorizacion", Texto(pCodigoAutorizacion),
                "@referencia", Texto(pReferencia), "@franquicia", Texto(pFranquicia), "@ultimos", Texto(pUltimosDigitos), "@aprobado", pAprobado,
                "@idVenta", pIdVenta, "@codigo", pCodigoEstacion ?? "");
            // Returning 0 tells the caller the sale was not found or was not in a payable state.
            if (pago.Rows.Count == 0)
                return 0;
            // Only approved payments reach PagoVenta, through agregarPago, with the network code
            // (REDEB or CREDB) as the form id. The cash payment drops by the stored value. A
            // rejected response stays only in PagoRedBancaria and sets RECH, which keeps the sale
            // visible to the pending lookups above.
            if (pAprobado)
            {
                agregarPago(pIdVenta, pIdRedBancaria, Convert.ToDecimal(pago.Rows[0]["Valor"]), pReferencia);
                Conexion.Ejecutar("UPDATE Venta SET IdEstadoTransaccionPago = 'APRO' WHERE IdVenta = @idVenta", "@idVenta", pIdVenta);
            }
            else
                Conexion.Ejecutar("UPDATE Venta SET IdEstadoTransaccionPago = 'RECH' WHERE IdVenta = @idVenta", "@idVenta", pIdVenta);
            return Convert.ToInt32(pago.Rows[0]["IdPagoRedBancaria"]);
        }

        /// <summary>Marca para anular en el datafono el pago aprobado de la venta (queda PANU).</summary>
        public bool AnularPagoRedBancaria(int pIdVenta)
        {
            // Only an APRO sale can move to PANU; false means the sale is in another state or does
            // not exist. The PagoVenta and PagoRedBancaria rows are left untouched.
            return Conexion.Ejecutar("UPDATE Venta SET IdEstadoTransaccionPago = 'PANU' WHERE IdVenta = @idVenta AND IdEstadoTransaccionPago = 'APRO'",
                "@idVenta", pIdVenta) > 0;
        }

        /// <summary>Anula los pagos de la forma pIdFormaPago de la venta (recibo).</summary>
        public bool anularPagoVentaPorIdPago(int pIdVentaLocal, int pIdEstacion, string pIdFormaPago)
        {
            // Every active payment of that form on the sale is flagged Anulado, which drops it
            // from SqlPagosVenta and from the shift totals. The sale row and its other payments
            // are not changed.
            return Conexion.Ejecutar(
                "UPDATE PagoVenta pv JOIN Venta v ON v.IdVenta = pv.IdVenta SET pv.Anulado = 1 "
                + "WHERE v.IdEstacion = @idEstacion AND v.IdVentaLocal = @recibo AND pv.IdFormaPago = @idFormaPago AND pv.Anulado = 0",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal, "@idFormaPago", pIdFormaPago) > 0;
        }

        /// <summary>Anula los pagos de la forma pIdFormaPago de la venta de tienda (recibo).</summary>
        public bool anularPagoVentaCanastillaPorIdPago(int pIdVentaLocal, int pIdEstacion, string pIdFormaPago)
        {
            // Applies the same rule to shop payments, keyed by the shop receipt in
            // VentaCanastilla.Recibo; traerVentaCanastilla then stops showing them.
            return Conexion.Ejecutar(
                "UPDATE PagoVentaCanastilla pv JOIN VentaCanastilla vc ON vc.IdVentaCanastilla = pv.IdVentaCanastilla SET pv.Anulado = 1 "
                + "WHERE vc.IdEstacion = @idEstacion AND vc.Recibo = @recibo AND pv.IdFormaPago = @idFormaPago AND pv.Anulado = 0",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal, "@idFormaPago", pIdFormaPago) > 0;
        }

        // ------------------------------------------------------------ fidelizacion

        public bool insertarRedencionVentaLeal(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagosVenta, string pIdFormaPago, string pReferencia)
        {
            // Stores system LEAL with no document, no authorization number and 0 points; the
            // reference goes into Referencia.
            return insertarRedencion(pIdVentaLocal, pIdEstacion, pPagosVenta, pIdFormaPago, "", "LEAL", "", pReferencia, 0);
        }

        public bool insertarRedencionVenta(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagosVenta, string pIdFormaPagoAutorizada,
            string pDocumento, string pIdTipoSistema, string pNumeroAutorizacionOnLine, int pPuntosRedimidos)
        {
            // Passes the document and authorization number with an empty reference and the
            // redeemed points.
            return insertarRedencion(pIdVentaLocal, pIdEstacion, pPagosVenta, pIdFormaPagoAutorizada, pDocumento, pIdTipoSistema,
                pNumeroAutorizacionOnLine, "", pPuntosRedimidos);
        }

        /// <summary>Guarda la redencion de la venta (recibo), sus pagos y suma los puntos redimidos a su programacion.</summary>
        private bool insertarRedencion(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagos, string pIdFormaPago, string pDocumento,
            string pIdTipoSistema, string pNumeroAutorizacion, string pReferencia, int pPuntos)
        {
            object idVenta = Conexion.Escalar("SELECT IdVenta FROM Venta WHERE IdEstacion = @idEstacion AND IdVentaLocal = @recibo",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal);
            if (idVenta == null)
                return false;
            // The redemption row and the points update are sent in one call. The points are added
            // to every programming row linked to the sale, and a sale without programming just
            // gets the redemption row.
            Conexion.Ejecutar(
                "INSERT INTO RedencionVenta (IdEstacion, IdVenta, IdTipoSistema, IdFormaPago, Documento, NumeroAutorizacionOnLine, Referencia, Puntos) "
                + "VALUES (@idEstacion, @idVenta, @sistema, @idFormaPago, @documento, @numero, @referencia, @puntos); "
                + "UPDATE ProgramacionVenta SET PuntosRedimidosFidelidad = PuntosRedimidosFidelidad + @puntos WHERE IdVenta = @idVenta;",
                "@idEstacion", pIdEstacion, "@idVenta", idVenta, "@sistema", Texto(pIdTipoSistema), "@idFormaPago", Texto(pIdFormaPago),
                "@documento", Texto(pDocumento), "@numero", Texto(pNumeroAutorizacion), "@referencia", Texto(pReferencia), "@puntos", pPuntos);
            // Each payment passes through agregarPago, so redeemed value paid with a form other
            // than EFECT is taken out of the cash payment. A null list stores the redemption
            // alone.
            if (pPagos != null)
                foreach (PagoVenta pago in pPagos)
                    agregarPago(Convert.ToInt32(idVenta), pago.idFormaPago, pago.valor, pago.referenciaPago);
            return true;
        }

        /// <summary>Redencion sobre una venta de tienda (recibo): la guarda con sus pagos.</summary>
        public bool insertarRedencionVentaCanastilla(int pIdVentaLocal, int pIdEstacion, List<PagoVentaCanastilla> pPagos, string pIdFormaPagoAutorizada,
            string pIdTransaccion, string pIdTipoSistema, string pIdRespuestaTransaccion, int pPuntos)
        {
            // Uses the newest shop sale with that receipt. MAX gives one row even with no match,
            // so the not-found case arrives as DBNull and returns false.
            object idVenta = Conexion.Escalar(
                "SELECT MAX(IdVentaCanastilla) FROM VentaCanastilla WHERE IdEstacion = @idEstacion AND Recibo = @recibo",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal);
            if (idVenta == null || idVenta == DBNull.Value)
                return false;
            Conexion.Ejecutar(
                "INSERT INTO RedencionVenta (IdEstacion, IdVentaCanastilla, IdTipoSistema, IdFormaPago, Documento, Referencia, Puntos) "
                + "VALUES (@idEstacion, @idVenta, @sistema, @idFormaPago, @documento, @referencia, @puntos)",
                "@idEstacion", pIdEstacion, "@idVenta", idVenta, "@sistema", Texto(pIdTipoSistema), "@idFormaPago", Texto(pIdFormaPagoAutorizada),
                "@documento", Texto(pIdTransaccion), "@referencia", Texto(pIdRespuestaTransaccion), "@puntos", pPuntos);
            // Shop payments are inserted directly, without lowering any cash payment, unlike the
            // fuel path.
            if (pPagos != null)
                foreach (PagoVentaCanastilla pago in pPagos)
                    Conexion.Ejecutar(
                        "INSERT INTO PagoVentaCanastilla (IdVentaCanastilla, IdFormaPago, Valor, Referencia) VALUES (@idVenta, @idFormaPago, @valor, @referencia)",
                        "@idVenta", idVenta, "@idFormaPago", pago.idFormaPago, "@valor", pago.valor, "@referencia", Texto(pago.referenciaPago));
            return true;
        }

        /// <summary>Reversa las redenciones de la venta (recibo) y deja en 0 sus puntos redimidos.</summary>
        public bool insertarCancelacionRedencionVenta(int pIdVentaLocal, int pIdEstacion)
        {
            // Flags every active redemption of the sale as cancelled, with the current time. The
            // ROW_COUNT of that update gates the points reset, so the programming's redeemed
            // points go to 0 only when something was actually cancelled. The return value follows
            // whatever count Ejecutar reports for the batch.
            return Conexion.Ejecutar(
                "UPDATE RedencionVenta r JOIN Venta v ON v.IdVenta = r.IdVenta SET r.Cancelada = 1, r.FechaCancelacion = NOW() "
                + "WHERE v.IdEstacion = @idEstacion AND v.IdVentaLocal = @recibo AND r.Cancelada = 0; "
                + "SET @cancelados = ROW_COUNT(); "
                + "UPDATE ProgramacionVenta p JOIN Venta v ON v.IdVenta = p.IdVenta SET p.PuntosRedimidosFidelidad = 0 "
                + "WHERE v.IdEstacion = @idEstacion AND v.IdVentaLocal = @recibo AND @cancelados > 0;",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal) > 0;
        }

        /// <summary>Cancela la acumulacion de puntos de la venta (recibo).</summary>
        public bool insertarCancelacionAcumulacion(int pIdVentaLocal, int pIdEstacion)
        {
            // Zeroes earned and bonus points and sets AcumulacionCancelada, which removes the
            // programming from the unsynchronised loyalty lists. It acts only once, because rows
            // already cancelled are skipped.
            return Conexion.Ejecutar(
                "UPDATE ProgramacionVenta p JOIN Venta v ON v.IdVenta = p.IdVenta SET p.AcumulacionCancelada = 1, p.PointsEarned = 0, "
                + "p.BonusPointsEarned = 0 WHERE v.IdEstacion = @idEstacion AND v.IdVentaLocal = @recibo AND p.AcumulacionCancelada = 0",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal) > 0;
        }

        /// <summary>
        /// Ventas con programacion de fidelizacion del sistema @sistema sin sincronizar, con el codigo de la
        /// estacion y del producto en ese sistema y la configuracion del modulo de la estacion.
        /// (pAmbiente no filtra: las tablas no guardan ambiente.)
        /// </summary>
        private DataTable traerFidelizacionNoSincronizada(string pSistema, string pModulo, string pFiltro, params object[] pParametros)
        {
            // The fixed parameters @sistema and @modulo go first, followed by the caller's extra
            // pairs, which pFiltro refers to. pFiltro is appended as SQL text after the base
            // conditions.
            List<object> parametros = new List<object> { "@sistema", pSistema, "@modulo", pModulo };
            parametros.AddRange(pParametros);
            // Each row is a programming of the given loyalty system that is linked to a sale, not
            // yet synchronised and not cancelled. The authorization number prefers the
            // authorization record's value over the sale's. Product and station codes come from
            // CodigoProductoSistema and SqlCodigoEDS for the same system, defaulting to 0.
            // ParametrosConfig is the station's active module configuration, or '' when none
            // matches.
            return Conexion.TraerTabla(
                "SELECT p.IdProgramacionVenta, v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.Volumen, v.Dinero, v.Precio, v.IdTipoTransaccion, "
                + "v.IdIslero, COALESCE(v.IdAutorizacionOnLine, 0) AS IdAutorizacionOnLine, "
                + "COALESCE(a.NumeroAutorizacionOnLine, v.NumeroAutorizacionOnLine, '') AS NumeroAutorizacionOnLine, "
                + "COALESCE(a.IdFormaPago, '') AS IdFormaPago, COALESCE(a.IdTipoSistema, '') AS IdTipoSistema, " + SqlCodigoEDS + ", "
                + "COALESCE(p.IdTipoIdentificacionFidelidad, '') AS IdTipoIdentificacionFidelidad, "
                + "COALESCE(p.IdentificacionFidelidad, '') AS IdentificacionFidelidad, COALESCE(c.CodigoProductoSistema, 0) AS CodigoProductoSistema, "
                + "v.IdProducto, COALESCE(pr.IdFamiliaProducto, '') AS IdFamiliaProducto, v.IdPosicion, "
                + "COALESCE(m.ParametrosConfig, '') AS ParametrosConfig, v.FechaInicial, v.FechaFinal "
                + "FROM ProgramacionVenta p JOIN Venta v ON v.IdVenta = p.IdVenta JOIN Estacion e ON e.IdEstacion = v.IdEstacion "
                + "LEFT JOIN AutorizacionOnLine a ON a.IdAutorizacionOnLine = v.IdAutorizacionOnLine "
                + "LEFT JOIN Producto pr ON pr.IdProducto = v.IdProducto "
                + "LEFT JOIN CodigoProductoSistema c ON c.IdProducto = v.IdProducto AND c.IdTipoSistema = @sistema "
                + "LEFT JOIN EstacionModuloSKY m ON m.IdEstacion = v.IdEstacion AND m.IdModuloSKY = @modulo AND m.Activo = 1 "
                + "WHERE p.SincronizadoFidelidad = 0 AND p.AcumulacionCancelada = 0 AND p.IdTipoSistemaFidelidad = @sistema " + pFiltro
                + " ORDER BY p.IdProgramacionVenta",
                parametros.ToArray());
        }

        /// <summary>Satelite Miles (modulo FIDTE).</summary>
        public DataTable TraerFidelizacionVentasNoSincronizadas(string pAmbiente)
        {
            // Loyalty system SATE with module FIDTE and no extra filter.
            return traerFidelizacionNoSincronizada("SATE", "FIDTE", "");
        }

        /// <summary>Leal (sin modulo de configuracion).</summary>
        public DataTable TraerFidelizacionVentasNosincronizadasLeal(string pAmbiente)
        {
            // Loyalty system LEAL, passed with an empty module code and no extra filter.
            return traerFidelizacionNoSincronizada("LEAL", "", "");
        }

        /// <summary>Campeon (modulo FIDCA).</summary>
        public DataTable TraerFidelizacionVentasNoSincronizadasCampeo(string pAmbiente)
        {
            // Loyalty system CAMP with module FIDCA and no extra filter.
            return traerFidelizacionNoSincronizada("CAMP", "FIDCA", "");
        }

        /// <summary>Puntos Colombia (modulo PNCOL), solo la venta del recibo.</summary>
        public DataTable TraerFidelizacionVentasNoSincronizadasPuntosColombia(string pAmbiente, int pIdEstacion, int pRecibo)
        {
            // Restricted to one sale, chosen by station and receipt through the extra filter and
            // its parameters.
            return traerFidelizacionNoSincronizada("PNCO", "PNCOL", "AND v.IdEstacion = @idEstacion AND v.IdVentaLocal = @recibo",
                "@idEstacion", pIdEstacion, "@recibo", pRecibo);
        }

        public bool actualizarSincronizadoFidelizacion(int pIdProgramacionVenta, bool pSincronizado, int pPointsEarned, int pBonusPointsEarned,
            string pAprobationNumber, string pErrorCode)
        {
            // Records the outcome of one synchronisation attempt, successful or not. Only rows
            // left with SincronizadoFidelidad 0 come back in the lists above. An empty approval
            // number or error code is stored as NULL.
            return Conexion.Ejecutar(
                "UPDATE ProgramacionVenta SET SincronizadoFidelidad = @sincronizado, FechaSincronizacionFidelidad = NOW(), PointsEarned = @puntos, "
                + "BonusPointsEarned = @bonos, NumeroAprobacionFidelidad = @aprobacion, CodigoErrorFidelidad = @error WHERE IdProgramacionVenta = @id",
                "@sincronizado", pSincronizado, "@puntos", pPointsEarned, "@bonos", pBonusPointsEarned, "@aprobacion", Texto(pAprobationNumber),
                "@error", Texto(pErrorCode), "@id", pIdProgramacionVenta) > 0;
        }

        /// <summary>
        /// Ventas de contado sin sincronizar de las estaciones que tienen Autogas (AGAS) como sistema.
        /// (pAmbiente no filtra: las tablas no guardan ambiente.)
        /// </summary>
        public DataTable TraerVentasEfectivoNoSincronizadasAutogas(string pAmbiente)
        {
            // Returns at most 500 EFEC sales not yet sent, oldest id first, from any station that
            // lists AGAS in one of its three system slots. A sale stays in the result until
            // actualizarSincronizadoEfectivoAutogas marks it, so repeated calls work through the
            // backlog. The station code comes from the slot that holds AGAS.
            return Conexion.TraerTabla(
                "SELECT v.IdVenta, v.IdVentaLocal, v.IdEstacion, v.Volumen, v.Dinero, v.Precio, v.IdTipoTransaccion, v.IdIslero, "
                + "COALESCE(v.IdAutorizacionOnLine, 0) AS IdAutorizacionOnLine, COALESCE(v.NumeroAutorizacionOnLine, '') AS NumeroAutorizacionOnLine, "
                + SqlCodigoEDS + ", COALESCE(c.CodigoProductoSistema, 0) AS CodigoProductoSistema, v.FechaInicial, v.FechaFinal, "
                + "v.VolumenInicial, v.VolumenFinal, v.NumeroPosicionLocal, v.NumeroGradoLocal "
                + "FROM Venta v JOIN Estacion e ON e.IdEstacion = v.IdEstacion "
                + "LEFT JOIN CodigoProductoSistema c ON c.IdProducto = v.IdProducto AND c.IdTipoSistema = @sistema "
                + "WHERE v.IdTipoTransaccion = 'EFEC' AND v.SincronizadoEfectivoAutogas = 0 "
                + "AND @sistema IN (e.IdTipoSistema1, e.IdTipoSistema2, e.IdTipoSistema3) ORDER BY v.IdVenta LIMIT 500",
                "@sistema", "AGAS");
        }

        public bool actualizarSincronizadoEfectivoAutogas(int pIdVenta, bool pSincronizado)
        {
            // Writes the flag as given, so passing false puts the sale back into the next batch.
            return Conexion.Ejecutar("UPDATE Venta SET SincronizadoEfectivoAutogas = @sincronizado WHERE IdVenta = @idVenta",
                "@sincronizado", pSincronizado, "@idVenta", pIdVenta) > 0;
        }

        // ------------------------------------------------------------ tienda (canastilla)

        public DataTable traerProductoCanastilla(int pIdProductoCanastilla)
        {
            // Looks the product up by id only, with no station or active check.
            return Conexion.TraerTabla(
                "SELECT IdProductoCanastilla, COALESCE(CodigoBarras, '') AS CodigoBarras, NombreProducto, COALESCE(DescripcionProducto, '') AS DescripcionProducto, "
                + "PrecioUnitario, Impuesto, ControlInventario FROM ProductoCanastilla WHERE IdProductoCanastilla = @id",
                "@id", pIdProductoCanastilla);
        }

        /// <summary>Producto activo con ese codigo de barras de la estacion o de su propietario (sin estacion).</summary>
        public DataTable traerProductoCanastilla(int pIdEstacion, string pCodigoBarras)
        {
            // A product row of the station comes before an owner-wide row (IdEstacion NULL),
            // because MySQL sorts NULL last in descending order. Only active products of the
            // station's owner are considered, and a null code searches for ''.
            return Conexion.TraerTabla(
                "SELECT p.IdProductoCanastilla, COALESCE(p.CodigoBarras, '') AS CodigoBarras, p.NombreProducto, "
                + "COALESCE(p.DescripcionProducto, '') AS DescripcionProducto, p.PrecioUnitario, p.Impuesto, p.ControlInventario "
                + "FROM ProductoCanastilla p JOIN Estacion e ON e.IdPropietarioEDS = p.IdPropietarioEDS "
                + "WHERE e.IdEstacion = @idEstacion AND (p.IdEstacion IS NULL OR p.IdEstacion = @idEstacion) AND p.CodigoBarras = @codigo "
                + "AND p.Activo = 1 ORDER BY p.IdEstacion DESC LIMIT 1",
                "@idEstacion", pIdEstacion, "@codigo", pCodigoBarras ?? "");
        }

        /// <summary>Guarda la venta de tienda con su detalle y sus pagos; devuelve IdVentaCanastilla.</summary>
        public int insertarVentaCanastilla(VentaCanastilla pVenta)
        {
            // The receipt, prefix and resolution range come from the caller; unlike fuel sales, no
            // number is generated here. Unset dates become NULL through Fecha, with some
            // exceptions. The sale date and the shift start fall back to the current time. The
            // closed-shift start falls back to the shift start, then to the current time.
            object id = Conexion.Escalar(
                "INSERT INTO VentaCanastilla (IdEstacion, Recibo, Prefijo, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal, Fecha, Nit, "
                + "Cliente, TelefonoCliente, DireccionCliente, Placa, ValorBruto, Impuesto, Descuento, ValorNeto, IdIslero, FechaInicioTurno, "
                + "FechaInicioTurnoCerrada, NumeroIslaLocal, NumeroTerminalLocal, Imei) "
                + "VALUES (@idEstacion, @recibo, @prefijo, @numeroDocumento, @fechaInicio, @fechaFin, @rangoInicial, @rangoFinal, @fecha, @nit, "
                + "@cliente, @telefono, @direccion, @placa, @valorBruto, @impuesto, @descuento, @valorNeto, @idIslero, @fechaInicioTurno, "
                + "@fechaInicioTurnoCerrada, @isla, @terminal, @imei); SELECT LAST_INSERT_ID();",
                "@idEstacion", pVenta.idEstacion, "@recibo", pVenta.recibo, "@prefijo", Texto(pVenta.prefijo), "@numeroDocumento", Texto(pVenta.NumeroResolucion),
                "@fechaInicio", Fecha(pVenta.fechaInicioResolucion), "@fechaFin", Fecha(pVenta.fechaFinResolucion), "@rangoInicial", pVenta.rangoInicial,
                "@rangoFinal", pVenta.rangoFinal, "@fecha", pVenta.fechaVenta == DateTime.MinValue ? DateTime.Now : pVenta.fechaVenta,
                "@nit", Texto(pVenta.nit), "@cliente", Texto(pVenta.cliente), "@telefono", Texto(pVenta.telefonoCliente),
                "@direccion", Texto(pVenta.direccionCliente), "@placa", Texto(pVenta.placa), "@valorBruto", pVenta.valorBruto,
                "@impuesto", pVenta.impuesto, "@descuento", pVenta.descuento, "@valorNeto", pVenta.valorNeto, "@idIslero", pVenta.idIslero,
                "@fechaInicioTurno", Fecha(pVenta.fechaInicioTurno) ?? DateTime.Now,
                "@fechaInicioTurnoCerrada", Fecha(pVenta.fechaInicioTurnoCerrada) ?? Fecha(pVenta.fechaInicioTurno) ?? DateTime.Now,
                "@isla", pVenta.numeroIslaLocal, "@terminal", pVenta.numeroTerminalLocal, "@imei", Texto(pVenta.imei));
            // The detail lines and payments below are keyed by this id.
            int idVenta = Convert.ToInt32(id);

            // Each detail line keeps its own copy of name, codes, price and tax.
            // traerVentaCanastilla shows these copies before the catalog values.
            if (pVenta.detalleVentaCanastilla != null)
                foreach (DetalleVentaCanastilla d in pVenta.detalleVentaCanastilla)
                    Conexion.Ejecutar(
                        "INSERT INTO DetalleVentaCanastilla (IdVentaCanastilla, IdProductoCanastilla, NombreProducto, CodigoBarras, CodigoSistema, "
                        + "PrecioUnitario, Cantidad, Impuesto, Total) VALUES (@idVenta, @idProducto, @nombre, @codigoBarras, @codigoSistema, @precio, "
                        + "@cantidad, @impuesto, @total)",
                        "@idVenta", idVenta, "@idProducto", d.idProductoCanastilla, "@nombre", Texto(d.nombreProducto), "@codigoBarras", Texto(d.codigoBarras),
                        "@codigoSistema", Texto(d.codigoSistema), "@precio", d.precioUnitario, "@cantidad", d.cantidad, "@impuesto", d.impuesto,
                        "@total", d.total);
            // Payments are written as sent; a null list stores none.
            insertarPagosCanastilla(idVenta, pVenta.pagosVenta);
            return idVenta;
        }

        /// <summary>Venta de tienda enviada por la central: si ya esta (estacion, prefijo y recibo) devuelve la existente.</summary>
        public int insertarVentaCanastillaBeagle(VentaCanastilla pVenta)
        {
            // Duplicates are checked on station, receipt and prefix, with a missing prefix
            // compared as ''.
            object existente = Conexion.Escalar(
                "SELECT IdVentaCanastilla FROM VentaCanastilla WHERE IdEstacion = @idEstacion AND Recibo = @recibo AND COALESCE(Prefijo, '') = @prefijo LIMIT 1",
                "@idEstacion", pVenta.idEstacion, "@recibo", pVenta.recibo, "@prefijo", pVenta.prefijo ?? "");
            // A match returns the stored id and writes nothing, even when the resent data differ.
            if (existente != null)
                return Convert.ToInt32(existente);
            return insertarVentaCanastilla(pVenta);
        }

        private void insertarPagosCanastilla(int pIdVentaCanastilla, List<PagoVenta> pPagos)
        {
            // A null list writes nothing, and the shop path never adjusts other payments.
            if (pPagos == null)
                return;
            foreach (PagoVenta pago in pPagos)
                Conexion.Ejecutar(
                    "INSERT INTO PagoVentaCanastilla (IdVentaCanastilla, IdFormaPago, Valor, Referencia) VALUES (@idVenta, @idFormaPago, @valor, @referencia)",
                    "@idVenta", pIdVentaCanastilla, "@idFormaPago", pago.idFormaPago, "@valor", pago.valor, "@referencia", Texto(pago.referenciaPago));
        }

        /// <summary>Reemplaza los pagos de la venta de tienda por los de pVenta.pagosVenta.</summary>
        public bool insertarPagosVentaCanastilla(VentaCanastilla pVenta)
        {
            // Returns false when the shop sale id does not exist. Otherwise every active payment
            // is annulled before the new list is inserted, so a null or empty list leaves the sale
            // with no active payments.
            if (Conexion.Escalar("SELECT IdVentaCanastilla FROM VentaCanastilla WHERE IdVentaCanastilla = @id", "@id", pVenta.idVentaCanastilla) == null)
                return false;
            Conexion.Ejecutar("UPDATE PagoVentaCanastilla SET Anulado = 1 WHERE IdVentaCanastilla = @id AND Anulado = 0", "@id", pVenta.idVentaCanastilla);
            insertarPagosCanastilla(pVenta.idVentaCanastilla, pVenta.pagosVenta);
            return true;
        }

        /// <summary>Marca la venta de tienda como facturada electronicamente; 1 si cambio, 0 si no.</summary>
        public int ActualizarFacturaCanastilla(int pFacturaNueva, int pIdVenta)
        {
            // Acts only on a sale that is not yet invoiced, so a second call returns 0. Any
            // nonzero pFacturaNueva is stored as true.
            return Conexion.Ejecutar(
                "UPDATE VentaCanastilla SET Facturado = 1, FacturaNueva = @facturaNueva WHERE IdVentaCanastilla = @id AND Facturado = 0",
                "@facturaNueva", pFacturaNueva != 0, "@id", pIdVenta) > 0 ? 1 : 0;
        }

        /// <summary>Ventas de tienda vigentes de la estacion desde pFechaTurnoCerrada.</summary>
        public DataTable traerUltimasVentasCanastilla(int pIdEstacion, DateTime pFechaTurnoCerrada)
        {
            // pFechaTurnoCerrada is compared with the sale date, not with the shift fields, and
            // the result covers every seller of the station, newest first.
            return Conexion.TraerTabla(
                SqlVentaCanastilla + "WHERE vc.IdEstacion = @idEstacion AND vc.Fecha >= @fecha AND vc.Anulada = 0 ORDER BY vc.Fecha DESC",
                "@idEstacion", pIdEstacion, "@fecha", pFechaTurnoCerrada);
        }

        /// <summary>T0 la venta de tienda, T1 su detalle, T2 sus pagos vigentes.</summary>
        public DataSet traerVentaCanastilla(int pIdVentaCanastilla)
        {
            // Detail name and codes fall back to the catalog product when the line stored them
            // empty or NULL, and then to ''. Payment columns are aliased in lower case (valor,
            // idFormaPago, referencia).
            return Conexion.TraerDataSet(
                SqlVentaCanastilla + "WHERE vc.IdVentaCanastilla = @id; "
                + "SELECT d.IdDetalleVentaCanastilla, d.IdVentaCanastilla, d.IdProductoCanastilla, "
                + "COALESCE(NULLIF(d.NombreProducto, ''), p.NombreProducto, '') AS NombreProducto, d.PrecioUnitario, d.Cantidad, d.Impuesto, d.Total, "
                + "COALESCE(NULLIF(d.CodigoBarras, ''), p.CodigoBarras, '') AS CodigoBarras, COALESCE(NULLIF(d.CodigoSistema, ''), p.CodigoSistema, '') AS CodigoSistema "
                + "FROM DetalleVentaCanastilla d LEFT JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla "
                + "WHERE d.IdVentaCanastilla = @id ORDER BY d.IdDetalleVentaCanastilla; "
                + "SELECT Valor AS valor, IdFormaPago AS idFormaPago, COALESCE(Referencia, '') AS referencia FROM PagoVentaCanastilla "
                + "WHERE IdVentaCanastilla = @id AND Anulado = 0 ORDER BY IdPagoVentaCanastilla;",
                "@id", pIdVentaCanastilla);
        }

        /// <summary>Anula la venta de tienda del recibo: 1 anulada, -1 ya estaba anulada, 0 no existe.</summary>
        public int AnularVentaCanastilla(int pIdEstacion, int pIdVentaLocal, string pResponsable, string pMotivo)
        {
            // Picks the newest shop sale with that receipt in the station, whatever its prefix.
            DataTable venta = Conexion.TraerTabla(
                "SELECT IdVentaCanastilla, Anulada FROM VentaCanastilla WHERE IdEstacion = @idEstacion AND Recibo = @recibo "
                + "ORDER BY IdVentaCanastilla DESC LIMIT 1",
                "@idEstacion", pIdEstacion, "@recibo", pIdVentaLocal);
            if (venta.Rows.Count == 0)
                return 0;
            if (Convert.ToBoolean(venta.Rows[0]["Anulada"]))
                return -1;
            // The update repeats Anulada = 0, so if the sale was annulled between the read and the
            // write, 0 is returned instead of 1.
            return Conexion.Ejecutar(
                "UPDATE VentaCanastilla SET Anulada = 1, FechaAnulada = NOW(), Responsable = @responsable, Motivo = @motivo "
                + "WHERE IdVentaCanastilla = @id AND Anulada = 0",
                "@responsable", Texto(pResponsable), "@motivo", Texto(pMotivo), "@id", venta.Rows[0]["IdVentaCanastilla"]) > 0 ? 1 : 0;
        }

        // ------------------------------------------------------------ utilidades

        /// <summary>DataSet de una tabla con una fila y una columna Mensaje.</summary>
        private static DataSet Mensaje(string pMensaje)
        {
            // Builds a single-cell table with a string column named Mensaje;
            // ConvertirVentaEfectivoACredito puts either OK or the refusal text there.
            DataTable tabla = new DataTable();
            tabla.Columns.Add("Mensaje", typeof(string));
            tabla.Rows.Add(pMensaje);
            DataSet ds = new DataSet();
            ds.Tables.Add(tabla);
            return ds;
        }

        /// <summary>Texto vacio como NULL.</summary>
        private static object Texto(string pTexto)
        {
            // Null and "" both become a database NULL, which the read queries turn back into ''
            // through COALESCE.
            return string.IsNullOrEmpty(pTexto) ? null : pTexto;
        }

        /// <summary>Fecha sin asignar (MinValue) como NULL.</summary>
        private static object Fecha(DateTime pFecha)
        {
            // A set date passes through boxed as object, so callers can use ?? on the result to
            // supply their own fallback.
            return pFecha == DateTime.MinValue ? null : (object)pFecha;
        }

        /// <summary>Parametros @prefijo0, @prefijo1... para una lista IN; los agrega a pParametros.</summary>
        private static string Lista<T>(string pPrefijo, List<T> pValores, List<object> pParametros)
        {
            // Example: prefix @pos with values 3 and 7 returns "@pos0, @pos1" and appends @pos0,
            // 3, @pos1, 7 to the parameter list. Each prefix must differ from the other parameter
            // names in the same query.
            List<string> nombres = new List<string>();
            for (int i = 0; i < pValores.Count; i++)
            {
                nombres.Add(pPrefijo + i);
                pParametros.Add(pPrefijo + i);
                pParametros.Add(pValores[i]);
            }
            return string.Join(", ", nombres);
        }
    }
}
