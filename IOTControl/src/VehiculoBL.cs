/*
 * Manages fleet vehicles keyed by owner (IdPropietarioEDS) and plate, together with their
 * identifiers and one consumption restriction each, and converts between them and the flat
 * VehiculoExportarModel rows of a spreadsheet. Writes save the vehicle first and, only if that
 * succeeds, store the restriction through GuardarRestriccion. GuardarRestriccion inserts or
 * updates the restriction and then replaces its day, station and product-family lists. Export and
 * upload reach model properties by name through reflection, so the Familias and Dias arrays and
 * the column names must match those properties exactly. The upload sends each row through the
 * insert or update path.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace IOTControl
{
    /// <summary>
    /// Vehiculos de flota de los clientes del propietario (unicos por propietario y placa), con sus
    /// identificadores y su restriccion de consumo; exportacion y cargue masivo por cuenta.
    /// </summary>
    public class VehiculoBL
    {
        /// <summary>Familias de producto y dias (1 domingo ... 7 sabado) como columnas de VehiculoExportarModel.</summary>
        private static readonly string[] Familias = { "CORR", "DIES", "EXTR", "PLUS", "PREM", "SUPM", "SUPR" };
        /// <summary>
        /// Position gives the day number: index i stands for day i+1, so DOMINGO is 1 and SABADO is
        /// 7. Export and upload both depend on this order.
        /// </summary>
        private static readonly string[] Dias = { "DOMINGO", "LUNES", "MARTES", "MIERCOLES", "JUEVES", "VIERNES", "SABADO" };

        /// <summary>El vehiculo del propietario con esa placa; si no existe, un Vehiculo con Placa null.</summary>
        public Vehiculo TraerVehiculo(int pIdPropietarioEDS, string pPlaca)
        {
            DataTable vlTabla = new VehiculoDA().TraerVehiculo(pIdPropietarioEDS, pPlaca);
            return vlTabla.Rows.Count > 0 ? CrearVehiculo(vlTabla.Rows[0]) : new Vehiculo();
        }

        public List<Vehiculo> TraerVehiculosPorCuenta(int pIdCuentaClienteEDS)
        {
            return CrearVehiculos(new VehiculoDA().TraerVehiculosPorCuenta(pIdCuentaClienteEDS));
        }

        public List<Vehiculo> TraerVehiculosPorClienteEDS(int pIdClienteEDS)
        {
            return CrearVehiculos(new VehiculoDA().TraerVehiculosPorClienteEDS(pIdClienteEDS));
        }

        /// <summary>Vehiculos del propietario cuya placa contiene pPlaca; pIdClienteEDS 0 = de cualquier cliente.</summary>
        public List<Vehiculo> TraerVehiculosPorPlaca(int pIdPropietarioEDS, int pIdClienteEDS, string pPlaca)
        {
            return CrearVehiculos(new VehiculoDA().TraerVehiculosPorPlaca(pIdPropietarioEDS, pIdClienteEDS, pPlaca));
        }

        public List<TipoVehiculo> TraerTiposVehiculo()
        {
            List<TipoVehiculo> vlTipos = new List<TipoVehiculo>();
            foreach (DataRow vlRow in new VehiculoDA().TraerTiposVehiculo().Rows)
            {
                // The property that holds the type's name is _TipoVehiculo, not TipoVehiculo.
                vlTipos.Add(new TipoVehiculo { IdTipoVehiculo = vlRow["IdTipoVehiculo"].ToString(), _TipoVehiculo = vlRow["TipoVehiculo"].ToString() });
            }
            return vlTipos;
        }

        /// <summary>
        /// Crea el vehiculo con sus identificadores y su restriccion; false si el propietario ya tiene
        /// un vehiculo con esa placa.
        /// </summary>
        public bool InsertarVehiculoExtendido(Vehiculo pVehiculo, List<Identificador> pIdentificadores, RestriccionVehiculo pRestriccion)
        {
            // If the insert reports zero or less, the method returns before any identifier or
            // restriction is written, so a repeated plate leaves nothing half-saved.
            if (new VehiculoDA().InsertarVehiculo(pVehiculo.IdPropietarioEDS, pVehiculo.Placa, pVehiculo.IdClienteEDS, pVehiculo.IdCuentaCliente,
                pVehiculo.IdDescuentoClienteEDS, pVehiculo.IdPropietario, pVehiculo.IdTipoVehiculo, pVehiculo.Activo) <= 0)
                return false;
            IdentificadorBL vlIdentificadorBL = new IdentificadorBL();
            // Each identifier's owner and plate are overwritten with the vehicle's, so callers
            // need not fill them. InsertarIdentificador's result is not read and does not change
            // the true that is returned.
            foreach (Identificador vlIdentificador in pIdentificadores)
            {
                vlIdentificador.IdPropietarioEDS = pVehiculo.IdPropietarioEDS;
                vlIdentificador.Placa = pVehiculo.Placa;
                vlIdentificadorBL.InsertarIdentificador(vlIdentificador);
            }
            // Setting the id to 0 forces GuardarRestriccion down its insert branch, whatever id
            // the caller's object carried.
            pRestriccion.IdRestriccionVehiculo = 0;
            GuardarRestriccion(pVehiculo, pRestriccion);
            return true;
        }

        /// <summary>Actualiza el vehiculo (por propietario y placa) y su restriccion; false si no existe.</summary>
        public bool ActualizarVehiculoExtendido(Vehiculo pVehiculo, RestriccionVehiculo pRestriccion)
        {
            if (new VehiculoDA().ActualizarVehiculo(pVehiculo.IdPropietarioEDS, pVehiculo.Placa, pVehiculo.IdClienteEDS, pVehiculo.IdCuentaCliente,
                pVehiculo.IdDescuentoClienteEDS, pVehiculo.IdPropietario, pVehiculo.IdTipoVehiculo, pVehiculo.Activo) <= 0)
                return false;
            // The restriction is saved with the id it already has: above 0 updates that
            // restriction, 0 inserts a new one. Its three lists must not be null, because
            // GuardarRestriccion calls Select on them.
            GuardarRestriccion(pVehiculo, pRestriccion);
            return true;
        }

        /// <summary>Los vehiculos de la cuenta como filas de hoja de calculo (una por identificador activo); marcas "1"/"0".</summary>
        public List<VehiculoExportarModel> TraerVehiculosExportarPorCuenta(int pIdCuentaClienteEDS)
        {
            List<VehiculoExportarModel> vlLista = new List<VehiculoExportarModel>();
            foreach (DataRow vlRow in new VehiculoDA().TraerVehiculosExportarPorCuenta(pIdCuentaClienteEDS).Rows)
            {
                VehiculoExportarModel vlModelo = new VehiculoExportarModel();
                // Each listed column is copied into the property of the same name. Decimals are
                // formatted with "0.##" in the current culture, so 1500.50 becomes "1500.5", 12.00
                // becomes "12" and 3.456 rounds to "3.46". Null cells become "".
                foreach (string vlColumna in new[] { "NombreCliente", "NombreCuenta", "Placa", "IdTipoIdentificador", "Identificador", "VisitasDia", "VisitasSemana",
                    "VisitasMes", "ValorVisita", "ValorSemana", "ValorMes", "AcumuladoVisitasDia", "AcumuladoVisitasSemana", "AcumuladoVisitasMes",
                    "AcumuladoValorDia", "AcumuladoValorSemana", "AcumuladoValorMes" })
                {
                    object vlValor = vlRow[vlColumna];
                    Asignar(vlModelo, vlColumna, vlValor is decimal ? ((decimal)vlValor).ToString("0.##") : Convert.ToString(vlValor));
                }
                // This cell has three states: a null cell gives "", true gives "1" and false gives
                // "0".
                vlModelo.PorVolumen = vlRow["PorVolumen"] == DBNull.Value ? "" : (Convert.ToBoolean(vlRow["PorVolumen"]) ? "1" : "0");
                // Both cells hold comma-separated lists matched exactly. For example, Familias
                // "DIES,EXTR" marks DIES and EXTR, and Dias "1,7" marks DOMINGO and SABADO. An
                // empty cell splits to a single "", so every mark is "0".
                string[] vlFamilias = vlRow["Familias"].ToString().Split(',');
                string[] vlDias = vlRow["Dias"].ToString().Split(',');
                foreach (string vlFamilia in Familias)
                    Asignar(vlModelo, vlFamilia, vlFamilias.Contains(vlFamilia) ? "1" : "0");
                for (int i = 0; i < Dias.Length; i++)
                    Asignar(vlModelo, Dias[i], vlDias.Contains((i + 1).ToString()) ? "1" : "0");
                vlLista.Add(vlModelo);
            }
            return vlLista;
        }

        /// <summary>
        /// Cargue de una hoja: cada fila con placa crea el vehiculo en la cuenta (activo, permitido en la
        /// estacion pIdEstacion) o, si el propietario ya lo tiene, lo pasa a la cuenta y reemplaza sus
        /// limites, dias y familias; el identificador de la fila se agrega si el vehiculo no lo tiene.
        /// Marcas: "1", "SI", "S", "X" o "TRUE". Nombres de cliente y cuenta y acumulados se ignoran.
        /// </summary>
        public void SubirVehiculosPorCuenta(List<VehiculoExportarModel> pVehiculos, int pIdPropietarioEDS, int pIdEstacion, int pIdUsuario, int pIdCuentaClienteEDS, int pIdClienteEDS)
        {
            IdentificadorBL vlIdentificadorBL = new IdentificadorBL();
            RestriccionVehiculoBL vlRestriccionBL = new RestriccionVehiculoBL();
            // The valid identifier types are loaded once for the whole upload rather than once per
            // row.
            List<TipoIdentificador> vlTipos = vlIdentificadorBL.TraerTiposIdentificador();
            foreach (VehiculoExportarModel vlFila in pVehiculos)
            {
                // Rows with an empty or blank plate are skipped. The plate is trimmed but its case
                // is kept.
                if (string.IsNullOrWhiteSpace(vlFila.Placa))
                    continue;
                string vlPlaca = vlFila.Placa.Trim();
                // The existing restriction is loaded so its id decides between update and insert
                // later on. Its limits, days and families are then replaced completely by the
                // row's values.
                RestriccionVehiculo vlRestriccion = vlRestriccionBL.TraerRestriccionVehiculo(pIdPropietarioEDS, vlPlaca);
                vlRestriccion.Activa = true;
                // Marks are trimmed and upper-cased first: "si" counts as marked, while "no" or an
                // empty cell does not.
                vlRestriccion.PorVolumen = Marcado(vlFila.PorVolumen);
                // The decimal-to-int cast drops the fraction, so 2.9 becomes 2. A value outside
                // the int range throws OverflowException and stops the upload at that row.
                vlRestriccion.VisitasDia = (int)Numero(vlFila.VisitasDia);
                vlRestriccion.VisitasSemana = (int)Numero(vlFila.VisitasSemana);
                vlRestriccion.VisitasMes = (int)Numero(vlFila.VisitasMes);
                vlRestriccion.ValorVisita = Numero(vlFila.ValorVisita);
                vlRestriccion.ValorSemana = Numero(vlFila.ValorSemana);
                vlRestriccion.ValorMes = Numero(vlFila.ValorMes);
                // For day d from 1 to 7, the property Dias[d-1] is read; d = 2 reads LUNES. Each
                // marked day becomes a RestriccionDia with that number.
                vlRestriccion.RestriccionesDia = Enumerable.Range(1, Dias.Length).Where(d => Marcado(Leer(vlFila, Dias[d - 1])))
                    .Select(d => new RestriccionDia { Dia = d }).ToList();
                vlRestriccion.RestriccionesFamiliaProducto = Familias.Where(f => Marcado(Leer(vlFila, f)))
                    .Select(f => new RestriccionFamiliaProducto { IdFamiliaProducto = f }).ToList();

                List<Identificador> vlIdentificadores = new List<Identificador>();
                // For type PLACA the plate itself is the value and the Identificador cell is
                // ignored. The identifier is queued only when its type is known, its value is not
                // empty and the vehicle does not already have that type and value pair.
                string vlTipo = (vlFila.IdTipoIdentificador ?? "").Trim().ToUpper();
                string vlValor = vlTipo == "PLACA" ? vlPlaca : (vlFila.Identificador ?? "").Trim();
                if (vlTipos.Any(t => t.IdTipoIdentificador == vlTipo) && vlValor != ""
                    && !vlIdentificadorBL.TraerIdentificadoresVehiculo(pIdPropietarioEDS, vlPlaca).Any(i => i.IdTipoIdentificador == vlTipo && i._Identificador == vlValor))
                    vlIdentificadores.Add(new Identificador { Activo = true, IdPropietarioEDS = pIdPropietarioEDS, Placa = vlPlaca, IdTipoIdentificador = vlTipo, _Identificador = vlValor });

                // TraerVehiculo gives a Placa of null only when no row was found, because
                // CrearVehiculo always fills Placa. That is what tells a new vehicle from an
                // existing one.
                Vehiculo vlVehiculo = TraerVehiculo(pIdPropietarioEDS, vlPlaca);
                bool vlNuevo = vlVehiculo.Placa == null;
                // Plate, owner, client and account always take the upload's values. On an existing
                // vehicle, its type, discount, owner person and Activo keep their stored values.
                vlVehiculo.Placa = vlPlaca;
                vlVehiculo.IdPropietarioEDS = pIdPropietarioEDS;
                vlVehiculo.IdClienteEDS = pIdClienteEDS;
                vlVehiculo.IdCuentaCliente = pIdCuentaClienteEDS;
                if (vlNuevo)
                {
                    vlVehiculo.Activo = true;
                    // A new vehicle is allowed only at the station doing the upload.
                    vlRestriccion.RestriccionesEstacion = new List<RestriccionEstacion> { new RestriccionEstacion { IdEstacion = pIdEstacion } };
                    InsertarVehiculoExtendido(vlVehiculo, vlIdentificadores, vlRestriccion);
                }
                else
                {
                    // The stored station list is read back for an existing vehicle, because
                    // GuardarRestriccion replaces all three lists and would otherwise wipe it.
                    vlRestriccion.RestriccionesEstacion = vlRestriccionBL.TraerRestriccionesEstacion(vlRestriccion.IdRestriccionVehiculo);
                    ActualizarVehiculoExtendido(vlVehiculo, vlRestriccion);
                    // Identifiers for existing vehicles are inserted after the update, and the
                    // update's false result does not stop them.
                    foreach (Identificador vlIdentificador in vlIdentificadores)
                        vlIdentificadorBL.InsertarIdentificador(vlIdentificador);
                }
            }
        }

        /// <summary>Inserta (IdRestriccionVehiculo 0) o actualiza la restriccion del vehiculo y reemplaza sus listas.</summary>
        private void GuardarRestriccion(Vehiculo pVehiculo, RestriccionVehiculo pRestriccion)
        {
            RestriccionVehiculoDA vlDA = new RestriccionVehiculoDA();
            // An id above 0 means the restriction exists and is updated. Otherwise the insert's
            // new id is written back onto pRestriccion for the list step that follows.
            if (pRestriccion.IdRestriccionVehiculo > 0)
                vlDA.ActualizarRestriccionVehiculo(pRestriccion.IdRestriccionVehiculo, pRestriccion.Activa, pRestriccion.PorVolumen, pRestriccion.VisitasDia,
                    pRestriccion.VisitasSemana, pRestriccion.VisitasMes, pRestriccion.ValorVisita, pRestriccion.ValorSemana, pRestriccion.ValorMes);
            else
                pRestriccion.IdRestriccionVehiculo = vlDA.InsertarRestriccionVehiculo(pVehiculo.IdPropietarioEDS, pVehiculo.Placa, pRestriccion.Activa, pRestriccion.PorVolumen,
                    pRestriccion.VisitasDia, pRestriccion.VisitasSemana, pRestriccion.VisitasMes, pRestriccion.ValorVisita, pRestriccion.ValorSemana, pRestriccion.ValorMes);
            // This step must run after the insert or update, since it needs the final
            // IdRestriccionVehiculo. It gets plain lists of day numbers, station ids and family
            // codes.
            vlDA.GuardarListas(pRestriccion.IdRestriccionVehiculo, pRestriccion.RestriccionesDia.Select(d => d.Dia).ToList(),
                pRestriccion.RestriccionesEstacion.Select(e => e.IdEstacion).ToList(), pRestriccion.RestriccionesFamiliaProducto.Select(f => f.IdFamiliaProducto).ToList());
        }

        private static List<Vehiculo> CrearVehiculos(DataTable pTabla)
        {
            List<Vehiculo> vlVehiculos = new List<Vehiculo>();
            foreach (DataRow vlRow in pTabla.Rows)
            {
                vlVehiculos.Add(CrearVehiculo(vlRow));
            }
            return vlVehiculos;
        }

        private static Vehiculo CrearVehiculo(DataRow pRow)
        {
            Vehiculo vlVehiculo = new Vehiculo();
            // ToString on DBNull gives "", so a vehicle read from a row never has a null Placa.
            // SubirVehiculosPorCuenta relies on this to spot new vehicles.
            vlVehiculo.Placa = pRow["Placa"].ToString();
            vlVehiculo.IdPropietarioEDS = Convert.ToInt32(pRow["IdPropietarioEDS"]);
            vlVehiculo.IdClienteEDS = Convert.ToInt32(pRow["IdClienteEDS"]);
            vlVehiculo.IdCuentaCliente = Convert.ToInt32(pRow["IdCuentaCliente"]);
            vlVehiculo.IdDescuentoClienteEDS = Convert.ToInt32(pRow["IdDescuentoClienteEDS"]);
            vlVehiculo.IdPropietario = Convert.ToInt32(pRow["IdPropietario"]);
            vlVehiculo.IdTipoVehiculo = pRow["IdTipoVehiculo"].ToString();
            vlVehiculo.Activo = Convert.ToBoolean(pRow["Activo"]);
            return vlVehiculo;
        }

        private static void Asignar(VehiculoExportarModel pModelo, string pPropiedad, string pValor)
        {
            // GetProperty returns null for an unknown name and the call then throws
            // NullReferenceException, so every name passed in must be a property of
            // VehiculoExportarModel.
            typeof(VehiculoExportarModel).GetProperty(pPropiedad).SetValue(pModelo, pValor, null);
        }

        private static string Leer(VehiculoExportarModel pModelo, string pPropiedad)
        {
            // The cast assumes the named property is a string.
            return (string)typeof(VehiculoExportarModel).GetProperty(pPropiedad).GetValue(pModelo, null);
        }

        private static bool Marcado(string pValor)
        {
            // A null value becomes "" and counts as not marked. The comparison ignores case
            // because the value is upper-cased first.
            return new[] { "1", "SI", "S", "X", "TRUE" }.Contains((pValor ?? "").Trim().ToUpper());
        }

        /// <summary>Numero de una celda (cultura actual o invariante); vacio o no numerico = 0.</summary>
        private static decimal Numero(string pValor)
        {
            decimal vlNumero;
            // The current culture is tried first and the invariant culture only if that fails.
            // NumberStyles.Any also accepts currency symbols, group separators, exponents and
            // parentheses, so "(200)" gives -200. A null or unparseable value gives 0.
            if (decimal.TryParse(pValor, NumberStyles.Any, CultureInfo.CurrentCulture, out vlNumero)
                || decimal.TryParse(pValor, NumberStyles.Any, CultureInfo.InvariantCulture, out vlNumero))
                return vlNumero;
            return 0m;
        }
    }
}
