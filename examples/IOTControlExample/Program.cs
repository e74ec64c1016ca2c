/*
 * Runs one IOTControl operation from the command line and prints its result. Main takes the first
 * argument as a key into Trabajos, hands the remaining arguments to that entry's lambda, and
 * passes whatever the lambda returns to Imprimir. The lambdas read positional arguments by index
 * through I, D and F and build entity objects from campo=valor arguments with Llenar. They collect
 * the repeated pago= and detalle= entries through Valores. The business and client objects are
 * static fields shared by every lambda.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Encripcion;
using Entidades;
using IOTControl;
using IOTMensajes;
using IOTWebClient.Credibanco;
using IOTWebClient.Leal;
using Newtonsoft.Json;

namespace IOTControlExample
{
    /// <summary>
    /// Llama un trabajo de IOTControl con los argumentos de la linea de comandos e imprime lo que devuelve:
    ///   mono IOTControlExample.exe &lt;trabajo&gt; &lt;argumentos...&gt;
    /// Los objetos de entrada van como campo=valor (nombres de sus propiedades); fechas "yyyy-MM-dd HH:mm:ss",
    /// decimales con punto. detalle=idProducto:cantidad:precio y pago=formaPago:valor[:referencia] se repiten.
    /// La base de datos es la cadena "IOT" de App.config; los sistemas externos, sus appSettings y endpoints.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// These are created by the type initializer before Main first reads Trabajos. A
        /// constructor that throws here therefore stops every job, even the usage listing.
        /// </summary>
        private static readonly CreditoBL Credito = new CreditoBL();
        private static readonly EstacionBL Estacion = new EstacionBL();
        private static readonly VentaBL Venta = new VentaBL();
        private static readonly RijndaelSKY Rijndael = new RijndaelSKY();
        private static readonly IOTWebClient.Satelite.FidelidadService Miles = new IOTWebClient.Satelite.FidelidadService();
        private static readonly FidelizacionLealService Leal = new FidelizacionLealService();
        private static readonly CredibancoService Tef = new CredibancoService();

        /// <summary>
        /// Each entry pairs the usage text printed by Main with a lambda whose array starts after
        /// the job name, so a[0] is the first real argument. Positional indexes assume that the
        /// campo=valor and pago= entries come after the positional ones. Missing or malformed
        /// arguments throw from the lambda, and nothing in Main catches the exception. Because the
        /// initializer assigns through the indexer, a repeated key replaces the earlier entry
        /// instead of throwing. Jobs whose call returns nothing return a placeholder string, so
        /// Imprimir still prints a line.
        /// </summary>
        private static readonly Dictionary<string, (string Argumentos, Func<string[], object> Llamar)> Trabajos =
            new Dictionary<string, (string, Func<string[], object>)>
        {
            // L01 autorizacion de credito en la bomba (identificador y clave en claro; se cifran como los manda la terminal)
            ["autorizar-credito"] = ("<idEstacion> <idGrado> <kilometraje> <identificador> <idIslero> <inicioTurno> <tipoIdentificador> <clave> <idDispensador> <precioLocal> [placa]",
                a => Credito.AutorizacionOnLineMultiple(I(a[0]), I(a[1]), I(a[2]), Rijndael.Encriptar(a[3]), I(a[4]), F(a[5]), a[6], Rijndael.Encriptar(a[7]), a[8], D(a[9]), a.Length > 10 ? a[10] : "")),
            ["info-terpel"] = ("<informacion> <idAutorizacionOnLine>", a => Credito.insertarInformacionAdicionalTerpel(a[0], I(a[1]))),
            // L02 sincronizacion de creditos y precio
            ["sincronizar-creditos"] = ("<ambiente>", a => { Credito.SincronizarVentasCreditoOnLine(a[0]); return "(sin valor de retorno)"; }),
            ["sincronizar-precio"] = ("<idEstacion> <idGrado> <precio> <nivelPrecio>", a => Credito.SincronizarPrecioOnLine(I(a[0]), I(a[1]), D(a[2]), I(a[3]))),
            // L04 saldo (Satelite), L05 reenvio de ventas de contado (FSSL; la solicitud se cifra como la manda Terpel)
            ["saldo"] = ("<idEstacion> <identificador> <tipoIdentificador> <clave>", a => Credito.SolicitaSaldo(I(a[0]), Rijndael.Encriptar(a[1]), a[2], Rijndael.Encriptar(a[3]))),
            ["reenviar-fssl"] = ("<codigoEDS> <recibo>", a => Credito.EnvioVentaFSSL(new DesEncryptor().EncryptAES256("{\"Recibos\":[{\"CODEDS\":" + I(a[0]) + ",\"R\":" + I(a[1]) + "}]}"))),
            // L07 ventas de contado a Autogas, L08 acumulacion de fidelizacion
            ["sincronizar-efectivo-autogas"] = ("<ambiente>", a => { Venta.SincronizarVentasEfectivoAutogas(a[0]); return "(sin valor de retorno)"; }),
            ["sincronizar-fidelizacion"] = ("<satelite|campeon|leal> <ambiente>", a => { if (a[0] == "satelite") Venta.SincronizarFidelizacionVentas(a[1]);
                else if (a[0] == "campeon") Venta.SincronizarFidelizacionVentasCampeo(a[1]); else Venta.SincronizarFidelizacionVentasLeal(a[1]); return "(sin valor de retorno)"; }),
            ["venta-puntos-colombia"] = ("<idProgramacionTerminal> <numeroTerminal> <ambiente> campo=valor... pago=... (Venta)",
                a => { Venta v = Llenar<Venta>(a); v.pagosVenta = Pagos(a); return Venta.insertarVentaFidelizadaPuntosColombia(v, I(a[0]), I(a[1]), a[2]); }),
            // L09 fidelizacion: Satelite Miles, Campeon, Leal y el registro local de redenciones
            ["satelite-cliente"] = ("<codigoEstacion> <tipoDocumento> <documento>",
                a => new { resultado = Miles.validarCliente(I(a[0]), a[1], a[2], "", "", "", out string mensaje, out bool errorComunicacion), mensaje, errorComunicacion }),
            ["satelite-redimir"] = ("<codigoEstacion> <codigoProducto> <tipoDocumento> <documento> <pin> <pesosPorMilla> campo=valor... (Venta)",
                a => new { resultado = Miles.RedimirVenta(I(a[0]), a[1], a[2], a[3], "", "", "", Llenar<Venta>(a), a[4], D(a[5]), out string mensaje, out _, out _, out string respuesta), mensaje, respuesta }),
            ["satelite-voucher"] = ("<codigoEstacion> <voucher> <valor>", a => new { resultado = Miles.ValidarVoucher(I(a[0]), a[1], D(a[2]), "", "", "", out string mensaje, out _, out _, out string respuesta), mensaje, respuesta }),
            ["satelite-reclamar"] = ("<codigoEstacion> <codigoProducto> <tipoDocumento> <documento> campo=valor... pago=VOULM:valor:voucher (Venta)",
                a => { Venta v = Llenar<Venta>(a); v.pagosVenta = Pagos(a); return new { resultado = Miles.ReclamarVoucher(v, I(a[0]), a[1], a[2], a[3], "", "", "", out string mensaje, out _, out _, out string respuesta), mensaje, respuesta }; }),
            ["campeon-cliente"] = ("<codigoEstacion> <tipoDocumento> <documento> <usuario> <clave>", a => new IOTWebClient.Campeon.FidelidadService().validarCliente(I(a[0]), a[1], a[2], a[3], a[4], out _, out _)),
            ["leal-login"] = ("<email> <clave>", a => Respuesta(Leal.Login(a[0], a[1], out object r), r)),
            ["leal-me"] = ("<token>", a => Respuesta(Leal.InfoUsuarioMe(a[0], out object r), r)),
            ["leal-sucursal"] = ("<idComercio> <token>", a => Respuesta(Leal.InfoSucursal(I(a[0]), a[1], out object r), r)),
            ["leal-cliente"] = ("<idComercio> <cedula> <pais> <token>", a => Respuesta(Leal.InfoUsuarioCliente(I(a[0]), a[1], a[2], a[3], out object r), r)),
            ["leal-cliente-sin-pais"] = ("<idComercio> <cedula> <token>", a => Respuesta(Leal.InfoUsuarioClienteSinPais(I(a[0]), a[1], a[2], out object r), r)),
            ["leal-premios"] = ("<idComercio> <idUsuario> <token>", a => Respuesta(Leal.ConsultaPremios(I(a[0]), a[1], a[2], out object r), r)),
            ["leal-premios-comercio"] = ("<idComercio> <token>", a => Respuesta(Leal.ConsultaPremiosGeneral(I(a[0]), a[1], out object r), r)),
            ["leal-cargar-puntos"] = ("<idComercio> <idSucursal> <idCajero> <idUsuario> <valor> <token>", a => Respuesta(Leal.CargarPuntos(I(a[0]), I(a[1]), a[2], a[3], D(a[4]), a[5], out object r), r)),
            ["leal-generar-otp"] = ("<idComercio> <idSucursal> <idCajero> <idUsuario> <idPremio> <token>", a => Respuesta(Leal.GenerarOTPPoints(I(a[0]), I(a[1]), a[2], a[3], I(a[4]), a[5], out object r), r)),
            ["leal-redimir"] = ("<idComercio> <idSucursal> <idCajero> <idUsuario> <idPremio> <token> <otp>", a => Respuesta(Leal.RedimirPuntos(I(a[0]), I(a[1]), a[2], a[3], I(a[4]), a[5], a[6], out object r), r)),
            ["leal-factura"] = ("<idComercio> <idTransaccion> <idCajero> <idSucursal> <token> campo=valor... (DetalleFacturaLealModel)",
                a => Respuesta(Leal.DetalleFactura(I(a[0]), a[1], a[2], I(a[3]), Llenar<Entidades.Leal.DetalleFacturaLealModel>(a), a[4], out object r), r)),
            ["leal-coins-login"] = ("<email> <clave>", a => Respuesta(Leal.LoginLealCoins(a[0], a[1], out object r), r)),
            ["leal-coins-usuario"] = ("<cedula> <idComercio> <token>", a => Respuesta(Leal.BuscarUsuarioLealCoins(a[0], a[1], a[2], out object r), r)),
            ["leal-coins-uid"] = ("<uid> <idComercio> <tokenCoins>", a => Respuesta(Leal.ConsultarUIDLealCoins(a[0], a[1], a[2], out object r), r)),
            ["leal-coins-saldo"] = ("<uid> <idComercio> <valor> <tokenCoins>", a => Respuesta(Leal.ValidarSaldoLealCoins(a[0], I(a[1]), (double)D(a[2]), a[3], out object r), r)),
            ["leal-coins-codigo"] = ("<uid> <valor> <idComercio> <idSucursal> <tipo> <tokenCoins>", a => Respuesta(Leal.GenerarCodigoLealCoins(a[0], (double)D(a[1]), I(a[2]), a[3], a[4], a[5], out object r), r)),
            ["leal-coins-pagar"] = ("<uid> <valor> <idComercio> <idSucursal> <codigo> <necesitaOtp true|false> <tokenCoins>",
                a => Respuesta(Leal.PagarFacturaLealCoins(a[0], (double)D(a[1]), a[2], a[3], a[4], bool.Parse(a[5]), a[6], out object r), r)),
            ["leal-coins-acumular"] = ("<uid> <valor> <idComercio> <idSucursal> <uidCms> <tokenCoins> <factura>", a => Respuesta(Leal.AcumularLealCoins(a[0], (double)D(a[1]), I(a[2]), a[3], a[4], a[5], a[6], out object r), r)),
            ["redencion"] = ("<recibo> <idEstacion> <formaPagoAutorizada> <documento> <idTipoSistema> <numeroAutorizacion> <puntosRedimidos> pago=...",
                a => Venta.insertarRedencionVenta(I(a[0]), I(a[1]), Pagos(a), a[2], a[3], a[4], a[5], I(a[6]))),
            ["redencion-leal"] = ("<recibo> <idEstacion> <idFormaPago> <referencia> pago=...", a => Venta.insertarRedencionVentaLeal(I(a[0]), I(a[1]), Pagos(a), a[2], a[3])),
            ["cancelar-redencion"] = ("<recibo> <idEstacion>", a => Venta.insertarCancelacionRedencionVenta(I(a[0]), I(a[1]))),
            ["cancelar-acumulacion"] = ("<recibo> <idEstacion>", a => Venta.insertarCancelacionAcumulacion(I(a[0]), I(a[1]))),
            // L10 datafonos Redeban y Credibanco, TEF Cloud
            ["redeban-pendiente"] = ("<operacion 0=pago|1=anulacion> <codigoRedeban,posicion>", a => Venta.traerVentaPendienteOperacionRedeban(I(a[0]), a[1])),
            ["redeban-pago"] = ("<codigoRedeban,posicion> <datos del datafono>", a => Venta.insertarPagoRedeban(a[0], a[1])),
            ["credibanco-pendiente"] = ("<operacion> <codigoRedeban,posicion>", a => Venta.traerVentaPendientePagoCredibanco(I(a[0]), a[1])),
            ["credibanco-pago"] = ("<codigoRedeban,posicion> <respuesta de TEF Cloud>", a => Venta.insertarPagoCredibanco(a[0], a[1])),
            ["anular-pago"] = ("<idVenta>", a => Venta.AnularPagoRedBancaria(I(a[0]))),
            ["tef-token"] = ("<codigoUnico> <usuario> <clave>", a => Tef.solicitarToken(a[0], a[1], a[2])),
            ["tef-compra"] = ("<codigoUnico> <idTransaccion> <idVenta,valor> <token> <sobreescribir S|N>", a => Tef.datosCompra(a[0], a[1], a[2], a[3], a[4])),
            ["tef-anulacion"] = ("<codigoUnico> <idTransaccion> <datos> <token> <numeroFactura>", a => Tef.datosAnulacion(a[0], a[1], a[2], a[3], a[4])),
            ["tef-respuesta"] = ("<codigoUnico> <idTransaccion> <token>", a => Tef.respuesta(a[0], a[1], a[2])),
            ["tef-borrar"] = ("<codigoUnico> <idTransaccion> <token>", a => Tef.borrarTransaccion(a[0], a[1], a[2])),
            // L03 compra a credito en la tienda
            ["autorizar-canastilla"] = ("<idEstacion> <identificador> <idIslero> <inicioTurno> <tipoIdentificador> <clave> <valor>",
                a => Credito.SolicitarAutorizacionCanastillaOnLine(I(a[0]), a[1], I(a[2]), F(a[3]), a[4], a[5], D(a[6]))),
            ["registrar-venta-canastilla"] = ("<idAutorizacionCanastilla> <idVentaCanastilla>", a => Estacion.RegistrarVentaAutorizacionCanastilla(I(a[0]), I(a[1]))),
            // L06 precios programados
            ["precios-programados"] = ("<ambiente>", a => Estacion.actualizarPreciosProductoProgramados(a[0])),
            ["sincronizar-precios"] = ("", a => Estacion.sincronizarPreciosProductoProgramadosLocal()),
            // L11 captura de ventas, presets y turno
            ["insertar-mensaje-venta"] = ("campo=valor... (MensajeVenta)", a => { MensajeVenta m = Llenar<MensajeVenta>(a); return new { resultado = Venta.insertarVenta(m), recibo = m.idVentaLocal }; }),
            ["insertar-venta"] = ("<idProgramacionTerminal> <numeroTerminal> campo=valor... pago=... (Venta)",
                a => { Venta v = Llenar<Venta>(a); v.pagosVenta = Pagos(a); return Venta.insertarVenta(v, I(a[0]), I(a[1])); }),
            ["insertar-venta-beagle"] = ("campo=valor... (VentaBeagleModel)", a => Venta.insertarVentaBeagle(Llenar<VentaBeagleModel>(a))),
            ["insertar-preset"] = ("campo=valor... (MensajePreset)", a => Venta.insertarProgramacion(Llenar<MensajePreset>(a))),
            ["insertar-programacion-venta"] = ("campo=valor... (ProgramacionVenta)", a => Venta.insertarProgramacionVenta(Llenar<ProgramacionVenta>(a))),
            ["insertar-consignacion"] = ("campo=valor... (ConsignacionTurno)", a => Venta.insertarConsignacion(Llenar<ConsignacionTurno>(a))),
            ["traer-venta"] = ("<recibo> <idEstacion>", a => Venta.traerVenta(I(a[0]), I(a[1]))),
            ["venta-posicion"] = ("<idPosicion> <idEstacion>", a => Venta.traerVentaporPosicion(I(a[0]), I(a[1]))),
            ["ultimas-ventas-posicion"] = ("<idEstacion> <inicioTurno> <idIslero>", a => Venta.traerUltimasVentasPorPosicion(I(a[0]), F(a[1]), I(a[2]))),
            ["resumen-turno"] = ("<idIslero> <inicioTurno> <idEstacion>", a => Venta.traerResumenTurno(I(a[0]), F(a[1]), I(a[2]))),
            ["creditos-contingencia"] = ("<idEstacion> <desde>", a => Venta.traerCreditosContingencia(I(a[0]), F(a[1]))),
            // L12 cambios y resumenes de ventas
            ["kilometraje"] = ("<idVenta> <kilometraje>", a => Venta.ActualizarKilometrajeVenta(I(a[0]), I(a[1]))),
            ["placa"] = ("<idVenta> <placa>", a => Venta.ActualizarPlacaVenta(I(a[0]), a[1])),
            ["datos-venta"] = ("<idVenta> <fechaInicial> <fechaFinal> <precio> <volumen> <dinero> <descuento> <dineroNeto>",
                a => Venta.ActualizarDatosVenta(I(a[0]), a[1], a[2], a[3], a[4], a[5], a[6], a[7])),
            ["dividir-venta"] = ("<idVenta> <valor>", a => Venta.DividirVentaRecuperada(I(a[0]), D(a[1]))),
            ["venta-a-credito"] = ("<idEstacion> <recibo> <placa> <kilometraje>", a => Venta.ConvertirVentaEfectivoACredito(I(a[0]), I(a[1]), a[2], I(a[3]))),
            ["venta-a-credito-identificador"] = ("<recibo> <idEstacion> <identificador> <tipoIdentificador>",
                a => { Venta.ConvertirVentaEfectivoACredito(I(a[0]), I(a[1]), a[2], a[3]); return "(sin valor de retorno)"; }),
            ["ultimas-ventas"] = ("<idEstacion>", a => Venta.TraerUltimasVentasResumida(I(a[0]))),
            ["ventas-recuperadas"] = ("<idEstacion> <dia>", a => Venta.TraerVentasRecuperadasResumida(I(a[0]), F(a[1]))),
            ["venta-resumida"] = ("<idVenta>", a => Venta.TraerVentaResumida(I(a[0]))),
            ["venta-resumida-recibo"] = ("<idEstacion> <recibo>", a => Venta.TraerVentaResumidaPorIdVentaLocal(I(a[0]), I(a[1]))),
            ["buscar-ventas"] = ("<idEstacion> <desde> <hasta> <placa>", a => Venta.TraerVentaResumidaFiltros(I(a[0]), 0, F(a[1]), F(a[2]), 0, 0m, a[3],
                null, false, null, false, null, false, 0)),
            ["autoverificacion"] = ("<idEstacion> <desde> <hasta>", a => Venta.TraerReporteAutoverficacion(I(a[0]), a[1], a[2])),
            // L13 ventas de tienda
            ["producto-canastilla"] = ("<idProducto> | <idEstacion> <codigoBarras>",
                a => a.Length > 1 ? Venta.traerProductoCanastilla(I(a[0]), a[1]) : Venta.traerProductoCanastilla(I(a[0]))),
            ["venta-canastilla"] = ("campo=valor... detalle=... pago=... (VentaCanastilla)", a => Venta.insertarVentaCanastilla(Canastilla(a)).idVentaCanastilla),
            ["venta-canastilla-beagle"] = ("campo=valor... detalle=... pago=... (VentaCanastilla)", a => Venta.insertarVentaCanastillaBeagle(Canastilla(a))),
            ["pagos-canastilla"] = ("idVentaCanastilla=<id> pago=...", a => Venta.insertarPagosVentaCanastilla(Canastilla(a))),
            ["factura-canastilla"] = ("<facturaNueva 0|1> <idVentaCanastilla>", a => Venta.ActualizarFacturaCanastilla(I(a[0]), I(a[1]))),
            ["ultimas-ventas-canastilla"] = ("<idEstacion> <desde>", a => Venta.traerUltimasVentasCanastilla(I(a[0]), F(a[1]))),
            ["traer-venta-canastilla"] = ("<idVentaCanastilla>", a => Venta.traerVentaCanastilla(I(a[0]))),
            ["anular-venta-canastilla"] = ("<idEstacion> <recibo> <responsable> <motivo>", a => Venta.AnularVentaCanastilla(I(a[0]), I(a[1]), a[2], a[3])),
            // L14 datos de la estacion para terminales y controladores
            ["id-estacion"] = ("<macControlador>", a => Estacion.traerIdEstacion(a[0])),
            ["estaciones"] = ("", a => Estacion.TraerEstaciones()),
            ["terminal"] = ("<imei>", a => Estacion.traerTerminal(a[0])),
            ["terminales"] = ("<idEstacion>", a => Estacion.traerTerminalesEstacion(I(a[0]))),
            ["actualizar-terminal"] = ("imei=<imei> FechaUltimaActualizacionCreditos=<fecha>", a => Estacion.actualizarTerminal(Llenar<Terminal>(a))),
            ["dispensadores"] = ("<idEstacion> <imei>", a => Estacion.traerDispensadoresEstacion(I(a[0]), a[1], Estacion.traerHoraFelizEstacion(I(a[0])))),
            ["isleros"] = ("<idEstacion>", a => Estacion.traerIslerosEstacion(I(a[0]))),
            ["isleros-manto"] = ("<idEstacion>", a => Estacion.traerIslerosEstacionManto(I(a[0]))),
            ["formas-pago"] = ("<idEstacion>", a => Estacion.traerFormasPago(I(a[0]))),
            ["mapeo-beagle"] = ("<idEstacion>", a => Estacion.traerMapeoBeagle(I(a[0]))),
            ["mapeo-beagle-resolucion"] = ("<idEstacion>", a => Estacion.traerMapeoBeagleResolucion(I(a[0]))),
            ["id-venta"] = ("<idEstacion>", a => Estacion.traerIdVenta(I(a[0]))),
            ["parametro"] = ("<idParametro> <ambiente>", a => Estacion.traerParametro(a[0], a[1])),
            ["actualizar-parametro"] = ("<idParametro> <valor> <ambiente>", a => Estacion.actualizarParametro(a[0], a[1], a[2])),
            ["islas-turno"] = ("<idEstacion> <posiciones 1,2,...>", a => Estacion.traerIslasTurno(I(a[0]), a[1])),
            ["codigo-producto-sistema"] = ("<idProducto> <idTipoSistema>", a => Estacion.traerCodigoProductoSistema(I(a[0]), a[1])),
            // L15 medidas de tanques (Veeder-Root)
            ["altura-tanque"] = ("<idEstacion> campo=valor... (MensajeAlturaTanque)", a => Estacion.insertarAlturaTanqueVeederRoot(I(a[0]), Llenar<MensajeAlturaTanque>(a))),
            ["descargue-tanque"] = ("campo=valor... (MensajeVeederRootDescargueTanque)", a => Estacion.insertarDescargueTanqueVeederRoot(Llenar<MensajeVeederRootDescargueTanque>(a))),
            ["mac-veeder-root"] = ("<idEstacion>", a => Estacion.traerMacSkyVeederRoot(I(a[0]))),
            ["lecturas-veeder-root"] = ("<clientId>", a => Estacion.solicitarLecturasVeederRoot(a[0])),
            // L16 cortes
            ["cortes-dia"] = ("<dia 0=domingo..6>", a => Estacion.traerCortesProgramadosByDia("", I(a[0]))),
            ["ultimo-corte"] = ("<idEstacion>", a => Estacion.traerUltimoCorteByEstacion(I(a[0]))),
            ["insertar-corte"] = ("campo=valor... (Cortes)", a => Estacion.insertarCorteByEstacion(Llenar<Cortes>(a))),
            ["cerrar-corte"] = ("<idEstacion> <idCorte>", a => Estacion.actualizarCorteByEstacion(I(a[0]), I(a[1]))),
            // L17 Mercado Pago QR
            ["mercado-pago-por-sincronizar"] = ("", a => Estacion.traerVentasMercadoPagoPorSincronizar()),
            ["sincronizar-mercado-pago"] = ("<idVentaMercadoPago> <idEstacion>", a => Estacion.actualizarSincronizaVentaMercadoPago(I(a[0]), I(a[1]))),
            ["ordenes-mercado-pago"] = ("", a => Estacion.obtenerOrdenesMercadoPagoSinLeerQR()),
            ["operacion-mercado-pago"] = ("campo=valor... (OperacionMercadoPago)", a => { Estacion.InsertarOperacionMercadoPago(Llenar<OperacionMercadoPago>(a)); return "(sin valor de retorno)"; }),
            ["orden-mercado-pago"] = ("<idEstacion> <idVentaLocal>", a => Estacion.ObtenerOrdenMercadoPagoByIdVentaLocal(I(a[0]), a[1])),
        };

        /// <summary>
        /// Returns the process exit code: 1 when no job could be chosen, 0 once the chosen call
        /// returns.
        /// </summary>
        public static int Main(string[] args)
        {
            // The length test has to come first, so that args[0] is never read on an empty array.
            // Keys are matched case-sensitively by the dictionary's default comparer, so "Saldo"
            // is not "saldo".
            if (args.Length == 0 || !Trabajos.ContainsKey(args[0]))
            {
                Console.WriteLine("Uso: mono IOTControlExample.exe <trabajo> <argumentos...>");
                // Each usage line is the key followed by its argument template. Jobs with an empty
                // template show only the key.
                foreach (var t in Trabajos)
                    Console.WriteLine("  " + t.Key + " " + t.Value.Argumentos);
                // The non-zero code lets a calling script detect an unknown or missing job name.
                return 1;
            }
            // Skip(1) removes the job name before the call. The exit code is 0 whenever the call
            // returns, whatever the returned result says.
            Imprimir(Trabajos[args[0]].Llamar(args.Skip(1).ToArray()), "");
            return 0;
        }

        /// <summary>
        /// The invariant culture keeps these parses independent of the machine locale. For example,
        /// D("12.5") is 12.5 on every machine, while "12,5" throws FormatException, and so does
        /// "1,000" for I.
        /// </summary>
        private static int I(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
        private static decimal D(string s) { return decimal.Parse(s, CultureInfo.InvariantCulture); }
        /// <summary>
        /// A "yyyy-MM-dd HH:mm:ss" value carries no offset, so the DateTime is left as written with
        /// an unspecified kind.
        /// </summary>
        private static DateTime F(string s) { return DateTime.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Un T con las propiedades que nombran los argumentos campo=valor (sin distinguir mayusculas).</summary>
        private static T Llenar<T>(string[] a) where T : new()
        {
            // The new() constraint supplies the parameterless constructor. Any property not named
            // in the arguments keeps whatever that constructor sets.
            T objeto = new T();
            // Every argument containing '=' is read as a field, including pago= and detalle=
            // entries. Those entries are skipped below unless T has a property with that name.
            // When a field repeats, the last occurrence wins.
            foreach (string arg in a.Where(x => x.Contains("=")))
            {
                // Splitting into at most two parts keeps any later '=' in the value, so
                // "referencia=a=b" sets referencia to "a=b".
                string[] par = arg.Split(new[] { '=' }, 2);
                // IgnoreCase lets "Volumen=" match a property named volumen. A name that matches
                // no public instance property is ignored without notice. Two properties differing
                // only in case would make GetProperty throw AmbiguousMatchException.
                PropertyInfo p = typeof(T).GetProperty(par[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (p == null)
                    continue;
                // For a nullable property such as int?, the conversion targets int. A present
                // field therefore always sets a value and can never set the property to null. For
                // example, "kilometraje=1500" becomes the int 1500.
                Type tipo = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // Convert.ChangeType converts to numbers, booleans and DateTime under the
                // invariant culture. An empty value for a numeric field throws FormatException,
                // and a target type it cannot convert to, such as an enum, throws
                // InvalidCastException.
                p.SetValue(objeto, Convert.ChangeType(par[1], tipo, CultureInfo.InvariantCulture));
            }
            return objeto;
        }

        private static List<string[]> Valores(string[] a, string campo)
        {
            // Only arguments that start with the exact lowercase prefix count, and each value is
            // split on every ':'. For example, "pago=A:50000:R12" yields ["A", "50000", "R12"],
            // and lists keep command-line order.
            return a.Where(x => x.StartsWith(campo + "=")).Select(x => x.Substring(campo.Length + 1).Split(':')).ToList();
        }

        private static List<PagoVenta> Pagos(string[] a)
        {
            // The first part becomes idFormaPago and the second becomes the amount parsed by D. A
            // third part becomes referenciaPago, otherwise referenciaPago stays null. A pago entry
            // without a colon throws IndexOutOfRangeException, and a reference containing ':'
            // keeps only its text up to the next colon.
            return Valores(a, "pago").Select(v => new PagoVenta { idFormaPago = v[0], valor = D(v[1]), referenciaPago = v.Length > 2 ? v[2] : null }).ToList();
        }

        /// <summary>Lo que devuelve una llamada de Leal: su resultado y la respuesta del servicio como JSON.</summary>
        private static object Respuesta(bool resultado, object respuesta)
        {
            // The out object is turned into JSON text here, so Imprimir prints it as one string
            // instead of walking its properties.
            return new { resultado, respuesta = JsonConvert.SerializeObject(respuesta) };
        }

        private static VentaCanastilla Canastilla(string[] a)
        {
            // Header fields such as idVentaCanastilla come from campo=valor arguments. The
            // pagos-canastilla job relies on this and passes no detalle entries, which leaves an
            // empty detail list.
            VentaCanastilla venta = Llenar<VentaCanastilla>(a);
            // Each detalle=producto:cantidad:precio entry gives one line whose total is computed
            // here, not read from the input. For example, "detalle=7:3:2500.50" gives cantidad 3,
            // precioUnitario 2500.50 and a total of 3 × 2500.50 = 7501.50. The quantity is parsed
            // as an int, so a fractional quantity throws FormatException.
            venta.detalleVentaCanastilla = Valores(a, "detalle").Select(v => new DetalleVentaCanastilla
                { idProductoCanastilla = I(v[0]), cantidad = I(v[1]), precioUnitario = D(v[2]), total = I(v[1]) * D(v[2]) }).ToList();
            venta.pagosVenta = Pagos(a);
            return venta;
        }

        /// <summary>DataSet/DataTable como filas; listas elemento por elemento; objetos como sus propiedades.</summary>
        private static void Imprimir(object o, string sangria)
        {
            // The order of the tests matters. DataSet and DataTable must be caught before the
            // property branch they would otherwise reach. A string must be caught as a plain value
            // before the IEnumerable branch, which would otherwise print it one character per
            // line.
            if (o is DataSet ds)
            {
                // Tables print in the DataSet's order at the same indentation, each with its own
                // header line.
                foreach (DataTable tabla in ds.Tables)
                    Imprimir(tabla, sangria);
            }
            else if (o is DataTable t)
            {
                Console.WriteLine(sangria + "[" + t.TableName + "] " + t.Rows.Count + " fila(s)");
                // Each row prints as one line of column=value pairs in column order. A DBNull cell
                // prints as an empty value because the text of DBNull is empty.
                foreach (DataRow r in t.Rows)
                    Console.WriteLine(sangria + "  " + string.Join(", ", t.Columns.Cast<DataColumn>().Select(c => c.ColumnName + "=" + r[c])));
            }
            else if (o == null || o is string || o.GetType().IsValueType)
                Console.WriteLine(sangria + (o ?? "(null)"));
            else if (o is IEnumerable lista)
            {
                // Elements print at the same indentation as the list, recursively, so nested lists
                // show no extra indentation. Counting the elements is how an empty sequence gets
                // its "(vacio)" line.
                int n = 0;
                foreach (object x in lista) { Imprimir(x, sangria); n++; }
                if (n == 0)
                    Console.WriteLine(sangria + "(vacio)");
            }
            else
            {
                // Objects, including the anonymous ones the lambdas build, print their non-list
                // properties on one line as Name=value, for example "resultado=True, mensaje=OK".
                // A property that is IEnumerable but not IList prints inline through its ToString.
                PropertyInfo[] propiedades = o.GetType().GetProperties();
                // Getters run more than once per property, here and in the loop below, so any side
                // effect in a getter repeats.
                Console.WriteLine(sangria + string.Join(", ", propiedades.Where(p => !(p.GetValue(o) is IList)).Select(p => p.Name + "=" + p.GetValue(o))));
                foreach (PropertyInfo p in propiedades.Where(p => p.GetValue(o) is IList))
                {
                    // Each list property is printed after the inline line, under its own name,
                    // with its elements indented four more spaces than the name.
                    Console.WriteLine(sangria + "  " + p.Name + ":");
                    Imprimir(p.GetValue(o), sangria + "    ");
                }
            }
        }
    }
}
