/*
 * Business layer over EstacionDA for fuel-station data: each method runs one data-layer query and
 * turns the returned DataTable or DataSet rows into entity objects, parsing one column at a time,
 * or forwards a write and returns the data layer's bool unchanged. Single-value lookups loop over
 * every row and keep the last one, so zero rows yield a default (0, an empty string or a blank
 * object) instead of an error. A few methods combine sources: traerEstacion merges the station row
 * with its scheduled cuts, and others call DispensadorBL or CreditoBL once per row. Parse and
 * Convert failures surface as exceptions to the caller, except in traerIslasTurno, which catches
 * everything and returns an empty list.
 */
using Encripcion;
using Entidades;
using IOTData;
using IOTMensajes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;

namespace IOTControl
{
    /// <summary>
    /// Declares no fields, so it keeps no state between calls: every method creates its own
    /// EstacionDA, plus a DispensadorBL or CreditoBL where needed, and methods can be called in any
    /// order on any instance.
    /// </summary>
    public class EstacionBL
    {
        /// <summary>
        /// traerIslasSinTurno
        /// </summary>
        public List<Isla> traerIslasSinTurno(int pIdEstacion)
        {
            //consulta de Islas
            EstacionDA vlEstacionDA = new EstacionDA();
            // Returns islands with no open turn. Zero rows give an empty list, never null, and
            // rows keep the order the query returns them in.
            List<Isla> vlIslaList = new List<Isla>();
            DataTable vlIslaTable = vlEstacionDA.traerIslasSinTurno(pIdEstacion);
            for (int i = 0; i < vlIslaTable.Rows.Count; i++)
            {
                Isla vlIsla = new Isla();
                // Each column goes through ToString and then Parse. A DBNull turns into an empty
                // string, so a null IdIsla, NumeroIslaLocal or Activo throws FormatException and
                // no partial list is returned. bool.Parse accepts only "True" or "False", in any
                // case.
                vlIsla.idIsla = int.Parse(vlIslaTable.Rows[i]["IdIsla"].ToString());
                vlIsla.numeroLocal = int.Parse(vlIslaTable.Rows[i]["NumeroIslaLocal"].ToString());
                vlIsla.activo = bool.Parse(vlIslaTable.Rows[i]["Activo"].ToString());
                vlIslaList.Add(vlIsla);
            }
            //Fin consulta de Islas

            return vlIslaList;
        }

        /// <summary>
        /// Returns the station id that EstacionDA finds for macBeagle, unchanged. What a lookup
        /// with no match returns is decided entirely by the data layer, not here.
        /// </summary>
        public int traerIdEstacion(String macBeagle)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            Estacion vlEstacionDAList = new Estacion();
            int vlResult = vlEstacionDA.traerIdEstacion(macBeagle);
            return vlResult;
        }

