using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class ActualizarRestriccionesEnLote : System.Web.UI.Page
    {
        #region Globales
        SessionSky sessionSky;
        #endregion

        #region Pagina

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Stations without the FLOTL module are sent to logout before anything loads.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!Page.IsPostBack)
            {
                // A placeholder is added so the account list is never empty before a client is
                // picked.
                DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListCuentaClienteEDS.SelectedValue = "-1";
                TraerClientesEDS(sessionSky.IdEstacion);
                TraerFamiliasProducto();
                TextBoxVisitasDia.Focus();
            }
        }

        #endregion

        #region Eventos
        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the "-1" placeholder does nothing, so the account list keeps whatever it
            // held before.
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
            {
                int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                DropDownListCuentaClienteEDS.Items.Clear();
                TraerCuentasClienteEDS(idClienteEDS);
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Clients are sorted by name. The "Seleccionar" entry is inserted after DataBind, because
        /// binding replaces the items.
        /// </summary>
        private void TraerClientesEDS(int idEstacion)
        {
            List<ClienteEDS> listClientesEDS = new ClienteEDSBL().TraerClientesEDS(idEstacion);
            var lts = new List<KeyValuePair<int, string>>();

            foreach (ClienteEDS item in listClientesEDS)
            {
                int idClienteEDS = item.IdClienteEDS;
                string nombre = item.Nombre;
                lts.Add(new KeyValuePair<int, string>(idClienteEDS, nombre));
            }
            DropDownListClienteEDS.Items.Clear();
            DropDownListClienteEDS.DataSource = lts.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";
        }

        /// <summary>
        /// Rebuilds the account list for one client; it ends on the "-1" placeholder even when the
        /// client has no accounts.
        /// </summary>
        private void TraerCuentasClienteEDS(int idClienteEDS)
        {
            List<CuentaClienteEDS> listCuentasClienteEDS = new CuentaClienteEDSBL().TraerCuentasClienteEDS(idClienteEDS);
            var lts = new List<KeyValuePair<int, string>>();

            foreach (CuentaClienteEDS item in listCuentasClienteEDS)
            {
                int idCuentaClienteEDS = item.IdCuentaCliente;
                string nombre = item.Nombre;
                lts.Add(new KeyValuePair<int, string>(idCuentaClienteEDS, nombre));
            }
            DropDownListCuentaClienteEDS.Items.Clear();
            DropDownListCuentaClienteEDS.DataSource = lts.OrderBy(item => item.Value);
            DropDownListCuentaClienteEDS.DataValueField = "Key";
            DropDownListCuentaClienteEDS.DataTextField = "Value";
            DropDownListCuentaClienteEDS.DataBind();
            DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCuentaClienteEDS.SelectedValue = "-1";
        }

        /// <summary>
        /// Product families are keyed by their string id and sorted by name. No placeholder is
        /// added, because this is a multi-select list.
        /// </summary>
        private void TraerFamiliasProducto()
        {
            List<FamiliaProducto> listFamilias = new FamiliaProductoBL().traerFamiliasProducto();
            var lts = new List<KeyValuePair<string, string>>();

            foreach (FamiliaProducto item in listFamilias)
            {
                string idFamiliaProducto = item.idFamiliaProducto;
                string familiaProducto = item.familiaProducto;
                lts.Add(new KeyValuePair<string, string>(idFamiliaProducto, familiaProducto));
            }

            CheckBoxListRestriccionFamiliaProducto.Items.Clear();
            CheckBoxListRestriccionFamiliaProducto.DataSource = lts.OrderBy(item => item.Value);
            CheckBoxListRestriccionFamiliaProducto.DataValueField = "Key";
            CheckBoxListRestriccionFamiliaProducto.DataTextField = "Value";
            CheckBoxListRestriccionFamiliaProducto.DataBind();
        }
        #endregion
    }
}
