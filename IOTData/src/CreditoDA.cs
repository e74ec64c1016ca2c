/*
 * Decides fleet credit authorizations and keeps account balances in step with them. A local fuel
 * or store request goes through ValidarIdentificador, which checks the identifier, vehicle,
 * client, account and key. It then goes through Disponible, which is Saldo minus the SqlReservado
 * reserve, and TraerDescuento. The request is always stored, approved or rejected, and a one-row
 * result table is built. Store credit is charged at once through MoverSaldo. A local fuel
 * authorization only reserves balance until sincronizarAutorizacionOnLine charges its sale.
 * External systems create their row with insertarAutorizacion and store their answer with
 * actualizarAutorizacion or actualizarAutorizacion_V2.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Acceso a datos del credito: autorizaciones de combustible (SKY local y sistemas externos),
    /// autorizaciones de canastilla, sincronizacion y saldo de las cuentas de los clientes de flota.
    /// Saldo disponible de una cuenta = Saldo menos el Dinero de sus autorizaciones SKY "AUTO" sin
    /// sincronizar y sin liberar del ultimo dia (la reserva). Al sincronizar una autorizacion SKY con
    /// venta se descuenta de Saldo el dinero de la venta (movimiento "VENTA"). La canastilla descuenta
    /// el valor (menos el descuento) al autorizar (movimiento "CANAS").
    /// </summary>
    public class CreditoDA
    {
        /// <summary>Forma de pago que llevan las ventas autorizadas por el credito local (SKY).</summary>
        private const string FormaPagoCreditoSKY = "CREDI";

        /// <summary>
        /// Reserve of one account. Example: Saldo 500000 with open SKY authorizations of 200000 and
        /// 100000 from the last day leaves 200000 available. An authorization older than one day no
        /// longer counts, even without a sale.
        /// </summary>
        private const string SqlReservado =
            "SELECT IFNULL(SUM(Dinero), 0) FROM AutorizacionOnLine WHERE IdCuentaClienteEDS = @idCuenta AND IdTipoSistema = 'SKY' "
            + "AND IdEstadoAutorizacion = 'AUTO' AND Sincronizado = 0 AND VentaZero = 0 AND FechaAutorizacion >= NOW() - INTERVAL 1 DAY";

        /// <summary>
        /// Autorizaciones por sincronizar: las que tienen venta, las liberadas (VentaZero) y las de mas
        /// de un dia sin venta. idVenta es NULL cuando no hay venta.
        /// </summary>
        public DataTable TraerVentasOnLineNoSincronizadas(string pAmbiente)
        {
            // The subquery picks the highest IdVenta per authorization, so exactly one sale, the
            // latest, is joined even when several point to it. The sale's plate, grade and grade
            // number are used when present, otherwise the authorization's values. Rows are
            // selected when there is a sale, when VentaZero marks them released, or when they are
            // more than a day old.
            string sql = "SELECT a.IdAutorizacionOnLine, a.NumeroAutorizacionOnLine, v.IdVenta AS idVenta, a.VentaZero, a.IdentificadorWeb, "
                + "a.IdFormaPago, a.Kilometraje, a.IdTipoSistema, a.IdEstacion, COALESCE(NULLIF(v.Placa, ''), a.Placa) AS Placa, "
                + "v.FechaInicial, v.FechaFinal, v.Volumen, v.Dinero, v.Precio, v.IdProducto, v.IdPosicion, v.NumeroPosicionLocal, "
                + "COALESCE(v.IdGrado, a.IdGrado) AS IdGrado, COALESCE(v.NumeroGradoLocal, g.NumeroGradoLocal) AS NumeroGradoLocal, v.VolumenInicial, v.VolumenFinal, v.DineroInicial, v.DineroFinal, "
                + "e.PCC, IFNULL(v.IdVentaLocal, 0) AS IdVentaLocal "
                + "FROM AutorizacionOnLine a "
                + "LEFT JOIN Venta v ON v.IdVenta = (SELECT MAX(v2.IdVenta) FROM Venta v2 WHERE v2.IdAutorizacionOnLine = a.IdAutorizacionOnLine) "
                + "LEFT JOIN Grado g ON g.IdGrado = a.IdGrado "
                + "LEFT JOIN Estacion e ON e.IdEstacion = a.IdEstacion "
                + "WHERE a.Sincronizado = 0 AND a.IdEstadoAutorizacion = 'AUTO' "
                + "AND (v.IdVenta IS NOT NULL OR a.VentaZero = 1 OR a.FechaAutorizacion < NOW() - INTERVAL 1 DAY) "
                + "ORDER BY a.IdAutorizacionOnLine";
            return Conexion.TraerTabla(sql);
        }

        /// <summary>
        /// Las autorizaciones Terpel (SATE) de mas de un dia sin venta quedan marcadas VentaZero, para
        /// que la sincronizacion las libere. Devuelve cuantas se marcaron.
        /// </summary>
        public int BuscarAutorizacionesTerpelNoSincronizadas(string pAmbiente)
        {
            // Only SATE rows that are approved, unsynchronized, not yet released, older than one
            // day and without any sale pointing to them. The number of affected rows is returned.
            string sql = "UPDATE AutorizacionOnLine a SET a.VentaZero = 1 "
                + "WHERE a.IdTipoSistema = 'SATE' AND a.IdEstadoAutorizacion = 'AUTO' AND a.Sincronizado = 0 AND a.VentaZero = 0 "
                + "AND a.FechaAutorizacion < NOW() - INTERVAL 1 DAY "
                + "AND NOT EXISTS (SELECT 1 FROM Venta v WHERE v.IdAutorizacionOnLine = a.IdAutorizacionOnLine)";
            return Conexion.Ejecutar(sql);
        }

        /// <summary>
        /// Marca la autorizacion como sincronizada. Si es SKY y tiene venta, descuenta la venta del
        /// saldo de la cuenta una sola vez (movimiento "VENTA").
        /// </summary>
        public bool sincronizarAutorizacionOnLine(int pIdAutorizacionOnLine, bool pSincronizado)
        {
            // With pSincronizado false nothing is charged, and the method only sets the flag back
            // to 0.
            if (pSincronizado)
            {
                // Finds the sale to charge: the latest sale of an unsynchronized SKY authorization
                // that has an account and money above 0. NOT EXISTS on
                // MovimientoSaldoCuenta.IdVenta skips sales already charged, so repeated calls
                // charge at most once.
                DataTable venta = Conexion.TraerTabla(
                    "SELECT a.IdCuentaClienteEDS, a.IdEstacion, v.IdVenta, v.Dinero FROM AutorizacionOnLine a "
                    + "JOIN Venta v ON v.IdVenta = (SELECT MAX(v2.IdVenta) FROM Venta v2 WHERE v2.IdAutorizacionOnLine = a.IdAutorizacionOnLine) "
                    + "WHERE a.IdAutorizacionOnLine = @id AND a.Sincronizado = 0 AND a.IdTipoSistema = 'SKY' "
                    + "AND a.IdCuentaClienteEDS IS NOT NULL AND v.Dinero > 0 "
                    + "AND NOT EXISTS (SELECT 1 FROM MovimientoSaldoCuenta m WHERE m.IdVenta = v.IdVenta)",
                    "@id", pIdAutorizacionOnLine);
                // No row means there is nothing to charge, for example for a released or external
                // authorization, or a sale already charged. The flag is still set below.
                if (venta.Rows.Count > 0)
                {
                    DataRow fila = venta.Rows[0];
                    // The amount is negated, so a 45000 sale lowers Saldo by 45000. The movement
                    // records the sale, station and authorization ids.
                    MoverSaldo(Convert.ToInt32(fila["IdCuentaClienteEDS"]), -Convert.ToDecimal(fila["Dinero"]), "VENTA",
                        "Venta a credito", Convert.ToInt32(fila["IdEstacion"]), Convert.ToInt32(fila["IdVenta"]), pIdAutorizacionOnLine, null);
                }
            }
            // Runs after the charge, because the lookup above needs Sincronizado still at 0.
            // Returns true when the authorization row was updated.
            return Conexion.Ejecutar(
                "UPDATE AutorizacionOnLine SET Sincronizado = @sincronizado, FechaSincronizacion = NOW() WHERE IdAutorizacionOnLine = @id",
                "@sincronizado", pSincronizado, "@id", pIdAutorizacionOnLine) > 0;
        }

        public DataTable TraerFormasPagoVentas(int pIdVenta)
        {
            // Voided payments are left out. Columns are aliased in lower camel case for the
            // caller.
            return Conexion.TraerTabla(
                "SELECT IdFormaPago AS idFormaPago, Valor AS valor, Referencia AS referencia FROM PagoVenta WHERE IdVenta = @idVenta AND Anulado = 0",
                "@idVenta", pIdVenta);
        }

        public DataTable traerPropietariosRedEDS(int pIdEstacion)
        {
            // Active network owner entries linked to the owner of the given station.
            return Conexion.TraerTabla(
                "SELECT r.IdPropietarioEDSRed FROM PropietarioEDSRed r JOIN Estacion e ON e.IdPropietarioEDS = r.IdPropietarioEDS "
                + "WHERE e.IdEstacion = @idEstacion AND r.Activo = 1 ORDER BY r.IdPropietarioEDSRed",
                "@idEstacion", pIdEstacion);
        }

        /// <summary>
        /// Autorizacion local (SKY) de un identificador para tanquear en un grado. Busca el
        /// identificador entre los clientes del propietario de la estacion (o del propietario de red
        /// pIdPropietarioRed cuando es mayor que 0), valida estados, clave y saldo, guarda la
        /// autorizacion (AUTO o RECH) y devuelve una fila con el resultado. Autoriza en dinero todo el
        /// saldo disponible, que queda reservado hasta sincronizar la venta.
        /// </summary>
        public DataTable insertarAutorizacionSKY(int pIdEstacion, int pIdGrado, int pKilometraje, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoSistema, string pIdTipoIdentificador, string pClaveIdentificador, int pIdPropietarioRed)
        {
            // The price comes from PrecioProducto for the station, the product family and the
            // grade's price level. The LEFT JOIN gives NULL when no price is set.
            DataTable grado = Conexion.TraerTabla(
                "SELECT pr.Precio, p.IdFamiliaProducto FROM Grado g "
                + "JOIN Tanque t ON t.IdTanque = g.IdTanque "
                + "JOIN Producto p ON p.IdProducto = t.IdProducto "
                + "LEFT JOIN PrecioProducto pr ON pr.IdEstacion = t.IdEstacion AND pr.IdFamiliaProducto = p.IdFamiliaProducto AND pr.IdNivelPrecio = g.IdNivelPrecio "
                + "WHERE g.IdGrado = @idGrado AND t.IdEstacion = @idEstacion",
                "@idGrado", pIdGrado, "@idEstacion", pIdEstacion);
            decimal precio = 0m;
            string familia = "";
            // An unknown grade or station leaves precio at 0 and familia empty.
            if (grado.Rows.Count > 0)
            {
                precio = grado.Rows[0]["Precio"] == DBNull.Value ? 0m : Convert.ToDecimal(grado.Rows[0]["Precio"]);
                familia = grado.Rows[0]["IdFamiliaProducto"].ToString();
            }

            DataRow credito;
            // null means valid. credito can still be filled when the refusal is for an inactive
            // vehicle, client or account, or a wrong key, so name and plate are saved with the
            // rejection.
            string mensaje = ValidarIdentificador(pIdEstacion, pIdentificadorWeb, pIdTipoIdentificador, pClaveIdentificador, pIdPropietarioRed, out credito);
            decimal disponible = 0m;
            decimal dinero = 0m;
            decimal volumen = 0m;
            decimal valorDescuento = 0m;
            bool esPorcentajeDescuento = false;
            if (mensaje == null)
            {
                // The available balance already subtracts the reserve of other open SKY
                // authorizations of the account.
                disponible = Disponible(credito);
                if (disponible <= 0m)
                {
                    mensaje = "Saldo insuficiente";
                }
                else
                {
                    mensaje = "Autorizado";
                    // The whole available balance is authorized as money, and it becomes reserved
                    // as soon as this row is saved.
                    dinero = disponible;
                    // Example: 120000 at a price of 9500 gives 12.632, since 120000 / 9500 =
                    // 12.6315... rounded to 3 decimals. Without a price the volume is 0.
                    volumen = precio > 0m ? Math.Round(dinero / precio, 3) : 0m;
                    // The discount is only recorded with the authorization and returned. It does
                    // not change the money authorized here.
                    DataRow descuento = TraerDescuento(credito, familia);
                    if (descuento != null)
                    {
                        valorDescuento = Convert.ToDecimal(descuento["Valor"]);
                        esPorcentajeDescuento = Convert.ToBoolean(descuento["EsPorcentaje"]);
                    }
                }
            }
            // The state follows the money: any validation message or a non-positive balance leaves
            // dinero at 0, which gives RECH.
            string estado = dinero > 0m ? "AUTO" : "RECH";
            string nombre = credito == null ? "" : credito["Nombre"].ToString();
            string placa = credito == null ? "" : credito["Placa"].ToString();

            // Every request is stored, approved or rejected. IdTipoSistema defaults to SKY when
            // empty. Saldo stores the available balance, which is 0 when validation failed.
            // EsDinero is always 1 and the payment form is CREDI.
            object id = Conexion.Escalar(
                "INSERT INTO AutorizacionOnLine (IdEstacion, IdGrado, Kilometraje, IdentificadorWeb, IdTipoIdentificador, IdIslero, FechaInicioTurno, "
                + "IdTipoSistema, FechaAutorizacion, IdEstadoAutorizacion, Mensaje, IdClienteEDS, IdCuentaClienteEDS, IdVehiculo, Nombre, NIT, Placa, "
                + "Saldo, Dinero, Volumen, Precio, EsDinero, IdFormaPago, ValorDescuento, EsPorcentajeDescuento) "
                + "VALUES (@idEstacion, @idGrado, @km, @idWeb, @idTipoIdentificador, @idIslero, @fechaInicioTurno, @idTipoSistema, NOW(), @estado, @mensaje, "
                + "@idCliente, @idCuenta, @idVehiculo, @nombre, @nit, @placa, @saldo, @dinero, @volumen, @precio, 1, @idFormaPago, @valorDescuento, @esPorcentaje); "
                + "SELECT LAST_INSERT_ID();",
                "@idEstacion", pIdEstacion, "@idGrado", pIdGrado, "@km", pKilometraje, "@idWeb", pIdentificadorWeb,
                "@idTipoIdentificador", pIdTipoIdentificador, "@idIslero", pIdIslero, "@fechaInicioTurno", pFechaInicioTurno,
                "@idTipoSistema", string.IsNullOrEmpty(pIdTipoSistema) ? "SKY" : pIdTipoSistema, "@estado", estado, "@mensaje", mensaje,
                "@idCliente", credito == null ? null : credito["IdClienteEDS"], "@idCuenta", credito == null ? null : credito["IdCuentaClienteEDS"],
                "@idVehiculo", credito == null ? null : credito["IdVehiculo"], "@nombre", nombre, "@nit", credito == null ? null : credito["NIT"],
                "@placa", placa, "@saldo", disponible, "@dinero", dinero, "@volumen", volumen, "@precio", precio,
                "@idFormaPago", FormaPagoCreditoSKY, "@valorDescuento", valorDescuento, "@esPorcentaje", esPorcentajeDescuento);

            // One-row result for the caller, with the same values that were stored plus the new
            // authorization id.
            DataTable resultado = new DataTable("AutorizacionSKY");
            resultado.Columns.Add("IdEstadoAutorizacion", typeof(string));
            resultado.Columns.Add("Mensaje", typeof(string));
            resultado.Columns.Add("IdAutorizacionOnLine", typeof(int));
            resultado.Columns.Add("EsDinero", typeof(bool));
            resultado.Columns.Add("IdFormaPago", typeof(string));
            resultado.Columns.Add("Nombre", typeof(string));
            resultado.Columns.Add("Placa", typeof(string));
            resultado.Columns.Add("Dinero", typeof(decimal));
            resultado.Columns.Add("Volumen", typeof(decimal));
            resultado.Columns.Add("Precio", typeof(decimal));
            resultado.Columns.Add("Saldo", typeof(decimal));
            resultado.Columns.Add("ValorDescuento", typeof(decimal));
            resultado.Columns.Add("EsPorcentajeDescuento", typeof(bool));
            resultado.Rows.Add(estado, mensaje, Convert.ToInt32(id), true, FormaPagoCreditoSKY, nombre, placa, dinero, volumen, precio,
                disponible, valorDescuento, esPorcentajeDescuento);
            return resultado;
        }

        /// <summary>
        /// Autorizacion de una compra a credito en la tienda por pValor. Mismas validaciones que SKY;
        /// el saldo disponible debe cubrir el valor menos el descuento (sin familia de producto), que se
        /// descuenta del saldo al autorizar. Saldo devuelto = saldo despues de la compra.
        /// </summary>
        public DataTable insertarAutorizacionCanastillaCredito(int pIdEstacion, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoIdentificador, string pClaveIdentificador, decimal pValor, int pIdPropietarioRed)
        {
            DataRow credito;
            // Same identifier, state and key checks as the fuel authorization.
            string mensaje = ValidarIdentificador(pIdEstacion, pIdentificadorWeb, pIdTipoIdentificador, pClaveIdentificador, pIdPropietarioRed, out credito);
            string estado = "RECH";
            decimal saldo = 0m;
            object valorDescuento = null;
            if (mensaje == null)
            {
                decimal descuento = 0m;
                // A null family binds NULL, so only general discounts, with IdFamiliaProducto
                // NULL, can match.
                DataRow filaDescuento = TraerDescuento(credito, null);
                if (filaDescuento != null)
                {
                    decimal valor = Convert.ToDecimal(filaDescuento["Valor"]);
                    // A percentage of 10 on 50000 gives 5000, rounded to 2 decimals. A fixed value
                    // is capped at the purchase, so 8000 on 5000 gives 5000.
                    descuento = Convert.ToBoolean(filaDescuento["EsPorcentaje"]) ? Math.Round(pValor * valor / 100m, 2) : Math.Min(valor, pValor);
                }
                decimal disponible = Disponible(credito);
                if (pValor <= 0m)
                {
                    // A non-positive value is rejected before the balance is compared, and saldo
                    // stays 0.
                    mensaje = "Valor no valido";
                }
                else if (disponible < pValor - descuento)
                {
                    // Example: available 40000, value 50000 and discount 5000 need 45000, so the
                    // request is rejected and the available balance is returned.
                    mensaje = "Saldo insuficiente";
                    saldo = disponible;
                }
                else
                {
                    estado = "AUTO";
                    mensaje = "Autorizado";
                    valorDescuento = descuento;
                    // Balance after the purchase: with 60000 available, the same purchase leaves
                    // 15000. It starts from the available balance, so SKY reserves are already
                    // excluded.
                    saldo = disponible - (pValor - descuento);
                }
            }

            // valorDescuento stays null on rejection, so the column gets NULL. The row is saved
            // before the charge so that its id can go on the movement.
            object id = Conexion.Escalar(
                "INSERT INTO AutorizacionCanastillaCredito (IdEstacion, IdentificadorWeb, IdTipoIdentificador, IdIslero, FechaInicioTurno, FechaAutorizacion, "
                + "ValorSolicitado, IdEstadoAutorizacion, Mensaje, IdClienteEDS, IdCuentaClienteEDS, IdVehiculo, Placa, Saldo, ValorDescuento) "
                + "VALUES (@idEstacion, @idWeb, @idTipoIdentificador, @idIslero, @fechaInicioTurno, NOW(), @valor, @estado, @mensaje, "
                + "@idCliente, @idCuenta, @idVehiculo, @placa, @saldo, @valorDescuento); SELECT LAST_INSERT_ID();",
                "@idEstacion", pIdEstacion, "@idWeb", pIdentificadorWeb, "@idTipoIdentificador", pIdTipoIdentificador, "@idIslero", pIdIslero,
                "@fechaInicioTurno", pFechaInicioTurno, "@valor", pValor, "@estado", estado, "@mensaje", mensaje,
                "@idCliente", credito == null ? null : credito["IdClienteEDS"], "@idCuenta", credito == null ? null : credito["IdCuentaClienteEDS"],
                "@idVehiculo", credito == null ? null : credito["IdVehiculo"], "@placa", credito == null ? null : credito["Placa"],
                "@saldo", saldo, "@valorDescuento", valorDescuento);
            int idAutorizacion = Convert.ToInt32(id);
            if (estado == "AUTO")
            {
                // Charges the value minus the discount with type CANAS. The cast works because
                // valorDescuento is always set when estado is AUTO.
                MoverSaldo(Convert.ToInt32(credito["IdCuentaClienteEDS"]), -(pValor - (decimal)valorDescuento), "CANAS",
                    "Compra a credito en canastilla", pIdEstacion, null, null, idAutorizacion);
            }

            DataTable resultado = new DataTable("AutorizacionCanastilla");
            resultado.Columns.Add("IdEstadoAutorizacion", typeof(string));
            resultado.Columns.Add("Mensaje", typeof(string));
            resultado.Columns.Add("IdAutorizacionCanastillaCredito", typeof(int));
            resultado.Columns.Add("Placa", typeof(string));
            resultado.Columns.Add("Saldo", typeof(decimal));
            resultado.Columns.Add("IdClienteEDS", typeof(int));
            resultado.Columns.Add("Nombre", typeof(string));
            resultado.Columns.Add("NIT", typeof(string));
            resultado.Columns.Add("Direccion", typeof(string));
            resultado.Columns.Add("Telefono", typeof(string));
            resultado.Columns.Add("ValorDescuento", typeof(decimal));
            // Client fields are empty or 0 when the identifier was not found. ValorDescuento is
            // DBNull on rejection.
            resultado.Rows.Add(estado, mensaje, idAutorizacion,
                credito == null ? "" : credito["Placa"].ToString(), saldo,
                credito == null ? 0 : Convert.ToInt32(credito["IdClienteEDS"]),
                credito == null ? "" : credito["Nombre"].ToString(),
                credito == null ? "" : credito["NIT"].ToString(),
                credito == null ? "" : credito["Direccion"].ToString(),
                credito == null ? "" : credito["Telefono"].ToString(),
                valorDescuento ?? DBNull.Value);
            return resultado;
        }

        /// <summary>Fila local previa a la consulta de un sistema externo; devuelve su id.</summary>
        public int insertarAutorizacion(int pIdEstacion, int pIdGrado, int pKilometraje, string pIdentificadorWeb, int pIdIslero, DateTime pFechaInicioTurno, string pIdTipoSistema, string pPlaca)
        {
            // Creates the row with state, amounts and client data unset. The external answer is
            // written later to this id by actualizarAutorizacion or actualizarAutorizacion_V2.
            object id = Conexion.Escalar(
                "INSERT INTO AutorizacionOnLine (IdEstacion, IdGrado, Kilometraje, IdentificadorWeb, IdIslero, FechaInicioTurno, IdTipoSistema, FechaAutorizacion, Placa) "
                + "VALUES (@idEstacion, @idGrado, @km, @idWeb, @idIslero, @fechaInicioTurno, @idTipoSistema, NOW(), @placa); SELECT LAST_INSERT_ID();",
                "@idEstacion", pIdEstacion, "@idGrado", pIdGrado, "@km", pKilometraje, "@idWeb", pIdentificadorWeb, "@idIslero", pIdIslero,
                "@fechaInicioTurno", pFechaInicioTurno, "@idTipoSistema", pIdTipoSistema, "@placa", pPlaca);
            return Convert.ToInt32(id);
        }

        /// <summary>
        /// Resultado de MAOL y SATE. pIdFormaPago llega como TipoTransaccion (MAOL) o IdFormaPago
        /// (SATE); pEsDinero como esDinero (MAOL) o tieneInfoAdic (SATE, siempre en dinero).
        /// </summary>
        public bool actualizarAutorizacion(int pIdAutorizacion, string pNumeroAutorizacionOnLine, decimal pSaldo, string pNombre, string pNit, string pPlaca, decimal pDinero, decimal pVolumen, string pIdEstadoAutorizacion, int pIdFormaPago, bool pEsDinero, string pMensaje, decimal pPrecio, decimal pValorDescuento, bool pEsPorcentajeDescuento, bool pInformacionAdicional)
        {
            // The integer payment form is stored as text, in the same column the _V2 method fills.
            return ActualizarAutorizacion(pIdAutorizacion, pNumeroAutorizacionOnLine, pSaldo, pNombre, pNit, pPlaca, pDinero, pVolumen, pIdEstadoAutorizacion,
                pIdFormaPago.ToString(), pEsDinero, pMensaje, pPrecio, pValorDescuento, pEsPorcentajeDescuento, pInformacionAdicional);
        }

        /// <summary>Resultado de AGAS y TEXA (forma de pago texto).</summary>
        public bool actualizarAutorizacion_V2(int pIdAutorizacion, string pNumeroAutorizacionOnLine, decimal pSaldo, string pNombre, string pNit, string pPlaca, decimal pDinero, decimal pVolumen, string pIdEstadoAutorizacion, string pIdFormaPago, bool pEsDinero, string pMensaje, decimal pPrecio, decimal pValorDescuento, bool pEsPorcentajeDescuento)
        {
            // These systems pass no additional-information flag, so false is stored.
            return ActualizarAutorizacion(pIdAutorizacion, pNumeroAutorizacionOnLine, pSaldo, pNombre, pNit, pPlaca, pDinero, pVolumen, pIdEstadoAutorizacion,
                pIdFormaPago, pEsDinero, pMensaje, pPrecio, pValorDescuento, pEsPorcentajeDescuento, false);
        }

        public bool insertarInformacionAdicionalTerpel(string pInformacionAdicional, int pIdAutorizacionOnLine)
        {
            // True when the row was inserted.
            return Conexion.Ejecutar(
                "INSERT INTO InformacionAdicionalTerpel (IdAutorizacionOnLine, InformacionAdicional, Fecha) VALUES (@id, @info, NOW())",
                "@id", pIdAutorizacionOnLine, "@info", pInformacionAdicional) > 0;
        }

        /// <summary>
        /// Venta de contado por recibo (IdVentaLocal) en la estacion cuyo codigo Terpel (sistema SATE
        /// en cualquiera de sus tres posiciones) es pCodigoEDS.
        /// </summary>
        public DataTable TraerVentaEfectivoTerpel(int pRecibo, int pCodigoEDS)
        {
            // The station is found by its SATE code in any of its three system slots, and only
            // cash sales (EFEC) count. With several matches the newest sale is taken.
            // CodigoProductoSistema is NULL when the product has no SATE code.
            return Conexion.TraerTabla(
                "SELECT v.NumeroGradoLocal, e.PCC, v.FechaFinal, v.FechaInicial, v.IdVentaLocal, c.CodigoProductoSistema, v.NumeroPosicionLocal, "
                + "v.Dinero, v.Precio, v.Volumen, v.VolumenInicial, v.VolumenFinal "
                + "FROM Venta v JOIN Estacion e ON e.IdEstacion = v.IdEstacion "
                + "LEFT JOIN CodigoProductoSistema c ON c.IdProducto = v.IdProducto AND c.IdTipoSistema = 'SATE' "
                + "WHERE v.IdVentaLocal = @recibo AND v.IdTipoTransaccion = 'EFEC' "
                + "AND ((e.IdTipoSistema1 = 'SATE' AND e.CodigoEDSSistema1 = @codigo) OR (e.IdTipoSistema2 = 'SATE' AND e.CodigoEDSSistema2 = @codigo) "
                + "OR (e.IdTipoSistema3 = 'SATE' AND e.CodigoEDSSistema3 = @codigo)) "
                + "ORDER BY v.IdVenta DESC LIMIT 1",
                "@recibo", pRecibo, "@codigo", pCodigoEDS);
        }

        private bool ActualizarAutorizacion(int pIdAutorizacion, string pNumeroAutorizacionOnLine, decimal pSaldo, string pNombre, string pNit, string pPlaca, decimal pDinero, decimal pVolumen, string pIdEstadoAutorizacion, string pIdFormaPago, bool pEsDinero, string pMensaje, decimal pPrecio, decimal pValorDescuento, bool pEsPorcentajeDescuento, bool pInformacionAdicional)
        {
            // Overwrites every result field of the authorization. Returns false when no row has
            // that id.
            return Conexion.Ejecutar(
                "UPDATE AutorizacionOnLine SET NumeroAutorizacionOnLine = @numero, Saldo = @saldo, Nombre = @nombre, NIT = @nit, Placa = @placa, "
                + "Dinero = @dinero, Volumen = @volumen, IdEstadoAutorizacion = @estado, IdFormaPago = @idFormaPago, EsDinero = @esDinero, "
                + "Mensaje = @mensaje, Precio = @precio, ValorDescuento = @valorDescuento, EsPorcentajeDescuento = @esPorcentaje, "
                + "InformacionAdicional = @infoAdicional WHERE IdAutorizacionOnLine = @id",
                "@numero", pNumeroAutorizacionOnLine, "@saldo", pSaldo, "@nombre", pNombre, "@nit", pNit, "@placa", pPlaca,
                "@dinero", pDinero, "@volumen", pVolumen, "@estado", pIdEstadoAutorizacion, "@idFormaPago", pIdFormaPago, "@esDinero", pEsDinero,
                "@mensaje", pMensaje, "@precio", pPrecio, "@valorDescuento", pValorDescuento, "@esPorcentaje", pEsPorcentajeDescuento,
                "@infoAdicional", pInformacionAdicional, "@id", pIdAutorizacion) > 0;
        }

        /// <summary>
        /// Busca el identificador (valor y tipo) entre los vehiculos de los clientes del propietario y
        /// valida estados y clave. Devuelve null si todo esta bien, o el mensaje de rechazo. pCredito
        /// queda con la fila encontrada (null si no esta registrado).
        /// </summary>
        private string ValidarIdentificador(int pIdEstacion, string pIdentificadorWeb, string pIdTipoIdentificador, string pClave, int pIdPropietarioRed, out DataRow pCredito)
        {
            // The owner is pIdPropietarioRed when above 0, otherwise the station's owner. Sorting
            // by active first and then newest picks an active identifier over older or inactive
            // rows with the same value and type. CuentaVencida is 1 only when an end date exists
            // and has passed.
            DataTable tabla = Conexion.TraerTabla(
                "SELECT i.Activo AS IdentificadorActivo, i.Clave, v.IdVehiculo, v.Placa, v.Activo AS VehiculoActivo, v.IdDescuentoClienteEDS, "
                + "cu.IdCuentaClienteEDS, cu.Saldo, cu.Activo AS CuentaActiva, "
                + "(cu.FechaFinalizacion IS NOT NULL AND cu.FechaFinalizacion < NOW()) AS CuentaVencida, "
                + "c.IdClienteEDS, c.Nombre, c.NIT, c.Direccion, c.Telefono, c.Activo AS ClienteActivo "
                + "FROM Identificador i "
                + "JOIN Vehiculo v ON v.IdVehiculo = i.IdVehiculo "
                + "JOIN CuentaClienteEDS cu ON cu.IdCuentaClienteEDS = v.IdCuentaClienteEDS "
                + "JOIN ClienteEDS c ON c.IdClienteEDS = cu.IdClienteEDS "
                + "WHERE i.IdentificadorWeb = @idWeb AND i.IdTipoIdentificador = @idTipo "
                + "AND c.IdPropietarioEDS = IF(@idRed > 0, @idRed, (SELECT e.IdPropietarioEDS FROM Estacion e WHERE e.IdEstacion = @idEstacion)) "
                + "ORDER BY i.Activo DESC, i.IdIdentificador DESC LIMIT 1",
                "@idWeb", pIdentificadorWeb, "@idTipo", pIdTipoIdentificador, "@idRed", pIdPropietarioRed, "@idEstacion", pIdEstacion);
            pCredito = tabla.Rows.Count > 0 ? tabla.Rows[0] : null;
            if (pCredito == null)
                return "Identificador no registrado";
            // Checks run in this order and the first failing one decides the message. An inactive
            // identifier on an inactive account therefore reports the identifier.
            if (!Convert.ToBoolean(pCredito["IdentificadorActivo"]))
                return "Identificador inactivo";
            if (!Convert.ToBoolean(pCredito["VehiculoActivo"]))
                return "Vehículo inactivo";
            if (!Convert.ToBoolean(pCredito["ClienteActivo"]))
                return "Cliente inactivo";
            // An active account past its end date gets the same message as an inactive one.
            if (!Convert.ToBoolean(pCredito["CuentaActiva"]) || Convert.ToInt32(pCredito["CuentaVencida"]) == 1)
                return "Cuenta inactiva";
            string clave = pCredito["Clave"].ToString();
            // An empty stored key requires no key, and a null key from the caller counts as empty.
            if (clave != "" && clave != (pClave ?? ""))
                return "Clave incorrecta";
            return null;
        }

        /// <summary>Saldo de la cuenta menos lo reservado por autorizaciones SKY abiertas.</summary>
        private decimal Disponible(DataRow pCredito)
        {
            // Each call queries the reserve again, so it includes every open SKY authorization of
            // the last day saved so far.
            decimal reservado = Convert.ToDecimal(Conexion.Escalar(SqlReservado, "@idCuenta", pCredito["IdCuentaClienteEDS"]));
            return Convert.ToDecimal(pCredito["Saldo"]) - reservado;
        }

        /// <summary>
        /// Descuento vigente del cliente: el asignado al vehiculo si aplica, si no el de la familia del
        /// producto, si no el general (IdFamiliaProducto NULL). pFamilia null = solo el general.
        /// </summary>
        private DataRow TraerDescuento(DataRow pCredito, string pFamilia)
        {
            // Only active, unexpired discounts of the client, for the given family or general. The
            // discount assigned to the vehicle comes first, then family discounts before general
            // ones, then the newest id. A vehicle discount that fails these filters is not picked.
            DataTable tabla = Conexion.TraerTabla(
                "SELECT Valor, EsPorcentaje FROM DescuentoClienteEDS "
                + "WHERE IdClienteEDS = @idCliente AND Activo = 1 AND (FechaFinalizacion IS NULL OR FechaFinalizacion >= NOW()) "
                + "AND (IdFamiliaProducto IS NULL OR IdFamiliaProducto = @familia) "
                + "ORDER BY (IdDescuentoClienteEDS = @idDescuentoVehiculo) DESC, (IdFamiliaProducto IS NULL) ASC, IdDescuentoClienteEDS DESC LIMIT 1",
                "@idCliente", pCredito["IdClienteEDS"], "@familia", pFamilia,
                "@idDescuentoVehiculo", pCredito["IdDescuentoClienteEDS"] == DBNull.Value ? 0 : pCredito["IdDescuentoClienteEDS"]);
            return tabla.Rows.Count > 0 ? tabla.Rows[0] : null;
        }

        /// <summary>Suma pValor (negativo = cargo) al saldo de la cuenta y deja el movimiento.</summary>
        private void MoverSaldo(int pIdCuenta, decimal pValor, string pIdTipoMovimiento, string pObservacion, int pIdEstacion, object pIdVenta, object pIdAutorizacionOnLine, object pIdAutorizacionCanastilla)
        {
            // Both statements run in one batch. The movement's Saldo is read from the account
            // after the update, so it records the new balance. Example: Saldo 100000 and pValor
            // -45000 leave 55000 in the account and in the movement.
            Conexion.Ejecutar(
                "UPDATE CuentaClienteEDS SET Saldo = Saldo + @valor WHERE IdCuentaClienteEDS = @idCuenta; "
                + "INSERT INTO MovimientoSaldoCuenta (IdCuentaClienteEDS, Fecha, IdTipoMovimiento, Valor, Saldo, Observacion, IdEstacion, IdVenta, "
                + "IdAutorizacionOnLine, IdAutorizacionCanastillaCredito) "
                + "SELECT IdCuentaClienteEDS, NOW(), @tipo, @valor, Saldo, @observacion, @idEstacion, @idVenta, @idAutorizacion, @idCanastilla "
                + "FROM CuentaClienteEDS WHERE IdCuentaClienteEDS = @idCuenta;",
                "@valor", pValor, "@idCuenta", pIdCuenta, "@tipo", pIdTipoMovimiento, "@observacion", pObservacion, "@idEstacion", pIdEstacion,
                "@idVenta", pIdVenta, "@idAutorizacion", pIdAutorizacionOnLine, "@idCanastilla", pIdAutorizacionCanastilla);
        }
    }
}
