/*
 * Lists the invoices of one of the station's billing resolutions in a paged grid, then passes the
 * chosen one to another page through the session. On first load it fills the resolution list
 * through EsResolucionDeLaLista, reselects the resolution kept in the session and runs a query;
 * later queries run on button clicks and page changes. EsResolucionDeLaLista, TraerFacturas and
 * PaginaAnular are virtual, so a derived page can change the filter, the data source and the annul
 * target while keeping this flow.
 */
using Entidades;
using IOTControl;
using System;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    /// <summary>
    /// Facturas POS de una resolucion de la estacion (ventas de combustible con recibo en su rango). La
    /// elegida queda en la sesion (IdResolucion, Factura) para AnularFactura.aspx o NotaDebito.aspx.
    /// </summary>
    public class Facturas : System.Web.UI.Page
    {
        protected SessionSky sessionSky;
        protected DropDownList DropDownListResolucion;
        protected TextBox TextBoxFactura;
        protected LinkButton LinkButtonConsultar;
        protected GridView GridViewFacturas;

        protected virtual bool EsResolucionDeLaLista(ResolucionFacturacion pResolucion)
        {
            return pResolucion.TipoFactura == "Facturacion POS";
        }

        protected virtual object TraerFacturas(int pIdResolucion, int pFactura)
        {
            return new ResolucionFacturacionBL().TraerFacturas(pIdResolucion, pFactura);
        }

        protected virtual string PaginaAnular
        {
            get { return "AnularFactura.aspx"; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // The list is filled only on the first request; on postbacks its items and selection
            // come back from view state, so adding them again would duplicate entries.
            if (!IsPostBack)
            {
                foreach (ResolucionFacturacion resolucion in new ResolucionFacturacionBL().TraerResolucionesFacturacion(sessionSky.IdEstacion))
                {
                    if (EsResolucionDeLaLista(resolucion))
                        DropDownListResolucion.Items.Add(new ListItem(resolucion.Prefijo + " " + resolucion.NumeroDocumento + " (" + resolucion.RangoInicial
                            + " - " + resolucion.RangoFinal + ")", resolucion.IdResolucionFacturacion.ToString()));
                }
                // Al volver de anular o de la nota debito queda elegida la misma resolucion.
                if (DropDownListResolucion.Items.FindByValue(sessionSky.IdResolucion.ToString()) != null)
                    DropDownListResolucion.SelectedValue = sessionSky.IdResolucion.ToString();
                Consultar();
            }
        }

        private void Consultar()
        {
            int factura;
            // An empty or non-numeric invoice box is sent to TraerFacturas as -1.
            if (!int.TryParse(TextBoxFactura.Text, out factura))
                factura = -1;
            // With no matching resolutions the list is empty and SelectedValue cannot be
            // converted, so -1 is sent instead.
            int idResolucion = DropDownListResolucion.Items.Count > 0 ? Convert.ToInt32(DropDownListResolucion.SelectedValue) : -1;
            GridViewFacturas.DataSource = TraerFacturas(idResolucion, factura);
            GridViewFacturas.DataBind();
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            // A new search starts at the first page, so it does not keep a page index from an
            // earlier, longer result.
            GridViewFacturas.PageIndex = 0;
            Consultar();
        }

        protected void GridViewFacturas_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewFacturas.PageIndex = e.NewPageIndex;
            Consultar();
        }

        protected void GridViewFacturas_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Anular") || e.CommandName.Equals("NotaDebito"))
            {
                // CommandArgument is the row's index within the current page, which is also how
                // DataKeys is indexed, so the key belongs to the clicked row.
                int index = Convert.ToInt32(e.CommandArgument);
                sessionSky.IdResolucion = Convert.ToInt32(DropDownListResolucion.SelectedValue);
                sessionSky.Factura = Convert.ToInt32(GridViewFacturas.DataKeys[index].Value);
                // The session is written back before Response.Redirect, which ends this response,
                // so the target page reads the new IdResolucion and Factura.
                Session["SessionSky"] = sessionSky;
                Response.Redirect(e.CommandName.Equals("Anular") ? PaginaAnular : "NotaDebito.aspx");
            }
        }
    }
}
