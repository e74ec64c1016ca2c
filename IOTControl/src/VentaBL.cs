/*
 * Business-logic layer for fuel sales and convenience-store (canastilla) sales, sitting between
 * callers and IOTData.VentaDA. Most methods forward their arguments to one VentaDA call. The read
 * methods turn the returned DataSet or DataTable rows into Entidades objects by column name. The
 * payment-terminal methods parse a terminal request string into an IOTMensajes message, look up or
 * store the payment, and answer with a comma-separated string in which a "99," prefix marks an
 * error. The Sincronizar methods pull sales not yet synchronised, post each one to a web-service
 * client, flag it as synchronised on success and write an operation log entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Entidades;

namespace IOTControl
{
    /// <summary>
    /// Besides ventaDA the class keeps no fields. Methods that use the field share that one
    /// data-access object, while the rest construct a new VentaDA on every call.
    /// </summary>
    public class VentaBL
    {
        /// <summary>
        /// Created once with each VentaBL instance. It is used by the report, resumida, update and
        /// string-returning conversion methods and by TraerVentaByIdVenta. Methods that declare a
        /// local ventaDA hide this field inside their body.
        /// </summary>
        private IOTData.VentaDA ventaDA = new IOTData.VentaDA();

        /// <summary>
        /// Returns VentaDA's answer unchanged. No check of idVenta happens here, so unknown or
        /// non-positive ids reach the data layer as given.
        /// </summary>
        public bool AnularPagoRedBancaria(int idVenta)
        {
            return ((new IOTData.VentaDA().AnularPagoRedBancaria(idVenta)));
        }

        /// <summary>
        /// This overload takes a terminal message and returns only success or failure. The overload
        /// below takes an Entidades.Venta and returns an int, which
        /// insertarVentaFidelizadaPuntosColombia treats as the receipt number.
        /// </summary>
        public bool insertarVenta(IOTMensajes.MensajeVenta pMensajeVenta)
        {
            return ((new IOTData.VentaDA().insertarVenta(pMensajeVenta)));
        }

        /// <summary>
        /// Returns the raw DataSet, so callers read its tables and columns by name themselves. No
        /// mapping into entities happens here.
        /// </summary>
        public System.Data.DataSet traerVenta(int pRecibo, int pIdEstacion)
        {
            return ((new IOTData.VentaDA().traerVenta(pRecibo, pIdEstacion)));
        }

        /// <summary>
        /// Same raw pass-through as traerVenta, but keyed by position instead of receipt.
        /// </summary>
        public System.Data.DataSet traerVentaporPosicion(int pIdPosicion, int pIdEstacion)
        {
            return ((new IOTData.VentaDA().traerVentaporPosicion(pIdPosicion, pIdEstacion)));
        }

        /// <summary>
        /// Returns a DataTable rather than a DataSet. The shift start date and the attendant id are
        /// passed through as given.
        /// </summary>
        public System.Data.DataTable traerUltimasVentasPorPosicion(int pIdEstacion, DateTime pFechaInicioTurno, int pIdIslero)
        {
            return ((new IOTData.VentaDA().traerUltimasVentasPorPosicion(pIdEstacion, pFechaInicioTurno, pIdIslero)));
        }

        /// <summary>
        /// This overload returns nothing, so callers cannot learn the outcome from it. The
        /// string-returning ConvertirVentaEfectivoACredito further down is chosen instead when the
        /// last argument is an int rather than a string.
        /// </summary>
        public void ConvertirVentaEfectivoACredito(int pRecibo, int pIdEstacion, string pIdentificador, string pIdTipoIdentificador)
        {
            new IOTData.VentaDA().ConvertirVentaEfectivoACredito(pRecibo, pIdEstacion, pIdentificador, pIdTipoIdentificador);
        }

        /// <summary>
        /// The int result is the value later used as the receipt (recibo) when the sale is looked
        /// up for loyalty synchronisation.
        /// </summary>
        public int insertarVenta(Venta pVenta, int pIdProgramacionTerminal, int pNumeroTerminalLocal)
        {
            return ((new IOTData.VentaDA().insertarVenta(pVenta, pIdProgramacionTerminal, pNumeroTerminalLocal)));
        }

        /// <summary>
        /// Stores a fuel sale, then immediately accumulates its loyalty points through the
        /// PuntosColombia client, and returns both outcomes in one object. The insert runs before
        /// synchronisation, so an exception from synchronisation propagates only after the insert
        /// call has already returned. The caller must read procesado and errorFidelidad to learn
        /// whether points were granted.
        /// </summary>
        public RespuestaInsertarVenta insertarVentaFidelizadaPuntosColombia(Venta pVenta, int pIdProgramacionTerminal, int pNumeroTerminalLocal, string pAmbiente)
        {

            // This local hides the ventaDA field for the rest of the method.
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            // The receipt returned here is the only link to the synchronisation step below, which
            // filters unsynchronised sales by station and by this receipt.
            int recibo = ventaDA.insertarVenta(pVenta, pIdProgramacionTerminal, pNumeroTerminalLocal);
            // SincronizarFidelizacionVentasPuntosColombia resets all three out values to 0, false
            // and "" before it looks at any row. When no row matches, those reset values are what
            // ends up in the response.
            int puntosAcumulados = 0;
            bool procesado = false;
            string errorCode = "";
            // The station comes from pVenta.idEstacion, so the station of the stored sale selects
            // the rows to synchronise.
            SincronizarFidelizacionVentasPuntosColombia(pAmbiente, pVenta.idEstacion, recibo, out puntosAcumulados, out procesado, out errorCode);

            // errorFidelidad carries the errorCode read from a service error response. It stays
            // empty when points were earned or when nothing was processed.
            RespuestaInsertarVenta retorno = new RespuestaInsertarVenta
            {
                recibo = recibo,
                puntosAcumulados = puntosAcumulados,
                procesado = procesado,
                errorFidelidad = errorCode
            };

            return retorno;

        }

        /// <summary>
        /// Forwards the redemption with its payment list untouched. An empty list reaches VentaDA
        /// as is.
        /// </summary>
        public bool insertarRedencionVentaLeal(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagosVenta, string pIdFormaPago, string pReferenciaPago)
        {
            return ((new IOTData.VentaDA().insertarRedencionVentaLeal(pIdVentaLocal, pIdEstacion, pPagosVenta, pIdFormaPago, pReferenciaPago)));
        }

        /// <summary>
        /// Traer reporte de aotoverificacion diario
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fechaInicio"></param>
        /// <param name="fechaFin"></param>
        /// <returns></returns>
        public List<AutoverificacionModel> TraerReporteAutoverficacion(int idEstacion,string fechaInicio,string fechaFin) {

            // Builds one AutoverificacionModel per row of the first result table. An empty table
            // gives an empty list, never null.
            List<Entidades.AutoverificacionModel> lista = new List<AutoverificacionModel>();
           
            // Tables[0] is read without checking Tables.Count, so a result with no tables throws
            // here instead of returning an empty list.
            foreach (System.Data.DataRow dr in ventaDA.TraerReporteAutoverficacion(idEstacion, fechaInicio, fechaFin).Tables[0].Rows)
            {
                AutoverificacionModel registro = new AutoverificacionModel();
                // Each column is converted with Convert. A DBNull in any numeric column throws
                // InvalidCastException and aborts the whole report, while a DBNull in Producto
                // becomes an empty string.
                registro.Posicion = Convert.ToInt32(dr["Posicion"]);
                registro.Producto = Convert.ToString(dr["Producto"]);
                // Volume and money figures are held as double here, unlike the decimal used by
                // VentaResumida below, so they are subject to binary floating-point rounding.
                registro.VolumenInicial = Convert.ToDouble(dr["VolumenInicial"]);
                registro.VolumenFinal = Convert.ToDouble(dr["VolumenFinal"]);
                registro.TotalVolumen = Convert.ToDouble(dr["TotalVolumen"]);
                registro.DineroInicial = Convert.ToDouble(dr["DineroInicial"]);
                registro.DineroFinal = Convert.ToDouble(dr["DineroFinal"]);
                registro.TotalDinero = Convert.ToDouble(dr["TotalDinero"]);
                // The total and Diferencia columns are taken as delivered. This method does not
                // recompute them from the initial and final readings.
                registro.TotalVentaDinero = Convert.ToDouble(dr["TotalVentaDinero"]);                
                registro.TotalVentaVolumen = Convert.ToDouble(dr["TotalVentaVolumen"]);
                registro.DiferenciaVolumen = Convert.ToDouble(dr["DiferenciaVolumen"]);
                registro.DiferenciaDinero = Convert.ToDouble(dr["DiferenciaDinero"]);               
                lista.Add(registro);
            }
            return lista;
        }


        /// <summary>
        /// The points burned and the online authorisation number are passed straight to VentaDA.
        /// Nothing here ties pMainPointsBurned to the payment amounts.
        /// </summary>
        public bool insertarRedencionVenta(int pIdVentaLocal, int pIdEstacion, List<PagoVenta> pPagosVenta, string pIdFormaPagoAutorizada, string pDocumento, string pIdTipoSistema, string pNumeroAutorizacionOnLine, int pMainPointsBurned)
        {
            return ((new IOTData.VentaDA().insertarRedencionVenta(pIdVentaLocal, pIdEstacion, pPagosVenta, pIdFormaPagoAutorizada, pDocumento, pIdTipoSistema, pNumeroAutorizacionOnLine, pMainPointsBurned)));
        }

        /// <summary>
        /// Internal counterpart of insertarRedencionVenta for canastilla sales. It takes
        /// PagoVentaCanastilla entries instead of PagoVenta and forwards them unchanged.
        /// </summary>
        internal bool insertarRedencionVentaCanastilla(int idVentaLocal, int idEstacion, List<PagoVentaCanastilla> pagosVentaCanastilla, string pIdFormaPagoAutorizada, string pIdTransaccion, string tipoSistema, string pIdRespuestaTransaccion, int puntosQuemados)
        {
            return new IOTData.VentaDA().insertarRedencionVentaCanastilla(idVentaLocal, idEstacion, pagosVentaCanastilla, pIdFormaPagoAutorizada, pIdTransaccion, tipoSistema, pIdRespuestaTransaccion, puntosQuemados);
        }

        /// <summary>
        /// Cancels a redemption identified by the local sale id together with the station. The
        /// result is whatever VentaDA reports.
        /// </summary>
        public bool insertarCancelacionRedencionVenta(int pIdVentaLocal, int pIdEstacion)
        {
            return ((new IOTData.VentaDA().insertarCancelacionRedencionVenta(pIdVentaLocal, pIdEstacion)));
        }

        /// <summary>
        /// Counterpart for cancelling an accumulation, keyed by the same local sale id and station
        /// pair.
        /// </summary>
        public bool insertarCancelacionAcumulacion(int pIdVentaLocal, int pIdEstacion)
        {
            return ((new IOTData.VentaDA().insertarCancelacionAcumulacion(pIdVentaLocal, pIdEstacion)));
        }

        /// <summary>
        /// The shift deposit object is handed over whole, and the int from VentaDA is passed back
        /// unchanged.
        /// </summary>
        public int insertarConsignacion(ConsignacionTurno pConsignacion)
        {
            return ((new IOTData.VentaDA().insertarConsignacion(pConsignacion)));
        }

        /// <summary>
        /// Returns the raw shift-summary DataSet, keyed by attendant, shift start and station,
        /// without reading it.
        /// </summary>
        public System.Data.DataSet traerResumenTurno(int pIdIslero, DateTime FechaInicioTurno, int pIdEstacion)
        {
            return ((new IOTData.VentaDA().traerResumenTurno(pIdIslero, FechaInicioTurno, pIdEstacion)));
        }

        /// <summary>
        /// The last-update date is passed as given, and the DataSet is returned unread.
        /// </summary>
        public System.Data.DataSet traerCreditosContingencia(int pIdEstacion, DateTime pFechaUltimaActualizacion)
        {
            return ((new IOTData.VentaDA().traerCreditosContingencia(pIdEstacion, pFechaUltimaActualizacion)));
        }

        /// <summary>
        /// Passes the fixed code "EFEC" as the second argument for every preset stored through this
        /// method.
        /// </summary>
        public int insertarProgramacion(IOTMensajes.MensajePreset pMensajePreset)
        {
            return ((new IOTData.VentaDA().insertarProgramacion(pMensajePreset, "EFEC")));
        }

        /// <summary>
        /// A partir del idVenta Actualiza permite Actualizar  FechaInicial, FechaFinal, Precio, Volumen, Dinero, Descuento, Dinero Neto, por Presets desde la WEb
        /// </summary>
        /// <param name="idVenta"></param>
        /// <param name="fechaIni"></param>
        /// <param name="fechaFin"></param>
        /// <param name="ppu"></param>
        /// <param name="volumen"></param>
        /// <param name="dinero"></param>
        /// <param name="descuento"></param>
        /// <param name="dineroNeto"></param>
        /// <returns>true = Si se actualizo correctamente false = Si fallo el resultado</returns>
        public bool ActualizarDatosVenta(int idVenta, string fechaIni, string fechaFin, string ppu, string volumen, string dinero, string descuento, string dineroNeto)
        {
            // Any exception from VentaDA becomes false. A thrown error and an update that VentaDA
            // reports as unsuccessful therefore look the same to the caller.
            try
            {
                // Dates and numbers arrive as strings, so any parsing or format rules are left to
                // the data layer.
                return ventaDA.ActualizarDatosVenta(idVenta, fechaIni, fechaFin, ppu, volumen, dinero, descuento, dineroNeto);
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Answers a terminal query with a comma-separated string. pOperacion 0 looks up the sale
        /// waiting for payment at the position, 1 looks up the sale waiting for annulment, and any
        /// other value gets the "99," error. Only the first matching row is used.
        /// </summary>
        public string traerVentaPendienteOperacionRedeban(int pOperacion, string pDatosDispensador)
        {
            // Local instance, hiding the shared field. It is used for the log and for both
            // lookups.
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();

            try
            {
                // The request is logged before anything else. The empty catch makes logging
                // failures invisible, so they never stop the terminal from getting an answer.
                ventaDA.insertarLOGDatafono("REDEB", "DatosDispensador:" + pDatosDispensador + " - Operacion:" + pOperacion.ToString());
            }
            catch { }

            // The message object supplies codigoEstacionRedeban and numeroPosicionLocal for both
            // lookups. It also builds the reply for operation 0.
            IOTMensajes.MensajeSolicitudRedeban mensajeSolicitud = new IOTMensajes.MensajeSolicitudRedeban(pOperacion, pDatosDispensador);

            if (pOperacion == 0)
            {
                System.Data.DataTable dtVenta = ventaDA.traerVentaPendientePagoRedeban(mensajeSolicitud.codigoEstacionRedeban, mensajeSolicitud.numeroPosicionLocal);
                // Only row 0 is read, so if several sales are pending at the position the others
                // are ignored on this call.
                if (dtVenta.Rows.Count > 0)
                {
                    Venta venta = new Venta();
                    // Values are parsed from ToString(). A DBNull in any of these numeric columns
                    // becomes an empty string, which throws FormatException.
                    venta.idVenta = int.Parse(dtVenta.Rows[0]["idVenta"].ToString());
                    venta.dinero = decimal.Parse(dtVenta.Rows[0]["Dinero"].ToString());
                    venta.volumen = decimal.Parse(dtVenta.Rows[0]["Volumen"].ToString());
                    venta.precio = decimal.Parse(dtVenta.Rows[0]["Precio"].ToString());
                    venta.idEstadoTransaccionPago = dtVenta.Rows[0]["idEstadoTransaccionPago"].ToString();
                    venta.idTipoTransaccion = dtVenta.Rows[0]["IdTipoTransaccion"].ToString();
                    // The message object formats the reply from the sale's id, amounts and states,
                    // so the terminal-facing layout lives there rather than here.
                    return mensajeSolicitud.RespuestaSolicitud(venta);
                }
                else
                    return "99,Error: No existe venta pendiente de pago";
            }
            else if (pOperacion == 1)
            {
                // The annulment lookup uses the same station code and position as operation 0, but
                // a different VentaDA query.
                System.Data.DataTable dtVenta = ventaDA.traerVentaPendienteAnulacionRedeban(mensajeSolicitud.codigoEstacionRedeban, mensajeSolicitud.numeroPosicionLocal);
                if (dtVenta.Rows.Count > 0)
                {
                    // Same ToString-then-parse pattern as above. A null referencia or idIslero
                    // throws rather than producing a reply.
                    int idVenta = int.Parse(dtVenta.Rows[0]["idVenta"].ToString());
                    int referencia = int.Parse(dtVenta.Rows[0]["referencia"].ToString());
                    int idIslero = int.Parse(dtVenta.Rows[0]["idIslero"].ToString());
                    // The reply is status "01", then reference, sale id, a fixed 1111 field and
                    // attendant. Example: referencia 5, idVenta 42 and idIslero 7 give
                    // "01,5,42,1111,7".
                    return "01," + referencia.ToString() + "," + idVenta.ToString() + ",1111," + idIslero.ToString();
                }
                else
                    return "99,Error: No existe venta pendiente de pago";
            }
            // Reached for any operation other than 0 or 1. It answers with the same text as a
            // missing sale, so the terminal cannot tell the two cases apart.
            return "99,Error: No existe venta pendiente de pago";
        }

        /// <summary>
        /// Records a terminal's payment result. idOperacionRedeban 0 stores an approved payment and
        /// 1 stores a rejection. Both answer with the new id as text when it is positive, and with
        /// the "99," error otherwise.
        /// </summary>
        public string insertarPagoRedeban(string pDatosDispensador, string pData)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();

            try
            {
                // Logged like the query method, with failures swallowed so the payment is still
                // processed.
                ventaDA.insertarLOGDatafono("REDEB", "DatosDispensador:" + pDatosDispensador + " - Data:" + pData);
            }
            catch { }

            // Parses pData into the operation code and the payment fields read by both VentaDA
            // calls.
            IOTMensajes.MensajeRespuestaRedeban mensajeRespuesta = new IOTMensajes.MensajeRespuestaRedeban(pDatosDispensador, pData);

            if (mensajeRespuesta.idOperacionRedeban == 0)
            {
                int idPago = ventaDA.insertarPagoRedeban(mensajeRespuesta);
                // A non-positive id counts as failure, so success needs an id greater than 0.
                // Example: 0 or -1 give the error string, while 17 gives "17".
                if (idPago > 0)
                    return idPago.ToString();
                else
                    return "99,Error: Proglema actualizando pago";
            }
            else if (mensajeRespuesta.idOperacionRedeban == 1)
            {
                // The rejection path uses the same success rule, so callers receive an id even
                // when the payment was refused.
                int idPago = ventaDA.insertarRechazoPagoRedeban(mensajeRespuesta);
                if (idPago > 0)
                    return idPago.ToString();
                else
                    return "99,Error: Proglema actualizando pago";
            }
            // Operations other than 0 and 1 return an empty string. That is neither an id nor a
            // "99," error, so callers must treat "" as a case of its own.
            return "";
        }

        /// <summary>
        /// Payment query built on MensajeSolicitudCredibanco. Only operation 0 is supported, and
        /// unlike traerVentaPendienteOperacionRedeban nothing is logged first.
        /// </summary>
        public string traerVentaPendientePagoCredibanco(int pOperacion, string pDatosDispensador)
        {
            // The message is built before the operation check, so its constructor runs even for
            // operations that end in the "no implementada" reply.
            IOTMensajes.MensajeSolicitudCredibanco mensajeSolicitud = new IOTMensajes.MensajeSolicitudCredibanco(pOperacion, pDatosDispensador);
            if (pOperacion == 0)
            {
                IOTData.VentaDA ventaDA = new IOTData.VentaDA();
                // The lookup is keyed by the message's codigoEstacionRedeban field, as named, and
                // by the local position number.
                System.Data.DataTable dtVenta = ventaDA.traerVentaPendientePagoCredibanco(mensajeSolicitud.codigoEstacionRedeban, mensajeSolicitud.numeroPosicionLocal);
                if (dtVenta.Rows.Count > 0)
                {
                    Venta venta = new Venta();
                    // Same first-row mapping and DBNull behaviour as the operation 0 branch of
                    // traerVentaPendienteOperacionRedeban.
                    venta.idVenta = int.Parse(dtVenta.Rows[0]["idVenta"].ToString());
                    venta.dinero = decimal.Parse(dtVenta.Rows[0]["Dinero"].ToString());
                    venta.volumen = decimal.Parse(dtVenta.Rows[0]["Volumen"].ToString());
                    venta.precio = decimal.Parse(dtVenta.Rows[0]["Precio"].ToString());
                    venta.idEstadoTransaccionPago = dtVenta.Rows[0]["idEstadoTransaccionPago"].ToString();
                    venta.idTipoTransaccion = dtVenta.Rows[0]["IdTipoTransaccion"].ToString();
                    // Reply formatting is delegated to MensajeSolicitudCredibanco.
                    return mensajeSolicitud.RespuestaSolicitud(venta);
                }
                else
                    return "99,Error: No existe venta pendiente de pago";
            }
            else
                return "99,Error: Operacion no implementada";
        }

        /// <summary>
        /// Anular los pagos de una venta en efectivo
        /// </summary>
        /// <param name="pIdVentaLocal"></param>
        /// <param name="pIdEstacion"></param>
        /// <param name="idTipoPagoVenta"></param>
        /// <returns></returns>
        internal bool anularPagoVenta(int pIdVentaLocal, int pIdEstacion, string idTipoPagoVenta)
        {
            // idTipoPagoVenta is passed through as given. This method adds no check of its value
            // or of the sale.
            return new IOTData.VentaDA().anularPagoVentaPorIdPago(pIdVentaLocal, pIdEstacion, idTipoPagoVenta);
        }

        /// <summary>
        /// Anular los pagos de una venta canastilla en efectivo
        /// </summary>
        /// <param name="pIdVentaLocal"></param>
        /// <param name="pIdEstacion"></param>
        /// <param name="idTipoPagoVenta"></param>
        /// <returns></returns>
        internal bool anularPagoVentaCanastilla(int pIdVentaLocal, int pIdEstacion, string idTipoPagoVenta)
        {
            // Same pass-through as anularPagoVenta, but against the canastilla payment data.
            return new IOTData.VentaDA().anularPagoVentaCanastillaPorIdPago(pIdVentaLocal, pIdEstacion, idTipoPagoVenta);
        }

        public int insertarVentaBeagle(VentaBeagleModel ventaModel)
        {
            // The model is passed whole, and the int from VentaDA is returned unchanged.
            return new IOTData.VentaDA().insertarVentaBeagle(ventaModel);


        }

        public string insertarPagoCredibanco(string pDatosDispensador, string pData)
        {
            // Parses pDatosDispensador and pData into the response message used for the insert.
            IOTMensajes.MensajeRespuestaCredibanco mensajeRespuesta = new IOTMensajes.MensajeRespuestaCredibanco(pDatosDispensador, pData);
            int idPago = new IOTData.VentaDA().insertarPagoCredibanco(mensajeRespuesta);
            // An id above 0 means the payment was stored. Zero or less returns the same "99," text
            // used for a missing pending sale, so callers cannot tell which step failed.
            return idPago > 0 ? idPago.ToString() : "99,Error: No existe venta pendiente de pago";
        }

        /// <summary>
        /// Traer últimas ventas resumidas limitado a 10 registros
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <returns></returns>
        public List<VentaResumida> TraerUltimasVentasResumida(int idEstacion)
        {
            // Builds one VentaResumida per row of the first table. Unlike
            // TraerVentaResumidaPorIdVentaLocal it does not check Tables.Count first, so a result
            // with no tables throws. Any limit on the number of rows comes from the query, not
            // from this loop.
            List<Entidades.VentaResumida> lista = new List<VentaResumida>();
            foreach (System.Data.DataRow dr in ventaDA.TraerUltimasVentasResumida(idEstacion).Tables[0].Rows)
            {
                VentaResumida registro = new VentaResumida();                
                // Convert.ToBoolean, ToDateTime, ToDecimal and ToInt32 all throw on DBNull, so
                // every one of these columns must be non-null. Only Kilometraje tolerates a
                // missing value.
                registro.EsRecuperada = Convert.ToBoolean(dr["EsRecuperada"]);
                registro.FechaFinal = Convert.ToDateTime(dr["FechaFinal"]);
                registro.FechaInicial = Convert.ToDateTime(dr["FechaInicial"]);
                registro.Descuento = Convert.ToDecimal(dr["Descuento"]);
                registro.Dinero = Convert.ToDecimal(dr["Dinero"]);
                registro.DineroNeto = Convert.ToDecimal(dr["DineroNeto"]);
                registro.Precio = Convert.ToDecimal(dr["Precio"]);
                registro.Volumen = Convert.ToDecimal(dr["Volumen"]);
                registro.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                registro.IdIslero = Convert.ToInt32(dr["IdIslero"]);
                registro.IdPosicion = Convert.ToInt32(dr["IdPosicion"]);
                registro.IdProducto = Convert.ToInt32(dr["IdProducto"]);
                registro.IdVenta = Convert.ToInt32(dr["IdVenta"]);
                registro.IdVentaLocal = Convert.ToInt32(dr["IdVentaLocal"]);
                // Kilometraje is parsed from text, so DBNull, an empty value or non-numeric text
                // yields 0 instead of throwing. Example: "12345" gives 12345, and DBNull gives 0.
                int kilometraje;
                if(int.TryParse(dr["Kilometraje"].ToString(),out kilometraje))
                    registro.Kilometraje = kilometraje;
                else
                    registro.Kilometraje = 0;
                registro.NumeroPosicionLocal = Convert.ToInt32(dr["NumeroPosicionLocal"]);
                // Convert.ToString turns DBNull into an empty string, so missing names, document
                // or plate show as blank rather than null.
                registro.Apellidos = Convert.ToString(dr["Apellidos"]);
                registro.Cedula = Convert.ToString(dr["Cedula"]);
                registro.IdTipoTransaccion = Convert.ToString(dr["IdTipoTransaccion"]);
                registro.NombreProducto = Convert.ToString(dr["NombreProducto"]);
                registro.Nombres = Convert.ToString(dr["Nombres"]);
                registro.NombreTipoTransaccion = Convert.ToString(dr["NombreTipoTransaccion"]);
                registro.Placa = Convert.ToString(dr["Placa"]);
                lista.Add(registro);
            }           
            return lista;
        }

        /// <summary>
        /// Traer las ventas de un mes
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <param name="fechaInicial"></param>
        /// <returns></returns>
        public System.Data.DataTable TraerVentasMes(int pIdEstacion, DateTime fechaInicial)
        {
            // Local VentaDA. The DataTable is returned unread.
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            return ventaDA.TraerVentasMes(pIdEstacion, fechaInicial);
        }

        /// <summary>
        /// Traer todas las ventas recuperadas por la fecha que opere la estacion
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="fecha"></param>
        /// <returns></returns>
        public List<VentaResumida> TraerVentasRecuperadasResumida(int idEstacion, DateTime fecha)
        {
            // Same row-to-VentaResumida mapping as TraerUltimasVentasResumida, including the
            // unchecked Tables[0] access, applied to the recovered-sales query for the given date.
            List<Entidades.VentaResumida> lista = new List<VentaResumida>();
            foreach (System.Data.DataRow dr in ventaDA.TraerVentasRecuperadasResumida(idEstacion, fecha).Tables[0].Rows)
            {
                VentaResumida registro = new VentaResumida();
                // EsRecuperada is read from the row rather than forced to true, so the flag
                // reflects exactly what the query returns.
                registro.EsRecuperada = Convert.ToBoolean(dr["EsRecuperada"]);
                registro.FechaFinal = Convert.ToDateTime(dr["FechaFinal"]);
                registro.FechaInicial = Convert.ToDateTime(dr["FechaInicial"]);
                registro.Descuento = Convert.ToDecimal(dr["Descuento"]);
                registro.Dinero = Convert.ToDecimal(dr["Dinero"]);
                registro.DineroNeto = Convert.ToDecimal(dr["DineroNeto"]);
                registro.Precio = Convert.ToDecimal(dr["Precio"]);
                registro.Volumen = Convert.ToDecimal(dr["Volumen"]);
                registro.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                registro.IdIslero = Convert.ToInt32(dr["IdIslero"]);
                registro.IdPosicion = Convert.ToInt32(dr["IdPosicion"]);
                registro.IdProducto = Convert.ToInt32(dr["IdProducto"]);
                registro.IdVenta = Convert.ToInt32(dr["IdVenta"]);
                registro.IdVentaLocal = Convert.ToInt32(dr["IdVentaLocal"]);
                int kilometraje;
                // Same fallback as the other mappings: an unreadable kilometraje becomes 0.
                if (int.TryParse(dr["Kilometraje"].ToString(), out kilometraje))
                    registro.Kilometraje = kilometraje;
                else
                    registro.Kilometraje = 0;
                registro.NumeroPosicionLocal = Convert.ToInt32(dr["NumeroPosicionLocal"]);
                registro.Apellidos = Convert.ToString(dr["Apellidos"]);
                registro.Cedula = Convert.ToString(dr["Cedula"]);
                registro.IdTipoTransaccion = Convert.ToString(dr["IdTipoTransaccion"]);
                registro.NombreProducto = Convert.ToString(dr["NombreProducto"]);
                registro.Nombres = Convert.ToString(dr["Nombres"]);
                registro.NombreTipoTransaccion = Convert.ToString(dr["NombreTipoTransaccion"]);
                registro.Placa = Convert.ToString(dr["Placa"]);
                lista.Add(registro);
            }
            return lista;
        }

        /// <summary>
        /// Trae las ventas resumidas a partir del id de venta local
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idVentaLocal"></param>
        /// <returns></returns>
        public List<VentaResumida> TraerVentaResumidaPorIdVentaLocal(int idEstacion, int idVentaLocal)
        {
            // Returns an empty list, never null, when VentaDA gives back no tables or no rows.
            List<Entidades.VentaResumida> lista = new List<VentaResumida>();

            // The result is kept in a local so that Tables.Count can be checked before Tables[0]
            // is touched.
            DataSet ds = ventaDA.TraerVentaResumidaPorIdVentaLocal(idEstacion, idVentaLocal);
            if (ds.Tables.Count > 0)
            {
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    VentaResumida registro = new VentaResumida();
                    // Unlike the two methods above, this mapping does not read EsRecuperada, so
                    // that property keeps the VentaResumida default.
                    registro.FechaFinal = Convert.ToDateTime(dr["FechaFinal"]);
                    registro.FechaInicial = Convert.ToDateTime(dr["FechaInicial"]);
                    registro.Descuento = Convert.ToDecimal(dr["Descuento"]);
                    registro.Dinero = Convert.ToDecimal(dr["Dinero"]);
                    registro.DineroNeto = Convert.ToDecimal(dr["DineroNeto"]);
                    registro.Precio = Convert.ToDecimal(dr["Precio"]);
                    registro.Volumen = Convert.ToDecimal(dr["Volumen"]);
                    registro.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                    registro.IdIslero = Convert.ToInt32(dr["IdIslero"]);
                    registro.IdPosicion = Convert.ToInt32(dr["IdPosicion"]);
                    registro.IdProducto = Convert.ToInt32(dr["IdProducto"]);
                    registro.IdVenta = Convert.ToInt32(dr["IdVenta"]);
                    registro.IdVentaLocal = Convert.ToInt32(dr["IdVentaLocal"]);
                    int kilometraje;
                    // Kilometraje falls back to 0 when it is missing or not numeric, as in the
                    // other mappings.
                    if (int.TryParse(dr["Kilometraje"].ToString(), out kilometraje))
                        registro.Kilometraje = kilometraje;
                    else
                        registro.Kilometraje = 0;
                    registro.NumeroPosicionLocal = Convert.ToInt32(dr["NumeroPosicionLocal"]);
                    registro.Apellidos = Convert.ToString(dr["Apellidos"]);
                    registro.Cedula = Convert.ToString(dr["Cedula"]);
                    registro.IdTipoTransaccion = Convert.ToString(dr["IdTipoTransaccion"]);
                    registro.NombreProducto = Convert.ToString(dr["NombreProducto"]);
                    registro.Nombres = Convert.ToString(dr["Nombres"]);
                    registro.NombreTipoTransaccion = Convert.ToString(dr["NombreTipoTransaccion"]);
                    registro.Placa = Convert.ToString(dr["Placa"]);

                    lista.Add(registro);
                }
            }

            return lista;
        }

        /// <summary>
        /// Traer una busqueda con los filtros para las ventas resumidas
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idVentaLocal"></param>
        /// <param name="fechaInicial"></param>
        /// <param name="fechaFinal"></param>
        /// <param name="dinero"></param>
        /// <param name="volumen"></param>
        /// <param name="placa"></param>
        /// <param name="posiciones"></param>
        /// <param name="filtrarPosiciones"></param>
        /// <param name="productos"></param>
        /// <param name="filtrarProductos"></param>
        /// <param name="tiposTransaccion"></param>
        /// <param name="filtrarTiposTransaccion"></param>
        /// <returns></returns>
        public List<VentaResumida> TraerVentaResumidaFiltros(int idEstacion, int idVentaLocal, DateTime fechaInicial, DateTime fechaFinal, int dinero, decimal volumen, string placa, List<int> posiciones, bool filtrarPosiciones, List<int> productos, bool filtrarProductos, List<string> tiposTransaccion, bool filtrarTiposTransaccion, int idIslero)
        {
            // All filter values, their filtrar flags and idIslero go to VentaDA unchanged. Which
            // filters apply is decided by the query, not by this method. The list is empty when no
            // table or row comes back.
            List<Entidades.VentaResumida> lista = new List<VentaResumida>();

            DataSet ds = ventaDA.TraerVentaResumidaFiltros(idEstacion, idVentaLocal, fechaInicial, fechaFinal, dinero, volumen, placa, posiciones, filtrarPosiciones,productos, filtrarProductos, tiposTransaccion, filtrarTiposTransaccion,idIslero);
            if (ds.Tables.Count > 0)
            {
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    VentaResumida registro = new VentaResumida();
                    // Same mapping as TraerVentaResumidaPorIdVentaLocal, also without
                    // EsRecuperada.
                    registro.FechaFinal = Convert.ToDateTime(dr["FechaFinal"]);
                    registro.FechaInicial = Convert.ToDateTime(dr["FechaInicial"]);
                    registro.Descuento = Convert.ToDecimal(dr["Descuento"]);
                    registro.Dinero = Convert.ToDecimal(dr["Dinero"]);
                    registro.DineroNeto = Convert.ToDecimal(dr["DineroNeto"]);
                    registro.Precio = Convert.ToDecimal(dr["Precio"]);
                    registro.Volumen = Convert.ToDecimal(dr["Volumen"]);
                    registro.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                    registro.IdIslero = Convert.ToInt32(dr["IdIslero"]);
                    registro.IdPosicion = Convert.ToInt32(dr["IdPosicion"]);
                    registro.IdProducto = Convert.ToInt32(dr["IdProducto"]);
                    registro.IdVenta = Convert.ToInt32(dr["IdVenta"]);
                    registro.IdVentaLocal = Convert.ToInt32(dr["IdVentaLocal"]);
                    int kilometraje;
                    if (int.TryParse(dr["Kilometraje"].ToString(), out kilometraje))
                        registro.Kilometraje = kilometraje;
                    else
                        registro.Kilometraje = 0;
                    registro.NumeroPosicionLocal = Convert.ToInt32(dr["NumeroPosicionLocal"]);
                    registro.Apellidos = Convert.ToString(dr["Apellidos"]);
                    registro.Cedula = Convert.ToString(dr["Cedula"]);
                    registro.IdTipoTransaccion = Convert.ToString(dr["IdTipoTransaccion"]);
                    registro.NombreProducto = Convert.ToString(dr["NombreProducto"]);
                    registro.Nombres = Convert.ToString(dr["Nombres"]);
                    registro.NombreTipoTransaccion = Convert.ToString(dr["NombreTipoTransaccion"]);
                    registro.Placa = Convert.ToString(dr["Placa"]);

                    lista.Add(registro);
                }
            }

            return lista;
        }

        /// <summary>
        /// Metodo utilizado para la consulta del ticket de una venta
        /// </summary>
        /// <param name="idVenta"></param>
        /// <returns></returns>
        public VentaResumida TraerVentaResumida(int idVenta)
        {
            // Tables[0] is read without a count check.
            DataSet ds = ventaDA.TraerVentaResumida(idVenta);
            // The object is created before the loop, so an unknown idVenta returns an empty
            // VentaResumida rather than null. Callers must inspect its fields to detect that
            // nothing was found.
            VentaResumida registro = new VentaResumida();
            // Every row overwrites the same object, so if the query returns several rows the last
            // one wins.
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {                
                registro.FechaFinal = Convert.ToDateTime(dr["FechaFinal"]);
                registro.FechaInicial = Convert.ToDateTime(dr["FechaInicial"]);
                registro.Descuento = Convert.ToDecimal(dr["Descuento"]);
                registro.Dinero = Convert.ToDecimal(dr["Dinero"]);
                registro.DineroNeto = Convert.ToDecimal(dr["DineroNeto"]);
                registro.Precio = Convert.ToDecimal(dr["Precio"]);
                registro.Volumen = Convert.ToDecimal(dr["Volumen"]);
                registro.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                registro.IdIslero = Convert.ToInt32(dr["IdIslero"]);
                registro.IdPosicion = Convert.ToInt32(dr["IdPosicion"]);
                registro.IdProducto = Convert.ToInt32(dr["IdProducto"]);
                registro.IdVenta = Convert.ToInt32(dr["IdVenta"]);
                registro.IdVentaLocal = Convert.ToInt32(dr["IdVentaLocal"]);
                int kilometraje;
                if (int.TryParse(dr["Kilometraje"].ToString(), out kilometraje))
                    registro.Kilometraje = kilometraje;
                else
                    registro.Kilometraje = 0;
                registro.NumeroPosicionLocal = Convert.ToInt32(dr["NumeroPosicionLocal"]);
                registro.Apellidos = Convert.ToString(dr["Apellidos"]);
                registro.Cedula = Convert.ToString(dr["Cedula"]);
                registro.IdTipoTransaccion = Convert.ToString(dr["IdTipoTransaccion"]);
                registro.NombreProducto = Convert.ToString(dr["NombreProducto"]);
                registro.Nombres = Convert.ToString(dr["Nombres"]);
                registro.NombreTipoTransaccion = Convert.ToString(dr["NombreTipoTransaccion"]);
                registro.Placa = Convert.ToString(dr["Placa"]);
                // EsRecuperada is read last here, but like the other Convert-based columns it
                // throws on DBNull.
                registro.EsRecuperada = Convert.ToBoolean(dr["EsRecuperada"]);
            }
            return registro;
        }


        /// <summary>
        /// Metodo para actualizar el kilometraje de una venta
        /// </summary>
        /// <param name="idVenta"></param>
        /// <param name="Kilometraje"></param>
        /// <returns></returns>
        public bool ActualizarKilometrajeVenta(int idVenta, int Kilometraje)
        {
            try
            {
                // Exceptions become false, as in ActualizarDatosVenta.
                return ventaDA.ActualizarKilometrajeVenta(idVenta, Kilometraje);
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Metodo para cambiar la placa de una venta
        /// </summary>
        /// <param name="idVenta"></param>
        /// <param name="placa"></param>
        /// <returns></returns>
        public bool ActualizarPlacaVenta(int idVenta, string placa)
        {
            try
            {
                // Exceptions become false. The plate is passed as given, with no trimming or
                // change of case.
                return ventaDA.ActualizarPlacaVenta(idVenta, placa);
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Traer los datos de un producto canastilla
        /// </summary>
        /// <param name="idProductoCanastilla"></param>
        /// <returns></returns>
        public Entidades.ProductoCanastilla traerProductoCanastilla(int idProductoCanastilla)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            // Created up front, so a product id with no row yields a ProductoCanastilla with
            // default values rather than null.
            Entidades.ProductoCanastilla producto = new ProductoCanastilla();

            System.Data.DataTable dt = ventaDA.traerProductoCanastilla(idProductoCanastilla);

            // Each row overwrites the same object, so with more than one row the last one wins.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                producto.IdProducto = int.Parse(dt.Rows[i]["IdProductoCanastilla"].ToString());
                producto.CodigoBarras = dt.Rows[i]["CodigoBarras"].ToString();
                producto.Nombre = dt.Rows[i]["NombreProducto"].ToString();
                producto.Descripcion = dt.Rows[i]["DescripcionProducto"].ToString();
                // Imagen and Cantidad are always set to "" and 0 here instead of being read from
                // the row.
                producto.Imagen = "";
                // Price and tax are parsed from text, so a DBNull in either column throws
                // FormatException.
                producto.Precio = decimal.Parse(dt.Rows[i]["PrecioUnitario"].ToString());
                producto.Impuesto = decimal.Parse(dt.Rows[i]["Impuesto"].ToString());
                producto.Cantidad = 0;
            }


            return producto;
        }

        /// <summary>
        /// Traer los datos de un producto canastilla
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <param name="pcodigoBarras"></param>
        /// <returns></returns>
        public Entidades.ProductoCanastilla traerProductoCanastilla(int pIdEstacion, string pcodigoBarras)
        {
            // Same lookup as the other overload, keyed by station and barcode instead of product
            // id, and it also reads ControlInventario.
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            Entidades.ProductoCanastilla producto = new ProductoCanastilla();

            System.Data.DataTable dt = ventaDA.traerProductoCanastilla(pIdEstacion, pcodigoBarras);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                producto.IdProducto = int.Parse(dt.Rows[i]["IdProductoCanastilla"].ToString());
                producto.CodigoBarras = dt.Rows[i]["CodigoBarras"].ToString();
                producto.Nombre = dt.Rows[i]["NombreProducto"].ToString();
                producto.Descripcion = dt.Rows[i]["DescripcionProducto"].ToString();
                producto.Imagen = "";
                producto.Precio = decimal.Parse(dt.Rows[i]["PrecioUnitario"].ToString());
                producto.Impuesto = decimal.Parse(dt.Rows[i]["Impuesto"].ToString());
                // Defaults to false and is replaced only when the column is not DBNull. The cast
                // requires the column to hold a bool, so any other type throws
                // InvalidCastException.
                producto.ControlInventario = false;
                if (!System.DBNull.Value.Equals(dt.Rows[i]["ControlInventario"]))
                    producto.ControlInventario = (bool)dt.Rows[i]["ControlInventario"];
                // Cantidad is reset to 0, as in the other overload.
                producto.Cantidad = 0;
            }


            return producto;
        }

        /// <summary>
        /// Guardar venta canastilla desde la central
        /// </summary>
        /// <param name="pVentaCanastilla"></param>
        /// <returns></returns>
        public int insertarVentaCanastillaBeagle(VentaCanastilla pVentaCanastilla)
        {
            // The int from VentaDA is returned unchanged.
            return new IOTData.VentaDA().insertarVentaCanastillaBeagle(pVentaCanastilla);
        }

        /// <summary>
        /// Insertar ventas canastillas en la base de datos
        /// </summary>
        /// <param name="pVentaCanastilla"></param>
        /// <returns></returns>
        public Entidades.VentaCanastilla insertarVentaCanastilla(Entidades.VentaCanastilla pVentaCanastilla)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            int codigoVenta = 0;
            // The id returned by VentaDA is written back into the caller's object. The returned
            // instance and pVentaCanastilla are therefore the same object.
            codigoVenta = ventaDA.insertarVentaCanastilla(pVentaCanastilla);
            pVentaCanastilla.idVentaCanastilla = codigoVenta;

            return pVentaCanastilla;
        }

        /// <summary>
        /// Actualiza el campo Facturado de la tabla VentaCanastilla a 1 cuando una
        /// faactura electrónica DIAN sea correcta. 
        /// </summary>
        /// <param name="pFacturaNueva">Indica si es factura electrónica Post caída del sistema</param>
        /// <param name="pIdVenta">Código Id de Venta</param>
        /// <returns>0 si no cambió el valor | 1 si lo cambió</returns>
        public int ActualizarFacturaCanastilla(int pFacturaNueva, int pIdVenta)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();

            // pFacturaNueva is an int rather than a bool and is passed through without any range
            // check.
            return ventaDA.ActualizarFacturaCanastilla(pFacturaNueva, pIdVenta);
        }

        /// <summary>
        /// Actualiza el pago en dinero(efectivo) cuando se modifica el valor de canastilla
        /// debido a sumas de caja
        /// </summary>
        /// <param name="pVentaCanastilla"></param>
        /// <returns></returns>
        public bool insertarPagosVentaCanastilla(VentaCanastilla pVentaCanastilla)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            
            // The whole VentaCanastilla is handed over, so which payments are written is decided
            // by VentaDA.
            return ventaDA.insertarPagosVentaCanastilla(pVentaCanastilla);
        }

        /// <summary>
        /// Inserta los pagos de combustible de una venta 
        /// </summary>
        public bool ActualizarPagoVentaCombustible(int pIdEstacion, PagoVentaCombustible pagoVentaCombustible)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();

            // Station and payment object are passed through, and VentaDA's bool is returned as is.
            return ventaDA.ActualizarPagoVentaCombustible(pIdEstacion, pagoVentaCombustible);
        }

        /// <summary>
        /// Traer las ultimas ventas canastilla realizadas en la estacion
        /// </summary>
        /// <param name="pIdEstacion"></param>
        /// <param name="pFechaTurnoCerrada"></param>
        /// <returns></returns>
        public List<Entidades.VentaCanastilla> traerUltimasVentasCanastilla(int pIdEstacion, DateTime pFechaTurnoCerrada)
        {
            // Builds one VentaCanastilla per row of the DataTable, and an empty table gives an
            // empty list. Only header fields are filled; the detail and payment lists are not set
            // here, unlike in traerVentaCanastilla.
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();

            List<Entidades.VentaCanastilla> lista = new List<VentaCanastilla>();
            // Declared outside the loop but given a new instance on each iteration, so the list
            // entries are distinct objects.
            VentaCanastilla registro;

            System.Data.DataTable dt = ventaDA.traerUltimasVentasCanastilla(pIdEstacion, pFechaTurnoCerrada);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                registro = new VentaCanastilla();
                // Integer columns go through ToString and int.Parse, while money columns go
                // through Convert.ToDecimal. A DBNull throws in either case.
                registro.idVentaCanastilla = int.Parse(dt.Rows[i]["IdVentaCanastilla"].ToString());
                registro.recibo = int.Parse(dt.Rows[i]["Recibo"].ToString());
                registro.prefijo = dt.Rows[i]["Prefijo"].ToString();
                registro.idEstacion = int.Parse(dt.Rows[i]["IdEstacion"].ToString());
                registro.fechaVenta = Convert.ToDateTime(dt.Rows[i]["Fecha"]);
                // The NumeroDocumento column fills NumeroResolucion.
                registro.NumeroResolucion = dt.Rows[i]["NumeroDocumento"].ToString();
                registro.nit = dt.Rows[i]["Nit"].ToString();
                registro.cliente = dt.Rows[i]["Cliente"].ToString();
                registro.valorBruto = Convert.ToDecimal(dt.Rows[i]["ValorBruto"]);
                registro.impuesto = Convert.ToDecimal(dt.Rows[i]["Impuesto"]);
                registro.descuento = Convert.ToDecimal(dt.Rows[i]["Descuento"]);
                registro.valorNeto = Convert.ToDecimal(dt.Rows[i]["ValorNeto"]);
                registro.idIslero = Convert.ToInt32(dt.Rows[i]["IdIslero"]);
                registro.fechaInicioTurno = Convert.ToDateTime(dt.Rows[i]["FechaInicioTurno"]);
                registro.fechaInicioTurnoCerrada = Convert.ToDateTime(dt.Rows[i]["FechaInicioTurnoCerrada"]);

                lista.Add(registro);
            }



            return lista;
        }

        /// <summary>
        /// Traer una venta canastilla
        /// </summary>
        /// <param name="pIdVentaCanastilla"></param>
        /// <returns></returns>
        public Entidades.VentaCanastilla traerVentaCanastilla(int pIdVentaCanastilla)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();

            VentaCanastilla registro;
            // Reads up to three tables: the header in Tables[0], the line items in Tables[1] and
            // the payments in Tables[2].
            DataSet ds = ventaDA.traerVentaCanastilla(pIdVentaCanastilla);

            // Created before the checks, so both early returns give an empty VentaCanastilla
            // rather than null.
            registro = new VentaCanastilla();

            // No tables, or no header row, means the sale was not found. Callers then receive the
            // empty object.
            if (ds.Tables.Count == 0)
                return registro;

            if (ds.Tables[0].Rows.Count == 0)
                return registro;

            // Only the first header row is read.
            registro.idVentaCanastilla = int.Parse(ds.Tables[0].Rows[0]["IdVentaCanastilla"].ToString());
            registro.recibo = int.Parse(ds.Tables[0].Rows[0]["Recibo"].ToString());
            registro.prefijo = ds.Tables[0].Rows[0]["Prefijo"].ToString();
            registro.idEstacion = int.Parse(ds.Tables[0].Rows[0]["IdEstacion"].ToString());
            registro.fechaVenta = Convert.ToDateTime(ds.Tables[0].Rows[0]["Fecha"]);
            registro.NumeroResolucion = ds.Tables[0].Rows[0]["NumeroDocumento"].ToString();
            // Resolution dates and number range come from the header row. A DBNull in any of them
            // throws.
            registro.fechaInicioResolucion = Convert.ToDateTime(ds.Tables[0].Rows[0]["FechaInicio"]);
            registro.fechaFinResolucion = Convert.ToDateTime(ds.Tables[0].Rows[0]["FechaFin"]);
            registro.rangoInicial = int.Parse(ds.Tables[0].Rows[0]["RangoInicial"].ToString());
            registro.rangoFinal = int.Parse(ds.Tables[0].Rows[0]["RangoFinal"].ToString());
            registro.nit = ds.Tables[0].Rows[0]["Nit"].ToString();
            registro.cliente = ds.Tables[0].Rows[0]["Cliente"].ToString();
            registro.telefonoCliente = ds.Tables[0].Rows[0]["TelefonoCliente"].ToString();
            registro.direccionCliente = ds.Tables[0].Rows[0]["DireccionCliente"].ToString();
            // A DBNull Placa becomes an empty string through ToString, so registro.placa is never
            // null here.
            string placaVenta = ds.Tables[0].Rows[0]["Placa"].ToString();
            if (placaVenta == "")
                registro.placa = "";
            else
                registro.placa = placaVenta;
            registro.valorBruto = Convert.ToDecimal(ds.Tables[0].Rows[0]["ValorBruto"]);
            registro.impuesto = Convert.ToDecimal(ds.Tables[0].Rows[0]["Impuesto"]);
            registro.descuento = Convert.ToDecimal(ds.Tables[0].Rows[0]["Descuento"]);
            registro.valorNeto = Convert.ToDecimal(ds.Tables[0].Rows[0]["ValorNeto"]);
            registro.idIslero = Convert.ToInt32(ds.Tables[0].Rows[0]["IdIslero"]);
            registro.fechaInicioTurno = Convert.ToDateTime(ds.Tables[0].Rows[0]["FechaInicioTurno"]);
            registro.fechaInicioTurnoCerrada = Convert.ToDateTime(ds.Tables[0].Rows[0]["FechaInicioTurnoCerrada"]);
            int numeroIslaLocal;
            // The TryParse result is ignored, and a DBNull or non-numeric column leaves 0. So 0
            // stands both for a missing island number and for a real 0.
            int.TryParse(ds.Tables[0].Rows[0]["NumeroIslaLocal"].ToString(), out numeroIslaLocal);
            registro.numeroIslaLocal = numeroIslaLocal;
            int terminalLocal;
            // Same 0 fallback for the terminal number.
            int.TryParse(ds.Tables[0].Rows[0]["NumeroTerminalLocal"].ToString(), out terminalLocal);
            registro.numeroTerminalLocal = terminalLocal;
            // A DBNull imei becomes an empty string.
            if(ds.Tables[0].Rows[0]["imei"].Equals(DBNull.Value))
                registro.imei = "";
            else
                registro.imei = ds.Tables[0].Rows[0]["imei"].ToString();
            // The detail list is always created, so it is empty rather than null when Tables[1]
            // has no rows. Tables[1] itself must exist once a header row was found.
            registro.detalleVentaCanastilla = new List<DetalleVentaCanastilla>();
            for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
            {
                DetalleVentaCanastilla detalleVentaCanastilla = new DetalleVentaCanastilla();

                // Detail columns are converted with Convert and throw on DBNull.
                detalleVentaCanastilla.idDetalleVentaCanastilla = Convert.ToInt32(ds.Tables[1].Rows[i]["IdDetalleVentaCanastilla"]);
                detalleVentaCanastilla.idVentaCanastilla = Convert.ToInt32(ds.Tables[1].Rows[i]["IdVentaCanastilla"]);
                detalleVentaCanastilla.idProductoCanastilla = Convert.ToInt32(ds.Tables[1].Rows[i]["IdProductoCanastilla"]);
                detalleVentaCanastilla.nombreProducto = ds.Tables[1].Rows[i]["NombreProducto"].ToString();
                detalleVentaCanastilla.precioUnitario = Convert.ToDecimal(ds.Tables[1].Rows[i]["PrecioUnitario"]);
                detalleVentaCanastilla.cantidad = Convert.ToInt32(ds.Tables[1].Rows[i]["Cantidad"]);
                detalleVentaCanastilla.impuesto = Convert.ToDecimal(ds.Tables[1].Rows[i]["Impuesto"]);
                detalleVentaCanastilla.total = Convert.ToDecimal(ds.Tables[1].Rows[i]["Total"]);
                detalleVentaCanastilla.codigoBarras = ds.Tables[1].Rows[i]["CodigoBarras"].ToString();
                detalleVentaCanastilla.codigoSistema = ds.Tables[1].Rows[i]["CodigoSistema"].ToString();

                registro.detalleVentaCanastilla.Add(detalleVentaCanastilla);
            }

            // The payment list is always created, so callers never receive null here.
            registro.pagosVenta = new List<PagoVenta>();
            // When payments are stored, each row becomes a PagoVenta in the order the query
            // returns them.
            if (ds.Tables[2].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[2].Rows.Count; i++)
                {
                    PagoVenta pagoVenta = new PagoVenta();
                    pagoVenta.valor = Convert.ToDecimal(ds.Tables[2].Rows[i]["valor"]);
                    pagoVenta.idFormaPago = ds.Tables[2].Rows[i]["idFormaPago"].ToString();
                    pagoVenta.referenciaPago = ds.Tables[2].Rows[i]["referencia"].ToString();

                    registro.pagosVenta.Add(pagoVenta);

                }
            }
            else
            {
                // With no payment rows, a single cash payment "EFECT" for the full valorNeto is
                // created, with an empty reference. Example: valorNeto 25000 and no rows give one
                // payment of 25000. Tables[2] must still exist.
                PagoVenta pagoVenta = new PagoVenta();
                pagoVenta.valor = registro.valorNeto;
                pagoVenta.idFormaPago = "EFECT";
                pagoVenta.referenciaPago = "";
                registro.pagosVenta.Add(pagoVenta);
            }

            return registro;
       }

        public bool insertarProgramacionVenta(ProgramacionVenta pProgramacionVenta)
        {
            // VentaDA's bool is returned unchanged.
            return new IOTData.VentaDA().insertarProgramacionVenta(pProgramacionVenta);
        }

        /// <summary>
        /// Inserta la información adicional de una venta
        /// </summary>
        /// <param name="pVenta"></param>
        /// <returns>Devolvemos la respuesta de si fué o no exitoso
        ///         el cambio de los valores</returns>
        public bool insertarInformacionAdicionalVenta(Venta pVenta)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();

            // The whole Venta is passed, so which of its fields are stored as additional
            // information is decided by VentaDA.
            return ventaDA.insertarInformacionAdicionalVenta(pVenta);
        }

        public ProgramacionVenta traerProgramacionVenta(int pIdVenta)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            // Only row 0 is mapped. With no rows, the returned ProgramacionVenta keeps its default
            // values rather than being null.
            DataTable dt = ventaDA.traerProgramacionVenta(pIdVenta);
            ProgramacionVenta programacionVenta = new ProgramacionVenta();
            if (dt.Rows.Count > 0)
            {
                // A DBNull in any Convert-based column throws, while the ToString columns turn
                // DBNull into empty text.
                programacionVenta.FechaProgramacion = Convert.ToDateTime(dt.Rows[0]["FechaProgramacion"]);
                programacionVenta.IdEstacion = Convert.ToInt32(dt.Rows[0]["IdEstacion"]);
                programacionVenta.IdProgramacionTerminal = Convert.ToInt32(dt.Rows[0]["IdProgramacionTerminal"]);
                programacionVenta.NumeroTerminalLocal = Convert.ToInt32(dt.Rows[0]["NumeroTerminalLocal"]);
                programacionVenta.IdTipoProgramacion = dt.Rows[0]["IdTipoProgramacion"].ToString();
                programacionVenta.ValorProgramado = Convert.ToDecimal(dt.Rows[0]["ValorProgramado"]);
                programacionVenta.Placa = dt.Rows[0]["Placa"].ToString();
                programacionVenta.Kilometraje = Convert.ToInt32(dt.Rows[0]["Kilometraje"]);
                programacionVenta.IdDispensador = dt.Rows[0]["IdDispensador"].ToString();
                programacionVenta.IdPosicion = Convert.ToInt32(dt.Rows[0]["IdPosicion"]);
                programacionVenta.NumeroPosicionLocal = Convert.ToInt32(dt.Rows[0]["NumeroPosicionLocal"]);
                programacionVenta.IdGrado = Convert.ToInt32(dt.Rows[0]["IdGrado"]);
                programacionVenta.NumeroGradoLocal = Convert.ToInt32(dt.Rows[0]["NumeroGradoLocal"]);
                programacionVenta.IdTipoTransaccion = dt.Rows[0]["IdTipoTransaccion"].ToString();
                programacionVenta.IdentificadorWeb = dt.Rows[0]["IdentificadorWeb"].ToString();
                programacionVenta.IdIslero = Convert.ToInt32(dt.Rows[0]["IdIslero"]);
                programacionVenta.FechaInicioTurno = Convert.ToDateTime(dt.Rows[0]["FechaInicioTurno"]);
                programacionVenta.FechaInicioTurnoCerrada = Convert.ToDateTime(dt.Rows[0]["FechaInicioTurnoCerrada"]);
                programacionVenta.Precio = Convert.ToDecimal(dt.Rows[0]["Precio"]);
                programacionVenta.IdAutorizacionOnLine = Convert.ToInt32(dt.Rows[0]["IdAutorizacionOnLine"]);
                programacionVenta.IdTipoIdentificacionFidelidad = dt.Rows[0]["IdTipoIdentificacionFidelidad"].ToString();
                programacionVenta.IdentificacionFidelidad = dt.Rows[0]["IdentificacionFidelidad"].ToString();
                // The IdTipoSistemaFidelidad column fills the property spelled
                // IdTipoSistemaFedelidad.
                programacionVenta.IdTipoSistemaFedelidad = dt.Rows[0]["IdTipoSistemaFidelidad"].ToString();
                programacionVenta.PointsEarned = Convert.ToInt32(dt.Rows[0]["PointsEarned"]);
                programacionVenta.PuntosRedimidosFidelidad = Convert.ToInt32(dt.Rows[0]["PuntosRedimidosFidelidad"]);
                programacionVenta.IdProgramacionVenta = Convert.ToInt32(dt.Rows[0]["IdProgramacionVenta"]);
            }


            return programacionVenta;
        }        

        /// <summary>
        /// Pulls unsynchronised loyalty sales for ambiente from VentaDA, builds a one-line invoice
        /// for each and sends it through FidelidadLealBL.FidelizarVentaPuntos. A sale is flagged
        /// synchronised and logged only when that call returns true; otherwise its flag stays
        /// unset.
        /// </summary>
        public void SincronizarFidelizacionVentasLeal(string ambiente)
        {
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            // The whole loop sits inside one try. An exception on any row ends processing of that
            // row and of all later rows, and the method still returns normally.
            try
            {
                System.Data.DataTable dt = ventaDA.TraerFidelizacionVentasNosincronizadasLeal(ambiente);
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    // Row values are parsed from text, so a DBNull in any int or decimal column
                    // throws and is caught by the handler below.
                    int idProgramacionVenta = int.Parse(dr["IdProgramacionVenta"].ToString());
                    int idVenta = int.Parse(dr["IdVenta"].ToString());
                    int idVentaLocal = int.Parse(dr["IdVentaLocal"].ToString());
                    int idEstacion = int.Parse(dr["IdEstacion"].ToString());
                    decimal volumen = decimal.Parse(dr["Volumen"].ToString());
                    decimal dinero = decimal.Parse(dr["Dinero"].ToString());
                    decimal precio = decimal.Parse(dr["Precio"].ToString());
                    string idTipoTransaccion = dr["IdTipoTransaccion"].ToString();
                    int idIslero = int.Parse(dr["IdIslero"].ToString());
                    int idAutorizacionOnLine = int.Parse(dr["IdAutorizacionOnLine"].ToString());
                    string numeroAutorizacionOnLine = dr["NumeroAutorizacionOnLine"].ToString();
                    string idFormaPago = dr["IdFormaPago"].ToString();
                    string idTipoSistema = dr["IdTipoSistema"].ToString();                    
                    string codigoEDS = dr["CodigoEDS"].ToString();
                    string idTipoIdentificacionFidelidad = dr["IdTipoIdentificacionFidelidad"].ToString();
                    string identificacionFidelidad = dr["IdentificacionFidelidad"].ToString();
                    string codigoProductoSistema = dr["CodigoProductoSistema"].ToString();
                    string parametrosConfig = dr["ParametrosConfig"].ToString();
                    DateTime fechaFinal = Convert.ToDateTime(dr["FechaFinal"]);
                    DateTime fechaInicial = Convert.ToDateTime(dr["FechaInicial"]);

                    Entidades.Venta venta = new Entidades.Venta();
                    venta.idVenta = idVenta;
                    venta.idVentaLocal = idVentaLocal;
                    venta.idEstacion = idEstacion;
                    venta.volumen = volumen;
                    venta.dinero = dinero;
                    venta.precio = precio;
                    venta.idTipoTransaccion = idTipoTransaccion;
                    venta.idIslero = idIslero;
                    venta.numeroAutorizacionOnLine = numeroAutorizacionOnLine;
                    venta.fechaFinal = fechaFinal;
                    Entidades.Leal.DetalleFacturaLealModel detalleFactura = new Entidades.Leal.DetalleFacturaLealModel();
                    detalleFactura.items = new System.Collections.Generic.List<Entidades.Leal.DetalleFacturaLealModel.itemFacturaLeal>();
                    // The invoice has a single line. codigoItem is CodigoProductoSistema parsed as
                    // int, quantity is 1, unit price is the sale price, line total is the sale
                    // money, and tax is 0. Example: precio 10000 and dinero 50000 give
                    // precioUnidad 10000 and precioTotal 50000.
                    detalleFactura.items.Add(new Entidades.Leal.DetalleFacturaLealModel.itemFacturaLeal { idLinea = 0, codigoItem = int.Parse(codigoProductoSistema), descripcion = "", descripcionAdicional = "", cantidad = 1, precioUnidad = (double)precio, impuestoUnidad = 0, precioTotal = (double)dinero, tipoImpuesto = "Otro" });
                    detalleFactura.totalPersonas = 1;
                    // clave and noFactura carry the station id and the local sale id as text.
                    detalleFactura.clave = idEstacion.ToString();
                    detalleFactura.noFactura = idVentaLocal.ToString();
                    // fecha and fechaCierre both take the sale's end time, and fechaApertura takes
                    // its start time.
                    detalleFactura.fecha = fechaFinal;
                    detalleFactura.fechaApertura = fechaInicial;
                    detalleFactura.fechaCierre = fechaFinal;
                    detalleFactura.codVendedor = idIslero;
                    // subTotal equals the sale money because tip and total tax are zero. formaPago
                    // is always "EFECTIVO" here, whatever the row's IdFormaPago holds.
                    detalleFactura.subTotal = (double)dinero;
                    detalleFactura.propina = 0;
                    detalleFactura.impuestoTotal = 0;
                    detalleFactura.formaPago = "EFECTIVO";

                    FidelidadLealBL fidelidadLeal = new FidelidadLealBL();
                    object respuesta;
                    // The provider's answer comes back through the out parameter and is read only
                    // when the call reports success.
                    bool respuestaAux = fidelidadLeal.FidelizarVentaPuntos(idEstacion, identificacionFidelidad, dinero, detalleFactura, out respuesta);
                    if (respuestaAux)
                    {
                        // The zeros and empty strings mean that no points, bonus, approval number
                        // or error code are recorded for this flow.
                        actualizarSincronizadoFidelizacion(idProgramacionVenta, true, 0, 0, "", "");

                        LogOperacionBL logBL = new LogOperacionBL();
                        // The log time is UTC shifted by a fixed five hours, with no
                        // daylight-saving rule.
                        DateTime fechaActual = DateTime.UtcNow.AddHours(-5);
                        // respuesta is read through dynamic, so its toString member is bound at
                        // runtime. A failure there is caught by the outer handler after the sale
                        // has already been flagged.
                        logBL.insertarOperacionWeb(fechaActual, fechaActual, "{Cedula: " + identificacionFidelidad + ", Valor: " + dinero.ToString() + "}", ((dynamic)respuesta).toString(), "LEALP", "LEAL", idEstacion, idVenta);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers of this method cannot see that a row
                // failed.
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Sincroniza los acumulados de las ventas con fidelizados a Satélite Miles
        /// </summary>
        public void SincronizarFidelizacionVentas(string pAmbiente)
        {
            // For each unsynchronised loyalty sale returned for pAmbiente, reads credentials from
            // the row's ParametrosConfig, posts the sale through the IOTWebClient.Satelite client
            // and flags it on success. There is no try here, so a parse or service exception stops
            // the loop and reaches the caller, leaving later rows unflagged.
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            System.Data.DataTable dt = ventaDA.TraerFidelizacionVentasNoSincronizadas(pAmbiente);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Same ToString-then-parse conversions as the other sync methods. A DBNull in a
                // numeric column throws FormatException.
                int idProgramacionVenta = int.Parse(dt.Rows[i]["IdProgramacionVenta"].ToString());
                int idVenta = int.Parse(dt.Rows[i]["IdVenta"].ToString());
                int idVentaLocal = int.Parse(dt.Rows[i]["IdVentaLocal"].ToString());
                int idEstacion = int.Parse(dt.Rows[i]["IdEstacion"].ToString());
                decimal volumen = decimal.Parse(dt.Rows[i]["Volumen"].ToString());
                decimal dinero = decimal.Parse(dt.Rows[i]["Dinero"].ToString());
                decimal precio = decimal.Parse(dt.Rows[i]["Precio"].ToString());
                string idTipoTransaccion = dt.Rows[i]["IdTipoTransaccion"].ToString();
                int idIslero = int.Parse(dt.Rows[i]["IdIslero"].ToString());
                int idAutorizacionOnLine = int.Parse(dt.Rows[i]["IdAutorizacionOnLine"].ToString());
                string numeroAutorizacionOnLine = dt.Rows[i]["NumeroAutorizacionOnLine"].ToString();
                string idFormaPago = dt.Rows[i]["IdFormaPago"].ToString();
                string idTipoSistema = dt.Rows[i]["IdTipoSistema"].ToString();
                string codigoEDS = dt.Rows[i]["CodigoEDS"].ToString();
                string idTipoIdentificacionFidelidad = dt.Rows[i]["IdTipoIdentificacionFidelidad"].ToString();
                string identificacionFidelidad = dt.Rows[i]["IdentificacionFidelidad"].ToString();
                string codigoProductoSistema = dt.Rows[i]["CodigoProductoSistema"].ToString();
                string parametrosConfig = dt.Rows[i]["ParametrosConfig"].ToString();
                DateTime fechaFinal = Convert.ToDateTime(dt.Rows[i]["FechaFinal"]);

                // FechaInicial is not copied into this Venta, unlike in
                // SincronizarFidelizacionVentasCampeo.
                Entidades.Venta venta = new Entidades.Venta();
                venta.idVenta = idVenta;
                venta.idVentaLocal = idVentaLocal;
                venta.idEstacion = idEstacion;
                venta.volumen = volumen;
                venta.dinero = dinero;
                venta.precio = precio;
                venta.idTipoTransaccion = idTipoTransaccion;
                venta.idIslero = idIslero;
                venta.numeroAutorizacionOnLine = numeroAutorizacionOnLine;
                venta.fechaFinal = fechaFinal;

                // ParametrosConfig holds key::value pairs joined by ";;". Empty segments are
                // dropped, unknown keys are ignored, and a repeated key keeps its last value.
                // Example: "UsuarioSateliteMiles::u1;;ClaveSateliteMiles::k1" sets CLIENTE_ID to
                // "u1" and CLAVE_SECRETA to "k1", and leaves URL_CLIENTE as "".
                string[] paramObj1 = { ";;" };
                string[] vParametrosConfig = parametrosConfig.Split(paramObj1, StringSplitOptions.RemoveEmptyEntries);
                string CLIENTE_ID = "", CLAVE_SECRETA = "", URL_CLIENTE = "";
                for (int j = 0; j < vParametrosConfig.Length; j++)
                {
                    string[] paramObj2 = { "::" };
                    string[] aux = vParametrosConfig[j].Split(paramObj2, StringSplitOptions.RemoveEmptyEntries);
                    // Key matching is exact and case-sensitive.
                    if (aux[0] == "UsuarioSateliteMiles")
                        CLIENTE_ID = aux[1];                        
                    else if (aux[0] == "ClaveSateliteMiles")
                        CLAVE_SECRETA = aux[1];                        
                    else if (aux[0] == "UrlSateliteMiles")
                        URL_CLIENTE = aux[1];                        
                }
                string codigoError = "";
                string mensajeError = "";
                string urlService = "";
                string respuesta = "";
                IOTWebClient.Satelite.FidelidadService fidelidadService = new IOTWebClient.Satelite.FidelidadService();
                // codigoEDS is parsed to int at the call, so a non-numeric station code throws
                // before anything is sent.
                if (fidelidadService.AcumularFidelizarVenta(int.Parse(codigoEDS), codigoProductoSistema, idTipoIdentificacionFidelidad, identificacionFidelidad, CLIENTE_ID, CLAVE_SECRETA, URL_CLIENTE, venta, idFormaPago, idTipoSistema, out codigoError, out mensajeError, out urlService, out respuesta))
                    actualizarSincronizadoFidelizacion(idProgramacionVenta, true, 0, 0, "", "");

                // The log is written for every sale, successful or not.
                LogOperacionBL logBL = new LogOperacionBL();
                // UTC minus five hours, with no daylight-saving adjustment. Both the start and the
                // end time of the log entry take this single value.
                DateTime fechaActual = DateTime.UtcNow.AddHours(-5);
                // urlService and respuesta come back from the client through out parameters and
                // are logged even when they are empty.
                logBL.insertarOperacionWeb(fechaActual, fechaActual, urlService, respuesta, "ACULM", "SATE", idEstacion, venta.idVenta);
            }
        }

        /// <summary>
        /// Sincronizar una venta a puntos colombia
        /// </summary>
        /// <param name="pAmbiente"></param>
        /// <param name="pIdEstacion"></param>
        /// <param name="pRecibo"></param>
        /// <param name="pPuntosAcumulados"></param>
        /// <param name="pProcesado"></param>
        /// <param name="pErrorCode"></param>
        public void SincronizarFidelizacionVentasPuntosColombia(string pAmbiente, int pIdEstacion, int pRecibo, out int pPuntosAcumulados, out bool pProcesado, out string pErrorCode)
        {
            // The out parameters are set before any row is read, so if no row matches the caller
            // receives 0, false and "".
            pPuntosAcumulados = 0;
            pProcesado = false;
            pErrorCode = "";

            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            // Rows are filtered by pAmbiente, station and receipt. When several rows come back,
            // each is processed in turn and the out values end up reflecting the last row.
            System.Data.DataTable dt = ventaDA.TraerFidelizacionVentasNoSincronizadasPuntosColombia(pAmbiente, pIdEstacion, pRecibo);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int idProgramacionVenta = int.Parse(dt.Rows[i]["IdProgramacionVenta"].ToString());
                int idVenta = int.Parse(dt.Rows[i]["IdVenta"].ToString());
                int idVentaLocal = int.Parse(dt.Rows[i]["IdVentaLocal"].ToString());
                int idEstacion = int.Parse(dt.Rows[i]["IdEstacion"].ToString());
                decimal volumen = decimal.Parse(dt.Rows[i]["Volumen"].ToString());
                decimal dinero = decimal.Parse(dt.Rows[i]["Dinero"].ToString());
                decimal precio = decimal.Parse(dt.Rows[i]["Precio"].ToString());
                string idTipoTransaccion = dt.Rows[i]["IdTipoTransaccion"].ToString();
                int idIslero = int.Parse(dt.Rows[i]["IdIslero"].ToString());
                int idProductoSistema = int.Parse(dt.Rows[i]["IdProducto"].ToString());
                string idFamiliaProducto = dt.Rows[i]["IdFamiliaProducto"].ToString();
                string idTipoIdentificacion = dt.Rows[i]["IdTipoIdentificacionFidelidad"].ToString();
                string identificacion = dt.Rows[i]["IdentificacionFidelidad"].ToString();
                string parametrosConfig = dt.Rows[i]["ParametrosConfig"].ToString();
                DateTime fechaFinal = Convert.ToDateTime(dt.Rows[i]["FechaFinal"]);
                int idPosicion = int.Parse(dt.Rows[i]["IdPosicion"].ToString());

                // Document types are mapped to numeric codes before sending: "CC" becomes "2",
                // "CE" becomes "3" and "PAS" becomes "4". Any other value is sent unchanged. The
                // checks are separate ifs, but no mapped value equals a later key, so at most one
                // mapping applies.
                if (idTipoIdentificacion == "CC")
                    idTipoIdentificacion = "2";
                if (idTipoIdentificacion == "CE")
                    idTipoIdentificacion = "3";
                if (idTipoIdentificacion == "PAS")
                    idTipoIdentificacion = "4";

                Entidades.Venta venta = new Entidades.Venta();
                venta.idVenta = idVenta;
                venta.idVentaLocal = idVentaLocal;
                venta.idEstacion = idEstacion;
                venta.volumen = volumen;
                venta.dinero = dinero;
                venta.precio = precio;
                venta.idTipoTransaccion = idTipoTransaccion;
                venta.idIslero = idIslero;
                venta.fechaFinal = fechaFinal;
                // idPosicion is copied into the Venta here, which the other sync flows do not do.
                venta.idPosicion = idPosicion;

                // Same ";;" and "::" format as the other flows. Only NCOM and LCOD are read,
                // filling uaOrigen and lcod, and both stay "" when absent.
                string[] paramObj1 = { ";;" };
                string[] vParametrosConfig = parametrosConfig.Split(paramObj1, StringSplitOptions.RemoveEmptyEntries);
                string uaOrigen = "", lcod = "";
                for (int j = 0; j < vParametrosConfig.Length; j++)
                {
                    string[] paramObj2 = { "::" };
                    string[] aux = vParametrosConfig[j].Split(paramObj2, StringSplitOptions.RemoveEmptyEntries);
                    if (aux[0] == "NCOM")
                        uaOrigen = aux[1];
                    else if (aux[0] == "LCOD")
                        lcod = aux[1];
                }

                string codigoError = "";
                string mensajeError = "";
                string accesToken = "";
                string urlService = "";
                string respuesta = "";

                IOTWebClient.PuntosColombia.PuntosColombiaService puntosColombiaService = new IOTWebClient.PuntosColombia.PuntosColombiaService();
                EstacionBL estacionBL = new EstacionBL();
                // The access token is shared through the PCTOKEN parameter for pAmbiente and
                // re-read for every row, so all sales reuse one stored token until it is renewed.
                Entidades.Parametro parametroPCToken = estacionBL.traerParametro("PCTOKEN", pAmbiente);
                accesToken = parametroPCToken.Valor;
                // Example: a token updated at 10:00:00 is treated as valid until 10:25:00, so a
                // check at 10:30 renews it.
                parametroPCToken.FechaActualizacion = parametroPCToken.FechaActualizacion.AddSeconds(1500);  // Segundos despues de fecha de actualizacion
                // The current time used in the comparison is UTC minus five hours.
                DateTime fchActual = DateTime.UtcNow.AddHours(-5);
                // Renewal happens when the 1500-second window has passed or when no token is
                // stored yet.
                if (DateTime.Compare(parametroPCToken.FechaActualizacion, fchActual) < 0 || accesToken == "")
                {
                    puntosColombiaService.RenovarAccessToken(out accesToken);
                    // The new token is saved to PCTOKEN immediately, so later rows in this loop
                    // and later calls pick it up from the parameter.
                    estacionBL.actualizarParametro("PCTOKEN", accesToken, pAmbiente);
                }

                // pProcesado is overwritten for each row, so with several rows the caller sees
                // only the last row's result.
                pProcesado = puntosColombiaService.AcumularFidelizarVenta(uaOrigen, lcod, idFamiliaProducto, idTipoIdentificacion, identificacion, accesToken, venta, "", out codigoError, out mensajeError, out urlService, out respuesta);
                if (pProcesado)
                {
                    // If respuesta contains neither "pointsEarned" nor "errorCode", neither branch
                    // below runs, and these freshly constructed objects supply the values stored
                    // afterwards.
                    RootObjectAcumulacion respuestaAcumulacion = new RootObjectAcumulacion();
                    MainBalanceAcumulacion mainBalance = new MainBalanceAcumulacion();
                    ErrorAcumulacion errorComun = new ErrorAcumulacion();
                    // "pointsEarned" is checked first, so a response containing both keys is
                    // handled as an accumulation rather than an error. The test is a plain
                    // substring search on the raw JSON text.
                    if (respuesta.Contains("pointsEarned"))
                    {
                        respuestaAcumulacion = (RootObjectAcumulacion)Newtonsoft.Json.JsonConvert.DeserializeObject(respuesta, typeof(RootObjectAcumulacion));
                        // Only this branch sets pPuntosAcumulados, so error responses leave it at
                        // 0.
                        pPuntosAcumulados = respuestaAcumulacion.mainBalance.pointsEarned;
                        errorComun.errorCode = "";
                        errorComun.errorMsg = "";
                    }
                    else if (respuesta.Contains("errorCode"))
                    {
                        // The error code is returned to the caller. Together with the zeroed
                        // balances and an empty approval number, it is also stored with the sale
                        // below.
                        errorComun = (ErrorAcumulacion)Newtonsoft.Json.JsonConvert.DeserializeObject(respuesta, typeof(ErrorAcumulacion));
                        pErrorCode = errorComun.errorCode;

                        mainBalance.bonusPointsEarned = 0;
                        mainBalance.pointsBalance = 0;
                        mainBalance.pointsBurned = 0;
                        mainBalance.pointsEarned = 0;

                        respuestaAcumulacion.mainBalance = mainBalance;
                        respuestaAcumulacion.approbationNumber = "";
                    }

                    // Runs whenever the service reports the request as processed, error responses
                    // included. A sale answered with an error is therefore also flagged
                    // synchronised, carrying its error code.
                    actualizarSincronizadoFidelizacion(idProgramacionVenta, true, respuestaAcumulacion.mainBalance.pointsEarned, respuestaAcumulacion.mainBalance.bonusPointsEarned, respuestaAcumulacion.approbationNumber, errorComun.errorCode);
                }

                LogOperacionBL logBL = new LogOperacionBL();
                DateTime fechaActual = DateTime.UtcNow.AddHours(-5);
                // Logged for every row, processed or not, with the fixed codes "ACUPC" and "PNCO".
                logBL.insertarOperacionWeb(fechaActual, fechaActual, urlService, respuesta, "ACUPC", "PNCO", idEstacion, venta.idVenta);
            }
        }
        /// <summary>
        /// Sincroniza los acumulados de las ventas con fidelizados a Campeón
        /// </summary>
        public void SincronizarFidelizacionVentasCampeo(string pAmbiente)
        {
            // For each unsynchronised loyalty sale for pAmbiente, reads CLID, CLSE and NCOM from
            // ParametrosConfig, posts the sale through IOTWebClient.Campeon and flags it on
            // success. Every attempt is logged. As in SincronizarFidelizacionVentas there is no
            // try, so an exception stops the loop and reaches the caller.
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            System.Data.DataTable dt = ventaDA.TraerFidelizacionVentasNoSincronizadasCampeo(pAmbiente);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int idProgramacionVenta = int.Parse(dt.Rows[i]["IdProgramacionVenta"].ToString());
                int idVenta = int.Parse(dt.Rows[i]["IdVenta"].ToString());
                int idVentaLocal = int.Parse(dt.Rows[i]["IdVentaLocal"].ToString());
                int idEstacion = int.Parse(dt.Rows[i]["IdEstacion"].ToString());
                decimal volumen = decimal.Parse(dt.Rows[i]["Volumen"].ToString());
                decimal dinero = decimal.Parse(dt.Rows[i]["Dinero"].ToString());
                decimal precio = decimal.Parse(dt.Rows[i]["Precio"].ToString());
                string idTipoTransaccion = dt.Rows[i]["IdTipoTransaccion"].ToString();
                int idIslero = int.Parse(dt.Rows[i]["IdIslero"].ToString());
                int idProductoSistema = int.Parse(dt.Rows[i]["IdProducto"].ToString());
                string idFamiliaProducto = dt.Rows[i]["IdFamiliaProducto"].ToString();
                string idTipoIdentificacion = dt.Rows[i]["IdTipoIdentificacionFidelidad"].ToString();
                string identificacion = dt.Rows[i]["IdentificacionFidelidad"].ToString();
                string parametrosConfig = dt.Rows[i]["ParametrosConfig"].ToString();
                DateTime fechaFinal = Convert.ToDateTime(dt.Rows[i]["FechaFinal"]);
                DateTime fechaInicial = Convert.ToDateTime(dt.Rows[i]["FechaInicial"]);


                Entidades.Venta venta = new Entidades.Venta();
                venta.idVenta = idVenta;
                venta.idVentaLocal = idVentaLocal;
                venta.idEstacion = idEstacion;
                venta.volumen = volumen;
                venta.dinero = dinero;
                venta.precio = precio;
                venta.idTipoTransaccion = idTipoTransaccion;
                venta.idIslero = idIslero;
                venta.fechaFinal = fechaFinal;
                // This flow also copies FechaInicial into the Venta.
                venta.fechaInicial = fechaInicial;

                // CLID fills usuario, CLSE fills clave and NCOM fills uaOrigen. Example:
                // "CLID::a;;NCOM::b" leaves clave as "".
                string[] paramObj1 = { ";;" };
                string[] vParametrosConfig = parametrosConfig.Split(paramObj1, StringSplitOptions.RemoveEmptyEntries);
                string usuario = "", clave = "", uaOrigen = "";
                for (int j = 0; j < vParametrosConfig.Length; j++)
                {
                    string[] paramObj2 = { "::" };
                    string[] aux = vParametrosConfig[j].Split(paramObj2, StringSplitOptions.RemoveEmptyEntries);
                    if (aux[0] == "CLID")
                        usuario = aux[1];
                    else if (aux[0] == "CLSE")
                        clave = aux[1];
                    else if (aux[0] == "NCOM")
                        uaOrigen = aux[1];
                }
                string codigoError = "";
                string mensajeError = "";
                string urlService = "";
                string respuesta = "";

                IOTWebClient.Campeon.FidelidadService fidelidadService = new IOTWebClient.Campeon.FidelidadService();
                // Unlike SincronizarFidelizacionVentasPuntosColombia, there is no stored token
                // here; usuario and clave are passed with every request.
                if (fidelidadService.AcumularFidelizarVenta(uaOrigen, idFamiliaProducto, idTipoIdentificacion, identificacion, usuario, clave, venta, out codigoError, out mensajeError, out urlService, out respuesta))
                    actualizarSincronizadoFidelizacion(idProgramacionVenta, true, 0, 0, "", "");

                LogOperacionBL logBL = new LogOperacionBL();
                DateTime fechaActual = DateTime.UtcNow.AddHours(-5);
                // Logged for every row, with the fixed codes "ACUCA" and "CAMP".
                logBL.insertarOperacionWeb(fechaActual, fechaActual, urlService, respuesta, "ACUCA", "CAMP", idEstacion, venta.idVenta);
            }
        }

        /// <summary>
        /// Sincroniza las ventas realizadas en efectivo hacia Autogas
        /// </summary>
        /// <param name="pAmbiente"></param>
        public void SincronizarVentasEfectivoAutogas(string pAmbiente)
        {
            // Pushes cash sales for pAmbiente that are not yet synchronised through
            // AutogasOnlineService.subirVentaEfectivo, and flags each one on success. Every
            // attempt is logged. There is no try, so a failure on one row stops the remaining
            // rows.
            IOTData.VentaDA ventaDA = new IOTData.VentaDA();
            System.Data.DataTable dt = ventaDA.TraerVentasEfectivoNoSincronizadasAutogas(pAmbiente);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int idVenta = int.Parse(dt.Rows[i]["IdVenta"].ToString());
                int idVentaLocal = int.Parse(dt.Rows[i]["IdVentaLocal"].ToString());
                int idEstacion = int.Parse(dt.Rows[i]["IdEstacion"].ToString());
                decimal volumen = decimal.Parse(dt.Rows[i]["Volumen"].ToString());
                decimal dinero = decimal.Parse(dt.Rows[i]["Dinero"].ToString());
                decimal precio = decimal.Parse(dt.Rows[i]["Precio"].ToString());
                string idTipoTransaccion = dt.Rows[i]["IdTipoTransaccion"].ToString();
                int idIslero = int.Parse(dt.Rows[i]["IdIslero"].ToString());
                int idAutorizacionOnLine = int.Parse(dt.Rows[i]["IdAutorizacionOnLine"].ToString());
                string numeroAutorizacionOnLine = dt.Rows[i]["NumeroAutorizacionOnLine"].ToString();
                string codigoEDS = dt.Rows[i]["CodigoEDS"].ToString();
                string codigoProductoSistema = dt.Rows[i]["CodigoProductoSistema"].ToString();
                DateTime fechaInicial = Convert.ToDateTime(dt.Rows[i]["FechaInicial"]);
                DateTime fechaFinal = Convert.ToDateTime(dt.Rows[i]["FechaFinal"]);
                // Meter readings use Convert.ToDecimal and the other numbers use ToString parsing,
                // so a DBNull throws in either case.
                decimal volumenInicial = Convert.ToDecimal(dt.Rows[i]["VolumenInicial"]);
                decimal volumenFinal = Convert.ToDecimal(dt.Rows[i]["VolumenFinal"]);
                int numeroPosicionLocal = int.Parse(dt.Rows[i]["NumeroPosicionLocal"].ToString());
                int numeroGradoLocal = int.Parse(dt.Rows[i]["NumeroGradoLocal"].ToString());

                Entidades.Venta venta = new Entidades.Venta();
                venta.idVenta = idVenta;
                venta.idVentaLocal = idVentaLocal;
                venta.idEstacion = idEstacion;
                venta.volumen = volumen;
                venta.dinero = dinero;
                venta.precio = precio;
                venta.idTipoTransaccion = idTipoTransaccion;
                venta.idIslero = idIslero;
                venta.numeroAutorizacionOnLine = numeroAutorizacionOnLine;
                venta.fechaInicial = fechaInicial;
                venta.fechaFinal = fechaFinal;
                venta.volumenInicial = volumenInicial;
                venta.volumenFinal = volumenFinal;
                venta.numeroPosicionLocal = numeroPosicionLocal;
                venta.numeroGradoLocal = numeroGradoLocal;

                string codigoError = "";
                string mensajeError = "";
                IOTWebClient.Autogas.AutogasOnlineService autogasOnlineService = new IOTWebClient.Autogas.AutogasOnlineService();
                // The product and station codes are parsed to int at the call, so non-numeric
                // values throw before anything is sent.
                if (autogasOnlineService.subirVentaEfectivo(venta, int.Parse(codigoProductoSistema), int.Parse(codigoEDS), out codigoError, out mensajeError))
                    actualizarSincronizadoEfectivoAutogas(idVenta, true);

                LogOperacionBL logBL = new LogOperacionBL();
                DateTime fechaActual = DateTime.UtcNow.AddHours(-5);
                // Here the log stores the error code and message in the request and response
                // slots, instead of a URL and payload as the loyalty flows do.
                logBL.insertarOperacionWeb(fechaActual, fechaActual, codigoError, mensajeError, "EFECT", "AGAS", idEstacion, idVenta);
            }
        }

        /// <summary>
        /// Actualiza el indicador de sincronizado de las ventas fidelizadas de una venta
        /// </summary>
        /// <param name="pIdProgramacionVenta"></param>
        /// <param name="pSincronizado"></param>
        /// <returns></returns>
        public bool actualizarSincronizadoFidelizacion(int pIdProgramacionVenta, bool pSincronizado, int pPointsEarned, int pBonusPointsEarned, string pAprobationNumber, string pErrorCode)
        {
            // Called by all four loyalty sync flows. Only
            // SincronizarFidelizacionVentasPuntosColombia passes real points, approval number and
            // error code; the others pass zeros and empty strings.
            return new IOTData.VentaDA().actualizarSincronizadoFidelizacion(pIdProgramacionVenta, pSincronizado, pPointsEarned, pBonusPointsEarned, pAprobationNumber, pErrorCode);
        }

        /// <summary>
        /// Actualiza el indicador de sincronizado de ventas con efectivo en Autogas
        /// </summary>
        /// <param name="pIdVenta"></param>
        /// <param name="pSincronizado"></param>
        /// <returns></returns>
        public bool actualizarSincronizadoEfectivoAutogas(int pIdVenta, bool pSincronizado)
        {
            // Keyed by IdVenta, unlike the loyalty flag, which is keyed by IdProgramacionVenta.
            return new IOTData.VentaDA().actualizarSincronizadoEfectivoAutogas(pIdVenta, pSincronizado);
        }
        /// <summary>
        /// Convertir venta efectivo a credito
        /// </summary>
        /// <param name="idEstacion"></param>
        /// <param name="idVentaLocal"></param>
        /// <param name="placa"></param>
        /// <param name="kilometraje"></param>
        /// <returns></returns>
        public string ConvertirVentaEfectivoACredito(int idEstacion, int idVentaLocal, string placa, int kilometraje)
        {
            try
            {
                // Returns the first cell of the first row of the first table as text. Any
                // exception, including a result with no rows, becomes the fixed error message, so
                // callers must compare the text to detect failure.
                return ventaDA.ConvertirVentaEfectivoACredito(idEstacion, idVentaLocal, placa, kilometraje).Tables[0].Rows[0][0].ToString();
            }
            catch (Exception) { return "Error al convertir venta efectivo a crédito."; }
        }

        /// <summary>
        /// Divide el pago de una venta en 2, una nueva venta por el valor recuperado y la
        /// venta original por el valor a cobrar. Se genera un detalle de descuento por reingreso
        /// con valor 0 a la nueva venta creada.
        /// </summary>
        /// <param name="idVenta"></param>
        /// <returns></returns>
        public int DividirVentaRecuperada(int idVenta, decimal valorARecuperar)
        {
            int resultado = 0;

            try
            {
                // Any exception from VentaDA yields 0, the same value a 0 result would give, so
                // callers cannot tell a thrown error from a 0 result.
                resultado = new IOTData.VentaDA().DividirVentaRecuperada(idVenta, valorARecuperar);
            }
            catch
            {
                resultado = 0;
            }

            return resultado;
        }

        public int AnularVentaCanastilla(int idEstacion, int idVentaLocal, string responsable, string motivo)
        {
            int exito = 0;
            try
            {
                // Same pattern: the result is 0 both on an exception and when VentaDA itself
                // returns 0.
                exito = new IOTData.VentaDA().AnularVentaCanastilla(idEstacion, idVentaLocal, responsable, motivo);
            }
            catch (Exception)
            {
                exito = 0;
            }
            return exito;

        }

        public VentaTexaco TraerVentaByIdVenta(int idVenta, int idEstacion)
        {
            // Maps rows of the first table into one VentaTexaco. No rows give an empty object, and
            // with several rows the last one wins.
            System.Data.DataSet ds = ventaDA.traerVentaByIdVenta(idVenta, idEstacion);
            VentaTexaco registro = new VentaTexaco();
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                registro.IdEstacion = Convert.ToInt32(dr["IdEstacion"]);
                registro.IdVenta = Convert.ToInt32(dr["IdVenta"]);
                registro.IdVentaLocal = Convert.ToInt32(dr["IdVentaLocal"]);
                registro.IdTipoTransaccion = dr["IdTipoTransaccion"].ToString();
                // Posicion takes the NumeroPosicionLocal column, not IdPosicion.
                registro.Posicion = Convert.ToInt32(dr["NumeroPosicionLocal"]);
                registro.IdProducto = Convert.ToInt32(dr["IdProducto"]);
                registro.Volumen = Convert.ToDecimal(dr["Volumen"]);
                registro.Dinero = Convert.ToDecimal(dr["Dinero"]);
                // Ppu takes the Precio column.
                registro.Ppu = Convert.ToDecimal(dr["Precio"]);
                registro.FechaInicioTurno = Convert.ToDateTime(dr["FechaInicioTurno"]);
                registro.IdIslero = Convert.ToInt32(dr["IdIslero"]);                
            }
            return registro;
        }
    }
}
