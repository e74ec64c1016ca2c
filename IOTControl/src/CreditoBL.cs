/*
 * Links the station's credit sales to several remote credit systems, chosen by the codes SKY,
 * MAOL, AGAS, SATE and TEXA kept in a station's numbered system slots. AutorizacionOnLineMultiple
 * handles a fueling authorization by trying slot 1 and then slot 2 through AutorizacionOnLine.
 * Except for SKY, where a data-layer call decides, AutorizacionOnLine writes a local authorization
 * record, calls the matching web client, stores the outcome as AUTO or RECH and logs the exchange.
 * SincronizarVentasCreditoOnLine later walks the unsynchronized authorizations and either reports
 * each finished sale or releases the unused authorization. The other methods cover canastilla
 * credit, balance queries, price sync and a batch resend of sales requested through SATE, with no
 * state kept in the class between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Entidades;
using IOTData;
using IOTWebClient.Satelite;
using IOTWebClient.MasterOnline;
using IOTWebClient.Texaco;
using IOTWebClient.Autogas;

namespace IOTControl
{
	/// <summary>
	/// Has no fields: every method builds its own CreditoDA, business-layer objects and service
	/// clients, so nothing is carried from one call to the next.
	/// </summary>
	public class CreditoBL
	{
		public CreditoBL()
		{
		}

		/// <summary>
		/// Runs one synchronization pass for pAmbiente. The pending-authorization check runs first,
		/// then each unsynchronized row is rebuilt into a Venta and dispatched by its stored system
		/// code. A row is a sale to report when idVenta &gt; 0 and VentaZero is false, and a
		/// release when VentaZero is true. A row with idVenta 0 and VentaZero false calls nothing
		/// and stays unmarked, so it returns on the next pass. Any exception inside the loop ends
		/// the pass and leaves all later rows for the next one.
		/// </summary>
		public void SincronizarVentasCreditoOnLine(
			string pAmbiente)
		{
			// One CreditoDA serves the whole pass: the read, the payment lookups and every
			// sincronizarAutorizacionOnLine mark below.
			CreditoDA creditoDA = new CreditoDA();
			// Runs on every pass, always before the unsynchronized rows are read.
			this.ValidarAutorizacionesTerpelPendientes(pAmbiente);
			DataTable dataTable = creditoDA.TraerVentasOnLineNoSincronizadas(pAmbiente);
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				// IdAutorizacionOnLine, Kilometraje, IdEstacion and IdVentaLocal are parsed with
				// no empty check, so an empty or non-numeric value throws and ends the pass. The
				// other numeric columns fall back to 0 when their text is empty.
				int idAutorizacionOnLine = int.Parse(dataTable.Rows[i]["IdAutorizacionOnLine"].ToString());
				string numeroAutorizacionOnLine = dataTable.Rows[i]["NumeroAutorizacionOnLine"].ToString();
				int idVenta = ((dataTable.Rows[i]["idVenta"].ToString() == "") ? 0 : int.Parse(dataTable.Rows[i]["idVenta"].ToString()));
				// An empty VentaZero reads as false. Any other value must be True or False in any
				// letter case, as bool.Parse requires, so a value such as 1 throws.
				bool ventaZero = dataTable.Rows[i]["VentaZero"].ToString() != "" && bool.Parse(dataTable.Rows[i]["VentaZero"].ToString());
				string identificadorWeb = dataTable.Rows[i]["IdentificadorWeb"].ToString();
				string idFormaPago = dataTable.Rows[i]["IdFormaPago"].ToString();
				int kilometraje = int.Parse(dataTable.Rows[i]["Kilometraje"].ToString());
				string idTipoSistemaProducto = dataTable.Rows[i]["IdTipoSistema"].ToString();
				int idEstacion = int.Parse(dataTable.Rows[i]["IdEstacion"].ToString());
				string placa = dataTable.Rows[i]["Placa"].ToString();
				// An empty start or end date becomes DateTime.Now, so a sale missing it is
				// reported with the time of this pass.
				DateTime fechaInicialVenta = ((dataTable.Rows[i]["FechaInicial"].ToString() == "") ? DateTime.Now : Convert.ToDateTime(dataTable.Rows[i]["FechaInicial"]));
				DateTime fechaFinalVenta = ((dataTable.Rows[i]["FechaFinal"].ToString() == "") ? DateTime.Now : Convert.ToDateTime(dataTable.Rows[i]["FechaFinal"]));
				decimal volumen = ((dataTable.Rows[i]["Volumen"].ToString() == "") ? 0m : decimal.Parse(dataTable.Rows[i]["Volumen"].ToString()));
				decimal dinero = ((dataTable.Rows[i]["Dinero"].ToString() == "") ? 0m : decimal.Parse(dataTable.Rows[i]["Dinero"].ToString()));
				decimal precio = ((dataTable.Rows[i]["Precio"].ToString() == "") ? 0m : decimal.Parse(dataTable.Rows[i]["Precio"].ToString()));
				if (dataTable.Rows[i]["IdProducto"].ToString() != "")
				{
					int.Parse(dataTable.Rows[i]["IdProducto"].ToString());
				}
				if (dataTable.Rows[i]["IdPosicion"].ToString() != "")
				{
					int.Parse(dataTable.Rows[i]["IdPosicion"].ToString());
				}
				int numeroPosicionLocal = ((dataTable.Rows[i]["NumeroPosicionLocal"].ToString() == "") ? 0 : int.Parse(dataTable.Rows[i]["NumeroPosicionLocal"].ToString()));
				int idGrado = ((dataTable.Rows[i]["IdGrado"].ToString() == "") ? 0 : int.Parse(dataTable.Rows[i]["IdGrado"].ToString()));
				int numeroGradoLocal = ((dataTable.Rows[i]["NumeroGradoLocal"].ToString() == "") ? 0 : int.Parse(dataTable.Rows[i]["NumeroGradoLocal"].ToString()));
				decimal volumenInicial = ((dataTable.Rows[i]["VolumenInicial"].ToString() == "") ? 0m : decimal.Parse(dataTable.Rows[i]["VolumenInicial"].ToString()));
				decimal volumenFinal = ((dataTable.Rows[i]["VolumenFinal"].ToString() == "") ? 0m : decimal.Parse(dataTable.Rows[i]["VolumenFinal"].ToString()));
				decimal dineroInicial = ((dataTable.Rows[i]["DineroInicial"].ToString() == "") ? 0m : decimal.Parse(dataTable.Rows[i]["DineroInicial"].ToString()));
				decimal dineroFinal = ((dataTable.Rows[i]["DineroFinal"].ToString() == "") ? 0m : decimal.Parse(dataTable.Rows[i]["DineroFinal"].ToString()));
				string infoAdicional = dataTable.Rows[i]["PCC"].ToString();
				int idVentaLocal = int.Parse(dataTable.Rows[i]["IdVentaLocal"].ToString());
				// The Venta carries only the fields copied below. idGrado and the row's system
				// code select the product code and are not stored on the Venta.
				Venta venta = new Venta();
				venta.idVenta = idVenta;
				venta.idEstacion = idEstacion;
				venta.fechaInicial = fechaInicialVenta;
				venta.fechaFinal = fechaFinalVenta;
				venta.volumen = volumen;
				venta.dinero = dinero;
				venta.precio = precio;
				venta.numeroPosicionLocal = numeroPosicionLocal;
				venta.numeroGradoLocal = numeroGradoLocal;
				venta.identificadorWeb = identificadorWeb;
				venta.volumenInicial = volumenInicial;
				venta.volumenFinal = volumenFinal;
				venta.dineroInicial = dineroInicial;
				venta.dineroFinal = dineroFinal;
				venta.numeroAutorizacionOnLine = numeroAutorizacionOnLine;
				venta.idVentaLocal = idVentaLocal;
				venta.placa = placa;
				venta.kilometraje = kilometraje;
				// The station is loaded again for every row, even when consecutive rows belong to
				// the same station.
				EstacionBL eStacionBL = new EstacionBL();
				Estacion estacion = eStacionBL.traerEstacion(idEstacion);
				ProductoBL productoBL = new ProductoBL();
				// Maps the grade to the product code used by this row's system. The sale calls
				// below send its codigoProductoSistema.
				ProductoTipoSistema productoTipoSistema = productoBL.traerProductoTipoSistema(idGrado, idTipoSistemaProducto);
				// The station code sent to the remote system comes from whichever of slots 1 and 2
				// holds the row's system. Slot 1 wins when both match, and 0 is sent when neither
				// does. Example: with slot 1 = SATE and slot 2 = TEXA, a TEXA row uses
				// CodigoEDSSistema2.
				int numeroEDSSistemaProducto = 0;
				if (estacion.IdTipoSistema1 == idTipoSistemaProducto)
				{
					numeroEDSSistemaProducto = estacion.CodigoEDSSistema1;
				}
				else if (estacion.IdTipoSistema2 == idTipoSistemaProducto)
				{
					numeroEDSSistemaProducto = estacion.CodigoEDSSistema2;
				}
				bool exitosa = false;
				string mensaje = "";
				string respuesta = "";
				// Dispatches on the system code stored with the row, not on the station's current
				// slots. A station whose slots changed still routes old rows to their original
				// system.
				switch (idTipoSistemaProducto)
				{
				// MAOL and AGAS, like SATE and TEXA, mark the row as synchronized only when the
				// call succeeded, so failed rows come back on the next run.
				case "MAOL":
				{
					MasterOnlineService masterOnlineService = new MasterOnlineService();
					if (idVenta > 0 && !ventaZero)
					{
						// The kilometraje parsed from the row is passed separately, in addition to
						// the copy already set on the Venta.
						exitosa = masterOnlineService.InsertarVenta(venta, productoTipoSistema.codigoProductoSistema, numeroEDSSistemaProducto, kilometraje);
					}
					else if (ventaZero)
					{
						// A release sends only the authorization number and the station code; the
						// sale amounts are not used.
						exitosa = masterOnlineService.LiberarAutorizacion(numeroAutorizacionOnLine, numeroEDSSistemaProducto);
					}
					if (exitosa)
					{
						creditoDA.sincronizarAutorizacionOnLine(idAutorizacionOnLine, true);
					}
					break;
				}
				case "AGAS":
				{
					AutogasOnlineService autogasOnlineService = new AutogasOnlineService();
					if (idVenta > 0 && !ventaZero)
					{
						// AGAS returns its request and response texts through mensaje and
						// respuesta, and the log row below uses them.
						exitosa = autogasOnlineService.InsertarVenta(venta, productoTipoSistema.codigoProductoSistema, numeroEDSSistemaProducto, kilometraje, out mensaje, out respuesta);
					}
					else if (ventaZero)
					{
						// A failed release leaves the row unmarked, so the same release is
						// attempted again on the next pass.
						exitosa = autogasOnlineService.LiberarAutorizacion(numeroAutorizacionOnLine, numeroEDSSistemaProducto, out mensaje, out respuesta);
					}
					if (exitosa)
					{
						creditoDA.sincronizarAutorizacionOnLine(idAutorizacionOnLine, true);
					}
					// The AGAS log row is written whether or not the call succeeded. It is tagged
					// VENTA with the sale id, or LIBER with sale id 0.
					if (idVenta > 0 && !ventaZero)
					{
						LogOperacionBL logOperacionBL = new LogOperacionBL();
						// Log times are UTC moved back a fixed five hours, with no daylight
						// adjustment. The same instant is stored as both request time and response
						// time.
						DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
						logOperacionBL.insertarOperacionWeb(dateTime, dateTime, mensaje, respuesta, "VENTA", "AGAS", idEstacion, idVenta);
					}
					else if (ventaZero)
					{
						LogOperacionBL logOperacionBL = new LogOperacionBL();
						DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
						logOperacionBL.insertarOperacionWeb(dateTime, dateTime, mensaje, respuesta, "LIBER", "AGAS", idEstacion, 0);
					}
					break;
				}
				case "SATE":
				{
					// SATE needs the payment breakdown, so each payment row for the sale becomes a
					// PagoVenta. The list is also loaded for releases, although a release sends
					// only the authorization number.
					DataTable formasPago = creditoDA.TraerFormasPagoVentas(venta.idVenta);
					venta.pagosVenta = new List<PagoVenta>();
					for (int j = 0; j < formasPago.Rows.Count; j++)
					{
						PagoVenta pagoVenta = new PagoVenta();
						pagoVenta.idFormaPago = formasPago.Rows[j]["idFormaPago"].ToString();
						pagoVenta.valor = Convert.ToDecimal(formasPago.Rows[j]["valor"]);
						pagoVenta.referenciaPago = formasPago.Rows[j]["referencia"].ToString();
						venta.pagosVenta.Add(pagoVenta);
					}
					// A fresh model is created so that the sale path can overwrite it with the
					// client's result; the release path leaves it unused.
					SateliteService sateliteService = new SateliteService();
					OperacionSateliteModel operacionSateliteModel = new OperacionSateliteModel();
					if (idVenta > 0 && !ventaZero)
					{
						EstacionBL estacionCortesBL = new EstacionBL();
						// The sale is tagged with the IdCorteLocal of the first Cortes entry
						// returned for the station, or with 1 when the list is empty.
						List<Cortes> ultimosCortes = estacionCortesBL.traerUltimoCorteByEstacion(venta.idEstacion);
						int idCorteLocal = 1;
						if (ultimosCortes.Count != 0)
						{
							idCorteLocal = ultimosCortes[0].IdCorteLocal;
						}
						// numeroAutorizacionOnLine and idFormaPago must be integer text here,
						// because int.Parse throws on anything else and ends the pass.
						// infoAdicional comes from the row's PCC column.
						operacionSateliteModel = sateliteService.InsertarVenta(venta, int.Parse(numeroAutorizacionOnLine), infoAdicional, productoTipoSistema.codigoProductoSistema, int.Parse(idFormaPago), idCorteLocal);
						exitosa = operacionSateliteModel.Exitosa;
						LogOperacionBL logOperacionBL = new LogOperacionBL();
						// Unlike the other systems, the SATE sale log takes its request and
						// response times and its JSON text from the returned model, not from the
						// clock.
						logOperacionBL.insertarOperacionWeb(operacionSateliteModel.FechaPeticion, operacionSateliteModel.FechaRespuesta, operacionSateliteModel.PeticionJson, operacionSateliteModel.Respuesta, "VENTA", "SATE", idEstacion, idVenta);
					}
					else if (ventaZero)
					{
						// The release also parses the stored authorization number as an int, so a
						// non-numeric number stops the pass here too.
						exitosa = sateliteService.LiberarAutorizacion(int.Parse(numeroAutorizacionOnLine), numeroEDSSistemaProducto, out mensaje, out respuesta);
						LogOperacionBL logOperacionBL = new LogOperacionBL();
						DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
						logOperacionBL.insertarOperacionWeb(dateTime, dateTime, mensaje, respuesta, "LIBER", "SATE", idEstacion, 0);
					}
					if (exitosa)
					{
						creditoDA.sincronizarAutorizacionOnLine(idAutorizacionOnLine, true);
					}
					break;
				}
				// TEXA credentials come from the station's FLTEX module settings. Entries are
				// split on ';;' and each key from its value on '::'. Example:
				// 'CodigoEDS::77;;Clave::k1' gives usuario 77 and cuenta k1. Other keys are
				// ignored, and a repeated key overwrites the earlier value.
				case "TEXA":
				{
					EstacionBL estacionModulosBL = new EstacionBL();
					// Needs at least one FLTEX module for the station, because indexing an empty
					// result throws and ends the pass.
					string parametrosConfig = estacionModulosBL.traerModulosEstacion(venta.idEstacion, "FLTEX")[0].ParametrosConfig;
					string[] separadorParametros = new string[1] { ";;" };
					string[] parametros = parametrosConfig.Split(separadorParametros, StringSplitOptions.RemoveEmptyEntries);
					string cuenta = "";
					string usuario = "";
					for (int k = 0; k < parametros.Length; k++)
					{
						string[] separadorValor = new string[1] { "::" };
						string[] parametro = parametros[k].Split(separadorValor, StringSplitOptions.RemoveEmptyEntries);
						// A matching key with nothing after '::' has no second element, so reading
						// parametro[1] throws.
						if (parametro[0] == "CodigoEDS")
						{
							usuario = parametro[1];
						}
						else if (parametro[0] == "Clave")
						{
							cuenta = parametro[1];
						}
					}
					VentaBL ventaBL = new VentaBL();
					// The sale is reloaded as a VentaTexaco to get the attendant and the shift
					// start. Those two values select the shift whose idTurnoLocal and cedula are
					// sent with the sale.
					VentaTexaco ventaTexaco = ventaBL.TraerVentaByIdVenta(venta.idVenta, venta.idEstacion);
					TexacoService texacoService = new TexacoService();
					OperacionTexacoModel operacionTexacoModel = new OperacionTexacoModel();
					TurnoBL turnoBL = new TurnoBL();
					Turno turno = turnoBL.traerTurnoByFechaAperturaIdIslero(ventaTexaco.IdIslero, ventaTexaco.FechaInicioTurno, venta.idEstacion);
					// A sale without a matching shift for the attendant and shift start is skipped
					// entirely: it is not sent, not logged and not marked as synchronized, so it is
					// tried again next run. A release needs no shift.
					if (turno == null && !ventaZero)
					{
						break;
					}
					if (idVenta > 0 && !ventaZero)
					{
						// The shift's idTurnoLocal and cedula are sent together with the sale.
						exitosa = texacoService.RegistrarVentaCombustible(usuario, cuenta, productoTipoSistema.codigoProductoSistema, venta, turno.idTurnoLocal, turno.cedula, out mensaje, out respuesta);
					}
					else if (ventaZero)
					{
						// A release needs only the credentials and the stored authorization
						// number; the shift is not consulted.
						exitosa = texacoService.LiberarCupo(usuario, cuenta, venta.numeroAutorizacionOnLine, out mensaje, out respuesta);
					}
					if (exitosa)
					{
						creditoDA.sincronizarAutorizacionOnLine(idAutorizacionOnLine, true);
					}
					// As with AGAS, the log row is written whatever the outcome, except for the
					// skipped no-shift case above.
					if (idVenta > 0 && !ventaZero)
					{
						LogOperacionBL logOperacionBL = new LogOperacionBL();
						DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
						logOperacionBL.insertarOperacionWeb(dateTime, dateTime, mensaje, respuesta, "VENTA", "TEXA", idEstacion, idVenta);
					}
					else if (ventaZero)
					{
						LogOperacionBL logOperacionBL = new LogOperacionBL();
						DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
						logOperacionBL.insertarOperacionWeb(dateTime, dateTime, mensaje, respuesta, "LIBER", "TEXA", idEstacion, 0);
					}
					break;
				}
				// Any other system code, including an empty one, is marked synchronized at once
				// with no remote call and no log, so such rows never come back.
				default:
					creditoDA.sincronizarAutorizacionOnLine(idAutorizacionOnLine, true);
					break;
				}
			}
		}

		/// <summary>
		/// Called once at the start of each synchronization pass, with the same environment.
		/// </summary>
		private void ValidarAutorizacionesTerpelPendientes(string pAmbiente)
		{
			new CreditoDA().BuscarAutorizacionesTerpelNoSincronizadas(pAmbiente);
		}

		/// <summary>
		/// Authorizes a fueling against up to two of the station's systems. Slot 1 is tried when it
		/// is set, and slot 2 only when slot 1 is empty or refused, so at most one slot can
		/// authorize. The authorizing slot's response is returned as it is. When neither slot
		/// authorizes, a fresh response carries the messages of both slots. Money amounts are then
		/// capped by the rules at the end.
		/// </summary>
		public RespuestaAutorizacionOnLine AutorizacionOnLineMultiple(int pIdEstacion, int pIdGrado, int pKilometraje, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoIdentificador, string pClaveIdentificador, string pIdDispensador, decimal pPrecioLocal, string pPlaca)
		{
			RijndaelSKY rijndaelSKY = new RijndaelSKY();
			// The identifier and its key go through RijndaelSKY.DesEncriptar, and the results
			// replace the parameters. Every system below, and every record it writes, receives the
			// converted values.
			pIdentificadorWeb = rijndaelSKY.DesEncriptar(pIdentificadorWeb);
			pClaveIdentificador = rijndaelSKY.DesEncriptar(pClaveIdentificador);
			EstacionBL eStacionBL = new EstacionBL();
			Estacion pEstacion = eStacionBL.traerEstacion(pIdEstacion);
			DispensadorBL dispensadorBL = new DispensadorBL();
			// Read here only for its digitosDinero, which drives the money cap further down.
			Dispensador dispensador = dispensadorBL.TraerDispensador(pIdDispensador);
			RespuestaAutorizacionOnLine respuestaSistema1 = new RespuestaAutorizacionOnLine();
			RespuestaAutorizacionOnLine respuestaSistema2 = new RespuestaAutorizacionOnLine();
			RespuestaAutorizacionOnLine respuestaFinal = new RespuestaAutorizacionOnLine();
			// A null slot code and an empty slot code are both treated as no system configured.
			if (pEstacion.IdTipoSistema1 != null && pEstacion.IdTipoSistema1 != "")
			{
				respuestaSistema1 = this.AutorizacionOnLine(pEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pIdTipoIdentificador, pEstacion.IdTipoSistema1, pEstacion.CodigoEDSSistema1, pClaveIdentificador, pIdDispensador, pPrecioLocal, pPlaca);
			}
			if (pEstacion.IdTipoSistema2 != null && pEstacion.IdTipoSistema2 != "" && !respuestaSistema1.autorizado)
			{
				respuestaSistema2 = this.AutorizacionOnLine(pEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pIdTipoIdentificador, pEstacion.IdTipoSistema2, pEstacion.CodigoEDSSistema2, pClaveIdentificador, pIdDispensador, pPrecioLocal, pPlaca);
			}
			// Because slot 2 runs only after a slot-1 refusal, at most one of these two
			// assignments applies.
			if (respuestaSistema1.autorizado)
			{
				respuestaFinal = respuestaSistema1;
			}
			if (respuestaSistema2.autorizado)
			{
				respuestaFinal = respuestaSistema2;
			}
			// respuestaFinal is still the new object built above, so only autorizado and the
			// message are set, and the amounts and authorization number stay at their defaults.
			// Example with slots MAOL and TEXA both refusing: the MAOL header and message come
			// first, then the TEXA header and message, each followed by CRLF and a space.
			if (!respuestaSistema1.autorizado && !respuestaSistema2.autorizado)
			{
				respuestaFinal.autorizado = false;
				string encabezadoSistema = "";
				// SATE gets a fixed header text of its own. Any other code is written into the
				// header as it stands.
				encabezadoSistema = ((!(pEstacion.IdTipoSistema1 == "SATE")) ? ("Validación de Vehículo en Sistema " + pEstacion.IdTipoSistema1 + ": \r\n ") : ("Validación de Vehículo en Sistema Terpel: \r\n "));
				respuestaFinal.mensajeRespuesta = encabezadoSistema + respuestaSistema1.mensajeRespuesta + "\r\n ";
				if (!string.IsNullOrEmpty(pEstacion.IdTipoSistema2))
				{
					encabezadoSistema = ((!(pEstacion.IdTipoSistema2 == "SATE")) ? ("Validación de Vehículo en Sistema " + pEstacion.IdTipoSistema2 + ": \r\n ") : ("Validación de Vehículo en Sistema Terpel: \r\n "));
					respuestaFinal.mensajeRespuesta = respuestaFinal.mensajeRespuesta + encabezadoSistema + " " + respuestaSistema2.mensajeRespuesta + "\r\n ";
				}
			}
			// A dispenser whose money display has 6 digits gets money authorizations of 990000 or
			// more capped at 990000. Example: 1250000 authorized in money becomes 990000. A volume
			// authorization, where esDinero is false, is left unchanged.
			if (dispensador.digitosDinero == 6 && respuestaFinal.autorizado && respuestaFinal.esDinero && respuestaFinal.dineroAutorizado >= 990000m)
			{
				respuestaFinal.dineroAutorizado = 990000m;
			}
			// The same 990000 cap applies whenever either slot holds SATE, whatever the
			// dispenser's digits, even when the authorizing system was the other slot.
			if (respuestaFinal.autorizado && (pEstacion.IdTipoSistema1 == "SATE" || pEstacion.IdTipoSistema2 == "SATE") && respuestaFinal.autorizado && respuestaFinal.esDinero && respuestaFinal.dineroAutorizado >= 990000m)
			{
				respuestaFinal.dineroAutorizado = 990000m;
			}
			return respuestaFinal;
		}

		/// <summary>
		/// Runs one authorization against the system named by pTipoSistemaValidar. For MAOL, AGAS,
		/// SATE and TEXA, a local record is inserted first, the web client is called with the
		/// grade's product code for that system, and the record is then updated with the outcome.
		/// Returned amounts are converted into money, volume and price fields. An unrecognized code
		/// returns the bare response, unauthorized with ModoControl 0, without any call.
		/// </summary>
		public RespuestaAutorizacionOnLine AutorizacionOnLine(Estacion pEstacion, int pIdGrado, int pKilometraje, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoIdentificador, string pTipoSistemaValidar, int pCodigoEDSSistemaValidar, string pClaveIdentificador, string pIdDispensador, decimal pPrecioLocal, string pPlaca)
		{
			RespuestaAutorizacionOnLine respuestaAutorizacionOnLine = new RespuestaAutorizacionOnLine();
			// ModoControl stays 0 for every system except AGAS, which copies the remote value.
			respuestaAutorizacionOnLine.ModoControl = 0;
			switch (pTipoSistemaValidar)
			{
			// SKY is decided by the data layer alone: insertarAutorizacionSKY runs first with
			// network owner 0. An empty result returns the bare, unauthorized response.
			case "SKY":
			{
				CreditoDA creditoDA = new CreditoDA();
				DataTable dataTable = creditoDA.insertarAutorizacionSKY(pEstacion.IdEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pTipoSistemaValidar, pIdTipoIdentificador, pClaveIdentificador, 0);
				if (dataTable.Rows.Count <= 0)
				{
					break;
				}
				// Only state AUTO authorizes; any other state, including an empty one, is a
				// refusal.
				if (dataTable.Rows[0]["IdEstadoAutorizacion"].ToString() == "AUTO")
				{
					respuestaAutorizacionOnLine.autorizado = true;
				}
				else
				{
					respuestaAutorizacionOnLine.autorizado = false;
				}
				// Only a refusal whose message contains 'Identificador no registrado' starts the
				// retries, one per network owner of the station, in the order returned. Each retry
				// that returns rows replaces the result, and the first AUTO stops the loop.
				// Otherwise the last retry that returned rows supplies every field read below.
				// Example: with owners 4 and 9, if 4 refuses and 9 authorizes, the response is
				// built from owner 9's row.
				if (!respuestaAutorizacionOnLine.autorizado && dataTable.Rows[0]["Mensaje"].ToString().Contains("Identificador no registrado"))
				{
					DataTable propietariosRed = creditoDA.traerPropietariosRedEDS(pEstacion.IdEstacion);
					foreach (DataRow row in propietariosRed.Rows)
					{
						// Owner ids go through Convert.ToInt16, so a value outside -32768..32767
						// throws.
						int propietarioRed = Convert.ToInt16(row["IdPropietarioEDSRed"]);
						DataTable dataTableRed = creditoDA.insertarAutorizacionSKY(pEstacion.IdEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pTipoSistemaValidar, pIdTipoIdentificador, pClaveIdentificador, propietarioRed);
						if (dataTableRed.Rows.Count > 0)
						{
							dataTable = dataTableRed;
							if (dataTable.Rows[0]["IdEstadoAutorizacion"].ToString() == "AUTO")
							{
								respuestaAutorizacionOnLine.autorizado = true;
								break;
							}
							respuestaAutorizacionOnLine.autorizado = false;
						}
					}
				}
				respuestaAutorizacionOnLine.codRespuesta = "";
				// The number handed back is the IdAutorizacionOnLine of the chosen row. EsDinero,
				// Dinero, Volumen, Precio, Saldo, ValorDescuento and EsPorcentajeDescuento are
				// parsed from that row, and an empty value in any of them throws.
				respuestaAutorizacionOnLine.NumeroAutorizacionOnLine = dataTable.Rows[0]["IdAutorizacionOnLine"].ToString();
				respuestaAutorizacionOnLine.mensajeRespuesta = dataTable.Rows[0]["Mensaje"].ToString();
				respuestaAutorizacionOnLine.esDinero = bool.Parse(dataTable.Rows[0]["EsDinero"].ToString());
				respuestaAutorizacionOnLine.idFormaPago = dataTable.Rows[0]["IdFormaPago"].ToString();
				respuestaAutorizacionOnLine.nombreCliente = dataTable.Rows[0]["Nombre"].ToString();
				respuestaAutorizacionOnLine.placa = dataTable.Rows[0]["Placa"].ToString();
				respuestaAutorizacionOnLine.dineroAutorizado = decimal.Parse(dataTable.Rows[0]["Dinero"].ToString());
				respuestaAutorizacionOnLine.volumenAutorizado = decimal.Parse(dataTable.Rows[0]["Volumen"].ToString());
				respuestaAutorizacionOnLine.ppu = decimal.Parse(dataTable.Rows[0]["Precio"].ToString());
				respuestaAutorizacionOnLine.saldo = decimal.Parse(dataTable.Rows[0]["Saldo"].ToString());
				// SKY supplies no visit or accumulation figures, so all of them are zeroed.
				respuestaAutorizacionOnLine.visitaDia = 0;
				respuestaAutorizacionOnLine.visitaSem = 0;
				respuestaAutorizacionOnLine.visitaMes = 0;
				respuestaAutorizacionOnLine.volVisita = 0m;
				respuestaAutorizacionOnLine.volDia = 0m;
				respuestaAutorizacionOnLine.volSem = 0m;
				respuestaAutorizacionOnLine.volMes = 0m;
				respuestaAutorizacionOnLine.dinVisita = 0m;
				respuestaAutorizacionOnLine.dinDia = 0m;
				respuestaAutorizacionOnLine.dinSem = 0m;
				respuestaAutorizacionOnLine.dinMes = 0m;
				respuestaAutorizacionOnLine.valorDescuneto = decimal.Parse(dataTable.Rows[0]["ValorDescuento"].ToString());
				respuestaAutorizacionOnLine.EsPorcentajeDescuento = bool.Parse(dataTable.Rows[0]["EsPorcentajeDescuento"].ToString());
				break;
			}
			case "MAOL":
			{
				ProductoBL productoBL = new ProductoBL();
				ProductoTipoSistema productoTipoSistema = productoBL.traerProductoTipoSistema(pIdGrado, pTipoSistemaValidar);
				CreditoDA creditoDA = new CreditoDA();
				// The local record is written before the remote request, so it exists even if the
				// request throws, and it is later updated with AUTO or RECH.
				int pIdAutorizacion = creditoDA.insertarAutorizacion(pEstacion.IdEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pTipoSistemaValidar, pPlaca);
				IOTWebClient.MasterOnline.RespuestaModel respuestaModel = new MasterOnlineService().AutorizacionMasterOnline(productoTipoSistema.codigoProductoSistema, pCodigoEDSSistemaValidar, pKilometraje, pIdentificadorWeb);
				string pEstado = "";
				// MAOL authorizes only on code '00'. The raw code is also copied into the message,
				// which is replaced below for refusals that carry several codes.
				if (respuestaModel.CodRespuesta == "00")
				{
					respuestaAutorizacionOnLine.autorizado = true;
					pEstado = "AUTO";
				}
				else
				{
					respuestaAutorizacionOnLine.autorizado = false;
					pEstado = "RECH";
				}
				respuestaAutorizacionOnLine.codRespuesta = respuestaModel.CodRespuesta;
				RespuestaAutorizacionOnLine respuestaNumeroAutorizacion = respuestaAutorizacionOnLine;
				Guid idReferenciaventa = respuestaModel.IdReferenciaventa;
				// For MAOL, the authorization number is the remote reference GUID as text. Unlike
				// AGAS, SATE and TEXA, it is not replaced by the local record id afterwards.
				respuestaNumeroAutorizacion.NumeroAutorizacionOnLine = idReferenciaventa.ToString();
				respuestaAutorizacionOnLine.mensajeRespuesta = respuestaModel.CodRespuesta;
				if (respuestaModel.Nombre == null)
				{
					respuestaAutorizacionOnLine.nombreCliente = "";
				}
				else
				{
					respuestaAutorizacionOnLine.nombreCliente = respuestaModel.Nombre;
				}
				if (respuestaModel.Placa == null)
				{
					respuestaAutorizacionOnLine.placa = "";
				}
				else
				{
					respuestaAutorizacionOnLine.placa = respuestaModel.Placa;
				}
				bool esDinero;
				// ModoControl 1 authorizes money, and volume = money / Ppu; for example, 50000 at
				// 10000 gives 5. ModoControl 2 authorizes volume, and money = volume × Ppu; for
				// example, 5 at 10000 gives 50000. Any other mode is marked as money with both
				// amounts left at 0. A zero Ppu in mode 1 throws.
				if (respuestaModel.ModoControl == 1)
				{
					esDinero = true;
					RespuestaAutorizacionOnLine respuestaDinero = respuestaAutorizacionOnLine;
					double valorPpu = respuestaModel.ValorAutorizado;
					// Each double or float goes through ToString and decimal.Parse, so the
					// conversion follows the current culture's number format on both sides.
					respuestaDinero.dineroAutorizado = decimal.Parse(valorPpu.ToString());
					RespuestaAutorizacionOnLine respuestaVolumen = respuestaAutorizacionOnLine;
					decimal dineroAutorizado = decimal.Parse(respuestaModel.ValorAutorizado.ToString());
					valorPpu = respuestaModel.Ppu;
					respuestaVolumen.volumenAutorizado = dineroAutorizado / decimal.Parse(valorPpu.ToString());
				}
				else if (respuestaModel.ModoControl == 2)
				{
					esDinero = false;
					RespuestaAutorizacionOnLine respuestaDinero = respuestaAutorizacionOnLine;
					decimal volumenAutorizado = decimal.Parse(respuestaModel.ValorAutorizado.ToString());
					double valorPpu = respuestaModel.Ppu;
					respuestaDinero.dineroAutorizado = volumenAutorizado * decimal.Parse(valorPpu.ToString());
					RespuestaAutorizacionOnLine respuestaVolumen = respuestaAutorizacionOnLine;
					valorPpu = respuestaModel.ValorAutorizado;
					respuestaVolumen.volumenAutorizado = decimal.Parse(valorPpu.ToString());
				}
				else
				{
					esDinero = true;
				}
				respuestaAutorizacionOnLine.esDinero = esDinero;
				RespuestaAutorizacionOnLine respuestaPpu = respuestaAutorizacionOnLine;
				double ppuSaldo = respuestaModel.Ppu;
				respuestaPpu.ppu = decimal.Parse(ppuSaldo.ToString());
				// Visit counts are copied as integers, while the volume, money and balance figures
				// use the same text-based conversion as the amounts above.
				respuestaAutorizacionOnLine.visitaDia = respuestaModel.VisitaDia;
				respuestaAutorizacionOnLine.visitaSem = respuestaModel.VisitaSem;
				respuestaAutorizacionOnLine.visitaMes = respuestaModel.VisitaMes;
				RespuestaAutorizacionOnLine respuestaVolVisita = respuestaAutorizacionOnLine;
				float acumulado = respuestaModel.VolDia;
				respuestaVolVisita.volVisita = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaVolDia = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.VolDia;
				respuestaVolDia.volDia = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaVolSem = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.VolSem;
				respuestaVolSem.volSem = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaVolMes = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.VolMes;
				respuestaVolMes.volMes = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaDinVisita = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.DinDia;
				respuestaDinVisita.dinVisita = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaDinDia = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.DinDia;
				respuestaDinDia.dinDia = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaDinSem = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.DinSem;
				respuestaDinSem.dinSem = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaDinMes = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.DinMes;
				respuestaDinMes.dinMes = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaSaldo = respuestaAutorizacionOnLine;
				ppuSaldo = respuestaModel.SaldoEstimado;
				respuestaSaldo.saldo = decimal.Parse(ppuSaldo.ToString());
				// Stores the outcome with the local price pPrecioLocal and the remote
				// TipoTransaccion. The GUID text is kept as the authorization number.
				creditoDA.actualizarAutorizacion(pIdAutorizacion, respuestaAutorizacionOnLine.NumeroAutorizacionOnLine, respuestaAutorizacionOnLine.saldo, respuestaAutorizacionOnLine.nombreCliente, "", respuestaAutorizacionOnLine.placa, respuestaAutorizacionOnLine.dineroAutorizado, respuestaAutorizacionOnLine.volumenAutorizado, pEstado, respuestaModel.TipoTransaccion, esDinero, "", pPrecioLocal, 0m, false, false);
				if (!respuestaAutorizacionOnLine.autorizado)
				{
					// A refused code such as '12|51|' splits into '12', '51' and an empty last
					// piece. The last piece is dropped, and each remaining number is cast to
					// CodigoRespuestaEnum and named, with the names joined by commas. A number
					// without an enum member prints as the number. A code with no '|' keeps the
					// raw code as the message, and a non-numeric piece throws.
					List<string> codigosRespuesta = System.Linq.Enumerable.ToList(respuestaAutorizacionOnLine.codRespuesta.Split('|'));
					if (codigosRespuesta.Count > 1)
					{
						codigosRespuesta.RemoveAt(codigosRespuesta.Count - 1);
						List<string> nombresCodigos = new List<string>();
						foreach (string codigo in codigosRespuesta)
						{
							IOTWebClient.MasterOnline.CodigoRespuestaEnum codigoRespuestaEnum = (IOTWebClient.MasterOnline.CodigoRespuestaEnum)int.Parse(codigo);
							nombresCodigos.Add(codigoRespuestaEnum.ToString());
						}
						respuestaAutorizacionOnLine.mensajeRespuesta = string.Join(",", nombresCodigos.ToArray());
					}
				}
				break;
			}
			case "AGAS":
			{
				ProductoBL productoBL = new ProductoBL();
				ProductoTipoSistema productoTipoSistema = productoBL.traerProductoTipoSistema(pIdGrado, pTipoSistemaValidar);
				CreditoDA creditoDA = new CreditoDA();
				int pIdAutorizacion = creditoDA.insertarAutorizacion(pEstacion.IdEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pTipoSistemaValidar, pPlaca);
				// AGAS also receives the local price and returns the request and response texts
				// used for the SOLCR log below.
				IOTWebClient.Autogas.RespuestaModel respuestaModel = new AutogasOnlineService().AutorizacionMasterOnline(productoTipoSistema.codigoProductoSistema, pCodigoEDSSistemaValidar, pKilometraje, pIdentificadorWeb, pPrecioLocal, out var message, out var respuesta);
				string pEstado = "";
				// AGAS accepts both '00' and '0' as authorized. Its DescError text, not the code,
				// becomes the message.
				if (respuestaModel.CodRespuesta == "00" || respuestaModel.CodRespuesta == "0")
				{
					respuestaAutorizacionOnLine.autorizado = true;
					pEstado = "AUTO";
				}
				else
				{
					respuestaAutorizacionOnLine.autorizado = false;
					pEstado = "RECH";
				}
				respuestaAutorizacionOnLine.codRespuesta = respuestaModel.CodRespuesta;
				RespuestaAutorizacionOnLine respuestaNumeroAutorizacion = respuestaAutorizacionOnLine;
				Guid idReferenciaventa = respuestaModel.IdReferenciaventa;
				respuestaNumeroAutorizacion.NumeroAutorizacionOnLine = idReferenciaventa.ToString();
				respuestaAutorizacionOnLine.mensajeRespuesta = respuestaModel.DescError;
				if (respuestaModel.Nombre == null)
				{
					respuestaAutorizacionOnLine.nombreCliente = "";
				}
				else
				{
					respuestaAutorizacionOnLine.nombreCliente = respuestaModel.Nombre;
				}
				if (respuestaModel.Placa == null)
				{
					respuestaAutorizacionOnLine.placa = "";
				}
				else
				{
					respuestaAutorizacionOnLine.placa = respuestaModel.Placa;
				}
				// AGAS is the only system whose control mode reaches the caller. The money and
				// volume conversion that follows matches MAOL, including the throw on a zero Ppu
				// in mode 1.
				respuestaAutorizacionOnLine.ModoControl = respuestaModel.ModoControl;
				bool esDinero;
				if (respuestaModel.ModoControl == 1)
				{
					esDinero = true;
					RespuestaAutorizacionOnLine respuestaDinero = respuestaAutorizacionOnLine;
					double valorPpu = respuestaModel.ValorAutorizado;
					respuestaDinero.dineroAutorizado = decimal.Parse(valorPpu.ToString());
					RespuestaAutorizacionOnLine respuestaVolumen = respuestaAutorizacionOnLine;
					decimal dineroAutorizado = decimal.Parse(respuestaModel.ValorAutorizado.ToString());
					valorPpu = respuestaModel.Ppu;
					respuestaVolumen.volumenAutorizado = dineroAutorizado / decimal.Parse(valorPpu.ToString());
				}
				else if (respuestaModel.ModoControl == 2)
				{
					esDinero = false;
					RespuestaAutorizacionOnLine respuestaDinero = respuestaAutorizacionOnLine;
					decimal volumenAutorizado = decimal.Parse(respuestaModel.ValorAutorizado.ToString());
					double valorPpu = respuestaModel.Ppu;
					respuestaDinero.dineroAutorizado = volumenAutorizado * decimal.Parse(valorPpu.ToString());
					RespuestaAutorizacionOnLine respuestaVolumen = respuestaAutorizacionOnLine;
					valorPpu = respuestaModel.ValorAutorizado;
					respuestaVolumen.volumenAutorizado = decimal.Parse(valorPpu.ToString());
				}
				else
				{
					esDinero = true;
				}
				respuestaAutorizacionOnLine.esDinero = esDinero;
				RespuestaAutorizacionOnLine respuestaPpu = respuestaAutorizacionOnLine;
				double ppuSaldo = respuestaModel.Ppu;
				respuestaPpu.ppu = decimal.Parse(ppuSaldo.ToString());
				respuestaAutorizacionOnLine.visitaDia = respuestaModel.VisitaDia;
				respuestaAutorizacionOnLine.visitaSem = respuestaModel.VisitaSem;
				respuestaAutorizacionOnLine.visitaMes = respuestaModel.VisitaMes;
				RespuestaAutorizacionOnLine respuestaVolVisita = respuestaAutorizacionOnLine;
				float acumulado = respuestaModel.VolDia;
				respuestaVolVisita.volVisita = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaVolDia = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.VolDia;
				respuestaVolDia.volDia = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaVolSem = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.VolSem;
				respuestaVolSem.volSem = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaVolMes = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.VolMes;
				respuestaVolMes.volMes = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaDinVisita = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.DinDia;
				respuestaDinVisita.dinVisita = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaDinDia = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.DinDia;
				respuestaDinDia.dinDia = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaDinSem = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.DinSem;
				respuestaDinSem.dinSem = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaDinMes = respuestaAutorizacionOnLine;
				acumulado = respuestaModel.DinMes;
				respuestaDinMes.dinMes = decimal.Parse(acumulado.ToString());
				RespuestaAutorizacionOnLine respuestaSaldo = respuestaAutorizacionOnLine;
				ppuSaldo = respuestaModel.SaldoEstimado;
				respuestaSaldo.saldo = decimal.Parse(ppuSaldo.ToString());
				// The payment form is fixed to AUGAS. The record stores the remote Ppu, not the
				// local price, through actualizarAutorizacion_V2.
				respuestaAutorizacionOnLine.idFormaPago = "AUGAS";
				creditoDA.actualizarAutorizacion_V2(pIdAutorizacion, respuestaAutorizacionOnLine.NumeroAutorizacionOnLine, respuestaAutorizacionOnLine.saldo, respuestaAutorizacionOnLine.nombreCliente, "", respuestaAutorizacionOnLine.placa, respuestaAutorizacionOnLine.dineroAutorizado, respuestaAutorizacionOnLine.volumenAutorizado, pEstado, respuestaAutorizacionOnLine.idFormaPago.ToString(), esDinero, "", respuestaAutorizacionOnLine.ppu, 0m, false);
				// After the remote GUID has been stored, the number returned to the caller becomes
				// the local record id. Later synchronization and release therefore work from the
				// local record.
				respuestaAutorizacionOnLine.NumeroAutorizacionOnLine = pIdAutorizacion.ToString();
				LogOperacionBL logOperacionBL = new LogOperacionBL();
				DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
				// Logged as SOLCR with sale id 0, whether or not the request was authorized.
				logOperacionBL.insertarOperacionWeb(dateTime, dateTime, message, respuesta, "SOLCR", "AGAS", pEstacion.IdEstacion, 0);
				break;
			}
			case "SATE":
			{
				ProductoBL productoBL = new ProductoBL();
				ProductoTipoSistema productoTipoSistema = productoBL.traerProductoTipoSistema(pIdGrado, pTipoSistemaValidar);
				CreditoDA creditoDA = new CreditoDA();
				int pIdAutorizacion = creditoDA.insertarAutorizacion(pEstacion.IdEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pTipoSistemaValidar, pPlaca);
				// SATE receives the station's PCC, the local price, the identifier with its type
				// and key, and the plate. It returns its JSON request and reply for the log.
				AutorizacionSateliteModel autorizacionSateliteModel = new SateliteService().AutorizacionSatelite(pEstacion.PCC, productoTipoSistema.codigoProductoSistema, pPrecioLocal, pKilometraje, pIdentificadorWeb, pIdTipoIdentificador, pClaveIdentificador, pPlaca, out var pPeticionJson, out var pMensaje);
				string pEstado = "";
				// Any nonzero IdAutorizacion counts as authorized, including a negative one.
				if (autorizacionSateliteModel.IdAutorizacion != 0)
				{
					respuestaAutorizacionOnLine.autorizado = true;
					pEstado = "AUTO";
				}
				else
				{
					respuestaAutorizacionOnLine.autorizado = false;
					pEstado = "RECH";
				}
				respuestaAutorizacionOnLine.codRespuesta = "";
				RespuestaAutorizacionOnLine respuestaNumeroAutorizacion = respuestaAutorizacionOnLine;
				long idAutorizacion = autorizacionSateliteModel.IdAutorizacion;
				respuestaNumeroAutorizacion.NumeroAutorizacionOnLine = idAutorizacion.ToString();
				respuestaAutorizacionOnLine.mensajeRespuesta = autorizacionSateliteModel.Mensaje;
				if (autorizacionSateliteModel.Nombre == null)
				{
					respuestaAutorizacionOnLine.nombreCliente = "";
				}
				else
				{
					respuestaAutorizacionOnLine.nombreCliente = autorizacionSateliteModel.Nombre;
				}
				if (autorizacionSateliteModel.Placa == null)
				{
					respuestaAutorizacionOnLine.placa = "";
				}
				else
				{
					respuestaAutorizacionOnLine.placa = autorizacionSateliteModel.Placa;
				}
				respuestaAutorizacionOnLine.InformacionAdicional = autorizacionSateliteModel.InformacionAdicional;
				bool pTieneInfoAdic = true;
				// SATE answers are always treated as money. ppu is the local price, and all
				// counters, the balance and the discount are zeroed. The volume is taken as
				// returned, not derived from money and price.
				respuestaAutorizacionOnLine.esDinero = true;
				respuestaAutorizacionOnLine.dineroAutorizado = Convert.ToDecimal(autorizacionSateliteModel.ValorAutorizadoDinero);
				respuestaAutorizacionOnLine.volumenAutorizado = Convert.ToDecimal(autorizacionSateliteModel.ValorAutorizadoVolumen);
				respuestaAutorizacionOnLine.ppu = pPrecioLocal;
				respuestaAutorizacionOnLine.visitaDia = 0;
				respuestaAutorizacionOnLine.visitaSem = 0;
				respuestaAutorizacionOnLine.visitaMes = 0;
				respuestaAutorizacionOnLine.volVisita = 0m;
				respuestaAutorizacionOnLine.volDia = 0m;
				respuestaAutorizacionOnLine.volSem = 0m;
				respuestaAutorizacionOnLine.volMes = 0m;
				respuestaAutorizacionOnLine.dinVisita = 0m;
				respuestaAutorizacionOnLine.dinDia = 0m;
				respuestaAutorizacionOnLine.dinSem = 0m;
				respuestaAutorizacionOnLine.dinMes = 0m;
				respuestaAutorizacionOnLine.saldo = 0m;
				respuestaAutorizacionOnLine.valorDescuneto = 0m;
				respuestaAutorizacionOnLine.EsPorcentajeDescuento = false;
				RespuestaAutorizacionOnLine respuestaFormaPago = respuestaAutorizacionOnLine;
				// The remote payment form id is returned as text and is also passed to the record
				// update unchanged.
				int idFormaPago = autorizacionSateliteModel.IdFormaPago;
				respuestaFormaPago.idFormaPago = idFormaPago.ToString();
				// Stores the SATE message and InformacionAdicional with the record. The remote
				// IdAutorizacion text is kept as the authorization number.
				creditoDA.actualizarAutorizacion(pIdAutorizacion, respuestaAutorizacionOnLine.NumeroAutorizacionOnLine, respuestaAutorizacionOnLine.saldo, respuestaAutorizacionOnLine.nombreCliente, "", respuestaAutorizacionOnLine.placa, respuestaAutorizacionOnLine.dineroAutorizado, respuestaAutorizacionOnLine.volumenAutorizado, pEstado, autorizacionSateliteModel.IdFormaPago, pTieneInfoAdic, respuestaAutorizacionOnLine.mensajeRespuesta, pPrecioLocal, 0m, false, respuestaAutorizacionOnLine.InformacionAdicional);
				// As with AGAS, the caller receives the local record id instead of the remote
				// number.
				respuestaAutorizacionOnLine.NumeroAutorizacionOnLine = pIdAutorizacion.ToString();
				LogOperacionBL logOperacionBL = new LogOperacionBL();
				DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
				logOperacionBL.insertarOperacionWeb(dateTime, dateTime, pPeticionJson, pMensaje, "SOLCR", "SATE", pEstacion.IdEstacion, 0);
				break;
			}
			case "TEXA":
			{
				EstacionBL eStacionBL = new EstacionBL();
				Estacion estacion = eStacionBL.traerEstacion(pEstacion.IdEstacion);
				// Same FLTEX key parsing as in the synchronization pass: CodigoEDS gives usuario
				// and Clave gives cuenta. An empty module list throws.
				string parametrosConfig = eStacionBL.traerModulosEstacion(pEstacion.IdEstacion, "FLTEX")[0].ParametrosConfig;
				string[] separadorParametros = new string[1] { ";;" };
				string[] parametros = parametrosConfig.Split(separadorParametros, StringSplitOptions.RemoveEmptyEntries);
				string cuenta = "";
				string usuario = "";
				for (int i = 0; i < parametros.Length; i++)
				{
					string[] separadorValor = new string[1] { "::" };
					string[] parametro = parametros[i].Split(separadorValor, StringSplitOptions.RemoveEmptyEntries);
					if (parametro[0] == "CodigoEDS")
					{
						usuario = parametro[1];
					}
					else if (parametro[0] == "Clave")
					{
						cuenta = parametro[1];
					}
				}
				ProductoBL productoBL = new ProductoBL();
				ProductoTipoSistema productoTipoSistema = productoBL.traerProductoTipoSistema(pIdGrado, pTipoSistemaValidar);
				CreditoDA creditoDA = new CreditoDA();
				int pIdAutorizacion = creditoDA.insertarAutorizacion(pEstacion.IdEstacion, pIdGrado, pKilometraje, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pTipoSistemaValidar, pPlaca);
				TexacoService texacoService = new TexacoService();
				// TEXA receives the credentials, the product code, the kilometraje, the identifier
				// with its type and the plate. The local price is not sent.
				AutorizacionTexacoModel autorizacionTexacoModel = texacoService.AutorizacionTexaco(usuario, cuenta, productoTipoSistema.codigoProductoSistema, pKilometraje, pIdentificadorWeb, pIdTipoIdentificador, pPlaca, out var pPeticionJson, out var pMensaje);
				string pEstado = "";
				// Only an authorization number greater than zero counts as authorized.
				if (autorizacionTexacoModel.NumeroAutorizacionTexaco > 0)
				{
					respuestaAutorizacionOnLine.autorizado = true;
					pEstado = "AUTO";
				}
				else
				{
					respuestaAutorizacionOnLine.autorizado = false;
					pEstado = "RECH";
				}
				respuestaAutorizacionOnLine.codRespuesta = "";
				RespuestaAutorizacionOnLine respuestaNumeroAutorizacion = respuestaAutorizacionOnLine;
				int numeroAutorizacionTexaco = autorizacionTexacoModel.NumeroAutorizacionTexaco;
				respuestaNumeroAutorizacion.NumeroAutorizacionOnLine = numeroAutorizacionTexaco.ToString();
				respuestaAutorizacionOnLine.mensajeRespuesta = autorizacionTexacoModel.Mensaje;
				if (autorizacionTexacoModel.NombreCliente == null)
				{
					respuestaAutorizacionOnLine.nombreCliente = "";
				}
				else
				{
					respuestaAutorizacionOnLine.nombreCliente = autorizacionTexacoModel.NombreCliente;
				}
				if (autorizacionTexacoModel.Placa == null)
				{
					respuestaAutorizacionOnLine.placa = "";
				}
				else
				{
					respuestaAutorizacionOnLine.placa = autorizacionTexacoModel.Placa;
				}
				// A remote price above zero is used as ppu; otherwise the local price is used.
				if (autorizacionTexacoModel.PPUTexaco > 0m)
				{
					respuestaAutorizacionOnLine.ppu = autorizacionTexacoModel.PPUTexaco;
				}
				else
				{
					respuestaAutorizacionOnLine.ppu = pPrecioLocal;
				}
				// Amounts of 999999 or more are lowered to 999000 on the model itself before use.
				// For example, 1500000 becomes 999000.
				if (autorizacionTexacoModel.ValorAutorizacion >= 999999.0)
				{
					autorizacionTexacoModel.ValorAutorizacion = 999000.0;
				}
				bool pTieneInfoAdic = true;
				respuestaAutorizacionOnLine.esDinero = true;
				respuestaAutorizacionOnLine.dineroAutorizado = Convert.ToDecimal(autorizacionTexacoModel.ValorAutorizacion);
				// Volume is the amount divided by the remote price, not by the chosen ppu. When
				// the remote price is 0, the division throws and the catch sets the volume to 0.
				// Example: 999000 at 9990 gives 100.
				try
				{
					RespuestaAutorizacionOnLine respuestaVolumen = respuestaAutorizacionOnLine;
					double valorAutorizacion = autorizacionTexacoModel.ValorAutorizacion;
					respuestaVolumen.volumenAutorizado = decimal.Parse(valorAutorizacion.ToString()) / decimal.Parse(autorizacionTexacoModel.PPUTexaco.ToString());
				}
				catch (Exception)
				{
					respuestaAutorizacionOnLine.volumenAutorizado = 0m;
				}
				respuestaAutorizacionOnLine.visitaDia = 0;
				respuestaAutorizacionOnLine.visitaSem = 0;
				respuestaAutorizacionOnLine.visitaMes = 0;
				respuestaAutorizacionOnLine.volVisita = 0m;
				respuestaAutorizacionOnLine.volDia = 0m;
				respuestaAutorizacionOnLine.volSem = 0m;
				respuestaAutorizacionOnLine.volMes = 0m;
				respuestaAutorizacionOnLine.dinVisita = 0m;
				respuestaAutorizacionOnLine.dinDia = 0m;
				respuestaAutorizacionOnLine.dinSem = 0m;
				respuestaAutorizacionOnLine.dinMes = 0m;
				respuestaAutorizacionOnLine.saldo = 0m;
				respuestaAutorizacionOnLine.mensajeRespuesta = autorizacionTexacoModel.Mensaje;
				respuestaAutorizacionOnLine.valorDescuneto = 0m;
				respuestaAutorizacionOnLine.EsPorcentajeDescuento = false;
				// The payment form is fixed to TEXA. The record keeps the chosen ppu, the TEXA
				// message and the remote number.
				respuestaAutorizacionOnLine.idFormaPago = "TEXA";
				creditoDA.actualizarAutorizacion_V2(pIdAutorizacion, respuestaAutorizacionOnLine.NumeroAutorizacionOnLine, respuestaAutorizacionOnLine.saldo, respuestaAutorizacionOnLine.nombreCliente, "", respuestaAutorizacionOnLine.placa, respuestaAutorizacionOnLine.dineroAutorizado, respuestaAutorizacionOnLine.volumenAutorizado, pEstado, respuestaAutorizacionOnLine.idFormaPago.ToString(), pTieneInfoAdic, respuestaAutorizacionOnLine.mensajeRespuesta, respuestaAutorizacionOnLine.ppu, 0m, false);
				// The caller again receives the local record id, while the TEXA number stays in
				// the record.
				respuestaAutorizacionOnLine.NumeroAutorizacionOnLine = pIdAutorizacion.ToString();
				LogOperacionBL logOperacionBL = new LogOperacionBL();
				DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
				logOperacionBL.insertarOperacionWeb(dateTime, dateTime, pPeticionJson, pMensaje, "SOLCR", "TEXA", pEstacion.IdEstacion, 0);
				break;
			}
			}
			return respuestaAutorizacionOnLine;
		}

		/// <summary>
		/// Passes straight through to the data layer and returns its result unchanged.
		/// </summary>
		public bool insertarInformacionAdicionalTerpel(string infoAdicional, int idAutorizacionOnline)
		{
			return new CreditoDA().insertarInformacionAdicionalTerpel(infoAdicional, idAutorizacionOnline);
		}

		/// <summary>
		/// Authorizes a canastilla credit request for pValorSolictado through
		/// insertarAutorizacionCanastillaCredito, first with network owner 0. Unlike the fuel
		/// paths, the identifier and key are used as received, without RijndaelSKY. Authorized
		/// responses carry the client data from the final row, and refused ones carry blanks and
		/// zeros. The id, message and state are always read from row 0 of the final result, so an
		/// empty first result throws there.
		/// </summary>
		public RespuestaAutorizacionCreditoCanastaModel SolicitarAutorizacionCanastillaOnLine(int pIdEstacion, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoIdentificador, string pClaveIdentificador, decimal pValorSolictado)
		{
			RespuestaAutorizacionCreditoCanastaModel respuestaAutorizacionCreditoCanastaModel = new RespuestaAutorizacionCreditoCanastaModel();
			CreditoDA creditoDA = new CreditoDA();
			DataTable dataTable = creditoDA.insertarAutorizacionCanastillaCredito(pIdEstacion, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pIdTipoIdentificador, pClaveIdentificador, pValorSolictado, 0);
			if (dataTable.Rows.Count > 0)
			{
				string idEstadoAutorizacion = dataTable.Rows[0]["IdEstadoAutorizacion"].ToString();
				respuestaAutorizacionCreditoCanastaModel.Mensaje = dataTable.Rows[0]["Mensaje"].ToString();
				if (idEstadoAutorizacion == "AUTO")
				{
					respuestaAutorizacionCreditoCanastaModel.autorizado = true;
				}
				else
				{
					respuestaAutorizacionCreditoCanastaModel.autorizado = false;
				}
				// The same network-owner retry as the SKY fuel path: only an 'Identificador no
				// registrado' refusal triggers it, and the first AUTO stops the loop.
				if (!respuestaAutorizacionCreditoCanastaModel.autorizado && respuestaAutorizacionCreditoCanastaModel.Mensaje.Contains("Identificador no registrado"))
				{
					DataTable propietariosRed = creditoDA.traerPropietariosRedEDS(pIdEstacion);
					foreach (DataRow row in propietariosRed.Rows)
					{
						// Owner ids are read with Convert.ToInt32 here, while the SKY fuel path
						// uses ToInt16.
						int propietarioRed = Convert.ToInt32(row["IdPropietarioEDSRed"]);
						DataTable dataTableRed = creditoDA.insertarAutorizacionCanastillaCredito(pIdEstacion, pIdentificadorWeb, pIdIslero, pFechaInicioTurno, pIdTipoIdentificador, pClaveIdentificador, pValorSolictado, propietarioRed);
						if (dataTableRed.Rows.Count > 0)
						{
							dataTable = dataTableRed;
							if (dataTable.Rows[0]["IdEstadoAutorizacion"].ToString() == "AUTO")
							{
								respuestaAutorizacionCreditoCanastaModel.autorizado = true;
								break;
							}
							respuestaAutorizacionCreditoCanastaModel.autorizado = false;
						}
					}
				}
			}
			// Reads from the last result that returned rows, so on a network retry the id, the state
			// and the message belong to that attempt.
			respuestaAutorizacionCreditoCanastaModel.Mensaje = dataTable.Rows[0]["Mensaje"].ToString();
			// The id must be integer text, because int.Parse throws otherwise.
			respuestaAutorizacionCreditoCanastaModel.IdAutorizacionCanastillaCredito = int.Parse(dataTable.Rows[0]["IdAutorizacionCanastillaCredito"].ToString());
			if (respuestaAutorizacionCreditoCanastaModel.autorizado)
			{
				// These client fields are read only when authorized, from the same final row as
				// the state.
				respuestaAutorizacionCreditoCanastaModel.Placa = dataTable.Rows[0]["Placa"].ToString();
				respuestaAutorizacionCreditoCanastaModel.Saldo = decimal.Parse(dataTable.Rows[0]["Saldo"].ToString());
				respuestaAutorizacionCreditoCanastaModel.IdCliente = int.Parse(dataTable.Rows[0]["IdClienteEDS"].ToString());
				respuestaAutorizacionCreditoCanastaModel.NombreCliente = dataTable.Rows[0]["Nombre"].ToString();
				respuestaAutorizacionCreditoCanastaModel.NIT = dataTable.Rows[0]["NIT"].ToString();
				respuestaAutorizacionCreditoCanastaModel.Direccion = dataTable.Rows[0]["Direccion"].ToString();
				respuestaAutorizacionCreditoCanastaModel.Telefono = dataTable.Rows[0]["Telefono"].ToString();
				// A null or DBNull discount is read as 0; any other value must parse as a decimal.
				if (dataTable.Rows[0]["ValorDescuento"] != null && dataTable.Rows[0]["ValorDescuento"] != DBNull.Value)
				{
					respuestaAutorizacionCreditoCanastaModel.ValorDescuento = decimal.Parse(dataTable.Rows[0]["ValorDescuento"].ToString());
				}
				else
				{
					respuestaAutorizacionCreditoCanastaModel.ValorDescuento = 0m;
				}
			}
			else
			{
				respuestaAutorizacionCreditoCanastaModel.Placa = "";
				respuestaAutorizacionCreditoCanastaModel.Saldo = 0m;
				respuestaAutorizacionCreditoCanastaModel.IdCliente = 0;
				respuestaAutorizacionCreditoCanastaModel.NombreCliente = "";
				respuestaAutorizacionCreditoCanastaModel.NIT = "";
				respuestaAutorizacionCreditoCanastaModel.Direccion = "";
				respuestaAutorizacionCreditoCanastaModel.Telefono = "";
				respuestaAutorizacionCreditoCanastaModel.ValorDescuento = 0m;
			}
			// The returned state comes from the final row, so after retries it matches that row's
			// message and id.
			respuestaAutorizacionCreditoCanastaModel.IdEstadoAutorizacion = dataTable.Rows[0]["IdEstadoAutorizacion"].ToString();
			return respuestaAutorizacionCreditoCanastaModel;
		}

		/// <summary>
		/// Balance queries go only to SATE. Slots 1, 2 and 3 are checked in order, and the first
		/// slot holding SATE supplies the station code. A station with no SATE slot gets an empty
		/// RespuestaSaldoOnLine, with no call and no log.
		/// </summary>
		public RespuestaSaldoOnLine SolicitaSaldo(int pIdEstacion, string pIdentificadorWeb, string pTipoIdentificador, string pClaveIdentificador)
		{
			RijndaelSKY rijndaelSKY = new RijndaelSKY();
			// Same RijndaelSKY conversion of the identifier and key as in the fuel authorization.
			pIdentificadorWeb = rijndaelSKY.DesEncriptar(pIdentificadorWeb);
			pClaveIdentificador = rijndaelSKY.DesEncriptar(pClaveIdentificador);
			EstacionBL eStacionBL = new EstacionBL();
			Estacion pEstacion = eStacionBL.traerEstacion(pIdEstacion);
			if (pEstacion.IdTipoSistema1 == "SATE")
			{
				return this.SolicitaSaldoSistema(pEstacion, pIdentificadorWeb, pTipoIdentificador, pEstacion.IdTipoSistema1, pEstacion.CodigoEDSSistema1, pClaveIdentificador);
			}
			if (pEstacion.IdTipoSistema2 == "SATE")
			{
				return this.SolicitaSaldoSistema(pEstacion, pIdentificadorWeb, pTipoIdentificador, pEstacion.IdTipoSistema2, pEstacion.CodigoEDSSistema2, pClaveIdentificador);
			}
			if (pEstacion.IdTipoSistema3 == "SATE")
			{
				return this.SolicitaSaldoSistema(pEstacion, pIdentificadorWeb, pTipoIdentificador, pEstacion.IdTipoSistema3, pEstacion.CodigoEDSSistema3, pClaveIdentificador);
			}
			return new RespuestaSaldoOnLine();
		}

		/// <summary>
		/// Only SATE runs a query. For any other code the response stays empty, yet a SOLCR log row
		/// labeled SATE is still written with empty request and response texts.
		/// </summary>
		public RespuestaSaldoOnLine SolicitaSaldoSistema(Estacion pEstacion, string pIdentificadorWeb, string pIdTipoIdentificador, string pTipoSistemaValidar, int pCodigoEDSSistemaValidar, string pClaveIdentificador)
		{
			RespuestaSaldoOnLine respuestaSaldoOnLine = new RespuestaSaldoOnLine();
			string pPeticionJson = "";
			string pRespuesta = "";
			if (pTipoSistemaValidar == "SATE")
			{
				// The request and response texts captured here feed the log row below.
				ConsultaSaldoMEModel consultaSaldoMEModel = new SateliteService().ConsultaSaldoME(pCodigoEDSSistemaValidar, pIdentificadorWeb, pIdTipoIdentificador, pClaveIdentificador, out pPeticionJson, out pRespuesta);
				respuestaSaldoOnLine.saldoDisponible = consultaSaldoMEModel.SaldoDisponible;
				respuestaSaldoOnLine.saldoAprobacion = consultaSaldoMEModel.SaldoAprobacion;
				respuestaSaldoOnLine.mensaje = consultaSaldoMEModel.Mensaje;
				respuestaSaldoOnLine.nombreCliente = consultaSaldoMEModel.NombreCliente;
				respuestaSaldoOnLine.placa = consultaSaldoMEModel.Placa;
				respuestaSaldoOnLine.nroTarjeta = consultaSaldoMEModel.NroTarjeta;
			}
			LogOperacionBL logOperacionBL = new LogOperacionBL();
			DateTime dateTime = DateTime.UtcNow.AddHours(-5.0);
			// The log row is written after the query returns; an exception from the query skips
			// it.
			logOperacionBL.insertarOperacionWeb(dateTime, dateTime, pPeticionJson, pRespuesta, "SOLCR", "SATE", pEstacion.IdEstacion, 0);
			return respuestaSaldoOnLine;
		}

		/// <summary>
		/// For MAOL in slot 1 the new price of the grade's product goes to MasterOnline; true when it was accepted.
		/// </summary>
		public bool SincronizarPrecioOnLine(int pIdEstacion, int pIdGrado, decimal pNuevoPrecio, int pNivelPrecio)
		{
			EstacionBL eStacionBL = new EstacionBL();
			// The station is read to find which system sits in slot 1 and its station code.
			Estacion pEstacion = eStacionBL.traerEstacion(pIdEstacion);
			RespuestaAutorizacionOnLine respuestaAutorizacionOnLine = new RespuestaAutorizacionOnLine();
			bool result = false;
			// Only slot 1 is consulted, so a station with MAOL only in slot 2 gets false without
			// any call.
			if (pEstacion.IdTipoSistema1 == "MAOL")
			{
				ProductoBL productoBL = new ProductoBL();
				result = new MasterOnlineService().InsertarPrecio(pEstacion.CodigoEDSSistema1, productoBL.traerProductoTipoSistema(pIdGrado, pEstacion.IdTipoSistema1).codigoProductoSistema, pNuevoPrecio, pNivelPrecio);
			}
			return result;
		}

		/// <summary>
		/// Passes the encrypted request to ConsultaVentasFSSL. For each requested entry, it loads
		/// the sale rows for R and CODEDS and sends them when any are found. Each send is logged as
		/// VFSSL, with CODEDS used as the station id.
		/// </summary>
		public string EnvioVentaFSSL(string encryptedJson)
		{
			SateliteService sateliteService = new SateliteService();
			IOTWebClient.Satelite.SolicitudJson solicitudJson = sateliteService.ConsultaVentasFSSL(encryptedJson);
			CreditoDA creditoDA = new CreditoDA();
			string result = "";
			foreach (IOTWebClient.Satelite.Solicitud item in solicitudJson.Solicitud)
			{
				DataTable dataTable = creditoDA.TraerVentaEfectivoTerpel(item.R, item.CODEDS);
				if (dataTable.Rows.Count > 0)
				{
					string pPeticionJson = "";
					string pRespuesta = "";
					sateliteService.EnvioVentaFSSL(dataTable, out pPeticionJson, out pRespuesta);
					LogOperacionBL logOperacionBL = new LogOperacionBL();
					DateTime fechaOperacion = DateTime.UtcNow.AddHours(-5.0);
					logOperacionBL.insertarOperacionWeb(fechaOperacion, fechaOperacion, pPeticionJson, pRespuesta, "VFSSL", "SATE", item.CODEDS, 0);
					// Each send overwrites the result, so the return is the response of the last
					// entry sent, or an empty string when no entry matched.
					result = pRespuesta;
				}
			}
			return result;
		}
	}
}