        /// <summary>
        /// traerEstacion
        /// </summary>
        public Estacion traerEstacion(int pIdEstacion)
        {
            // Stays empty unless scheduled cuts are found. The second row loop reads it to choose
            // what HorasCorte receives, so it must be filled before that loop runs.
            var strCortesProgramados = "";

            //consulta de Estacion
            EstacionDA vlEstacionDA = new EstacionDA();
            Estacion vlEstacion = new Estacion();

            // With no rows the returned Estacion has only FechaServidor and NumCorte set, and
            // every other property keeps its initial value. With several rows, each later row
            // overwrites the earlier ones.
            DataTable vlEstacionTable = vlEstacionDA.traerEstacion(pIdEstacion);

            // The first pass reads only the CortesProgramados flag, because whether the cut table
            // is loaded depends on it. The Columns.Contains check lets the query leave that column
            // out; in that case the flag keeps whatever value a new Estacion starts with.
            for (int i = 0; i < vlEstacionTable.Rows.Count; i++)
            {

                if (vlEstacionTable.Columns.Contains("CortesProgramados")) {
                    vlEstacion.CortesProgramados = Boolean.Parse(vlEstacionTable.Rows[i]["CortesProgramados"].ToString());
                }
            }

            if (vlEstacion.CortesProgramados)
            {
                // Each cut row becomes a day number and a TimeSpan. Hora must be text that
                // TimeSpan.Parse accepts, so "06:30" gives 6 hours 30 minutes; anything else
                // throws and aborts the whole call.
                DataTable vlTable = vlEstacionDA.TraerCortesProgramados(pIdEstacion);
                List<CortesEstacion> vlCortesLista = new List<CortesEstacion>();

                for (int i = 0; i < vlTable.Rows.Count; i++)
                {
                    CortesEstacion vlCortesEstacion = new CortesEstacion();

                    vlCortesEstacion.Dia = int.Parse(vlTable.Rows[i]["Dia"].ToString());
                    vlCortesEstacion.Hora = TimeSpan.Parse(vlTable.Rows[i]["Hora"].ToString());

                    vlCortesLista.Add(vlCortesEstacion);
                }

                // If the flag is on but no cut rows exist, the string stays empty and HorasCorte
                // falls back to the station's own HorasCorte column, exactly as if the flag were
                // off.
                if (vlCortesLista.Count > 0)
                {
                    // Serialized through JsonService, so HorasCorte carries either this JSON list
                    // of day/time pairs or the raw column text. Code reading HorasCorte has to
                    // handle both shapes.
                    strCortesProgramados = JsonService.SerializeJSon<List<CortesEstacion>>(vlCortesLista);
                }

            }
            
            // The second pass does the full mapping. It runs after the cut lookup so that the
            // HorasCorte choice below can see strCortesProgramados.
            for (int i = 0; i < vlEstacionTable.Rows.Count; i++)
            {
                vlEstacion.IdEstacion = int.Parse(vlEstacionTable.Rows[i]["IdEstacion"].ToString());
                vlEstacion.NombreEstacion = vlEstacionTable.Rows[i]["NombreEstacion"].ToString();
                vlEstacion.Activo = bool.Parse(vlEstacionTable.Rows[i]["Activo"].ToString());
                vlEstacion.IdBandera = vlEstacionTable.Rows[i]["IdBandera"].ToString();
                vlEstacion.CodigoRedeban = vlEstacionTable.Rows[i]["CodigoRedeban"].ToString();
                vlEstacion.Direccion = vlEstacionTable.Rows[i]["Direccion"].ToString();
                vlEstacion.Telefono = vlEstacionTable.Rows[i]["Telefono"].ToString();
                vlEstacion.Nit = vlEstacionTable.Rows[i]["Nit"].ToString();
                vlEstacion.IdTipoSistema1 = vlEstacionTable.Rows[i]["IdTipoSistema1"].ToString();
                vlEstacion.IdTipoSistema2 = vlEstacionTable.Rows[i]["IdTipoSistema2"].ToString();
                vlEstacion.IdTipoSistema3 = vlEstacionTable.Rows[i]["IdTipoSistema3"].ToString();
                // A DBNull becomes an empty string, so an empty CodigoEDSSistema leaves the
                // property at its initial value instead of throwing. Non-empty text that is not an
                // integer still throws FormatException. The list methods such as TraerEstaciones
                // store -1 for the same case instead.
                if (vlEstacionTable.Rows[i]["CodigoEDSSistema1"].ToString() != "")
                {
                    vlEstacion.CodigoEDSSistema1 = int.Parse(vlEstacionTable.Rows[i]["CodigoEDSSistema1"].ToString());
                }
                if (vlEstacionTable.Rows[i]["CodigoEDSSistema2"].ToString() != "")
                {
                    vlEstacion.CodigoEDSSistema2 = int.Parse(vlEstacionTable.Rows[i]["CodigoEDSSistema2"].ToString());
                }
                if (vlEstacionTable.Rows[i]["CodigoEDSSistema3"].ToString() != "")
                {
                    vlEstacion.CodigoEDSSistema3 = int.Parse(vlEstacionTable.Rows[i]["CodigoEDSSistema3"].ToString());
                }
                vlEstacion.mqttURL = vlEstacionTable.Rows[i]["MQTTURL"].ToString();
                vlEstacion.mqttUser = vlEstacionTable.Rows[i]["MQTTUser"].ToString();
                vlEstacion.mqttPass = vlEstacionTable.Rows[i]["MQTTPass"].ToString();
                vlEstacion.CalificacionDian = vlEstacionTable.Rows[i]["CalificacionDian"].ToString();
                vlEstacion.IdControladorEDS = vlEstacionTable.Rows[i]["IdControladorEDS"].ToString();
                vlEstacion.PCC = vlEstacionTable.Rows[i]["PCC"].ToString();
                // MQTTSSL, IdPropietarioEDS and CerrarTurnoEnCorte have no empty-check, so a
                // DBNull in any of them throws FormatException.
                vlEstacion.mqttSSL = Boolean.Parse(vlEstacionTable.Rows[i]["MQTTSSL"].ToString());
                vlEstacion.IdPropietarioEDS = int.Parse(vlEstacionTable.Rows[i]["IdPropietarioEDS"].ToString());
                // Chooses the source of HorasCorte. Example: with two cut rows, HorasCorte holds
                // the two-entry JSON list and the HorasCorte column is ignored; with none, the
                // column text is copied as it is.
                if (strCortesProgramados == "")
                {
                    vlEstacion.HorasCorte = vlEstacionTable.Rows[i]["HorasCorte"].ToString();
                } else {
                    vlEstacion.HorasCorte = strCortesProgramados;
                }

                vlEstacion.cerrarTurnoEnCorte = Boolean.Parse(vlEstacionTable.Rows[i]["CerrarTurnoEnCorte"].ToString());
                vlEstacion.EncabezadoRecibo = vlEstacionTable.Rows[i]["EncabezadoRecibo"].ToString();
                vlEstacion.PieDePaginaRecibo = vlEstacionTable.Rows[i]["PieDePaginaRecibo"].ToString();
                // ResolucionComun defaults to true, and only a non-null column overrides it. The
                // direct (bool) cast requires the column to come back as a Boolean; any other type
                // throws InvalidCastException.
                vlEstacion.ResolucionComun = true;
                if(!DBNull.Value.Equals(vlEstacionTable.Rows[i]["ResolucionComun"]))
                {
                    vlEstacion.ResolucionComun = (bool)vlEstacionTable.Rows[i]["ResolucionComun"];
                }
            }

            // FechaServidor is the local clock of the process running this code at the moment of
            // the call, not a database value. NumCorte comes from a separate query that runs after
            // the row mapping.
            vlEstacion.FechaServidor = System.DateTime.Now;
            vlEstacion.NumCorte = vlEstacionDA.traerUltimoCorte(pIdEstacion);


            //Fin consulta de Estacion
            return vlEstacion;
        }
        /// <summary>
        /// Thin pass-through: links the credit authorization to the sale in the data layer and
        /// returns its bool unchanged.
        /// </summary>
        public bool RegistrarVentaAutorizacionCanastilla(int idAutorizacionCreditoCanasta, int idVentaCanastilla)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            return vlEstacionDA.RegistrarVentaAutorizacionCanastilla(idAutorizacionCreditoCanasta, idVentaCanastilla);
        }

        /// <summary>
        /// traerParametro
        /// </summary>
        public Parametro traerParametro(string pIdParametro, string pAmbiente)
        {
            //consulta de Parametros
            EstacionDA vlEstacionDA = new EstacionDA();
            Parametro vlParametro = new Parametro();

            // Looks the parameter up by id and environment. Zero rows return a Parametro with
            // nothing set, and with several rows the last one wins. Nombre is read from the column
            // named Parametro.
            DataTable vlParametroTable = vlEstacionDA.traerParametro(pIdParametro, pAmbiente);
            for (int i = 0; i < vlParametroTable.Rows.Count; i++)
            {
                vlParametro.IdParametro = vlParametroTable.Rows[i]["IdParametro"].ToString();
                vlParametro.Nombre = vlParametroTable.Rows[i]["Parametro"].ToString();
                vlParametro.Valor = vlParametroTable.Rows[i]["Valor"].ToString();
                // Convert.ToDateTime on the raw object converts a DateTime column directly, but a
                // DBNull there throws InvalidCastException.
                vlParametro.FechaActualizacion = Convert.ToDateTime(vlParametroTable.Rows[i]["FechaActualizacion"]);
                vlParametro.Ambiente = vlParametroTable.Rows[i]["Ambiente"].ToString();

            }
            //Fin consulta de Parametros
            return vlParametro;
        }

        /// <summary>
        /// Returns the data layer's update result unchanged and reads nothing back; to see the
        /// stored value again, call traerParametro.
        /// </summary>
        public bool actualizarParametro(string pIdParametro, string pValor, string pAmbiente)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            Parametro vlParametro = new Parametro();

            return vlEstacionDA.actualizarParametro(pIdParametro, pValor, pAmbiente);
        }

        /// <summary>
        /// traerCodigoProductoSistema
        /// </summary>
        public int traerCodigoProductoSistema(int pIdProductoSKY, string pIdTipoSistema)
        {
            //consulta de Codigo Producto
            EstacionDA vlEstacionDA = new EstacionDA();
            // The result starts at 0, which is what the caller gets when no mapping exists for the
            // product and system type. With several rows, the last CodigoProductoSistema read
            // wins.
            int vlCodigoProducto = 0;
            DataTable vlParametroTable = vlEstacionDA.traerCodigoProductoSistema(pIdProductoSKY, pIdTipoSistema);
            for (int i = 0; i < vlParametroTable.Rows.Count; i++)
            {
                vlCodigoProducto = int.Parse(vlParametroTable.Rows[i]["CodigoProductoSistema"].ToString());
            }
            //Fin consulta de Codigo Producto
            return vlCodigoProducto;
        }

        /// <summary>
        /// traerModulosEstacion
        /// </summary>
        public List<EstacionModuloSKY> traerModulosEstacion(int pIdEstacion, string pIdModulo)
        {
            //consulta de Modulos
            EstacionDA vlEstacionDA = new EstacionDA();
            EstacionModuloSKY vlModulo = new EstacionModuloSKY();
            List<EstacionModuloSKY> vlModuloList = new List<EstacionModuloSKY>();
            // pIdModulo is passed to the data layer together with the station id. Which modules
            // come back is decided by that query.
            DataTable vlModuloTable = vlEstacionDA.traerModulosEstacion(pIdEstacion, pIdModulo);
            for (int i = 0; i < vlModuloTable.Rows.Count; i++)
            {
                // A new object is needed per row: the list stores references, so filling one
                // shared instance would leave every entry showing the last row's values.
                vlModulo = new EstacionModuloSKY();
                vlModulo.IdEstacion = int.Parse(vlModuloTable.Rows[i]["IdEstacion"].ToString());
                vlModulo.IdModuloSKY = vlModuloTable.Rows[i]["IdModuloSKY"].ToString();
                // ParametrosConfig is kept as raw text and is not parsed or validated here.
                vlModulo.ParametrosConfig = vlModuloTable.Rows[i]["ParametrosConfig"].ToString();
                vlModuloList.Add(vlModulo);
            }
            //Fin consulta de Modulos
            return vlModuloList;
        }

        public string traerMacSkyVeederRoot(int idEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            // Returns an empty string when the station has no row; otherwise it returns the
            // IdVeederRoot of the last row returned.
            string vlResultado = "";

            DataTable vlEstacionTable = vlEstacionDA.traerMacSkyVeederRoot(idEstacion);
            for (int i = 0; i < vlEstacionTable.Rows.Count; i++)
            {
                vlResultado = vlEstacionTable.Rows[i]["IdVeederRoot"].ToString();
            }
            //Fin consulta de Estacion
            return vlResultado;
        }

        public List<Estacion> TraerEstaciones()
        {
            var vlEstacionDA = new EstacionDA();
            var vlEstacionList = new List<Estacion>();

            // The data layer returns a DataSet here, and only its first table is read. Zero rows
            // give an empty list.
            var vlTable = vlEstacionDA.TraerEstaciones();

            DataRow vlRow;
            Estacion vlEstacion;
            int vlResult;
            for (int i = 0; i < vlTable.Tables[0].Rows.Count; i++)
            {
                vlRow = vlTable.Tables[0].Rows[i];
                vlEstacion = new Estacion();
                // Convert.ToBoolean and Convert.ToInt32 throw InvalidCastException on DBNull,
                // while Convert.ToString turns DBNull into an empty string. So the text columns
                // tolerate nulls, but Activo, IdEstacion and IdPropietarioEDS must be present.
                vlEstacion.Activo = Convert.ToBoolean(vlRow["Activo"]);
                // TryParse marks an empty, null or non-numeric CodigoEDSSistema with -1: "" gives
                // -1 and "1234" gives 1234. The else branch is needed because a failed TryParse
                // leaves vlResult at 0, not -1.
                if (int.TryParse(vlRow["CodigoEDSSistema1"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema1 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema1 = -1;
                if (int.TryParse(vlRow["CodigoEDSSistema2"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema2 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema2 = -1;
                if (int.TryParse(vlRow["CodigoEDSSistema3"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema3 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema3 = -1;
                vlEstacion.IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlEstacion.CodigoRedeban = Convert.ToString(vlRow["CodigoRedeban"]);
                vlEstacion.Direccion = Convert.ToString(vlRow["Direccion"]);
                vlEstacion.IdBandera = Convert.ToString(vlRow["IdBandera"]);
                vlEstacion.IdPropietarioEDS = Convert.ToInt32(vlRow["IdPropietarioEDS"]);
                vlEstacion.IdTipoSistema1 = Convert.ToString(vlRow["IdTipoSistema1"]);
                vlEstacion.IdTipoSistema2 = Convert.ToString(vlRow["IdTipoSistema2"]);
                vlEstacion.IdTipoSistema3 = Convert.ToString(vlRow["IdTipoSistema3"]);
                vlEstacion.mqttPass = Convert.ToString(vlRow["mqttPass"]);
                vlEstacion.mqttURL = Convert.ToString(vlRow["mqttURL"]);
                vlEstacion.mqttUser = Convert.ToString(vlRow["mqttUser"]);
                vlEstacion.Nit = Convert.ToString(vlRow["Nit"]);
                // NombreBandera and NombrePropietario are filled only by this method. The owner
                // and user variants below leave them at their initial values.
                vlEstacion.NombreBandera = Convert.ToString(vlRow["NombreBandera"]);
                vlEstacion.NombreEstacion = Convert.ToString(vlRow["NombreEstacion"]);
                vlEstacion.NombrePropietario = Convert.ToString(vlRow["NombrePropietario"]);
                vlEstacion.Telefono = Convert.ToString(vlRow["Telefono"]);
                vlEstacionList.Add(vlEstacion);
            }
            return vlEstacionList;
        }

        public List<MapeoBeagleModel> traerMapeoBeagle(int pIdEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlMapeoBeagleTable = new DataTable();
            vlMapeoBeagleTable = vlEstacionDA.traerMapeoBeagle(pIdEstacion);
            List<MapeoBeagleModel> vlMapeoBeagleList = new List<MapeoBeagleModel>();

            // Produces one mapping entry per row for the station, with the dispenser id kept as
            // text.
            for (int i = 0; i < vlMapeoBeagleTable.Rows.Count; i++)
            {
                MapeoBeagleModel vlMapeo = new MapeoBeagleModel();
                vlMapeo.IdDispensador = vlMapeoBeagleTable.Rows[i]["IdDispensador"].ToString();
                vlMapeo.IdEstacion = int.Parse(vlMapeoBeagleTable.Rows[i]["IdEstacion"].ToString());
                // IdPosicion receives the station-local position number (NumeroPosicionLocal), not
                // the global IdPosicion, so anything matched against it must use local numbers.
                vlMapeo.IdPosicion = int.Parse(vlMapeoBeagleTable.Rows[i]["NumeroPosicionLocal"].ToString());
                vlMapeoBeagleList.Add(vlMapeo);
            }

            return vlMapeoBeagleList;
        }

        public List<MapeoBeagleResolucionModel> traerMapeoBeagleResolucion(int pIdEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlMapeoBeagleTable = new DataTable();
            vlMapeoBeagleTable = vlEstacionDA.traerMapeoBeagleResolucion(pIdEstacion);
            List<MapeoBeagleResolucionModel> vlMapeoBeagleList = new List<MapeoBeagleResolucionModel>();

            // Maps one resolution range per row. NumPosLocal, RangoInicial and RangoFinal are
            // parsed as int, so they must be non-null.
            for (int i = 0; i < vlMapeoBeagleTable.Rows.Count; i++)
            {
                MapeoBeagleResolucionModel vlMapeo = new MapeoBeagleResolucionModel();
                vlMapeo.IdResolucion = int.Parse(vlMapeoBeagleTable.Rows[i]["IdResolucion"].ToString());
                // IdResolucionCanastilla becomes 0 when the column is null. Otherwise the direct
                // (int) cast requires an Int32 column; a value of another numeric type throws
                // InvalidCastException.
                vlMapeo.IdResolucionCanastilla = 0;
                if (!DBNull.Value.Equals(vlMapeoBeagleTable.Rows[i]["IdResolucionCanastilla"]))
                {
                    vlMapeo.IdResolucionCanastilla = (int)vlMapeoBeagleTable.Rows[i]["IdResolucionCanastilla"];
                }
                vlMapeo.NumPosLocal = int.Parse(vlMapeoBeagleTable.Rows[i]["NumPosLocal"].ToString());
                vlMapeo.RangoInicial = int.Parse(vlMapeoBeagleTable.Rows[i]["RangoInicial"].ToString());
                vlMapeo.RangoFinal = int.Parse(vlMapeoBeagleTable.Rows[i]["RangoFinal"].ToString());
                // Defaults to false when the column is null, whereas traerEstacion defaults the
                // station's ResolucionComun flag to true.
                vlMapeo.ResolucionComun = false;
                if (!DBNull.Value.Equals(vlMapeoBeagleTable.Rows[i]["ResolucionComun"]))
                {
                    vlMapeo.ResolucionComun = (bool)vlMapeoBeagleTable.Rows[i]["ResolucionComun"];
                }
                vlMapeoBeagleList.Add(vlMapeo);
            }

            return vlMapeoBeagleList;
        }

        public List<Estacion> TraerEstacionesPropietario(int idPropietarioEDS)
        {
            var vlEstacionDA = new EstacionDA();
            var vlEstacionList = new List<Estacion>();

            var vlTable = vlEstacionDA.TraerEstacionesPropietario(idPropietarioEDS);

            DataRow vlRow;
            Estacion vlEstacion;
            int vlResult;
            // Uses the same first-table read and the same -1 markers for CodigoEDSSistema as
            // TraerEstaciones, filtered by owner.
            for (int i = 0; i < vlTable.Tables[0].Rows.Count; i++)
            {
                vlRow = vlTable.Tables[0].Rows[i];
                vlEstacion = new Estacion();
                vlEstacion.Activo = Convert.ToBoolean(vlRow["Activo"]);
                if (int.TryParse(vlRow["CodigoEDSSistema1"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema1 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema1 = -1;
                if (int.TryParse(vlRow["CodigoEDSSistema2"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema2 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema2 = -1;
                if (int.TryParse(vlRow["CodigoEDSSistema3"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema3 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema3 = -1;
                // IdPropietarioEDS, NombreBandera and NombrePropietario are not read in this
                // variant, so they keep their initial values even though the stations were
                // selected by owner.
                vlEstacion.IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlEstacion.CodigoRedeban = Convert.ToString(vlRow["CodigoRedeban"]);
                vlEstacion.Direccion = Convert.ToString(vlRow["Direccion"]);
                vlEstacion.IdBandera = Convert.ToString(vlRow["IdBandera"]);
                vlEstacion.IdTipoSistema1 = Convert.ToString(vlRow["IdTipoSistema1"]);
                vlEstacion.IdTipoSistema2 = Convert.ToString(vlRow["IdTipoSistema2"]);
                vlEstacion.IdTipoSistema3 = Convert.ToString(vlRow["IdTipoSistema3"]);
                vlEstacion.mqttPass = Convert.ToString(vlRow["mqttPass"]);
                vlEstacion.mqttURL = Convert.ToString(vlRow["mqttURL"]);
                vlEstacion.mqttUser = Convert.ToString(vlRow["mqttUser"]);
                vlEstacion.Nit = Convert.ToString(vlRow["Nit"]);
                vlEstacion.NombreEstacion = Convert.ToString(vlRow["NombreEstacion"]);
                vlEstacion.Telefono = Convert.ToString(vlRow["Telefono"]);
                vlEstacionList.Add(vlEstacion);
            }
            return vlEstacionList;
        }

        public int traerIdVenta(int idEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            // Returns 0 when no row comes back; otherwise it returns the IdVenta of the last row,
            // parsed as int.
            int vlCodigoVenta = 0;
            DataTable vlVentaTable = new DataTable();
            vlVentaTable = vlEstacionDA.traerIdVenta(idEstacion);
            for (int i = 0; i < vlVentaTable.Rows.Count; i++)
            {
                vlCodigoVenta = int.Parse(vlVentaTable.Rows[i]["IdVenta"].ToString());
            }
            return vlCodigoVenta;
        }

        public List<Estacion> TraerEstacionesUsuario(int idUsuario)
        {
            var vlEstacionDA = new EstacionDA();
            var vlEstacionList = new List<Estacion>();

            var vlTable = vlEstacionDA.TraerEstacionesUsuario(idUsuario);

            DataRow vlRow;
            Estacion vlEstacion;
            int vlResult;
            // Same first-table mapping and -1 markers as TraerEstaciones, filtered by user.
            for (int i = 0; i < vlTable.Tables[0].Rows.Count; i++)
            {
                vlRow = vlTable.Tables[0].Rows[i];
                vlEstacion = new Estacion();
                vlEstacion.Activo = Convert.ToBoolean(vlRow["Activo"]);
                // CalificacionDian is read only in this list variant; IdPropietarioEDS and the two
                // name columns are not read here.
                vlEstacion.CalificacionDian = Convert.ToString(vlRow["CalificacionDian"]);
                if (int.TryParse(vlRow["CodigoEDSSistema1"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema1 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema1 = -1;
                if (int.TryParse(vlRow["CodigoEDSSistema2"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema2 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema2 = -1;
                if (int.TryParse(vlRow["CodigoEDSSistema3"].ToString(), out vlResult))
                    vlEstacion.CodigoEDSSistema3 = vlResult;
                else
                    vlEstacion.CodigoEDSSistema3 = -1;
                vlEstacion.CodigoRedeban = Convert.ToString(vlRow["CodigoRedeban"]);
                vlEstacion.Direccion = Convert.ToString(vlRow["Direccion"]);
                vlEstacion.IdBandera = Convert.ToString(vlRow["IdBandera"]);
                vlEstacion.IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlEstacion.IdTipoSistema1 = Convert.ToString(vlRow["IdTipoSistema1"]);
                vlEstacion.IdTipoSistema2 = Convert.ToString(vlRow["IdTipoSistema2"]);
                vlEstacion.IdTipoSistema3 = Convert.ToString(vlRow["IdTipoSistema3"]);
                vlEstacion.mqttPass = Convert.ToString(vlRow["mqttPass"]);
                vlEstacion.mqttURL = Convert.ToString(vlRow["mqttURL"]);
                vlEstacion.mqttUser = Convert.ToString(vlRow["mqttUser"]);
                vlEstacion.Nit = Convert.ToString(vlRow["Nit"]);
                vlEstacion.NombreEstacion = Convert.ToString(vlRow["NombreEstacion"]);
                vlEstacion.Telefono = Convert.ToString(vlRow["Telefono"]);
                vlEstacionList.Add(vlEstacion);
            }
            return vlEstacionList;
        }

        /// <summary>
        /// traerDispensadores
        /// </summary>
        public List<Dispensador> traerDispensadores(int pIdEstacion)
        {
            //consulta de Dispensadores
            EstacionDA vlEstacionDA = new EstacionDA();
            List<Dispensador> vlDsipensadoresList = new List<Dispensador>();
            DataTable vlDispensadorTable = vlEstacionDA.traerDispensadores(pIdEstacion);
            // Returns every dispenser of the station, active or not, unlike
            // traerDispensadoresEstacion, which drops inactive ones. NumeroIslaLocal,
            // NumeroDispensadorLocal and Activo must be non-null or parsing throws.
            for (int i = 0; i < vlDispensadorTable.Rows.Count; i++)
            {
                Dispensador vlDispensador = new Dispensador();
                vlDispensador.idDispensador = vlDispensadorTable.Rows[i]["IdDispensador"].ToString();
                vlDispensador.numeroIslaLocal = int.Parse(vlDispensadorTable.Rows[i]["NumeroIslaLocal"].ToString());
                vlDispensador.numeroDispensadorLocal = int.Parse(vlDispensadorTable.Rows[i]["NumeroDispensadorLocal"].ToString());
                vlDispensador.marca = vlDispensadorTable.Rows[i]["Marca"].ToString();
                vlDispensador.modelo = vlDispensadorTable.Rows[i]["Modelo"].ToString();
                vlDispensador.activo = bool.Parse(vlDispensadorTable.Rows[i]["Activo"].ToString());
                vlDsipensadoresList.Add(vlDispensador);
            }
            //Fin consulta de Dispensadores
            return vlDsipensadoresList;
        }

        /// <summary>
        /// traerDatafonos
        /// </summary>
        public List<Datafono> traerDatafonos(int pIdEstacion)
        {
            //consulta de Datafonos
            EstacionDA vlEstacionDA = new EstacionDA();
            List<Datafono> vlDatafonosList = new List<Datafono>();
            DataTable vlDatafonoTable = vlEstacionDA.traerDatafonos(pIdEstacion);
            // Maps one card terminal per row. IdDatafono and IdCorto stay as text, while
            // IdEstacion and Activo must parse.
            for (int i = 0; i < vlDatafonoTable.Rows.Count; i++)
            {
                Datafono vlDatafono = new Datafono();
                vlDatafono.idDatafono = vlDatafonoTable.Rows[i]["IdDatafono"].ToString();
                vlDatafono.idCorto = vlDatafonoTable.Rows[i]["IdCorto"].ToString();
                vlDatafono.idEstacion = int.Parse(vlDatafonoTable.Rows[i]["IdEstacion"].ToString());
                vlDatafono.activo = bool.Parse(vlDatafonoTable.Rows[i]["Activo"].ToString());
                vlDatafonosList.Add(vlDatafono);
            }
            //Fin consulta de Datafonos
            return vlDatafonosList;
        }

        public void sincronizarTransacciones()
        {

        }

        /// <summary>
        /// traerUsuariosCredibanco
        /// </summary>
        public List<UsuarioCredibanco> traerUsuariosCredibanco(int idEstacion)
        {
            //consulta de Usuarios
            EstacionDA vlEstacionDA = new EstacionDA();
            List<UsuarioCredibanco> vlUsuariosList = new List<UsuarioCredibanco>();
            DataTable vlUsuariosTable = vlEstacionDA.traerUsuariosCredibanco(idEstacion);
            // Copies the stored Usuario, Clave, CodigoUnico, Comercio and Correo text as it is,
            // without transforming it. A null in any of them becomes an empty string, but a null
            // idEstacion throws.
            for (int i = 0; i < vlUsuariosTable.Rows.Count; i++)
            {
                UsuarioCredibanco vlUsuario = new UsuarioCredibanco();
                vlUsuario.idEstacion = int.Parse(vlUsuariosTable.Rows[i]["idEstacion"].ToString());
                vlUsuario.Usuario = vlUsuariosTable.Rows[i]["Usuario"].ToString();
                vlUsuario.Clave = vlUsuariosTable.Rows[i]["Clave"].ToString();
                vlUsuario.CodigoUnico = vlUsuariosTable.Rows[i]["CodigoUnico"].ToString();
                vlUsuario.Comercio = vlUsuariosTable.Rows[i]["Comercio"].ToString();
                vlUsuario.Correo = vlUsuariosTable.Rows[i]["Correo"].ToString();
                vlUsuariosList.Add(vlUsuario);
            }
            //Fin consulta de Usuarios
            return vlUsuariosList;
        }

        public List<Dispensador> traerDispensadoresEstacion(int pIdEstacion, string pImei, DataTable pHoraFeliz)
        {
            //consulta de Dispensadores
            EstacionDA vlEstacionDA = new EstacionDA();

            DataTable vlTablaDispensadores = new DataTable();
            // The data layer filters by both station and terminal IMEI, so the same station can
            // yield different dispenser lists for different terminals.
            vlTablaDispensadores = vlEstacionDA.traerDispensadoresEstacion(pIdEstacion, pImei);
            List<Dispensador> vlDsipensadoresList = new List<Dispensador>();
            for (int i = 0; i < vlTablaDispensadores.Rows.Count; i++)
            {
                // Rows whose Activo is false are skipped entirely, so the list holds only active
                // dispensers. Activo is still parsed for every row, so a null there throws even
                // for a dispenser that would be skipped.
                if (bool.Parse(vlTablaDispensadores.Rows[i]["Activo"].ToString()))
                {
                    Dispensador vlDispensador = new Dispensador();
                    vlDispensador.idDispensador = vlTablaDispensadores.Rows[i]["IdDispensador"].ToString();
                    vlDispensador.numeroDispensadorLocal = int.Parse(vlTablaDispensadores.Rows[i]["NumeroDispensadorLocal"].ToString());
                    vlDispensador.idEstacion = int.Parse(vlTablaDispensadores.Rows[i]["IdEstacion"].ToString());
                    vlDispensador.ipLocal = vlTablaDispensadores.Rows[i]["IpLocal"].ToString();
                    
                    //Traer posiciones del dispensador
                    DispensadorBL vlDispensadorBL = new DispensadorBL();
                    // Makes one traerPosicionesDispensador call per active dispenser to attach its
                    // positions. pHoraFeliz is only passed through here and is not read by this
                    // method.
                    List<Posicion> vlPosicionList = vlDispensadorBL.traerPosicionesDispensador(vlDispensador.idDispensador, pHoraFeliz);
                    vlDispensador.posicionesList = vlPosicionList;

                    vlDsipensadoresList.Add(vlDispensador);
                }
                
            }
            //Fin consulta de Dispensadores
            return vlDsipensadoresList;
        }

        public DataTable traerHoraFelizEstacion(int pIdEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlResult = new DataTable();

            // Returns the query's DataTable as it is, without mapping; its type is what
            // traerDispensadoresEstacion takes as pHoraFeliz.
            vlResult = vlEstacionDA.traerHoraFelizEstacion(pIdEstacion);
            return vlResult;
        }

        public List<Islero> traerIslerosEstacion(int pIdEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlIslerosTable = new DataTable();
            vlIslerosTable = vlEstacionDA.traerIslerosEstacion(pIdEstacion);
            List<Islero> vlIslerosList = new List<Islero>();

            // Maps each islero row. Cedula, Nombres, Apellidos and Clave are copied as text, and
            // IdIslero and IdEstacion must parse as int.
            for (int i = 0; i < vlIslerosTable.Rows.Count; i++)
            {
                Islero vlIslero = new Islero();
                vlIslero.idIslero = int.Parse(vlIslerosTable.Rows[i]["IdIslero"].ToString());
                vlIslero.idEstacion = int.Parse(vlIslerosTable.Rows[i]["IdEstacion"].ToString());
                vlIslero.cedula = vlIslerosTable.Rows[i]["Cedula"].ToString();
                vlIslero.nombres = vlIslerosTable.Rows[i]["Nombres"].ToString();
                vlIslero.apellidos = vlIslerosTable.Rows[i]["Apellidos"].ToString();
                vlIslero.clave = vlIslerosTable.Rows[i]["Clave"].ToString();
                vlIslerosList.Add(vlIslero);
            }

            return vlIslerosList;
        }

        public List<Islero> traerIslerosEstacionManto(int pIdEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlIslerosTable = new DataTable();
            // Uses the same row mapping as traerIslerosEstacion; only the data-layer query
            // differs.
            vlIslerosTable = vlEstacionDA.traerIslerosEstacionManto(pIdEstacion);
            List<Islero> vlIslerosList = new List<Islero>();

            for (int i = 0; i < vlIslerosTable.Rows.Count; i++)
            {
                Islero vlIslero = new Islero();
                vlIslero.idIslero = int.Parse(vlIslerosTable.Rows[i]["IdIslero"].ToString());
                vlIslero.idEstacion = int.Parse(vlIslerosTable.Rows[i]["IdEstacion"].ToString());
                vlIslero.cedula = vlIslerosTable.Rows[i]["Cedula"].ToString();
                vlIslero.nombres = vlIslerosTable.Rows[i]["Nombres"].ToString();
                vlIslero.apellidos = vlIslerosTable.Rows[i]["Apellidos"].ToString();
                vlIslero.clave = vlIslerosTable.Rows[i]["Clave"].ToString();
                vlIslerosList.Add(vlIslero);
            }

            return vlIslerosList;
        }

        public List<Terminal> traerTerminalesEstacion(int pIdEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlTerminalesTable = new DataTable();
            vlTerminalesTable = vlEstacionDA.traerTerminalesEstacion(pIdEstacion);
            List<Terminal> vlTerminalesList = new List<Terminal>();

            for (int i = 0; i < vlTerminalesTable.Rows.Count; i++)
            {
                Terminal vlTerminal = new Terminal();
                vlTerminal.idEstacion = int.Parse(vlTerminalesTable.Rows[i]["IdEstacion"].ToString());
                vlTerminal.numeroTerminalLocal = int.Parse(vlTerminalesTable.Rows[i]["NumeroTerminalLocal"].ToString());
                vlTerminal.imei = vlTerminalesTable.Rows[i]["imei"].ToString();
                // FechaUltimaActualizacionCreditos must render exactly as four-digit year, month,
                // day, then 24-hour hours, minutes and seconds, separated by "-", a space and ":".
                // Parsing uses the invariant culture, so any other layout, or a null rendered as
                // an empty string, throws FormatException.
                vlTerminal.FechaUltimaActualizacionCreditos = DateTime.ParseExact(vlTerminalesTable.Rows[i]["FechaUltimaActualizacionCreditos"].ToString(), "yyyy-MM-dd HH:mm:ss",CultureInfo.InvariantCulture);
                vlTerminal.tipo = vlTerminalesTable.Rows[i]["Tipo"].ToString();
                vlTerminal.imprimir = bool.Parse(vlTerminalesTable.Rows[i]["Imprimir"].ToString());
                vlTerminalesList.Add(vlTerminal);
            }

            return vlTerminalesList;
        }

        public List<FormaPago> traerFormasPago(int pIdEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlFormasPagoTable = new DataTable();
            // Maps each payment method. idFormaPago stays as text, and VisiblePOS must be "True"
            // or "False" for bool.Parse.
            vlFormasPagoTable = vlEstacionDA.traerFormasPago(pIdEstacion);
            List<FormaPago> vlFormasPagoList = new List<FormaPago>();

            for (int i = 0; i < vlFormasPagoTable.Rows.Count; i++)
            {
                FormaPago vlFormasPago = new FormaPago();
                vlFormasPago.idFormaPago = vlFormasPagoTable.Rows[i]["idFormaPago"].ToString();
                vlFormasPago.formaPago = vlFormasPagoTable.Rows[i]["FormaPago"].ToString();
                vlFormasPago.visiblePOS = bool.Parse(vlFormasPagoTable.Rows[i]["VisiblePOS"].ToString());
                vlFormasPagoList.Add(vlFormasPago);
            }

            return vlFormasPagoList;
        }

        public List<Terminal> traerTerminal(string pImei)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlTerminalesTable = new DataTable();
            // Returns a list even though it looks up a single IMEI: an empty list means the IMEI
            // is unknown, and if several rows match, every one is returned.
            vlTerminalesTable = vlEstacionDA.traerTerminal(pImei);
            List<Terminal> vlTerminalesList = new List<Terminal>();

            for (int i = 0; i < vlTerminalesTable.Rows.Count; i++)
            {
                Terminal vlTerminal = new Terminal();
                vlTerminal.idEstacion = int.Parse(vlTerminalesTable.Rows[i]["IdEstacion"].ToString());
                vlTerminal.numeroTerminalLocal = int.Parse(vlTerminalesTable.Rows[i]["NumeroTerminalLocal"].ToString());
                vlTerminal.imei = vlTerminalesTable.Rows[i]["imei"].ToString();
                vlTerminal.FechaUltimaActualizacionCreditos = DateTime.ParseExact(vlTerminalesTable.Rows[i]["FechaUltimaActualizacionCreditos"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                vlTerminal.tipo = vlTerminalesTable.Rows[i]["Tipo"].ToString();
                vlTerminal.imprimir = bool.Parse(vlTerminalesTable.Rows[i]["Imprimir"].ToString());
                // lectorBanda is read from the column named LectorTerminal, a column
                // traerTerminalesEstacion does not read.
                vlTerminal.lectorBanda = bool.Parse(vlTerminalesTable.Rows[i]["LectorTerminal"].ToString());
                // IdResolucion is 0 when the Resolucion column is null. Otherwise the direct (int)
                // cast requires an Int32 column.
                vlTerminal.IdResolucion = 0;
                if (!DBNull.Value.Equals(vlTerminalesTable.Rows[i]["Resolucion"]))
                {
                    vlTerminal.IdResolucion = (int)vlTerminalesTable.Rows[i]["Resolucion"];
                }

                vlTerminalesList.Add(vlTerminal);
            }

            return vlTerminalesList;
        }

        public List<Posicion> traerPosiciones(int pIdEstacion)
        {
            //consulta de Posiciones
            var vlEstacionDA = new EstacionDA();
            List<Posicion> vlPosicionesList = new List<Posicion>();
            // Each position row also carries its dispenser and island identifiers and local
            // numbers, so callers can group positions without extra queries. All integer columns
            // must be non-null.
            DataTable vlPosicionesTable = vlEstacionDA.traerPosiciones(pIdEstacion);
            for (int i = 0; i < vlPosicionesTable.Rows.Count; i++)
            {
                Posicion vlPosiciones = new Posicion();
                vlPosiciones.idPosicion = int.Parse(vlPosicionesTable.Rows[i]["IdPosicion"].ToString());
                vlPosiciones.numeroPosicionLocal = int.Parse(vlPosicionesTable.Rows[i]["NumeroPosicionLocal"].ToString());
                vlPosiciones.numeroGrados = int.Parse(vlPosicionesTable.Rows[i]["NumeroGrados"].ToString());
                vlPosiciones.activo = bool.Parse(vlPosicionesTable.Rows[i]["Activo"].ToString());
                vlPosiciones.idDispensador = vlPosicionesTable.Rows[i]["IdDispensador"].ToString();
                vlPosiciones.numeroDispensadorLocal = int.Parse(vlPosicionesTable.Rows[i]["NumeroDispensadorLocal"].ToString());
                vlPosiciones.idIsla = int.Parse(vlPosicionesTable.Rows[i]["IdIsla"].ToString());
                vlPosiciones.numeroIslaLocal = int.Parse(vlPosicionesTable.Rows[i]["NumeroIslaLocal"].ToString());
                vlPosicionesList.Add(vlPosiciones);
            }
            //Fin consulta de Posiciones
            return vlPosicionesList;
        }

        /// <summary>
        /// traerGrados
        /// </summary>
        public List<Grado> traerGrados(int pIdEstacion)
        {
            //consulta de Grados
            EstacionDA vlEstacionDA = new EstacionDA();
            List<Grado> vlGradosList = new List<Grado>();
            // Each grade row links dispenser, position, tank and price level, and all of these
            // integer columns must be non-null.
            DataTable vlGradosTable = vlEstacionDA.traerGrados(pIdEstacion);
            for (int i = 0; i < vlGradosTable.Rows.Count; i++)
            {
                Grado vlGrado = new Grado();
                vlGrado.idDispensador = vlGradosTable.Rows[i]["IdDispensador"].ToString();
                vlGrado.numeroDispensadorLocal = int.Parse(vlGradosTable.Rows[i]["NumeroDispensadorLocal"].ToString());
                vlGrado.idGrado = int.Parse(vlGradosTable.Rows[i]["IdGrado"].ToString());
                vlGrado.numeroGradoLocal = int.Parse(vlGradosTable.Rows[i]["NumeroGradoLocal"].ToString());
                vlGrado.idPosicion = int.Parse(vlGradosTable.Rows[i]["IdPosicion"].ToString());
                vlGrado.numeroPosicionLocal = int.Parse(vlGradosTable.Rows[i]["NumeroPosicionLocal"].ToString());
                vlGrado.familiaProducto = vlGradosTable.Rows[i]["FamiliaProducto"].ToString();
                vlGrado.idTanque = int.Parse(vlGradosTable.Rows[i]["idTanque"].ToString());
                vlGrado.numeroTanqueLocal = int.Parse(vlGradosTable.Rows[i]["NumeroTanqueLocal"].ToString());
                vlGrado.idNivelPrecio = int.Parse(vlGradosTable.Rows[i]["idNivelPrecio"].ToString());
                vlGrado.nivelPrecio = int.Parse(vlGradosTable.Rows[i]["NivelPrecio"].ToString());
                // A missing price becomes 0 instead of throwing, so a grade with no price at its
                // level shows a price of 0 rather than failing the whole list.
                if (vlGradosTable.Rows[i]["Precio"].Equals(DBNull.Value))
                {
                    vlGrado.precio = 0;
                }
                else
                {
                    vlGrado.precio = decimal.Parse(vlGradosTable.Rows[i]["Precio"].ToString());
                }
                vlGrado.activo = bool.Parse(vlGradosTable.Rows[i]["activo"].ToString());
                vlGradosList.Add(vlGrado);
            }
            //Fin consulta de Grados
            return vlGradosList;
        }

        /// <summary>
        /// traerIslas
        /// </summary>
        public List<Isla> traerIslas(int pIdEstacion)
        {
            //consulta de Islas
            EstacionDA vlEstacionDA = new EstacionDA();
            List<Isla> vlIslaList = new List<Isla>();
            // Uses the same mapping as traerIslasSinTurno, but over every island of the station,
            // whether or not it has a turn.
            DataTable vlIslaTable = vlEstacionDA.traerIslas(pIdEstacion);
            for (int i = 0; i < vlIslaTable.Rows.Count; i++)
            {
                Isla vlIsla = new Isla();
                vlIsla.idIsla = int.Parse(vlIslaTable.Rows[i]["IdIsla"].ToString());
                vlIsla.numeroLocal = int.Parse(vlIslaTable.Rows[i]["NumeroIslaLocal"].ToString());
                vlIsla.activo = bool.Parse(vlIslaTable.Rows[i]["Activo"].ToString());
                vlIslaList.Add(vlIsla);
            }
            //Fin consulta de Islas
            return vlIslaList;
        }

        public List<PrecioProducto> traerPreciosProducto(int pIdEstacion)
        {
            //consulta de Precios Producto
            EstacionDA vlEstacionDA = new EstacionDA();
            List<PrecioProducto> vlPrecioProdctoList = new List<PrecioProducto>();
            // Maps each product price. The decimal text is parsed under the current culture, the
            // same culture that turns a decimal column into text, so the value carries over.
            DataTable vlPrecioProductoTable = vlEstacionDA.traerPreciosProducto(pIdEstacion);
            for (int i = 0; i < vlPrecioProductoTable.Rows.Count; i++)
            {
                PrecioProducto vlPrecioProducto = new PrecioProducto();
                vlPrecioProducto.idPrecioProducto = int.Parse(vlPrecioProductoTable.Rows[i]["IdPrecioProducto"].ToString());
                vlPrecioProducto.precio = decimal.Parse(vlPrecioProductoTable.Rows[i]["Precio"].ToString());
                vlPrecioProducto.idFamiliaProducto = vlPrecioProductoTable.Rows[i]["IdFamiliaProducto"].ToString();
                vlPrecioProducto.familiaProducto = vlPrecioProductoTable.Rows[i]["FamiliaProducto"].ToString();
                vlPrecioProducto.idNivelPrecio = int.Parse(vlPrecioProductoTable.Rows[i]["IdNivelPrecio"].ToString());
                // nivelPrecio is kept as text here, while the Grado entity holds the level as an
                // int.
                vlPrecioProducto.nivelPrecio = vlPrecioProductoTable.Rows[i]["NivelPrecio"].ToString();
                vlPrecioProdctoList.Add(vlPrecioProducto);
            }
            //Fin consulta de Precios Producto
            return vlPrecioProdctoList;
        }

        public List<Tanque> traerTanques(int pIdEstacion)
        {
            //consulta de Tanques
            EstacionDA vlEstacionDA = new EstacionDA();
            List<Tanque> vlTanquesList = new List<Tanque>();
            // Maps each tank. VolumenTanque and AlturaTanque are parsed as double, and every
            // numeric column must be non-null.
            DataTable vlTanquesTable = vlEstacionDA.traerTanques(pIdEstacion);
            for (int i = 0; i < vlTanquesTable.Rows.Count; i++)
            {
                Tanque vlTanque = new Tanque();
                vlTanque.idTanque = int.Parse(vlTanquesTable.Rows[i]["IdTanque"].ToString());
                vlTanque.numeroTanqueLocal = int.Parse(vlTanquesTable.Rows[i]["NumeroTanqueLocal"].ToString());
                vlTanque.volumenTanque = double.Parse(vlTanquesTable.Rows[i]["VolumenTanque"].ToString());
                vlTanque.alturaTanque = double.Parse(vlTanquesTable.Rows[i]["AlturaTanque"].ToString());
                // activo is read from the column named Activa.
                vlTanque.activo = bool.Parse(vlTanquesTable.Rows[i]["Activa"].ToString());
                vlTanque.idProducto = int.Parse(vlTanquesTable.Rows[i]["IdProducto"].ToString());
                vlTanque.nombreProducto = vlTanquesTable.Rows[i]["NombreProducto"].ToString();
                // Builds a display label from the local number and the product name: tank 3 with
                // product "Diesel" gives "3 - Diesel".
                vlTanque.numeroYNombreProducto = vlTanquesTable.Rows[i]["NumeroTanqueLocal"].ToString() + " - " + vlTanquesTable.Rows[i]["NombreProducto"].ToString();
                vlTanque.familiaProducto = vlTanquesTable.Rows[i]["FamiliaProducto"].ToString();
                vlTanque.numeroTanqueVeederRoot = int.Parse(vlTanquesTable.Rows[i]["NumeroTanqueVeederRoot"].ToString());
                vlTanquesList.Add(vlTanque);
            }
            //Fin consulta de Tanques
            return vlTanquesList;
        }

        public List<Isla> traerIslasTurno(int pIdEstacion, string pPosicionesTurno)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            List<Isla> vlListaIsla = new List<Isla>();
            try
            {
                // pPosicionesTurno is passed as text straight to the data layer, which decides how
                // the turn's positions select islands.
                DataTable vlIslaDataResumen = vlEstacionDA.traerIslasTurno(pIdEstacion, pPosicionesTurno);
                for (int i = 0; i < vlIslaDataResumen.Rows.Count; i++)
                {
                    Isla vlIsla = new Isla();
                    vlIsla.IdEstacion = int.Parse(vlIslaDataResumen.Rows[i]["IdEstacion"].ToString());
                    vlIsla.idIsla = int.Parse(vlIslaDataResumen.Rows[i]["IdIsla"].ToString());
                    vlIsla.numeroLocal = int.Parse(vlIslaDataResumen.Rows[i]["NumeroIslaLocal"].ToString());
                    // These direct casts require the Activo column to be Boolean and
                    // FechaActualizacion to be DateTime; any other type throws, and that is
                    // handled by the catch below.
                    vlIsla.activo = (bool)vlIslaDataResumen.Rows[i]["Activo"];
                    vlIsla.FechaActualizacion = (DateTime)vlIslaDataResumen.Rows[i]["FechaActualizacion"];
                    vlListaIsla.Add(vlIsla);
                }
                return vlListaIsla;
            }
            catch (Exception vlEx)
            {
                // Any failure, whether in the query, a parse or a cast, ends here with an empty
                // list, so callers cannot tell an error from a turn with no islands. Rows mapped
                // before the failure are not returned.
                return new List<Isla>();
            }


        }

        public bool insertarIsla(Isla pIsla)
        {
            //insertar isla
            EstacionDA vlEstacionDA = new EstacionDA();
            // Forwards the island to the data layer and returns its success flag unchanged;
            // nothing is validated here.
            return vlEstacionDA.insertarIsla(pIsla);

        }

        public bool actualizarTerminal(Terminal pTerminal)
        {
            //actualizar terminal
            EstacionDA vlEstacionDA = new EstacionDA();
            // Forwards the terminal to the data layer and returns its success flag unchanged.
            return vlEstacionDA.actualizarTerminal(pTerminal);

        }

        public bool insertarPrecioProducto(PrecioProducto pPrecioProducto)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            // Forwards the new product price to the data layer and returns its success flag
            // unchanged.
            return vlEstacionDA.insertarPrecioProducto(pPrecioProducto);
        }

        public bool insertarTanque(Tanque pTanque)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            // Forwards the tank to the data layer and returns its success flag unchanged.
            return vlEstacionDA.insertarTanque(pTanque);
        }

        public bool insertarAlturaTanque(int pIdTanque, DateTime pFechaMedicion, decimal pAltura, decimal pAlturaAgua, int pIdIUauario, string pTipoUsuario)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            // Records a manual height reading, with heights for product and for water, stamped
            // with the user id and user type given. The result is the data layer's flag.
            return vlEstacionDA.insertarAlturaTanque(pIdTanque, pFechaMedicion, pAltura, pAlturaAgua, pIdIUauario, pTipoUsuario);
        }

        public bool insertarAlturaTanqueVeederRoot(int pIdEstacion, MensajeAlturaTanque pAlturaTanque)
        {
            EstacionDA vlEstacionDa = new EstacionDA();
            // Stores a height message received for the station and returns the data layer's flag
            // unchanged.
            return vlEstacionDa.insertarAlturaTanqueVeederRoot(pIdEstacion, pAlturaTanque);
        }

        public bool insertarDescargueTanqueVeederRoot(MensajeVeederRootDescargueTanque vlMensajeDescargue)
        {
            var vlObjEstacionDA = new EstacionDA();
            // Stores a tank-delivery message and returns the data layer's flag unchanged.
            return vlObjEstacionDA.insertarDescargueTanqueVeederRoot(vlMensajeDescargue);
        }

        public bool actualizarPreciosProductoProgramados(string pAmbiente)
        {
            var vlObjEstacionDA = new EstacionDA();
            // Applies the scheduled price changes for the given environment entirely in the data
            // layer; no rows are mapped here.
            return vlObjEstacionDA.actualizarPreciosProductoProgramados(pAmbiente);
        }

        public bool sincronizarPreciosProductoProgramadosLocal()
        {
            var vlEstacionDA = new EstacionDA();
            List<Grado> vlGradoList = new List<Grado>();
            // Phase one: loads, for every station, the grade prices that need pushing, and maps
            // each row into a Grado.
            var vlTableGrado = vlEstacionDA.traerPreciosGradosSincronizarLocal();

            for (int i = 0; i < vlTableGrado.Rows.Count; i++)
            {
                Grado vlGrado = new Grado();
                vlGrado.idEstacion = int.Parse(vlTableGrado.Rows[i]["IdEstacion"].ToString());
                vlGrado.idDispensador = vlTableGrado.Rows[i]["IdDispensador"].ToString();
                vlGrado.numeroDispensadorLocal = int.Parse(vlTableGrado.Rows[i]["NumeroDispensadorLocal"].ToString());
                vlGrado.idGrado = int.Parse(vlTableGrado.Rows[i]["IdGrado"].ToString());
                vlGrado.numeroGradoLocal = int.Parse(vlTableGrado.Rows[i]["NumeroGradoLocal"].ToString());
                vlGrado.idPosicion = int.Parse(vlTableGrado.Rows[i]["IdPosicion"].ToString());
                vlGrado.numeroPosicionLocal = int.Parse(vlTableGrado.Rows[i]["NumeroPosicionLocal"].ToString());
                // familiaProducto receives the IdFamiliaProducto column here, whereas traerGrados
                // fills it from FamiliaProducto.
                vlGrado.familiaProducto = vlTableGrado.Rows[i]["IdFamiliaProducto"].ToString();
                vlGrado.idTanque = int.Parse(vlTableGrado.Rows[i]["idTanque"].ToString());
                vlGrado.numeroTanqueLocal = int.Parse(vlTableGrado.Rows[i]["NumeroTanqueLocal"].ToString());
                vlGrado.idNivelPrecio = int.Parse(vlTableGrado.Rows[i]["idNivelPrecio"].ToString());
                vlGrado.nivelPrecio = int.Parse(vlTableGrado.Rows[i]["NivelPrecio"].ToString());
                // Unlike traerGrados, a null precio is not turned into 0 here: it throws
                // FormatException before any price is sent.
                vlGrado.precio = decimal.Parse(vlTableGrado.Rows[i]["precio"].ToString());
                // activo is set to true for every row rather than read from the query.
                vlGrado.activo = true;

                vlGradoList.Add(vlGrado);
            }

            CreditoBL vlCreditoBL = new CreditoBL();

            // Phase two: sends each grade's price and level to CreditoBL.SincronizarPrecioOnLine,
            // one call per grade in list order. Because every row is mapped first, a bad row stops
            // the method before any price is sent.
            for (int i = 0; i < vlGradoList.Count; i++)
            {
                vlCreditoBL.SincronizarPrecioOnLine(vlGradoList[i].idEstacion,vlGradoList[i].idGrado,vlGradoList[i].precio, vlGradoList[i].nivelPrecio);
            }

            // Returns true once both loops finish. An exception from any sync call propagates, and
            // the grades already sent stay sent.
            return true;
        }

        public bool solicitarLecturasVeederRoot(string pClientID)
        {
            //consulta de Programaciones
            EstacionDA vlEstacionDA = new EstacionDA();
            // Each programming row names a station and the device id that a reading request goes
            // to.
            DataTable vlProgramacionesTable = vlEstacionDA.traerProgramacionVeederRoot();

            DispensadorBL vlBeagle = new DispensadorBL();
            for (int i = 0; i < vlProgramacionesTable.Rows.Count; i++)
            {
                string vlMacVeederRoot = vlProgramacionesTable.Rows[i]["IdVeederRoot"].ToString();
                int vlIdEstacion = int.Parse(vlProgramacionesTable.Rows[i]["IdEstacion"].ToString());
                // Sends one reading request per row through DispensadorBL, passing the same
                // pClientID each time; an exception stops the remaining requests.
                vlBeagle.enviarSolicitudMedidasVeederRoot(vlMacVeederRoot,vlIdEstacion, pClientID);
                
            }
            return true;
        }

        public DataSet TraerEstadoEDS(int idEstacion)
        {
            // Returns the status DataSet as it is, so its tables and columns are whatever the
            // data-layer query produces.
            var vlDataEstacion = new EstacionDA().TraerEstadoEDS(idEstacion);
            return vlDataEstacion;
        }

        public List<CortesProgramadosEstacion> traerCortesProgramadosByDia(string pAmbiente, int dia)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlCortesProgramadosEstacionTable = new DataTable();
            // Loads the scheduled cuts for the given day number.
            vlCortesProgramadosEstacionTable = vlEstacionDA.traerCortesProgramadosByDia(dia);
            List<CortesProgramadosEstacion> vlCortesProgramadosEstacionList = new List<CortesProgramadosEstacion>();

            for (int i = 0; i < vlCortesProgramadosEstacionTable.Rows.Count; i++)
            {
                CortesProgramadosEstacion vlCortesProgramadosEstacion = new CortesProgramadosEstacion();

                vlCortesProgramadosEstacion.idCorteProgramado = int.Parse(vlCortesProgramadosEstacionTable.Rows[i]["IdCorteProgramado"].ToString());
                vlCortesProgramadosEstacion.idEstacion = int.Parse(vlCortesProgramadosEstacionTable.Rows[i]["IdEstacion"].ToString());
                // Hora stays as text here, whereas traerEstacion parses the same kind of value
                // into a TimeSpan.
                vlCortesProgramadosEstacion.Hora = vlCortesProgramadosEstacionTable.Rows[i]["Hora"].ToString();
                vlCortesProgramadosEstacion.Dia = int.Parse(vlCortesProgramadosEstacionTable.Rows[i]["Dia"].ToString());
                // Every entry returned is marked with Sincronizado set to 1, whatever the stored
                // row says.
                vlCortesProgramadosEstacion.Sincronizado = 1;
                vlCortesProgramadosEstacionList.Add(vlCortesProgramadosEstacion);
            }

            return vlCortesProgramadosEstacionList;
        }

        public List<Cortes> traerUltimoCorteByEstacion(int idEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlCortesTable = new DataTable();
            // Despite the name, every row returned for the station is mapped into the list.
            vlCortesTable = vlEstacionDA.traerUltimoCorteByEstacion(idEstacion);
            List<Cortes> vlCortesList = new List<Cortes>();

            for (int i = 0; i < vlCortesTable.Rows.Count; i++)
            {
                Cortes vlCorte = new Cortes();

                vlCorte.IdCorte = int.Parse(vlCortesTable.Rows[i]["IdCorte"].ToString());
                vlCorte.IdEstacion = int.Parse(vlCortesTable.Rows[i]["IdEstacion"].ToString());
                vlCorte.FechaApertura = Convert.ToDateTime(vlCortesTable.Rows[i]["FechaApertura"].ToString());
                // A null FechaCierre becomes null, which marks a cut that is still open. Both
                // dates go through ToString and Convert.ToDateTime, so they are parsed with the
                // current culture's date format.
                if (DBNull.Value.Equals(vlCortesTable.Rows[i]["FechaCierre"]))
                    vlCorte.FechaCierre = null;
                else
                    vlCorte.FechaCierre = Convert.ToDateTime(vlCortesTable.Rows[i]["FechaCierre"].ToString());
                vlCorte.IdCorteLocal = int.Parse(vlCortesTable.Rows[i]["IdCorteLocal"].ToString());
                // The scheduled-cut link is read from Fk_IdCorteProgramado and must be non-null,
                // since int.Parse throws on the empty string a null becomes.
                vlCorte.IdCorteProgramado = int.Parse(vlCortesTable.Rows[i]["Fk_IdCorteProgramado"].ToString());
                vlCortesList.Add(vlCorte);
            }

            return vlCortesList;
        }

        public bool insertarCorteByEstacion(Cortes corte)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            // Inserts the cut and returns the data layer's flag unchanged.
            return vlEstacionDA.insertarCorteByEstacion(corte);
        }

        public bool actualizarCorteByEstacion(int idEstacion, int idCorte)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            // Updates the given cut for the station through actualizaCorteByEstacion and returns
            // its flag unchanged.
            return vlEstacionDA.actualizaCorteByEstacion(idEstacion, idCorte);
        }

        public List<VentaMercadoPago> traerVentasMercadoPagoPorSincronizar()
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlVentaMercadoPagoTable = new DataTable();
            // Loads the sales whose payment still has to be synchronized.
            vlVentaMercadoPagoTable = vlEstacionDA.traerVentasMercadoPagoPorSincronizar();
            List<VentaMercadoPago> vlVentaMercadoPagoList = new List<VentaMercadoPago>();

            for (int i = 0; i < vlVentaMercadoPagoTable.Rows.Count; i++)
            {
                VentaMercadoPago vlVentaMP = new VentaMercadoPago();
                vlVentaMP.IdVentaMercadoPago = int.Parse(vlVentaMercadoPagoTable.Rows[i]["IdVentaMercadoPago"].ToString());
                vlVentaMP.IdEstacion = int.Parse(vlVentaMercadoPagoTable.Rows[i]["IdEstacion"].ToString());
                // IdVenta is parsed as decimal, while IdVentaLocal is an int. Volumen and Dinero
                // are decimal text read under the current culture.
                vlVentaMP.IdVenta = decimal.Parse(vlVentaMercadoPagoTable.Rows[i]["IdVenta"].ToString());
                vlVentaMP.IdVentaLocal = int.Parse(vlVentaMercadoPagoTable.Rows[i]["IdVentaLocal"].ToString());
                vlVentaMP.Volumen = decimal.Parse(vlVentaMercadoPagoTable.Rows[i]["Volumen"].ToString());
                vlVentaMP.Dinero = decimal.Parse(vlVentaMercadoPagoTable.Rows[i]["Dinero"].ToString());
                vlVentaMP.IdDispensador = vlVentaMercadoPagoTable.Rows[i]["IdDispensador"].ToString();
                vlVentaMP.NumeroPosicionLocal = int.Parse(vlVentaMercadoPagoTable.Rows[i]["NumeroPosicionLocal"].ToString());
                vlVentaMP.ExternalId = vlVentaMercadoPagoTable.Rows[i]["ExternalId"].ToString();
                // The direct cast requires Sincronizada to be a Boolean column; a null throws
                // InvalidCastException.
                vlVentaMP.Sincronizada = (bool)vlVentaMercadoPagoTable.Rows[i]["Sincronizada"];
                vlVentaMP.Respuesta = vlVentaMercadoPagoTable.Rows[i]["Respuesta"].ToString();
                vlVentaMP.NombreProducto = vlVentaMercadoPagoTable.Rows[i]["Nombre"].ToString();
                // Impuesto must be whole-number text: a value rendered with decimals, such as
                // "19.00", throws FormatException. NombreProducto is read from the column named
                // Nombre.
                vlVentaMP.Impuesto = int.Parse(vlVentaMercadoPagoTable.Rows[i]["Impuesto"].ToString());

                vlVentaMercadoPagoList.Add(vlVentaMP);
            }

            return vlVentaMercadoPagoList;
        }
        public bool actualizarSincronizaVentaMercadoPago(int idVentaMercadoPago, int idEstacion)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            // Marks the given sale as synchronized for the station and returns the data layer's
            // flag unchanged.
            return vlEstacionDA.ActualizarSincronizaVentaMercadoPago(idVentaMercadoPago, idEstacion);
        }

        public List<OrdenMercadoPagoModel> obtenerOrdenesMercadoPagoSinLeerQR()
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlOrdenMercadoPagoTable = new DataTable();
            // Loads the orders the data layer selects as not yet read, and maps one model per row.
            vlOrdenMercadoPagoTable = vlEstacionDA.ObtenerOrdenesMercadoPagoSinLeerQR();
            List<OrdenMercadoPagoModel> vlOrdenMercadoPagoList = new List<OrdenMercadoPagoModel>();

            for (int i = 0; i < vlOrdenMercadoPagoTable.Rows.Count; i++)
            {
                OrdenMercadoPagoModel vlOrdenMercadoPago = new OrdenMercadoPagoModel();
                vlOrdenMercadoPago.IdOrden = int.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdOrden"].ToString());
                vlOrdenMercadoPago.IdEstacion = int.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdEstacion"].ToString());
                vlOrdenMercadoPago.Fecha = Convert.ToDateTime(vlOrdenMercadoPagoTable.Rows[i]["Fecha"].ToString());
                vlOrdenMercadoPago.IdVenta = decimal.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdVenta"].ToString());
                vlOrdenMercadoPago.ExternalReference = vlOrdenMercadoPagoTable.Rows[i]["ExternalReference"].ToString();
                // Valor is parsed as float, so the amount carries float precision from here on.
                vlOrdenMercadoPago.Valor = float.Parse(vlOrdenMercadoPagoTable.Rows[i]["Valor"].ToString());
                vlOrdenMercadoPago.Sincronizada = (bool)vlOrdenMercadoPagoTable.Rows[i]["Sincronizada"];
                vlOrdenMercadoPago.OrdenGenerada = (bool)vlOrdenMercadoPagoTable.Rows[i]["OrdenGenerada"];
                vlOrdenMercadoPago.Id = vlOrdenMercadoPagoTable.Rows[i]["Id"].ToString();
                vlOrdenMercadoPago.OrderStatus = vlOrdenMercadoPagoTable.Rows[i]["OrderStatus"].ToString();
                // Fk_IdTurno becomes 0 when IdTurno is null; otherwise it must parse as int.
                vlOrdenMercadoPago.Fk_IdTurno = DBNull.Value.Equals(vlOrdenMercadoPagoTable.Rows[i]["IdTurno"]) ? 0 : int.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdTurno"].ToString());
                vlOrdenMercadoPago.Identificador = vlOrdenMercadoPagoTable.Rows[i]["Identificador"].ToString();
                vlOrdenMercadoPago.IdPosicion = int.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdPosicion"].ToString());

                vlOrdenMercadoPagoList.Add(vlOrdenMercadoPago);
            }

            return vlOrdenMercadoPagoList;
        }

        public void InsertarOperacionMercadoPago(OperacionMercadoPago operacionMercadoPago)
        {
            EstacionDA estacionDA = new EstacionDA();
            // No result is returned, so a caller learns of a failed insert only through an
            // exception thrown by the data layer.
            estacionDA.InsertarOperacionMercadoPago(operacionMercadoPago);
        }

        public OrdenMercadoPagoModel ObtenerOrdenMercadoPagoByIdVentaLocal(int idEstacion, string idVentaLocal)
        {
            EstacionDA vlEstacionDA = new EstacionDA();
            DataTable vlOrdenMercadoPagoTable = new DataTable();
            // Looks up the order by station and local sale id, which is passed as text.
            vlOrdenMercadoPagoTable = vlEstacionDA.ObtenerOrdeMercadoPagoByIdVentaLocal(idEstacion, idVentaLocal);
            var vlOrdenMercadoPago = new OrdenMercadoPagoModel();

            // Fills one shared model: with zero rows the caller gets a blank OrdenMercadoPagoModel
            // rather than null, and with several rows the last one wins.
            for (int i = 0; i < vlOrdenMercadoPagoTable.Rows.Count; i++)
            {
                vlOrdenMercadoPago.IdOrden = int.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdOrden"].ToString());
                vlOrdenMercadoPago.IdEstacion = int.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdEstacion"].ToString());
                vlOrdenMercadoPago.Fecha = Convert.ToDateTime(vlOrdenMercadoPagoTable.Rows[i]["Fecha"].ToString());
                vlOrdenMercadoPago.IdVenta = decimal.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdVenta"].ToString());
                vlOrdenMercadoPago.ExternalReference = vlOrdenMercadoPagoTable.Rows[i]["ExternalReference"].ToString();
                vlOrdenMercadoPago.Valor = float.Parse(vlOrdenMercadoPagoTable.Rows[i]["Valor"].ToString());
                vlOrdenMercadoPago.Sincronizada = (bool)vlOrdenMercadoPagoTable.Rows[i]["Sincronizada"];
                vlOrdenMercadoPago.OrdenGenerada = (bool)vlOrdenMercadoPagoTable.Rows[i]["OrdenGenerada"];
                vlOrdenMercadoPago.Id = vlOrdenMercadoPagoTable.Rows[i]["Id"].ToString();
                vlOrdenMercadoPago.OrderStatus = vlOrdenMercadoPagoTable.Rows[i]["OrderStatus"].ToString();
                // Same null handling as the list variant: a null IdTurno gives 0, and the direct
                // casts require the Boolean columns to be non-null.
                vlOrdenMercadoPago.Fk_IdTurno = DBNull.Value.Equals(vlOrdenMercadoPagoTable.Rows[i]["IdTurno"]) ? 0 : int.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdTurno"].ToString());
                vlOrdenMercadoPago.Identificador = vlOrdenMercadoPagoTable.Rows[i]["Identificador"].ToString();
                vlOrdenMercadoPago.IdPosicion = int.Parse(vlOrdenMercadoPagoTable.Rows[i]["IdPosicion"].ToString());
            }

            return vlOrdenMercadoPago;
        }
    }
}
