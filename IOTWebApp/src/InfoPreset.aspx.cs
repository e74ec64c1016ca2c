/*
 * Shows the preset held by the SessionIslero stored under "Islero". On first load, five checked
 * radio buttons display the dispenser, position, product family, programming type and quantity.
 */
using IOTControl;
using System;

namespace IOTWebApp
{
    public partial class InfoPreset : System.Web.UI.Page
    {
        Entidades.SessionIslero vlSessionIslero;
        protected void Page_Load(object sender, EventArgs e)
        {
            vlSessionIslero = (Entidades.SessionIslero)Session["Islero"];
            if (!Page.IsPostBack)
            {
                RadioButtonNumeroDispensador.Checked = true;
                // The dispenser number gets a D prefix, e.g. 3 shows as D3.
                RadioButtonNumeroDispensador.Text = "D" + vlSessionIslero.numeroDispensadorLocal.ToString();

                RadioButtonPosocion.Checked = true;
                RadioButtonPosocion.Text = vlSessionIslero.numeroPosicionLocal.ToString();

                RadioButtonFamiliaProducto.Checked = true;
                RadioButtonFamiliaProducto.Text = vlSessionIslero.familiaProducto;

                RadioButtonTipoProgramacion.Checked = true;
                RadioButtonTipoProgramacion.Text = vlSessionIslero.tipoProgramacion;

                RadioButtonValor.Checked = true;
                RadioButtonValor.Text = vlSessionIslero.cantidad.ToString();

            }
        }
    }
}
