/*
 * Reads and writes client accounts in CuentaClienteEDS, pairing each balance change made here with
 * a MovimientoSaldoCuenta row whose Valor is the change and whose Saldo is the resulting balance.
 * Creating an account first checks that the name is unique for the client, then inserts the
 * account, then logs the opening balance once the new id is known. Editing and recharging each
 * send one batch of SQL, and the order of its statements decides whether the logged Saldo is read
 * before or after the change.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Cuentas de los clientes de flota (CuentaClienteEDS) y su saldo. Todo cambio de saldo hecho aqui
    /// deja su movimiento en MovimientoSaldoCuenta (APERT saldo inicial, AJUST edicion, RECAR recarga).
    /// </summary>
    public class CuentaClienteEDSDA
    {
        /// <summary>
        /// Shared column list ending in a space so a WHERE clause can be appended;
        /// IdCuentaClienteEDS and Saldo come back aliased as IdCuentaCliente and SaldoActual, and a
        /// null IdNivelPrecio is read as 0, so callers reading the table must use those names.
        /// </summary>
        private const string Columnas = "SELECT IdCuentaClienteEDS AS IdCuentaCliente, IdClienteEDS, Nombre, IdTipoCuentaCliente, IFNULL(IdNivelPrecio, 0) AS IdNivelPrecio, "
            + "CentroCosto, CupoApertura, Saldo AS SaldoActual, FechaCreacion, FechaFinalizacion, Activo FROM CuentaClienteEDS ";

        public DataTable TraerCuentaClienteEDS(int pIdCuentaCliente)
        {
            return Conexion.TraerTabla(Columnas + "WHERE IdCuentaClienteEDS = @id", "@id", pIdCuentaCliente);
        }

        public DataTable TraerCuentasClienteEDS(int pIdClienteEDS)
        {
            return Conexion.TraerTabla(Columnas + "WHERE IdClienteEDS = @idCliente ORDER BY Nombre", "@idCliente", pIdClienteEDS);
        }

        public DataTable TraerTiposCuentaCliente()
        {
            return Conexion.TraerTabla("SELECT IdTipoCuentaCliente, Descripcion FROM TipoCuentaCliente ORDER BY Descripcion");
        }

        /// <summary>Id de la cuenta nueva; -1 si el cliente ya tiene una cuenta con ese nombre.</summary>
        public int InsertarCuentaClienteEDS(int pIdClienteEDS, string pNombre, string pIdTipoCuentaCliente, int pIdNivelPrecio, string pCentroCosto,
            decimal pCupoApertura, decimal pSaldo, DateTime pFechaCreacion, DateTime pFechaFinalizacion, bool pActivo)
        {
            // Passing 0 as the id to exclude makes the check count every account of the client
            // with this name, instead of skipping a record being edited.
            if (NombreDuplicado(0, pIdClienteEDS, pNombre))
                return -1;
            int vlId = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO CuentaClienteEDS (IdClienteEDS, Nombre, IdTipoCuentaCliente, IdNivelPrecio, CentroCosto, CupoApertura, Saldo, FechaCreacion, FechaFinalizacion, Activo) "
                + "VALUES (@idCliente, @nombre, @tipo, @nivel, @centro, @cupo, @saldo, @creacion, @finalizacion, @activo); SELECT LAST_INSERT_ID();",
                "@idCliente", pIdClienteEDS, "@nombre", pNombre, "@tipo", pIdTipoCuentaCliente, "@nivel", pIdNivelPrecio, "@centro", pCentroCosto,
                "@cupo", pCupoApertura, "@saldo", pSaldo, "@creacion", pFechaCreacion, "@finalizacion", pFechaFinalizacion, "@activo", pActivo));
            // A zero opening balance writes no APERT movement; otherwise Valor and Saldo are both
            // the opening amount, so 500 logs a movement of 500 leaving 500. It runs after the
            // insert because it needs vlId.
            if (pSaldo != 0)
                Conexion.Ejecutar("INSERT INTO MovimientoSaldoCuenta (IdCuentaClienteEDS, Fecha, IdTipoMovimiento, Valor, Saldo, Observacion) "
                    + "VALUES (@id, NOW(), 'APERT', @saldo, @saldo, 'Saldo inicial')", "@id", vlId, "@saldo", pSaldo);
            return vlId;
        }

        /// <summary>Filas de la cuenta (1), 0 si no existe, -1 si el nombre ya es de otra cuenta del cliente.</summary>
        public int ActualizarCuentaClienteEDS(int pIdCuentaCliente, int pIdClienteEDS, string pNombre, string pIdTipoCuentaCliente, int pIdNivelPrecio,
            string pCentroCosto, decimal pCupoApertura, decimal pSaldo, DateTime pFechaCreacion, DateTime pFechaFinalizacion, bool pActivo)
        {
            if (NombreDuplicado(pIdCuentaCliente, pIdClienteEDS, pNombre))
                return -1;
            // The INSERT runs before the UPDATE so Saldo still holds the old balance: going from
            // 100 to 150 logs Valor 50 and Saldo 150, while an unchanged balance or an unknown id
            // matches no row and logs nothing.
            return Conexion.Ejecutar(
                "INSERT INTO MovimientoSaldoCuenta (IdCuentaClienteEDS, Fecha, IdTipoMovimiento, Valor, Saldo, Observacion) "
                + "SELECT IdCuentaClienteEDS, NOW(), 'AJUST', @saldo - Saldo, @saldo, 'Ajuste de saldo' FROM CuentaClienteEDS WHERE IdCuentaClienteEDS = @id AND Saldo <> @saldo; "
                + "UPDATE CuentaClienteEDS SET Nombre = @nombre, IdTipoCuentaCliente = @tipo, IdNivelPrecio = @nivel, CentroCosto = @centro, CupoApertura = @cupo, "
                + "Saldo = @saldo, FechaCreacion = @creacion, FechaFinalizacion = @finalizacion, Activo = @activo WHERE IdCuentaClienteEDS = @id",
                "@id", pIdCuentaCliente, "@nombre", pNombre, "@tipo", pIdTipoCuentaCliente, "@nivel", pIdNivelPrecio, "@centro", pCentroCosto,
                "@cupo", pCupoApertura, "@saldo", pSaldo, "@creacion", pFechaCreacion, "@finalizacion", pFechaFinalizacion, "@activo", pActivo);
        }

        /// <summary>Suma pValor al saldo y deja el movimiento RECAR con el usuario. Filas afectadas (0 = no existe la cuenta).</summary>
        public int InsertarSaldoCuentaClienteEDS(int pIdCuentaCliente, decimal pValor, string pObservacion, int pIdUsuario)
        {
            // Here the UPDATE comes first, so the logged Saldo is the balance after the recharge:
            // 200 plus 50 logs Valor 50 and Saldo 250. A negative pValor lowers the balance
            // through the same path.
            return Conexion.Ejecutar(
                "UPDATE CuentaClienteEDS SET Saldo = Saldo + @valor WHERE IdCuentaClienteEDS = @id; "
                + "INSERT INTO MovimientoSaldoCuenta (IdCuentaClienteEDS, Fecha, IdTipoMovimiento, Valor, Saldo, Observacion, IdUsuario) "
                + "SELECT IdCuentaClienteEDS, NOW(), 'RECAR', @valor, Saldo, @observacion, @idUsuario FROM CuentaClienteEDS WHERE IdCuentaClienteEDS = @id",
                "@id", pIdCuentaCliente, "@valor", pValor, "@observacion", pObservacion, "@idUsuario", pIdUsuario);
        }

        /// <summary>
        /// Counts other accounts of the same client with this name; excluding pIdCuentaCliente
        /// keeps an account being edited from clashing with its own current name.
        /// </summary>
        private bool NombreDuplicado(int pIdCuentaCliente, int pIdClienteEDS, string pNombre)
        {
            return Convert.ToInt32(Conexion.Escalar(
                "SELECT COUNT(*) FROM CuentaClienteEDS WHERE IdClienteEDS = @idCliente AND Nombre = @nombre AND IdCuentaClienteEDS <> @id",
                "@id", pIdCuentaCliente, "@idCliente", pIdClienteEDS, "@nombre", pNombre)) > 0;
        }
    }
}
