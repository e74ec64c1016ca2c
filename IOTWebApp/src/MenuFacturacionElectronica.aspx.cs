/*
 * A menu page for electronic invoicing with three link anchors exposed to code. Page_Load does
 * nothing, so the output comes from the markup alone.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace IOTWebApp
{
    public class MenuFacturacionElectronica : System.Web.UI.Page
    {
        protected HtmlAnchor FacturasElectronicas;
        protected HtmlAnchor ReporteFacturasElectronicasTurno;
        protected HtmlAnchor ReporteFacturasElectronicasAnuladas;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
