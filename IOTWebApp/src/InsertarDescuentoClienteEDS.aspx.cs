/*
 * Creates a discount for one station customer under the FLOTL module. The user chooses the
 * customer, a percentage or a fixed amount, the value, an end date and the active flag. Page_Load
 * binds the customer list once. The radio list handler changes the upper bound of
 * RangeValidatorValor. The confirm handler sends a DescuentoClienteEDS to DescuentoClienteEDSBL,
 * shows the returned id and then clears the form whatever the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IOTWebApp
{
    public partial class InsertarDescuentoClienteEDS : System.Web.UI.Page
    {
        private Entidades.SessionSky sessionSky;
        #region Init
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];
            // A missing session or a station without FLOTL leads to logout, and the redirect ends
            // the request before sessionSky is used.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!Page.IsPostBack)
            {
                TraerClientesEDS(sessionSky.IdEstacion);
                DropDownListClienteEDS.Focus();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Customers are sorted by name, and a "-1" Seleccionar item is inserted first.
        /// LimpiarFormulario later resets the list to that item.
        /// </summary>
        private void TraerClientesEDS(int idEstacion)
        {
            IOTControl.ClienteEDSBL objetoBL = new IOTControl.ClienteEDSBL();
            List<Entidades.ClienteEDS> objetos = objetoBL.TraerClientesEDS(idEstacion);
            List<KeyValuePair<int, string>> k = new List<KeyValuePair<int, string>>();
            foreach (Entidades.ClienteEDS t in objetos)
            {
                int v1 = t.IdClienteEDS;
                string v2 = t.Nombre;
                k.Add(new KeyValuePair<int, string>(v1, v2));
            }
            DropDownListClienteEDS.Items.Clear();
            DropDownListClienteEDS.DataSource = k.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            DropDownListClienteEDS.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";
        }

        private void LimpiarFormulario()
        {
            DropDownListActivo.SelectedValue = "-1";
            DropDownListClienteEDS.SelectedValue = "-1";
            // ClearSelection leaves no option chosen. RangeValidatorValor keeps the maximum from
            // the last choice, because validator properties persist in view state.
            RadioButtonListEsPorcentaje.ClearSelection();
            TextBoxFechaFinalizacion.Text = "";
            TextBoxValor.Text = "";
        }
        #endregion

        #region Events
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("DescuentosClienteEDS.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // The button is disabled during the handler and enabled again before the page renders.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                IOTControl.DescuentoClienteEDSBL objetos = new IOTControl.DescuentoClienteEDSBL();
                Entidades.DescuentoClienteEDS descuentoClienteEDS = new Entidades.DescuentoClienteEDS();
                descuentoClienteEDS.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                descuentoClienteEDS.FechaFinalizacion = Convert.ToDateTime(TextBoxFechaFinalizacion.Text);
                // SelectedValue is empty when no option is chosen, and Convert.ToBoolean throws on
                // empty text, which ends in the catch block.
                descuentoClienteEDS.EsPorcentaje = Convert.ToBoolean(RadioButtonListEsPorcentaje.SelectedValue);
                descuentoClienteEDS.Valor = Convert.ToDecimal(TextBoxValor.Text);
                descuentoClienteEDS.IdClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                descuentoClienteEDS.IdDescuentoClienteEDS = objetos.InsertarDescuentoClienteEDS(descuentoClienteEDS);
                // Only -1 counts as failure. For example, 0 and 42 both show the success message
                // with that number.
                if (!descuentoClienteEDS.IdDescuentoClienteEDS.Equals(-1))
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = $"Actividad ejecutada exitosamente. Identificación del registro: {descuentoClienteEDS.IdDescuentoClienteEDS.ToString()}";
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = $"Ocurrió un error al ejecutar la actividad.";
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = $"Ocurrió el siguiente error: {ex.Message.ToString()}";
            }
            LinkButtonConfirmar.Enabled = true;
            // This runs after every outcome, so the values are cleared even when the insert failed
            // or threw.
            LimpiarFormulario();
        }

        protected void RadioButtonListEsPorcentaje_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This is an exact, case-sensitive match on "True". A percentage caps the value at
            // 100, and any other choice caps it at 999999999.
            if (RadioButtonListEsPorcentaje.SelectedValue.Equals("True"))
            {
                RangeValidatorValor.MaximumValue = "100";
                RangeValidatorValor.ToolTip = "Campo numérico positivo entre 0 y 100.";
            }
            else
            {
                RangeValidatorValor.MaximumValue = "999999999";
                RangeValidatorValor.ToolTip = "Campo numérico positivo entre 1 y 999.999.999.";
            }
        }
        #endregion
    }
}
