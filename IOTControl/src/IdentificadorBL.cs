using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Identificadores de los vehiculos de flota (placa, tarjeta, iButton...), con los que el credito
    /// local autoriza el tanqueo.
    /// </summary>
    public class IdentificadorBL
    {
        public List<TipoIdentificador> TraerTiposIdentificador()
        {
            List<TipoIdentificador> vlTipos = new List<TipoIdentificador>();
            foreach (DataRow vlRow in new IdentificadorDA().TraerTiposIdentificador().Rows)
            {
                vlTipos.Add(new TipoIdentificador { IdTipoIdentificador = vlRow["IdTipoIdentificador"].ToString(), Nombre = vlRow["Nombre"].ToString() });
            }
            return vlTipos;
        }

        /// <summary>Identificadores activos del vehiculo del propietario con esa placa.</summary>
        public List<Identificador> TraerIdentificadoresVehiculo(int pIdPropietarioEDS, string pPlaca)
        {
            List<Identificador> vlIdentificadores = new List<Identificador>();
            foreach (DataRow vlRow in new IdentificadorDA().TraerIdentificadoresVehiculo(pIdPropietarioEDS, pPlaca).Rows)
            {
                Identificador vlIdentificador = new Identificador();
                vlIdentificador.IdIdentificador = Convert.ToInt32(vlRow["IdIdentificador"]);
                vlIdentificador.IdPropietarioEDS = Convert.ToInt32(vlRow["IdPropietarioEDS"]);
                vlIdentificador.Placa = vlRow["Placa"].ToString();
                vlIdentificador.IdTipoIdentificador = vlRow["IdTipoIdentificador"].ToString();
                vlIdentificador.NombreIdentificador = vlRow["NombreIdentificador"].ToString();
                vlIdentificador._Identificador = vlRow["IdentificadorWeb"].ToString();
                vlIdentificador.Activo = Convert.ToBoolean(vlRow["Activo"]);
                vlIdentificadores.Add(vlIdentificador);
            }
            return vlIdentificadores;
        }

        /// <summary>Agrega el identificador al vehiculo de su propietario y placa; false si no hay tal vehiculo.</summary>
        public bool InsertarIdentificador(Identificador pIdentificador)
        {
            return new IdentificadorDA().InsertarIdentificador(pIdentificador.IdPropietarioEDS, pIdentificador.Placa, pIdentificador.IdTipoIdentificador,
                pIdentificador._Identificador, pIdentificador.Activo) > 0;
        }

        /// <summary>Guarda el valor y el estado (Activo false = inactivado) del identificador.</summary>
        public bool ActualizarIdentificador(Identificador pIdentificador)
        {
            return new IdentificadorDA().ActualizarIdentificador(pIdentificador.IdIdentificador, pIdentificador._Identificador, pIdentificador.Activo) > 0;
        }
    }
}
