/*
 * Serves station master data to the rest of the system: stations, islands, dispensers, positions,
 * grades, prices, tanks, people, terminals, cortes and Mercado Pago records. Every method builds
 * parameterized MySQL text and hands it to Conexion, which returns a DataTable, a DataSet, a
 * scalar or a count. Several queries are assembled from shared private const fragments
 * (ColumnasEstaciones, FromGrados, ColumnasIslero, ColumnasTerminal, ColumnasOrden), so a change
 * to a fragment reaches every method that concatenates it. Times are taken from three clocks: the
 * database NOW(), the process's DateTime.Now, or AhoraColombia, depending on the method. Some
 * inserts delegate to IslaDA and TanqueDA.
 */
using System;
using System.Data;
using Entidades;
using IOTMensajes;

namespace IOTData
{
    /// <summary>
    /// Datos maestros de la estacion (tablas de 01_estacion.sql). Las columnas devueltas llevan los
    /// nombres que lee IOTControl.EstacionBL.
    /// </summary>
    public class EstacionDA
    {
        /// <summary>Hora de Colombia (UTC-5), el mismo reloj que usan las paginas y VentaBL.</summary>
        private static DateTime AhoraColombia()
        {
            // Subtracting five hours from UTC gives Colombian wall-clock time, for example 15:00
            // UTC becomes 10:00. The result still carries DateTimeKind.Utc and is sent to SQL as a
            // plain value.
            return DateTime.UtcNow.AddHours(-5);
        }

        // ------------------------------------------------------------------ estacion

        public int traerIdEstacion(string pMacBeagle)
        {
            // The station is found by its controller identifier. LIMIT 1 returns a single id even
            // if several stations share it, and the code maps both null and DBNull to 0 to mean
            // "not found".
            object vlId = Conexion.Escalar("SELECT IdEstacion FROM Estacion WHERE IdControladorEDS = @mac LIMIT 1", "@mac", pMacBeagle);
            return vlId == null || vlId == DBNull.Value ? 0 : Convert.ToInt32(vlId);
        }

