/*
 * Edits the position whose id is stored in session. On first load it fills the dispenser list for
 * the session station, then loads the position and fills the form, selecting its dispenser and
 * showing its numeric fields. Confirm builds a Posicion from the form and the session id, passes
 * it to PosicionBL.ActualizarPosicion and reports the result by return code. Cancel goes back to
 * MapeoPosiciones.aspx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;

namespace IOTWebApp
{
    public partial class ActualizarPosicion : System.Web.UI.Page
    {
        PosicionBL posicionBL = new PosicionBL();
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // An IdPosicion of -1 means no position is selected. The dispenser list is then not
            // filled either.
            if ((!this.Page.IsPostBack) && (!sessionSky.IdPosicion.Equals(-1)))
            {
                // Must run before the dispenser is selected below, because it rebinds the list and
                // resets the selection to "-1". Run afterwards, it would discard the position's
                // dispenser.
                TraerDispensadores(sessionSky.IdEstacion);

                Posicion posicion = posicionBL.TraerPosicion(sessionSky.IdPosicion);
                DropDownListActivo.SelectedValue = posicion.activo.ToString();
                DropDownListDispensador.SelectedValue = posicion.idDispensador.ToString();
                TextBoxId.Text = posicion.idPosicion.ToString();
                TextBoxNoIbutton.Text = posicion.noIbutton.ToString();
                TextBoxNoImpresora.Text = posicion.noImpresora.ToString();
                TextBoxNoTag.Text = posicion.noTag.ToString();
                TextBoxNoBanda.Text = posicion.noBanda.ToString();
                TextBoxNumeroGrados.Text = posicion.numeroGrados.ToString();
                TextBoxNumeroPosicionLocal.Text = posicion.numeroPosicionLocal.ToString();
                TextBoxNumeroPosicionLocal.Focus();
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoPosiciones.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            try
            {
                Posicion posicion = new Posicion();
                posicion.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                // idDispensador is a string key, copied straight from the list value. If the
                // placeholder is still selected, that value is "-1".
                posicion.idDispensador = DropDownListDispensador.SelectedValue;
                // The position id comes from session, not from TextBoxId.
                posicion.idPosicion = Convert.ToInt32(sessionSky.IdPosicion);
                // Each Convert.ToInt32 below throws on text that is not an integer, and the catch
                // shows the message. Fields are read in order, so the first bad one stops the
                // update.
                posicion.noIbutton = Convert.ToInt32(TextBoxNoIbutton.Text);
                posicion.noImpresora = Convert.ToInt32(TextBoxNoImpresora.Text);
                posicion.noTag = Convert.ToInt32(TextBoxNoTag.Text);
                posicion.noBanda = Convert.ToInt32(TextBoxNoBanda.Text);
                posicion.numeroGrados = Convert.ToInt32(TextBoxNumeroGrados.Text);
                posicion.numeroPosicionLocal = Convert.ToInt32(TextBoxNumeroPosicionLocal.Text);
                // A positive value means updated, -1 means the position number already exists and
                // 0 means failure. Other values change only the style.
                int valor = posicionBL.ActualizarPosicion(posicion);
                if (valor > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + posicion.idPosicion.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (valor == -1)
                    {
                        LabelMensaje.Text = "No. Posicion ya existe. No se adiciono registro.";
                    }
                    else
                    {
                        if (valor == 0)
                        {
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// Binds the station's dispensers as value = idDispensador and text =
        /// numeroDispensadorLocal. Because the sort key is an int, local numbers 10 and 2 are
        /// listed as 2 then 10, not in string order.
        /// </summary>
        private void TraerDispensadores(int idEstacion)
        {
            DispensadorBL dispensadorBL = new DispensadorBL();
            List<Dispensador> lista = dispensadorBL.TraerDispensadores(idEstacion);
            List<KeyValuePair<string, int>> misDispensadores = new List<KeyValuePair<string, int>>();

            foreach (Dispensador item in lista)
            {
                string forKey = item.idDispensador;
                int forValue = item.numeroDispensadorLocal;
                misDispensadores.Add(new KeyValuePair<string, int>(forKey, forValue));
            }

            DropDownListDispensador.Items.Clear();
            DropDownListDispensador.DataSource = misDispensadores.OrderBy(item => item.Value);
            DropDownListDispensador.DataValueField = "Key";
            DropDownListDispensador.DataTextField = "Value";
            DropDownListDispensador.DataBind();
            // Inserted after DataBind so that the binding does not remove it and it stays first,
            // with "-1" marking that nothing is chosen.
            DropDownListDispensador.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListDispensador.SelectedValue = "-1";
        }
    }
}
