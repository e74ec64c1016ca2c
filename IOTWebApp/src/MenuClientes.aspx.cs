/*
 * Sets which links of this menu are shown. Page_Load sends the user to LogOut.aspx when the
 * station modules in the "SessionSky" session object lack "FLOTL". For users whose role is "PERS",
 * it loads the station role's resources through RolEstacionBL and sets each link's visibility from
 * the active flag of the matching sub-resource under "Flota". Users of any other role see the
 * links as the markup defines them.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class MenuClientes : Page
    {
        private SessionSky sessionSky;

        #region VARIABLES CONTROLES

        protected HtmlAnchor ClientesEDS;
        protected HtmlAnchor DescuentosClienteEDS;
        protected HtmlAnchor CuentasClienteEDS;
        protected HtmlAnchor Vehiculos;
        protected HtmlAnchor UsuariosPropietarioFlota;
        
        protected HtmlAnchor InsertarSaldoCuentaClienteEDS;
        protected HtmlAnchor CambioVentaACredito;
        protected HtmlAnchor SubirVehiculosPorCuenta;
        
        protected HtmlAnchor MensajesDeErrorVentasCredito;        
        protected HtmlAnchor ReporteDetalleMovimientoSaldoCuentaCliente;
        protected HtmlAnchor ReporteVentasCombustibleFlota;
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session entry casts to null, and the next line then throws
            // NullReferenceException.
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                // Response.Redirect ends the response here, so the role filtering below does not
                // run for stations without the module.
                Response.Redirect("LogOut.aspx");
            }
            // Only the "PERS" role is filtered per link, and this runs on every request, postbacks
            // included.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PERS"))
            {
                RolEstacionBL objRolEstacionBL = new RolEstacionBL();
                List<RolEstacionModel> listRolEstacionModel = objRolEstacionBL.TraerRolEstacion(sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdRolEstacion);
                // An empty result changes nothing and leaves every link at its markup visibility.
                if (listRolEstacionModel.Count > 0)
                {
                    foreach (var rolEstacion in listRolEstacionModel)
                    {
                        if (rolEstacion.NombreRecurso == "Flota")
                        {
                            // Names are compared exactly, accents and case included, and a name
                            // with no match is ignored. Anchors never matched here, such as
                            // SubirVehiculosPorCuenta and MensajesDeErrorVentasCredito, keep their
                            // markup visibility. If a name repeats, the last entry wins.
                            foreach (SubRecursosRolEstacionModel subrecurso in rolEstacion.listSubRecursoRolEstacionModel)
                            {
                                if (subrecurso.NombreSubRecurso == "Clientes")
                                    this.ClientesEDS.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Descuentos")
                                    this.DescuentosClienteEDS.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Cuentas")
                                    this.CuentasClienteEDS.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Vehiculos")
                                    this.Vehiculos.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Usuarios")
                                    this.UsuariosPropietarioFlota.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Gestión Saldo")
                                    this.InsertarSaldoCuentaClienteEDS.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Cambio Venta a Crédito")
                                    this.CambioVentaACredito.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Movimiento Saldo Cuenta Cliente")
                                    this.ReporteDetalleMovimientoSaldoCuentaCliente.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Ventas Combustible Flota")
                                    this.ReporteVentasCombustibleFlota.Visible = subrecurso.SubRecursoRolEstacionActivo;
                            }
                        }
                    }
                }
            }
            
        }
    }
}
