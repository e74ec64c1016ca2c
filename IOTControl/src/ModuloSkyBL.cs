/*
 * Reads the SKY module catalog and the modules assigned to a station from ModuloSkyDA. It also
 * inserts or updates a station's module with its configuration parameters, price, active flag and
 * contract dates. Station rows, both in the list and in the single lookup, pass through
 * CrearModuloSkyEstacion, so the column mapping and the NULL date rule live in one place. Insert
 * folds the affected row count into 1 or -1, while update returns the count unchanged.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Modulos SKY licenciados a la estacion (CANAS, FLOTL, INVCO, RFULL, PCPRO...). Un modulo activo
    /// aqui es el que EstacionBL.traerModulosEstacion entrega al menu y a las paginas.
    /// </summary>
    public class ModuloSkyBL
    {
        public List<ModuloSky> TraerModulosSky()
        {
            List<ModuloSky> vlLista = new List<ModuloSky>();
            foreach (DataRow vlRow in new ModuloSkyDA().TraerModulosSky().Rows)
            {
                vlLista.Add(new ModuloSky { IdModuloSKY = vlRow["IdModuloSKY"].ToString(), ModuloSKY = vlRow["ModuloSKY"].ToString() });
            }
            return vlLista;
        }

        public List<ModuloSkyEstacion> TraerModulosSkyEstacion(int pIdEstacion)
        {
            List<ModuloSkyEstacion> vlLista = new List<ModuloSkyEstacion>();
            foreach (DataRow vlRow in new ModuloSkyDA().TraerModulosSkyEstacion(pIdEstacion).Rows)
            {
                vlLista.Add(CrearModuloSkyEstacion(vlRow));
            }
            return vlLista;
        }

        /// <summary>El modulo de la estacion; sin fila, un ModuloSkyEstacion vacio.</summary>
        public ModuloSkyEstacion TraerModuloSkyEstacion(int pIdEstacion, string pIdModulo)
        {
            DataTable vlTabla = new ModuloSkyDA().TraerModuloSkyEstacion(pIdEstacion, pIdModulo);
            // No row yields a freshly constructed ModuloSkyEstacion rather than null. Callers
            // therefore need no null check, but they must tell an empty object apart from a found
            // one.
            return vlTabla.Rows.Count > 0 ? CrearModuloSkyEstacion(vlTabla.Rows[0]) : new ModuloSkyEstacion();
        }

        /// <summary>1 insertado, -1 el modulo ya esta en la estacion. Guarda quien lo habilito (pLogOperacion.IdUsuario).</summary>
        public int InsertarModuloSkyEstacion(ModuloSkyEstacion pModulo, LogOperacion pLogOperacion)
        {
            int vlFilas = new ModuloSkyDA().InsertarModuloSkyEstacion(pModulo.IdEstacion, pModulo.IdModuloSKY, pModulo.ParametrosConfig, pModulo.Precio,
                pModulo.Activo, pModulo.FechaInicioOperacion, pModulo.FechaRenovacionContrato, pModulo.FechaVencimientoLicencia, pLogOperacion.IdUsuario);
            // Any positive count from the data layer becomes 1, and zero or a negative count
            // becomes -1. The summary reads -1 as the module already being assigned.
            return vlFilas > 0 ? 1 : -1;
        }

        /// <summary>Filas actualizadas (1), 0 si el modulo no esta en la estacion.</summary>
        public int ActualizarModuloSkyEstacion(ModuloSkyEstacion pModulo)
        {
            // Unlike insert, the raw row count is returned, and no user is recorded.
            return new ModuloSkyDA().ActualizarModuloSkyEstacion(pModulo.IdEstacion, pModulo.IdModuloSKY, pModulo.ParametrosConfig, pModulo.Precio,
                pModulo.Activo, pModulo.FechaInicioOperacion, pModulo.FechaRenovacionContrato, pModulo.FechaVencimientoLicencia);
        }

        private static ModuloSkyEstacion CrearModuloSkyEstacion(DataRow pRow)
        {
            ModuloSkyEstacion vlModulo = new ModuloSkyEstacion();
            vlModulo.IdEstacion = Convert.ToInt32(pRow["IdEstacion"]);
            vlModulo.IdModuloSKY = pRow["IdModuloSKY"].ToString();
            vlModulo.ModuloSKY = pRow["ModuloSKY"].ToString();
            vlModulo.ParametrosConfig = pRow["ParametrosConfig"].ToString();
            // Precio and Activo are converted without a DBNull check, so these columns must hold a
            // value for the conversion to succeed.
            vlModulo.Precio = Convert.ToDecimal(pRow["Precio"]);
            vlModulo.Activo = Convert.ToBoolean(pRow["Activo"]);
            // A NULL date column maps to DateTime.MinValue, so MinValue stands for "not set" in
            // the returned object, and the same rule applies to the next two dates.
            vlModulo.FechaInicioOperacion = pRow["FechaInicioOperacion"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(pRow["FechaInicioOperacion"]);
            vlModulo.FechaRenovacionContrato = pRow["FechaRenovacionContrato"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(pRow["FechaRenovacionContrato"]);
            vlModulo.FechaVencimientoLicencia = pRow["FechaVencimientoLicencia"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(pRow["FechaVencimientoLicencia"]);
            return vlModulo;
        }
    }
}