        public DataTable traerEstacion(int pIdEstacion)
        {
            // CortesProgramados sale como texto 'True'/'False' porque EstacionBL lo lee con Boolean.Parse.
            string sql = "SELECT IF(EXISTS(SELECT 1 FROM CorteProgramado c WHERE c.IdEstacion = e.IdEstacion AND c.Activo = 1), 'True', 'False') AS CortesProgramados, "
                + "e.IdEstacion, e.NombreEstacion, e.Activo, e.IdBandera, e.CodigoRedeban, e.Direccion, e.Telefono, e.Nit, "
                + "e.IdTipoSistema1, e.IdTipoSistema2, e.IdTipoSistema3, e.CodigoEDSSistema1, e.CodigoEDSSistema2, e.CodigoEDSSistema3, "
                + "e.MQTTURL, e.MQTTUser, e.MQTTPass, e.MQTTSSL, e.CalificacionDian, e.IdControladorEDS, e.PCC, e.IdPropietarioEDS, "
                + "e.HorasCorte, e.CerrarTurnoEnCorte, e.EncabezadoRecibo, e.PieDePaginaRecibo, e.ResolucionComun "
                + "FROM Estacion e WHERE e.IdEstacion = @idEstacion";
            // When the id matches no station, the table comes back with no rows rather than null.
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        public DataTable TraerCortesProgramados(int pIdEstacion)
        {
            // Only active programmed cortes are returned, sorted by day and then by hour.
            string sql = "SELECT Dia, Hora FROM CorteProgramado WHERE IdEstacion = @idEstacion AND Activo = 1 ORDER BY Dia, Hora";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Numero local del ultimo corte de la estacion (0 si no hay).</summary>
        public int traerUltimoCorte(int pIdEstacion)
        {
            // IFNULL makes a station with no cortes yield 0 instead of NULL, so Convert.ToInt32
            // always receives a number. This is the largest IdCorteLocal, which is not necessarily
            // the most recent IdCorte.
            object vlNum = Conexion.Escalar("SELECT IFNULL(MAX(IdCorteLocal), 0) FROM Corte WHERE IdEstacion = @idEstacion", "@idEstacion", pIdEstacion);
            return Convert.ToInt32(vlNum);
        }

        /// <summary>
        /// The fragment starts right after SELECT and uses the e alias, so every query that appends
        /// it must name Estacion as e. The mqtt columns are aliased to lower-case names that
        /// readers may look up by name.
        /// </summary>
        private const string ColumnasEstaciones = "e.Activo, e.CodigoEDSSistema1, e.CodigoEDSSistema2, e.CodigoEDSSistema3, e.IdEstacion, e.CodigoRedeban, "
            + "e.Direccion, e.IdBandera, e.IdTipoSistema1, e.IdTipoSistema2, e.IdTipoSistema3, e.MQTTPass AS mqttPass, e.MQTTURL AS mqttURL, "
            + "e.MQTTUser AS mqttUser, e.Nit, e.NombreEstacion, e.Telefono";

        public DataSet TraerEstaciones()
        {
            // The LEFT JOINs keep stations with no flag or owner, and their NombreBandera or
            // NombrePropietario then comes back null.
            string sql = "SELECT " + ColumnasEstaciones + ", e.IdPropietarioEDS, b.NombreBandera, p.NombrePropietario "
                + "FROM Estacion e LEFT JOIN Bandera b ON b.IdBandera = e.IdBandera "
                + "LEFT JOIN PropietarioEDS p ON p.IdPropietarioEDS = e.IdPropietarioEDS ORDER BY e.NombreEstacion";
            return Conexion.TraerDataSet(sql);
        }

        public DataSet TraerEstacionesPropietario(int pIdPropietarioEDS)
        {
            // Unlike TraerEstaciones, this query adds neither the flag nor the owner names.
            string sql = "SELECT " + ColumnasEstaciones + " FROM Estacion e WHERE e.IdPropietarioEDS = @idPropietario ORDER BY e.NombreEstacion";
            return Conexion.TraerDataSet(sql, "@idPropietario", pIdPropietarioEDS);
        }

        /// <summary>Estaciones asignadas al usuario web (UsuarioEstacion, de 04_web.sql).</summary>
        public DataSet TraerEstacionesUsuario(int pIdUsuario)
        {
            // A station linked twice to the same user in UsuarioEstacion would appear twice in the
            // result.
            string sql = "SELECT " + ColumnasEstaciones + ", e.CalificacionDian FROM Estacion e "
                + "JOIN UsuarioEstacion ue ON ue.IdEstacion = e.IdEstacion WHERE ue.IdUsuario = @idUsuario ORDER BY e.NombreEstacion";
            return Conexion.TraerDataSet(sql, "@idUsuario", pIdUsuario);
        }

        /// <summary>Posiciones (T0), precios (T1) y tanques (T2) de la estacion.</summary>
        public DataSet TraerEstadoEDS(int pIdEstacion)
        {
            // T0: DataKeys IdPosicion, IdEstadoPosicion (imagen EstadoPosicion{id}.png).
            // T2: DataKeys IdTanque, PorcentajeNivel (0..1, ultima altura / altura del tanque).
            string sql = "SELECT p.IdPosicion, IF(p.Activo = 0 OR d.Activo = 0, 0, p.IdEstadoPosicion) AS IdEstadoPosicion, "
                + "p.NumeroPosicionLocal, IFNULL(ep.EstadoPosicion, '') AS EstadoPosicion, d.NumeroDispensadorLocal, i.NumeroIslaLocal, "
                + "(SELECT MAX(v.FechaFinal) FROM Venta v WHERE v.IdEstacion = d.IdEstacion AND v.IdPosicion = p.IdPosicion) AS UltimaVenta "
                + "FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
                + "LEFT JOIN Isla i ON i.IdIsla = d.IdIsla "
                + "LEFT JOIN EstadoPosicion ep ON ep.IdEstadoPosicion = IF(p.Activo = 0 OR d.Activo = 0, 0, p.IdEstadoPosicion) "
                + "WHERE d.IdEstacion = @idEstacion ORDER BY p.NumeroPosicionLocal;"
                + "SELECT f.FamiliaProducto, n.NivelPrecio, pp.Precio, pp.FechaActualizacion "
                + "FROM PrecioProducto pp JOIN FamiliaProducto f ON f.IdFamiliaProducto = pp.IdFamiliaProducto "
                + "JOIN NivelPrecio n ON n.IdNivelPrecio = pp.IdNivelPrecio "
                + "WHERE pp.IdEstacion = @idEstacion ORDER BY f.FamiliaProducto, n.NivelPrecio;"
                + "SELECT t.IdTanque, IF(t.AlturaTanque > 0, IFNULL(a.Altura, 0) / t.AlturaTanque, 0) AS PorcentajeNivel, "
                + "t.NumeroTanqueLocal, pr.NombreProducto, t.VolumenTanque, a.Altura, a.AlturaAgua, a.Volumen, a.FechaMedicion "
                + "FROM Tanque t JOIN Producto pr ON pr.IdProducto = t.IdProducto "
                + "LEFT JOIN AlturaTanque a ON a.IdAlturaTanque = (SELECT a2.IdAlturaTanque FROM AlturaTanque a2 WHERE a2.IdTanque = t.IdTanque "
                + "ORDER BY a2.FechaMedicion DESC, a2.IdAlturaTanque DESC LIMIT 1) "
                + "WHERE t.IdEstacion = @idEstacion AND t.Activo = 1 ORDER BY t.NumeroTanqueLocal";
            return Conexion.TraerDataSet(sql, "@idEstacion", pIdEstacion);
        }

        // ------------------------------------------------------------------ parametros, modulos y codigos

        public DataTable traerParametro(string pIdParametro, string pAmbiente)
        {
            // A parameter is identified by both its id and its environment, so the same id can
            // hold different values per Ambiente.
            string sql = "SELECT IdParametro, Parametro, Valor, FechaActualizacion, Ambiente FROM Parametro WHERE IdParametro = @id AND Ambiente = @ambiente";
            return Conexion.TraerTabla(sql, "@id", pIdParametro, "@ambiente", pAmbiente);
        }

        public bool actualizarParametro(string pIdParametro, string pValor, string pAmbiente)
        {
            // The stamp is computed in C# with AhoraColombia rather than the database NOW(). The
            // method returns false when no row matches, because it never inserts a missing
            // parameter.
            string sql = "UPDATE Parametro SET Valor = @valor, FechaActualizacion = @fecha WHERE IdParametro = @id AND Ambiente = @ambiente";
            return Conexion.Ejecutar(sql, "@valor", pValor, "@fecha", AhoraColombia(), "@id", pIdParametro, "@ambiente", pAmbiente) > 0;
        }

        public DataTable traerCodigoProductoSistema(int pIdProductoSKY, string pIdTipoSistema)
        {
            // The product id is matched against IdProducto, and the method returns the code
            // configured for that product in the given system type.
            string sql = "SELECT CodigoProductoSistema FROM CodigoProductoSistema WHERE IdProducto = @idProducto AND IdTipoSistema = @idTipoSistema";
            return Conexion.TraerTabla(sql, "@idProducto", pIdProductoSKY, "@idTipoSistema", pIdTipoSistema);
        }

        /// <summary>Modulos activos de la estacion; pIdModulo "" = todos.</summary>
        public DataTable traerModulosEstacion(int pIdEstacion, string pIdModulo)
        {
            // The @idModulo = '' branch lets a single query serve both "all modules" and "one
            // module".
            string sql = "SELECT IdEstacion, IdModuloSKY, ParametrosConfig FROM EstacionModuloSKY "
                + "WHERE IdEstacion = @idEstacion AND Activo = 1 AND (@idModulo = '' OR IdModuloSKY = @idModulo) ORDER BY IdModuloSKY";
            // Passing null for pIdModulo is turned into "", so null also returns all modules.
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion, "@idModulo", pIdModulo ?? "");
        }

        /// <summary>Formas de pago activas; son comunes a todas las estaciones (pIdEstacion no filtra).</summary>
        public DataTable traerFormasPago(int pIdEstacion)
        {
            // The query binds no parameters, which is why TraerTabla is called with the SQL alone.
            string sql = "SELECT IdFormaPago AS idFormaPago, FormaPago, VisiblePOS FROM FormaPago WHERE Activo = 1 ORDER BY IdFormaPago";
            return Conexion.TraerTabla(sql);
        }

        /// <summary>Liga la venta de canastilla a su autorizacion de credito (AutorizacionCanastillaCredito, de 02_credito.sql).</summary>
        public bool RegistrarVentaAutorizacionCanastilla(int pIdAutorizacionCreditoCanasta, int pIdVentaCanastilla)
        {
            // This overwrites any earlier IdVentaCanastilla on the authorization and returns false
            // when the authorization id does not exist.
            string sql = "UPDATE AutorizacionCanastillaCredito SET IdVentaCanastilla = @idVenta, FechaRegistroVenta = NOW() "
                + "WHERE IdAutorizacionCanastillaCredito = @idAutorizacion";
            return Conexion.Ejecutar(sql, "@idVenta", pIdVentaCanastilla, "@idAutorizacion", pIdAutorizacionCreditoCanasta) > 0;
        }

        /// <summary>Ultimo IdVentaLocal registrado para la estacion (columna IdVenta; tabla Venta de 03_venta.sql).</summary>
        public DataTable traerIdVenta(int pIdEstacion)
        {
            // An aggregate without GROUP BY always yields exactly one row, so the table holds a
            // single IdVenta of 0 for a station with no sales.
            string sql = "SELECT IFNULL(MAX(IdVentaLocal), 0) AS IdVenta FROM Venta WHERE IdEstacion = @idEstacion";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        // ------------------------------------------------------------------ islas, dispensadores, posiciones, grados

        public DataTable traerIslas(int pIdEstacion)
        {
            // Inactive islands are included here, and Activo is returned so that callers can tell
            // them apart.
            string sql = "SELECT IdIsla, NumeroIslaLocal, Activo FROM Isla WHERE IdEstacion = @idEstacion ORDER BY NumeroIslaLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Islas activas sin turno abierto.</summary>
        public DataTable traerIslasSinTurno(int pIdEstacion)
        {
            // A turno counts as open while its FechaCierre is NULL, so an island with any unclosed
            // turno is left out.
            string sql = "SELECT i.IdIsla, i.NumeroIslaLocal, i.Activo FROM Isla i WHERE i.IdEstacion = @idEstacion AND i.Activo = 1 "
                + "AND NOT EXISTS (SELECT 1 FROM Turno t WHERE t.IdIsla = i.IdIsla AND t.FechaCierre IS NULL) ORDER BY i.NumeroIslaLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Islas que tienen alguna de las posiciones locales dadas ("1,2,5").</summary>
        public DataTable traerIslasTurno(int pIdEstacion, string pPosicionesTurno)
        {
            // REPLACE strips spaces so that "1, 5" becomes "1,5" for FIND_IN_SET. DISTINCT
            // collapses an island that matches through several positions into one row, and an
            // empty list matches nothing.
            string sql = "SELECT DISTINCT i.IdEstacion, i.IdIsla, i.NumeroIslaLocal, i.Activo, i.FechaActualizacion FROM Isla i "
                + "JOIN Dispensador d ON d.IdIsla = i.IdIsla JOIN Posicion p ON p.IdDispensador = d.IdDispensador "
                + "WHERE i.IdEstacion = @idEstacion AND FIND_IN_SET(p.NumeroPosicionLocal, REPLACE(@posiciones, ' ', '')) > 0 ORDER BY i.NumeroIslaLocal";
            // Null for pPosicionesTurno becomes "", so it returns an empty table rather than
            // failing.
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion, "@posiciones", pPosicionesTurno ?? "");
        }

        public bool insertarIsla(Isla pIsla)
        {
            // The work is delegated to IslaDA.InsertarIsla, and its count is reduced to true when
            // positive.
            return new IslaDA().InsertarIsla(pIsla.IdEstacion, pIsla.numeroLocal, pIsla.activo) > 0;
        }

        public DataTable traerDispensadores(int pIdEstacion)
        {
            // This uses an inner join to Isla, so dispensers without an island are omitted here,
            // whereas DispensadorDA.TraerDispensador would still return them.
            string sql = "SELECT d.IdDispensador, i.NumeroIslaLocal, d.NumeroDispensadorLocal, d.Marca, d.Modelo, d.Activo "
                + "FROM Dispensador d JOIN Isla i ON i.IdIsla = d.IdIsla WHERE d.IdEstacion = @idEstacion ORDER BY d.NumeroDispensadorLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Dispensadores de la estacion para la terminal dada (solo si la terminal esta registrada y activa en esa estacion).</summary>
        public DataTable traerDispensadoresEstacion(int pIdEstacion, string pImei)
        {
            // The join to Terminal acts as the access check: an unknown or inactive IMEI, or one
            // registered to another station, returns no rows.
            string sql = "SELECT d.Activo, d.IdDispensador, d.NumeroDispensadorLocal, d.IdEstacion, d.IpLocal FROM Dispensador d "
                + "JOIN Terminal t ON t.IdEstacion = d.IdEstacion AND t.Imei = @imei AND t.Activo = 1 "
                + "WHERE d.IdEstacion = @idEstacion ORDER BY d.NumeroDispensadorLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion, "@imei", pImei);
        }

        public DataTable traerPosiciones(int pIdEstacion)
        {
            // The inner join to Isla drops positions whose dispenser has no island.
            string sql = "SELECT p.IdPosicion, p.NumeroPosicionLocal, p.NumeroGrados, p.Activo, p.IdDispensador, d.NumeroDispensadorLocal, "
                + "d.IdIsla, i.NumeroIslaLocal FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
                + "JOIN Isla i ON i.IdIsla = d.IdIsla WHERE d.IdEstacion = @idEstacion ORDER BY p.NumeroPosicionLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>
        /// This shared FROM clause ends with a space so that callers can append WHERE or JOIN
        /// directly. The inner joins drop grades lacking a tank, product or price level. The
        /// PrecioProducto LEFT JOIN matches on station, family and level, leaving Precio NULL when
        /// no price is set.
        /// </summary>
        private const string FromGrados = "FROM Grado g JOIN Posicion p ON p.IdPosicion = g.IdPosicion "
            + "JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
            + "JOIN Tanque t ON t.IdTanque = g.IdTanque JOIN Producto pr ON pr.IdProducto = t.IdProducto "
            + "JOIN NivelPrecio n ON n.IdNivelPrecio = g.IdNivelPrecio "
            + "LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = pr.IdFamiliaProducto "
            + "LEFT JOIN PrecioProducto pp ON pp.IdEstacion = d.IdEstacion AND pp.IdFamiliaProducto = pr.IdFamiliaProducto AND pp.IdNivelPrecio = g.IdNivelPrecio ";

        public DataTable traerGrados(int pIdEstacion)
        {
            // Inactive grades are included, with their activo flag, and Precio may be NULL for a
            // grade with no configured price.
            string sql = "SELECT d.IdDispensador, d.NumeroDispensadorLocal, g.IdGrado, g.NumeroGradoLocal, p.IdPosicion, p.NumeroPosicionLocal, "
                + "f.FamiliaProducto, g.IdTanque AS idTanque, t.NumeroTanqueLocal, g.IdNivelPrecio AS idNivelPrecio, n.NivelPrecio, pp.Precio, g.Activo AS activo "
                + FromGrados + "WHERE d.IdEstacion = @idEstacion ORDER BY p.NumeroPosicionLocal, g.NumeroGradoLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Precio vigente de cada grado activo de las estaciones activas.</summary>
        public DataTable traerPreciosGradosSincronizarLocal()
        {
            // The check pp.Precio IS NOT NULL removes grades without a price, so the LEFT JOIN
            // from FromGrados behaves as an inner join here. The query is limited to active grades
            // in active stations.
            string sql = "SELECT d.IdEstacion, d.IdDispensador, d.NumeroDispensadorLocal, g.IdGrado, g.NumeroGradoLocal, p.IdPosicion, p.NumeroPosicionLocal, "
                + "pr.IdFamiliaProducto, g.IdTanque AS idTanque, t.NumeroTanqueLocal, g.IdNivelPrecio AS idNivelPrecio, n.NivelPrecio, pp.Precio AS precio "
                + FromGrados + "JOIN Estacion e ON e.IdEstacion = d.IdEstacion "
                + "WHERE g.Activo = 1 AND e.Activo = 1 AND pp.Precio IS NOT NULL ORDER BY d.IdEstacion, g.IdGrado";
            return Conexion.TraerTabla(sql);
        }

        public DataTable traerMapeoBeagle(int pIdEstacion)
        {
            // Only active positions are mapped, ordered by their local number; the dispenser's
            // Activo flag is not filtered.
            string sql = "SELECT d.IdDispensador, d.IdEstacion, p.NumeroPosicionLocal FROM Posicion p "
                + "JOIN Dispensador d ON d.IdDispensador = p.IdDispensador WHERE d.IdEstacion = @idEstacion AND p.Activo = 1 ORDER BY p.NumeroPosicionLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Por posicion: la resolucion activa de combustible y la de canastilla de la estacion.</summary>
        public DataTable traerMapeoBeagleResolucion(int pIdEstacion)
        {
            // Each subquery takes the active resolution with the latest FechaInicio: one for fuel
            // (any type other than 'Canasta') and one for 'Canasta'. Because the fuel join is
            // inner, a station with no active fuel resolution returns no rows at all. A missing
            // canasta resolution only leaves IdResolucionCanastilla NULL. Every row of a station
            // carries the same pair of resolutions.
            string sql = "SELECT r.IdResolucionFacturacion AS IdResolucion, rc.IdResolucionFacturacion AS IdResolucionCanastilla, "
                + "p.NumeroPosicionLocal AS NumPosLocal, r.RangoInicial, r.RangoFinal, e.ResolucionComun "
                + "FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador JOIN Estacion e ON e.IdEstacion = d.IdEstacion "
                + "JOIN ResolucionFacturacion r ON r.IdResolucionFacturacion = (SELECT r1.IdResolucionFacturacion FROM ResolucionFacturacion r1 "
                + "WHERE r1.IdEstacion = e.IdEstacion AND r1.Activa = 1 AND r1.TipoResolucion <> 'Canasta' ORDER BY r1.FechaInicio DESC LIMIT 1) "
                + "LEFT JOIN ResolucionFacturacion rc ON rc.IdResolucionFacturacion = (SELECT r2.IdResolucionFacturacion FROM ResolucionFacturacion r2 "
                + "WHERE r2.IdEstacion = e.IdEstacion AND r2.Activa = 1 AND r2.TipoResolucion = 'Canasta' ORDER BY r2.FechaInicio DESC LIMIT 1) "
                + "WHERE d.IdEstacion = @idEstacion AND p.Activo = 1 ORDER BY p.NumeroPosicionLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        // ------------------------------------------------------------------ precios

        public DataTable traerPreciosProducto(int pIdEstacion)
        {
            // Results are ordered by family name and then by level name, the same order as the
            // price table in TraerEstadoEDS.
            string sql = "SELECT pp.IdPrecioProducto, pp.Precio, pp.IdFamiliaProducto, f.FamiliaProducto, pp.IdNivelPrecio, n.NivelPrecio "
                + "FROM PrecioProducto pp JOIN FamiliaProducto f ON f.IdFamiliaProducto = pp.IdFamiliaProducto "
                + "JOIN NivelPrecio n ON n.IdNivelPrecio = pp.IdNivelPrecio WHERE pp.IdEstacion = @idEstacion ORDER BY f.FamiliaProducto, n.NivelPrecio";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Fija el precio de la familia y nivel en la estacion (reemplaza el anterior).</summary>
        public bool insertarPrecioProducto(PrecioProducto pPrecioProducto)
        {
            // The ON DUPLICATE KEY branch rewrites Precio and stamps the database NOW() when the
            // row collides with an existing key. MySQL counts such an update as 2 rows, so the > 0
            // check holds on both the insert path and the update path.
            string sql = "INSERT INTO PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio, FechaActualizacion) "
                + "VALUES (@idEstacion, @idFamilia, @idNivel, @precio, NOW()) "
                + "ON DUPLICATE KEY UPDATE Precio = VALUES(Precio), FechaActualizacion = VALUES(FechaActualizacion)";
            return Conexion.Ejecutar(sql, "@idEstacion", pPrecioProducto.idEstacion, "@idFamilia", pPrecioProducto.idFamiliaProducto,
                "@idNivel", pPrecioProducto.idNivelPrecio, "@precio", pPrecioProducto.precio) > 0;
        }

        /// <summary>
        /// Aplica a PrecioProducto los precios programados cuya fecha (hora Colombia) ya llego y los marca
        /// como aplicados. Si hay varios para el mismo precio, queda el de fecha mas reciente.
        /// Los precios programados no tienen ambiente: pAmbiente no filtra.
        /// </summary>
        public bool actualizarPreciosProductoProgramados(string pAmbiente)
        {
            // One @ahora value serves as the cutoff for both statements, so every row copied is
            // also marked as applied. The ORDER BY feeds older schedules first and later ones
            // overwrite them through ON DUPLICATE KEY. For example, with rows at 08:00 and 09:00
            // for the same price and the time now 10:00, the 09:00 price remains and both rows get
            // Aplicado = 1.
            string sql = "INSERT INTO PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio, FechaActualizacion) "
                + "SELECT IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio, @ahora FROM PrecioProductoProgramado "
                + "WHERE Aplicado = 0 AND FechaProgramacion <= @ahora ORDER BY FechaProgramacion, IdPrecioProgramado "
                + "ON DUPLICATE KEY UPDATE Precio = VALUES(Precio), FechaActualizacion = VALUES(FechaActualizacion);"
                + "UPDATE PrecioProductoProgramado SET Aplicado = 1, FechaAplicacion = @ahora WHERE Aplicado = 0 AND FechaProgramacion <= @ahora;";
            Conexion.Ejecutar(sql, "@ahora", AhoraColombia());
            // The method returns true whatever count Ejecutar reports, including when nothing was
            // due.
            return true;
        }

        public DataTable traerHoraFelizEstacion(int pIdEstacion)
        {
            // HoraFeliz has no station column of its own, so the station is reached through its
            // PrecioProducto row. Each row also carries the family and level of that price.
            string sql = "SELECT h.IdHoraFeliz, h.IdPrecioProducto, pp.IdFamiliaProducto, pp.IdNivelPrecio, h.Domingo, h.Lunes, h.Martes, h.Miercoles, "
                + "h.Jueves, h.Viernes, h.Sabado, h.HoraInicial, h.HoraFinal, h.Precio "
                + "FROM HoraFeliz h JOIN PrecioProducto pp ON pp.IdPrecioProducto = h.IdPrecioProducto WHERE pp.IdEstacion = @idEstacion ORDER BY h.IdHoraFeliz";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        // ------------------------------------------------------------------ tanques

        public DataTable traerTanques(int pIdEstacion)
        {
            // Activo is aliased to Activa, so readers must use that name. NumeroTanqueVeederRoot
            // is the value the Veeder-Root inserts below match on.
            string sql = "SELECT t.IdTanque, t.NumeroTanqueLocal, t.VolumenTanque, t.AlturaTanque, t.Activo AS Activa, t.IdProducto, pr.NombreProducto, "
                + "f.FamiliaProducto, t.NumeroTanqueVeederRoot FROM Tanque t JOIN Producto pr ON pr.IdProducto = t.IdProducto "
                + "LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = pr.IdFamiliaProducto WHERE t.IdEstacion = @idEstacion ORDER BY t.NumeroTanqueLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        public bool insertarTanque(Tanque pTanque)
        {
            // The work is delegated to TanqueDA.InsertarTanque, and its count is reduced to a
            // bool.
            return new TanqueDA().InsertarTanque(pTanque.idEstacion, pTanque.numeroTanqueLocal, pTanque.idProducto, pTanque.volumenTanque,
                pTanque.alturaTanque, pTanque.activo, pTanque.numeroTanqueVeederRoot) > 0;
        }

        public bool insertarAlturaTanque(int pIdTanque, DateTime pFechaMedicion, decimal pAltura, decimal pAlturaAgua, int pIdUsuario, string pTipoUsuario)
        {
            // Manual measurements leave Volumen and Temperatura unset, unlike the console path
            // below.
            string sql = "INSERT INTO AlturaTanque (IdTanque, FechaMedicion, Altura, AlturaAgua, IdUsuario, TipoUsuario) "
                + "VALUES (@idTanque, @fecha, @altura, @agua, @idUsuario, @tipoUsuario)";
            return Conexion.Ejecutar(sql, "@idTanque", pIdTanque, "@fecha", pFechaMedicion, "@altura", pAltura, "@agua", pAlturaAgua,
                "@idUsuario", pIdUsuario, "@tipoUsuario", pTipoUsuario) > 0;
        }

        /// <summary>Medida de la consola: el tanque se ubica por su numero Veeder-Root en la estacion.</summary>
        public bool insertarAlturaTanqueVeederRoot(int pIdEstacion, MensajeAlturaTanque pAlturaTanque)
        {
            // INSERT ... SELECT locates the tank by its console number within the station. When no
            // tank matches, nothing is inserted and the method returns false. IdUsuario 0 and
            // TipoUsuario 'VEEDERROOT' mark the row as coming from the console.
            string sql = "INSERT INTO AlturaTanque (IdTanque, FechaMedicion, Altura, AlturaAgua, Volumen, Temperatura, IdUsuario, TipoUsuario) "
                + "SELECT IdTanque, @fecha, @altura, @agua, @volumen, @temperatura, 0, 'VEEDERROOT' FROM Tanque "
                + "WHERE IdEstacion = @idEstacion AND NumeroTanqueVeederRoot = @numeroVR";
            return Conexion.Ejecutar(sql, "@fecha", pAlturaTanque.fechaMedicion, "@altura", pAlturaTanque.altura, "@agua", pAlturaTanque.alturaAgua,
                "@volumen", pAlturaTanque.volumen, "@temperatura", pAlturaTanque.temperatura, "@idEstacion", pIdEstacion,
                "@numeroVR", pAlturaTanque.numeroTanqueVeederRoot) > 0;
        }

        public bool insertarDescargueTanqueVeederRoot(MensajeVeederRootDescargueTanque pDescargue)
        {
            // This resolves the tank the same way as insertarAlturaTanqueVeederRoot, but the
            // station id comes from the message itself rather than from a separate argument.
            string sql = "INSERT INTO DescargueTanque (IdTanque, FechaInicial, FechaFinal, VolumenInicial, VolumenFinal, AlturaInicial, AlturaFinal) "
                + "SELECT IdTanque, @fechaInicial, @fechaFinal, @volumenInicial, @volumenFinal, @alturaInicial, @alturaFinal FROM Tanque "
                + "WHERE IdEstacion = @idEstacion AND NumeroTanqueVeederRoot = @numeroVR";
            return Conexion.Ejecutar(sql, "@fechaInicial", pDescargue.fechaInicial, "@fechaFinal", pDescargue.fechaFinal,
                "@volumenInicial", pDescargue.volumenInicial, "@volumenFinal", pDescargue.volumenFinal, "@alturaInicial", pDescargue.alturaInicial,
                "@alturaFinal", pDescargue.alturaFinal, "@idEstacion", pDescargue.idEstacion, "@numeroVR", pDescargue.numeroTanqueVeederRoot) > 0;
        }

        public DataTable traerMacSkyVeederRoot(int pIdEstacion)
        {
            // Only active Veeder-Root equipment is returned, as its IdVeederRoot values.
            string sql = "SELECT IdVeederRoot FROM VeederRoot WHERE IdEstacion = @idEstacion AND Activo = 1";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Equipos Veeder-Root activos a los que ya les toca lectura (MinutosEntreLecturas desde la ultima solicitud).</summary>
        public DataTable traerProgramacionVeederRoot()
        {
            // The interval is read from each row's MinutosEntreLecturas, and equipment never
            // requested (NULL) is always due. For example, with 30 minutes and a last request at
            // 09:00, the equipment is due from 09:30 on.
            // DispensadorDA.insertarSolicitudMedidasVeederRoot resets the stamp.
            string sql = "SELECT IdVeederRoot, IdEstacion FROM VeederRoot WHERE Activo = 1 "
                + "AND (FechaUltimaSolicitud IS NULL OR FechaUltimaSolicitud <= DATE_SUB(NOW(), INTERVAL MinutosEntreLecturas MINUTE)) ORDER BY IdEstacion";
            return Conexion.TraerTabla(sql);
        }

        // ------------------------------------------------------------------ personas y terminales

        private const string ColumnasIslero = "SELECT IdIslero, IdEstacion, Cedula, Nombres, Apellidos, Clave FROM Islero WHERE IdEstacion = @idEstacion AND Activo = 1 ";

        public DataTable traerIslerosEstacion(int pIdEstacion)
        {
            return Conexion.TraerTabla(ColumnasIslero + "ORDER BY Nombres, Apellidos", "@idEstacion", pIdEstacion);
        }

        /// <summary>Isleros administradores (modo mantenimiento de la terminal).</summary>
        public DataTable traerIslerosEstacionManto(int pIdEstacion)
        {
            return Conexion.TraerTabla(ColumnasIslero + "AND EsAdmin = 1 ORDER BY Nombres, Apellidos", "@idEstacion", pIdEstacion);
        }

        /// <summary>
        /// The fragment has no FROM clause, so callers must append " FROM Terminal ...".
        /// DATE_FORMAT returns the credits date as text in 'yyyy-MM-dd HH:mm:ss' form, and it stays
        /// NULL when unset.
        /// </summary>
        private const string ColumnasTerminal = "SELECT IdEstacion, NumeroTerminalLocal, Imei AS imei, "
            + "DATE_FORMAT(FechaUltimaActualizacionCreditos, '%Y-%m-%d %H:%i:%s') AS FechaUltimaActualizacionCreditos, Tipo, Imprimir";

        public DataTable traerTerminalesEstacion(int pIdEstacion)
        {
            // Only active terminals are returned, ordered by their local number.
            string sql = ColumnasTerminal + " FROM Terminal WHERE IdEstacion = @idEstacion AND Activo = 1 ORDER BY NumeroTerminalLocal";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        public DataTable traerTerminal(string pImei)
        {
            // This adds the reader and resolution columns to the shared list. An inactive terminal
            // returns no rows, just like an unknown IMEI.
            string sql = ColumnasTerminal + ", LectorTerminal, IdResolucion AS Resolucion FROM Terminal WHERE Imei = @imei AND Activo = 1";
            return Conexion.TraerTabla(sql, "@imei", pImei);
        }

        /// <summary>La terminal informa la fecha de su ultima actualizacion de creditos.</summary>
        public bool actualizarTerminal(Terminal pTerminal)
        {
            // The update is keyed by IMEI alone, so it also applies to inactive terminals, and it
            // returns false when the IMEI is unknown.
            string sql = "UPDATE Terminal SET FechaUltimaActualizacionCreditos = @fecha WHERE Imei = @imei";
            return Conexion.Ejecutar(sql, "@fecha", pTerminal.FechaUltimaActualizacionCreditos, "@imei", pTerminal.imei) > 0;
        }

        public DataTable traerDatafonos(int pIdEstacion)
        {
            // Inactive datafonos are included and sorted by IdCorto.
            string sql = "SELECT IdDatafono, IdCorto, IdEstacion, Activo FROM Datafono WHERE IdEstacion = @idEstacion ORDER BY IdCorto";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        public DataTable traerUsuariosCredibanco(int pIdEstacion)
        {
            // Only active Credibanco users of the station are returned, with idEstacion aliased in
            // lower case.
            string sql = "SELECT IdEstacion AS idEstacion, Usuario, Clave, CodigoUnico, Comercio, Correo FROM UsuarioCredibanco "
                + "WHERE IdEstacion = @idEstacion AND Activo = 1";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        // ------------------------------------------------------------------ cortes

        public DataTable traerCortesProgramadosByDia(int pDia)
        {
            // Cortes of inactive stations are excluded, and rows are grouped by station with hours
            // ascending. Dia is compared to pDia exactly as stored.
            string sql = "SELECT c.IdCorteProgramado, c.IdEstacion, c.Hora, c.Dia FROM CorteProgramado c JOIN Estacion e ON e.IdEstacion = c.IdEstacion "
                + "WHERE c.Dia = @dia AND c.Activo = 1 AND e.Activo = 1 ORDER BY c.IdEstacion, c.Hora";
            return Conexion.TraerTabla(sql, "@dia", pDia);
        }

        public DataTable traerUltimoCorteByEstacion(int pIdEstacion)
        {
            // The latest corte is chosen by the highest IdCorte, not by IdCorteLocal.
            // IdCorteProgramado is renamed Fk_IdCorteProgramado for readers.
            string sql = "SELECT IdCorte, IdEstacion, FechaApertura, FechaCierre, IdCorteLocal, IdCorteProgramado AS Fk_IdCorteProgramado "
                + "FROM Corte WHERE IdEstacion = @idEstacion ORDER BY IdCorte DESC LIMIT 1";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Abre un corte; con IdCorteLocal 0 toma el siguiente numero local de la estacion.</summary>
        public bool insertarCorteByEstacion(Cortes pCorte)
        {
            // The SELECT with MAX and no GROUP BY always yields one row, even for a station with
            // no cortes. With IdCorteLocal 0, a station whose last local corte is 7 gets 8, and a
            // first corte gets 1. A positive IdCorteLocal is stored as given.
            string sql = "INSERT INTO Corte (IdEstacion, IdCorteLocal, IdCorteProgramado, FechaApertura, FechaCierre) "
                + "SELECT @idEstacion, IF(@idCorteLocal > 0, @idCorteLocal, IFNULL(MAX(IdCorteLocal), 0) + 1), @idCorteProgramado, @fechaApertura, @fechaCierre "
                + "FROM Corte WHERE IdEstacion = @idEstacion";
            return Conexion.Ejecutar(sql, "@idEstacion", pCorte.IdEstacion, "@idCorteLocal", pCorte.IdCorteLocal, "@idCorteProgramado", pCorte.IdCorteProgramado,
                "@fechaApertura", pCorte.FechaApertura, "@fechaCierre", pCorte.FechaCierre) > 0;
        }

        /// <summary>Cierra el corte (FechaCierre = ahora) si sigue abierto.</summary>
        public bool actualizaCorteByEstacion(int pIdEstacion, int pIdCorte)
        {
            // The FechaCierre IS NULL guard makes a second call on an already closed corte return
            // false. The closing time comes from the process clock, DateTime.Now.
            string sql = "UPDATE Corte SET FechaCierre = @fecha WHERE IdEstacion = @idEstacion AND IdCorte = @idCorte AND FechaCierre IS NULL";
            return Conexion.Ejecutar(sql, "@fecha", DateTime.Now, "@idEstacion", pIdEstacion, "@idCorte", pIdCorte) > 0;
        }

        // ------------------------------------------------------------------ Mercado Pago

        public DataTable traerVentasMercadoPagoPorSincronizar()
        {
            // Only rows still marked Sincronizada = 0 are returned, oldest id first, for a caller
            // that marks them afterwards with ActualizarSincronizaVentaMercadoPago.
            string sql = "SELECT IdVentaMercadoPago, IdEstacion, IdVenta, IdVentaLocal, Volumen, Dinero, IdDispensador, NumeroPosicionLocal, ExternalId, "
                + "Sincronizada, Respuesta, Nombre, Impuesto FROM VentaMercadoPago WHERE Sincronizada = 0 ORDER BY IdVentaMercadoPago";
            return Conexion.TraerTabla(sql);
        }

        public bool ActualizarSincronizaVentaMercadoPago(int pIdVentaMercadoPago, int pIdEstacion)
        {
            // Both the id and the station must match, so a mismatched pair updates nothing and
            // returns false.
            string sql = "UPDATE VentaMercadoPago SET Sincronizada = 1 WHERE IdVentaMercadoPago = @id AND IdEstacion = @idEstacion";
            return Conexion.Ejecutar(sql, "@id", pIdVentaMercadoPago, "@idEstacion", pIdEstacion) > 0;
        }

        /// <summary>
        /// This shared SELECT ends with a space before WHERE is appended, and it exposes both the
        /// local IdOrden and the column Id.
        /// </summary>
        private const string ColumnasOrden = "SELECT IdOrden, IdEstacion, Fecha, IdVenta, ExternalReference, Valor, Sincronizada, OrdenGenerada, Id, "
            + "OrderStatus, Identificador, IdPosicion, IdTurno FROM OrdenMercadoPago ";

        /// <summary>Ordenes QR aun no pagadas (Sincronizada = 0).</summary>
        public DataTable ObtenerOrdenesMercadoPagoSinLeerQR()
        {
            return Conexion.TraerTabla(ColumnasOrden + "WHERE Sincronizada = 0 ORDER BY IdOrden");
        }

        public DataTable ObtenerOrdeMercadoPagoByIdVentaLocal(int pIdEstacion, string pIdVentaLocal)
        {
            // The filter is on IdVentaLocal, a column that ColumnasOrden does not return. Several
            // orders for the same sale come back oldest first.
            return Conexion.TraerTabla(ColumnasOrden + "WHERE IdEstacion = @idEstacion AND IdVentaLocal = @idVentaLocal ORDER BY IdOrden",
                "@idEstacion", pIdEstacion, "@idVentaLocal", pIdVentaLocal);
        }

        public void InsertarOperacionMercadoPago(OperacionMercadoPago pOperacion)
        {
            // An unset Fecha (DateTime.MinValue) is replaced with the process's DateTime.Now, and
            // the Ejecutar count is discarded, so the caller gets no success signal.
            string sql = "INSERT INTO OperacionMercadoPago (IdEstacion, IdOrden, Operacion, Respuesta, Fecha) VALUES (@idEstacion, @idOrden, @operacion, @respuesta, @fecha)";
            Conexion.Ejecutar(sql, "@idEstacion", pOperacion.IdEstacion, "@idOrden", pOperacion.IdOrden, "@operacion", pOperacion.Operacion,
                "@respuesta", pOperacion.Respuesta, "@fecha", pOperacion.Fecha == DateTime.MinValue ? DateTime.Now : pOperacion.Fecha);
        }
    }
}
