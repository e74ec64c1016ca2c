/*
 * Edits one customer discount. On the first request it loads the discount whose id is in the
 * session into the form. On confirm it builds a discount from the form with that session id and
 * reports whether the business layer accepted the update. Whether the value is a percentage sets
 * the upper limit allowed for the value, both when the form is filled and each time that choice
 * changes.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;

namespace IOTWebApp
{
    public partial class ActualizarDescuentoClienteEDS : System.Web.UI.Page
    {
        private DescuentoClienteEDSBL descuentoClienteEDSBL = new DescuentoClienteEDSBL();
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // A missing session, or a station without the FLOTL module, sends the user to logout.
            // The null test comes first, so the module check never runs on a null session.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                // The form is filled only on the first request, and only when a discount id other
                // than -1 is in the session. Postbacks keep the user's edits.
                if (!sessionSky.IdDescuentoClienteEDS.Equals(-1))
                {
                    DescuentoClienteEDS descuentoClienteEDS = descuentoClienteEDSBL.TraerDescuentoClienteEDS(sessionSky.IdDescuentoClienteEDS);

                    DropDownListActivo.SelectedValue = descuentoClienteEDS.Activo.ToString();
                    TextBoxValor.Text = descuentoClienteEDS.Valor.ToString();
                    TextBoxId.Text = descuentoClienteEDS.IdDescuentoClienteEDS.ToString();
                    TextBoxFechaFinalizacion.Text = descuentoClienteEDS.FechaFinalizacion.ToString("yyyy-MM-dd");
                    // The radio list is set from the bool text, True or False. The comparison
                    // below and Convert.ToBoolean on confirm both rely on that text.
                    RadioButtonListEsPorcentaje.SelectedValue = descuentoClienteEDS.EsPorcentaje.ToString();

                    // A percentage caps the value at 100, otherwise the cap is 999999999. So a
                    // value of 150 passes only as a fixed amount.
                    if (RadioButtonListEsPorcentaje.SelectedValue.Equals("True"))
                    {
                        RangeValidatorValor.MaximumValue = "100";
                    }
                    else
                    {
                        RangeValidatorValor.MaximumValue = "999999999";
                    }

                    RadioButtonListEsPorcentaje.Focus();
                }
            }
        }

        #region "Eventos"

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("DescuentosClienteEDS.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                DescuentoClienteEDS descuentoClienteEDS = new DescuentoClienteEDS();
                descuentoClienteEDS.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                descuentoClienteEDS.EsPorcentaje = Convert.ToBoolean(RadioButtonListEsPorcentaje.SelectedValue);
                descuentoClienteEDS.FechaFinalizacion = Convert.ToDateTime(TextBoxFechaFinalizacion.Text);
                descuentoClienteEDS.Valor = Convert.ToDecimal(TextBoxValor.Text);
                // The id comes from the session and not from TextBoxId, so the record updated is
                // the one chosen before the page opened.
                descuentoClienteEDS.IdDescuentoClienteEDS = Convert.ToInt32(sessionSky.IdDescuentoClienteEDS);

                // The business layer answers with a bool, so this page has a single failure
                // message. Conversion errors go to the catch block instead.
                if (descuentoClienteEDSBL.ActualizarDescuentoClienteEDS(descuentoClienteEDS))
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + descuentoClienteEDS.IdDescuentoClienteEDS.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
        }

        protected void RadioButtonListEsPorcentaje_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Applies the same caps as on load and also updates the tooltip, so the hint matches
            // the new range.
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
