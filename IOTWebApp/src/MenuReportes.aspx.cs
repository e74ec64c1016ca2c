/*
 * Builds the reports menu on the first request only. It first turns on the panels whose station
 * module code is present in the "SessionSky" session object. Then, for users with role "PERS", it
 * sets each report link's visibility from the active flag of the same-named sub-resource under
 * "ReportesEDS", loaded through RolEstacionBL. The module step only ever shows panels, while the
 * role step may show or hide individual links.
 */
using Entidades;
using IOTControl;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class MenuReportes : Page
    {
        private SessionSky sessionSky;

        #region VARIABLES CONTROLES
        protected HtmlAnchor ReporteLecturasElectronicas;
        protected HtmlAnchor ReporteDetalleVentasCombustible;
        /// <summary>
        /// No sub-resource name below matches this link, so its visibility is never changed here.
        /// </summary>
        protected HtmlAnchor ReporteComprobanteDiarioVentasCombustible;
        protected HtmlAnchor ReporteEficienciaPorFlujoCombustible;
        protected HtmlAnchor ReporteProximosServiciosDispensadores;
        protected HtmlAnchor ReporteCalibraciones;
        /// <summary>
        /// Made visible in Page_Load when the station modules include "RFULL".
        /// </summary>
        protected Panel PanelReporteriaCompleta;

        
        protected HtmlAnchor ReporteResumenVentasEDS;
        protected HtmlAnchor ReporteVentasCombustibleIslero;
        protected HtmlAnchor ReporteDetalleVentasCombustibleIslero;
        protected HtmlAnchor ReporteResumenVentasEDSPorDia;
        protected HtmlAnchor ReporteDetalleVentasCombustibleCanastaIslero;

        
        protected HtmlAnchor ReporteCorte;
        protected HtmlAnchor ReporteCorteDia;
        protected HtmlAnchor ReporteConsolidadoTurno;
        protected HtmlAnchor ReporteDetalleVentasCanastaTurno;
        /// <summary>
        /// Made visible when the modules include "CANAS".
        /// </summary>
        protected Panel PanelCanastilla;
        protected HtmlAnchor ReporteComprobanteDiarioVentasCanasta;
        protected HtmlAnchor ReporteVentasCanastillaFechas;

        
        /// <summary>
        /// Made visible when the modules include "FLOTL".
        /// </summary>
        protected Panel PanelClientesEDS;
        protected HtmlAnchor ReporteDetalleMovimientoSaldoCuentaCliente;
        protected HtmlAnchor ReporteVentasCombustibleFlota;

        
        /// <summary>
        /// Made visible when the modules include "INVCO".
        /// </summary>
        protected Panel PanelInventarioCombustible;
        protected HtmlAnchor ReporteConciliacionInventarioCombustible;
        protected HtmlAnchor ReporteTablaAforo;

        
        /// <summary>
        /// Not changed by Page_Load, so its visibility comes from the markup alone.
        /// </summary>
        protected Panel PanelPuntored;
        protected HtmlAnchor ReporteConsolidadoPuntored;

        /// <summary>
        /// Panel1 and ReporteVentasMercadoPago are not changed by Page_Load either.
        /// </summary>
        protected Panel Panel1;
        protected HtmlAnchor ReporteVentasMercadoPago;

        #endregion
        
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // The visibility set below is not recomputed on postbacks.
            if (!Page.IsPostBack)
            {
                // Each code is tested on its own, so any combination of panels can be shown. For
                // example, modules with "CANAS" and "FLOTL" but neither "INVCO" nor "RFULL" turn
                // on only PanelCanastilla and PanelClientesEDS. Panels are never hidden here, so a
                // panel visible in the markup stays visible.
                if (sessionSky.ModulosEstacion.Contains("CANAS"))
                {
                    PanelCanastilla.Visible = true;
                }
                if (sessionSky.ModulosEstacion.Contains("FLOTL"))
                {
                    PanelClientesEDS.Visible = true;
                }
                if (sessionSky.ModulosEstacion.Contains("INVCO"))
                {
                    PanelInventarioCombustible.Visible = true;
                }
                if (sessionSky.ModulosEstacion.Contains("RFULL"))
                {
                    PanelReporteriaCompleta.Visible = true;
                }
                // Only "PERS" users get per-link filtering; other roles keep the visibility from
                // the markup and the panel step.
                if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PERS"))
                {
                    RolEstacionBL objRolEstacionBL = new RolEstacionBL();
                    var listRolEstacionModel = objRolEstacionBL.TraerRolEstacion(sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdRolEstacion);
                    // An empty result leaves every link unchanged.
                    if (listRolEstacionModel.Count > 0)
                    {
                        foreach (var rolEstacion in listRolEstacionModel)
                        {
                            if (rolEstacion.NombreRecurso == "ReportesEDS")
                            {
                                // Each name is compared exactly, accents and case included;
                                // unmatched names are ignored, and a repeated name lets its last
                                // entry win. A link hidden here stays hidden even when a module
                                // code turned its panel on.
                                foreach (SubRecursosRolEstacionModel subrecurso in rolEstacion.listSubRecursoRolEstacionModel)
                                {
                                    if (subrecurso.NombreSubRecurso == "Lecturas Electrónicas")
                                        this.ReporteLecturasElectronicas.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    // The same name "Ventas Combustible" also controls the Ventas
                                    // link in MenuVentas, but there it is looked up under the
                                    // resource "VentasEDS".
                                    if (subrecurso.NombreSubRecurso == "Ventas Combustible")
                                        this.ReporteDetalleVentasCombustible.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Eficiencia Por Flujo Combustible")
                                        this.ReporteEficienciaPorFlujoCombustible.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Mantenimiento Dispensadores")
                                        this.ReporteProximosServiciosDispensadores.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Calibraciones")
                                        this.ReporteCalibraciones.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Resumen Ventas Estacion")
                                        this.ReporteResumenVentasEDS.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Ventas Combustible Por Islero")
                                        this.ReporteVentasCombustibleIslero.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Ventas Detalle Combustible Por Islero")
                                        this.ReporteDetalleVentasCombustibleIslero.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Resumen Ventas Estacion Por Fecha Turno y Fecha Turno Cierre")
                                        this.ReporteResumenVentasEDSPorDia.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Corte")
                                        this.ReporteCorte.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Corte Programado Día")
                                        this.ReporteCorteDia.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Turno")
                                        this.ReporteConsolidadoTurno.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Canasta Turno")
                                        this.ReporteDetalleVentasCanastaTurno.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Comprobante Diario Ventas Canasta")
                                        this.ReporteComprobanteDiarioVentasCanasta.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Ventas Canasta Por Fechas Turno")
                                        this.ReporteVentasCanastillaFechas.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Movimiento Saldo Cuenta Cliente")
                                        this.ReporteDetalleMovimientoSaldoCuentaCliente.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    // MenuClientes controls its link with the same id through the
                                    // name "Ventas Combustible Flota", so a role needs both
                                    // sub-resources to set it on both pages.
                                    if (subrecurso.NombreSubRecurso == "Venta Combustible Flota")                  
                                        this.ReporteVentasCombustibleFlota.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Conciliación Inventario Combustible")
                                        this.ReporteConciliacionInventarioCombustible.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Tabla Aforo")
                                        this.ReporteTablaAforo.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                    if (subrecurso.NombreSubRecurso == "Reporte Consolidado PuntoRed")
                                        this.ReporteConsolidadoPuntored.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                }
                            }
                        }
                    }
                }
            }
        }
        
    }
}
