/*
 * Shows the vehicles of a client account in a paged grid. The user reaches them either by picking
 * a station client and then one of its accounts, or by searching a plate, and can export the
 * account's list as an Excel-typed HTML file. On first load the session plate is reset and the
 * client dropdown filled. Choosing a client fills the account dropdown, and choosing an account
 * loads the grid through TraerVehiculosPorCuenta, which paging and export call again with the
 * account dropdown's value. Selecting a row stores that row's plate in the session object before
 * redirecting to the edit page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class Vehiculos : System.Web.UI.Page
    {
        /// <summary>
        /// Read from the session on each request and written back after each change, since the
        /// field itself is lost when the request ends.
        /// </summary>
        Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // The page needs the "FLOTL" module; the redirect ends the response, so no data loads.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                // "-1" clears any plate chosen earlier so the edit page does not receive a stale
                // one.
                sessionSky.Placa = "-1";
                Session["SessionSky"] = sessionSky;

                TraerClientesEDS(sessionSky.IdEstacion);

                // The account list starts with only the placeholder until a client is chosen.
                DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListCuentaClienteEDS.SelectedValue = "-1";
            }
        }

        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the client placeholder leaves the account list and the grid untouched.
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
            {
                // The grid keeps the previous account's rows until a new account is picked,
                // because only the account list is refilled here.
                DropDownListCuentaClienteEDS.Items.Clear();

                int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);

                TraerCuentasClienteEDS(idClienteEDS);
            }
        }

        protected void DropDownListCuentaClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the account placeholder does not reload the grid.
            if (!DropDownListCuentaClienteEDS.SelectedValue.Equals("-1"))
            {
                int idCuentaClienteEDS = Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue);

                TraerVehiculosPorCuenta(idCuentaClienteEDS);
            }

        }
        protected void GridViewVehiculos_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid keeps no data between postbacks, so the new page is rebound from the
            // account still selected.
            int idCuentaClienteEDS = Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue);
            GridViewVehiculos.PageIndex = e.NewPageIndex;
            TraerVehiculosPorCuenta(idCuentaClienteEDS);
        }
        protected void GridViewVehiculos_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // The argument is the row index within the current page, which is the index into
                // Rows.
                int index = Convert.ToInt32(e.CommandArgument);
                // The plate comes from the text of the first grid cell, so the first column in the
                // markup has to be the plate.
                sessionSky.Placa = GridViewVehiculos.Rows[index].Cells[0].Text;
                Session["SessionSky"] = sessionSky;

                Response.Redirect("ActualizarVehiculo.aspx");
            }
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarVehiculo.aspx");
        }

        private void TraerClientesEDS(int idEstacion)
        {
            IOTControl.ClienteEDSBL clienteEDSBL = new IOTControl.ClienteEDSBL();

            List<Entidades.ClienteEDS> listaClientesEDS = new List<Entidades.ClienteEDS>();

            // Role "CLIC" gets the clients shared under its owner id; other roles get the
            // station's clients.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
            {
                listaClientesEDS = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            }
            else
            {
                listaClientesEDS = clienteEDSBL.TraerClientesEDS(idEstacion);
            }

            List<KeyValuePair<int, string>> clientesEDS = new List<KeyValuePair<int, string>>();
            foreach (Entidades.ClienteEDS clienteEDSTemp in listaClientesEDS)
            {
                var key = clienteEDSTemp.IdClienteEDS;
                var value = clienteEDSTemp.Nombre;

                clientesEDS.Add(new KeyValuePair<int, string>(key, value));
            }

            DropDownListClienteEDS.Items.Clear();
            // Sorted by name with the id as value; e.g. (9,"Zeta") and (4,"Andes") show as Andes
            // then Zeta, with values "4" and "9".
            DropDownListClienteEDS.DataSource = clientesEDS.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();

            // Inserted after DataBind since binding replaces the items, and selected so no client
            // is loaded until the user picks one.
            DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";


        }

        private void TraerCuentasClienteEDS(int idClienteEDS)
        {
            IOTControl.CuentaClienteEDSBL cuentaClienteEDSBL = new IOTControl.CuentaClienteEDSBL();
            List<Entidades.CuentaClienteEDS> listaCuentasClienteEDS = cuentaClienteEDSBL.TraerCuentasClienteEDS(idClienteEDS);

            List<KeyValuePair<int, string>> cuentasClienteEDS = new List<KeyValuePair<int, string>>();
            foreach (Entidades.CuentaClienteEDS cuentaClienteEDSTemp in listaCuentasClienteEDS)
            {
                var key = cuentaClienteEDSTemp.IdCuentaCliente;
                var value = cuentaClienteEDSTemp.Nombre;

                cuentasClienteEDS.Add(new KeyValuePair<int, string>(key, value));
            }

            DropDownListCuentaClienteEDS.Items.Clear();
            // Same pattern as the client list: ordered by account name, with the account id as the
            // posted value.
            DropDownListCuentaClienteEDS.DataSource = cuentasClienteEDS.OrderBy(item => item.Value);
            DropDownListCuentaClienteEDS.DataValueField = "Key";
            DropDownListCuentaClienteEDS.DataTextField = "Value";
            DropDownListCuentaClienteEDS.DataBind();

            // The placeholder sits at index 0 and is selected, so a newly chosen client always
            // starts with no account and the grid is not reloaded until one is picked.
            DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCuentaClienteEDS.SelectedValue = "-1";

        }

        private void TraerVehiculosPorCuenta(int idCuentaClienteEDS)
        {
            IOTControl.VehiculoBL vehiculoBL = new IOTControl.VehiculoBL();
            List<Entidades.Vehiculo> vehiculos = vehiculoBL.TraerVehiculosPorCuenta(idCuentaClienteEDS);

            GridViewVehiculos.DataSource = vehiculos;
            GridViewVehiculos.DataBind();

            // The export link shows only when the account has at least one vehicle.
            if (vehiculos.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            IOTControl.VehiculoBL vehiculoBL = new IOTControl.VehiculoBL();
            // The search uses the logged-in user's owner id and the typed plate, not the
            // dropdowns, and fills the same grid; paging and export later rebind from the account
            // dropdown instead.
            List<Entidades.Vehiculo> vehiculos = vehiculoBL.TraerVehiculosPorPlaca(sessionSky.UsuarioRegistrado.IdPropietarioEDS, 0 ,TextBoxPlaca.Text);

            GridViewVehiculos.DataSource = vehiculos;
            GridViewVehiculos.DataBind();

            if (vehiculos.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }

        protected void GridViewVehiculos_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Column 3 holds a bool rendered as "True"/"False"; the index follows the column
                // order in the markup.
                if (e.Row.Cells[3].Text.Equals("True"))
                {
                    e.Row.Cells[3].Text = "Si";
                }
                else
                {
                    e.Row.Cells[3].Text = "No";
                }
            } 
        }
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {

            string filename = "Datos.xls";

            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";

            //No estoy dispuesto a decir que entendi esta linea pero supongo que 
            //lo que se hace al usar un objeto de tipo stringWriter es Guardar el contenido de 
            //la vista, en un string con formato html
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            //prepara las cabeceras del mensaje
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            //Define que el contenido es un archivo de Excel
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);

            // Turning paging off before reloading puts every vehicle of the account into the file
            // instead of one page.
            GridViewVehiculos.AllowPaging = false;
            // Rebinds from the account dropdown, so the exported rows are those of the selected
            // account even when the grid was showing a plate search.
            TraerVehiculosPorCuenta(Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue));
            GridViewVehiculos.GridLines = GridLines.Both;
            GridViewVehiculos.HeaderStyle.Font.Bold = true;
            // The grid HTML goes into the string writer, which is then written as the whole
            // response body.
            GridViewVehiculos.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Stops the request so the page's normal HTML is not sent after the file content.
            Response.End();
        }
        /// <summary>
        /// Empty override so rendering the grid outside the page's form does not throw.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
    }
}
