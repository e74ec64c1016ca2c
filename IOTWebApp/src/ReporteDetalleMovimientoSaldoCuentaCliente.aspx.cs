/*
 * Shows the movement and balance detail of one client account over a date-time range, for pages
 * whose station modules include "FLOTL". On the first visit the page fills both date inputs with
 * the current time and loads the client list. It also leaves the account list holding only a
 * placeholder. Picking a client reloads that client's accounts. The query button reads the
 * selected client, account and dates, fetches one table through ReporteBL, and binds it with five
 * text parameters to the local ReportViewer. Both dropdowns are rebuilt with a "Seleccionar" /
 * "-1" placeholder at index 0.
 */
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace IOTWebApp
{
    public partial class ReporteDetalleMovimientoSaldoCuentaCliente : System.Web.UI.Page
    {
        /// <summary>
        /// This is assigned from the session on every Page_Load, before any event handler uses it.
        /// </summary>
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            //verificar que el usuario tenga un modulo activo
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                // Redirect ends the response here, so the list loading below never runs without a
                // valid session.
                Response.Redirect("LogOut.aspx");
            }

            if (!IsPostBack)
            {
                // These are HTML inputs, so they are set through Value. Both start at the current
                // moment, which gives an empty-width range until the user edits them.
                TexBoxFechaInicial.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                TexBoxFechaFinal.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                TraerClientesEDS(sessionSky.IdEstacion);

                // The account list has no other items yet, so this placeholder is its only entry
                // until a client is picked.
                DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListCuentaClienteEDS.SelectedValue = "-1";
            }
        }

        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the client placeholder leaves the account list as it was. Any real client
            // id rebuilds the list from scratch.
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
            {
                DropDownListCuentaClienteEDS.Items.Clear();
                int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                TraerCuentasClienteEDS(idClienteEDS);
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";

            // The display texts of both dropdowns become report parameters, while the account's
            // value is used as the query key.
            string nombreCliente = DropDownListClienteEDS.SelectedItem.Text;
            string nombreCuentaCliente = DropDownListCuentaClienteEDS.SelectedItem.Text;
            string nombreEstacion = sessionSky.NombreEstacion;

            
            // Parsing and then re-formatting gives one canonical "yyyy-MM-dd HH:mm:ss" string for
            // both the query and the report's date parameters.
            DateTime fechaInicial = DateTime.Parse(TexBoxFechaInicial.Value);
            string fechaInicioString = fechaInicial.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime fechaFinal = DateTime.Parse(TexBoxFechaFinal.Value);
            string fechaFinString = fechaFinal.ToString("yyyy-MM-dd HH:mm:ss");

            // The account id comes from the selected value, so an account must be chosen for the
            // conversion to yield a real id.
            DataSet resultadoDataSet = TraerReporte(Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue), Convert.ToDateTime(fechaInicioString), Convert.ToDateTime(fechaFinString));

            if (resultadoDataSet.Tables.Count > 0)
            {
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteDetalleMovimientoSaldoCuentaCliente.rdlc");

                // Parameters are set one at a time. Each name must exist in the .rdlc, and
                // fechaFinString goes to FechaFinal and fechaInicioString to FechaInicial.
                ReportParameter rp = new ReportParameter("ReportParameterClienteEDS", nombreCliente);
                ReportParameter rp2 = new ReportParameter("ReportParameterCuentaClienteEDS", nombreCuentaCliente);
                ReportParameter rp3 = new ReportParameter("ReportParameterEDS", nombreEstacion);
                ReportParameter rp4 = new ReportParameter("ReportParameterFechaFinal", fechaFinString);
                ReportParameter rp5 = new ReportParameter("ReportParameterFechaInicial", fechaInicioString);

                ReportViewerPrincipal.LocalReport.SetParameters(rp);
                ReportViewerPrincipal.LocalReport.SetParameters(rp2);
                ReportViewerPrincipal.LocalReport.SetParameters(rp3);
                ReportViewerPrincipal.LocalReport.SetParameters(rp4);
                ReportViewerPrincipal.LocalReport.SetParameters(rp5);

                // Only table 0 is used. Its source name must match the dataset in
                // ReporteDetalleMovimientoSaldoCuentaCliente.rdlc.
                ReportDataSource rds = new ReportDataSource("DataSetDetalleMovimientoSaldoCuentaCliente", resultadoDataSet.Tables[0]);

                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.DataSources.Add(rds);

                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }

        //Trae los clientes asociados a una Estacion
        private void TraerClientesEDS(int idEstacion)
        {
            List<ClienteEDS> listaClientes;
            ClienteEDSBL clienteEDSBL = new ClienteEDSBL();

            listaClientes = new List<ClienteEDS>();

            // Users whose role id is "CLIC" get the clients shared with their owner record. Every
            // other role gets the clients of the given station.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
            {
                listaClientes = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            }
            else
            {
                listaClientes = clienteEDSBL.TraerClientesEDS(idEstacion);
            }         

            List<KeyValuePair<int, string>> listaClientesKeyValue;
            listaClientesKeyValue = new List<KeyValuePair<int, string>>();

            foreach (ClienteEDS elemento in listaClientes)
            {
                int key = elemento.IdClienteEDS;
                string value = elemento.Nombre;
                listaClientesKeyValue.Add(new KeyValuePair<int, string>(key, value));
            }

            DropDownListClienteEDS.Items.Clear();
            // Items are sorted by name. Key becomes each item's value and Value its visible text.
            DropDownListClienteEDS.DataSource = listaClientesKeyValue.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();

            // This is inserted after DataBind so the bind cannot wipe it, which keeps the
            // placeholder at index 0 and selected.
            DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";
        }

        //Trae las cuentas asociadas con un Cliente
        private void TraerCuentasClienteEDS(int idClienteEDS)
        {
            // Mirrors TraerClientesEDS for the accounts of one client: map to id/name pairs, sort
            // by name, bind, then prepend the placeholder.
            List<CuentaClienteEDS> listaCuentasCliente;
            CuentaClienteEDSBL clienteEDSBL = new CuentaClienteEDSBL();

            listaCuentasCliente = new List<CuentaClienteEDS>();
            listaCuentasCliente = clienteEDSBL.TraerCuentasClienteEDS(idClienteEDS);

            List<KeyValuePair<int, string>> listaCuentasClienteKeyValue;
            listaCuentasClienteKeyValue = new List<KeyValuePair<int, string>>();

            foreach (CuentaClienteEDS elemento in listaCuentasCliente)
            {
                int key = elemento.IdCuentaCliente;
                string value = elemento.Nombre;
                listaCuentasClienteKeyValue.Add(new KeyValuePair<int, string>(key, value));
            }

            DropDownListCuentaClienteEDS.Items.Clear();
            // The sort is on the account name, so the dropdown order is alphabetical regardless of
            // id.
            DropDownListCuentaClienteEDS.DataSource = listaCuentasClienteKeyValue.OrderBy(item => item.Value);
            DropDownListCuentaClienteEDS.DataValueField = "Key";
            DropDownListCuentaClienteEDS.DataTextField = "Value";
            DropDownListCuentaClienteEDS.DataBind();

            DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCuentaClienteEDS.SelectedValue = "-1";
        }

        /// <summary>
        /// Any exception becomes an empty DataSet, which the click handler treats as no results.
        /// </summary>
        private DataSet TraerReporte(int idCuentaCliente, DateTime fechaInicial, DateTime fechaFinal)
        {
            DataSet resultadoDataSet;
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                resultadoDataSet = reporteBL.TraerReporteDetalleMovimientoSaldoCuentaCliente(idCuentaCliente, fechaInicial, fechaFinal);
                return resultadoDataSet;
            }
            catch (Exception)
            {
                return resultadoDataSet = new DataSet();
            }
        }
    }
}
