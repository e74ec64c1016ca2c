/*
 * Station master record holding identity, three parallel system slots, MQTT connection settings,
 * owner, receipt texts and cut settings in one object.
 */
using System;

namespace Entidades
{
    /// <summary>
    /// Marks every field, including the backing fields of these auto-properties, for runtime
    /// serializers that honor the attribute.
    /// </summary>
    [Serializable]
    public class Estacion
    {
        public int IdEstacion { get; set; }
        public string NombreEstacion { get; set; }
        public bool Activo { get; set; }
        public string IdBandera { get; set; }
        public string NombreBandera { get; set; }
        public string CodigoRedeban { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Nit { get; set; }
        /// <summary>
        /// Slots 1 to 3 pair by number with CodigoEDSSistema1 to 3; an unused slot stays null and
        /// 0.
        /// </summary>
        public string IdTipoSistema1 { get; set; }
        public string IdTipoSistema2 { get; set; }
        public string IdTipoSistema3 { get; set; }
        public int CodigoEDSSistema1 { get; set; }
        public int CodigoEDSSistema2 { get; set; }
        public int CodigoEDSSistema3 { get; set; }
        public string mqttURL { get; set; }
        public string mqttUser { get; set; }
        public string mqttPass { get; set; }
        public bool mqttSSL { get; set; }
        public string CalificacionDian { get; set; }
        public string IdControladorEDS { get; set; }
        public string PCC { get; set; }
        public int IdPropietarioEDS { get; set; }
        public string NombrePropietario { get; set; }
        /// <summary>
        /// Cut hours are kept as a single string; this class applies no format.
        /// </summary>
        public string HorasCorte { get; set; }
        public bool cerrarTurnoEnCorte { get; set; }
        public string EncabezadoRecibo { get; set; }
        public string PieDePaginaRecibo { get; set; }
        public bool ResolucionComun { get; set; }
        public bool CortesProgramados { get; set; }
        public DateTime FechaServidor { get; set; }
        /// <summary>
        /// A plain int, 0 when unset, like every other int here.
        /// </summary>
        public int NumCorte { get; set; }
    }
}
