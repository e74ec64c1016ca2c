/*
 * Shows the dispenser, position, product family and programming type held in the "Islero" session
 * object, offers quantity choices that depend on the programming type, and sends the preset.
 * Page_Load fills the display and the option list only on the first request.
 * ButtonEnviarPreset_Click validates through validarDatos, works out the quantity, saves it in the
 * session and passes a ProgramacionVenta to DispensadorBL.enviarPreset. On success the user goes
 * to InfoPreset.aspx; on failure an error is shown and the send button is disabled.
 */
using Entidades;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;

namespace IOTWebApp
{
    public class MenuCantidadPreset : Page
    {
        /// <summary>
        /// Read from Session["Islero"] at the start of every request; the click handler relies on
        /// Page_Load having run first, which the page lifecycle ensures.
        /// </summary>
        private SessionIslero vlSessionIslero;

        #region VARIABLES CONTROLES
        protected RadioButton RadioButtonNumeroDispensador;
        protected RadioButton RadioButtonPosocion;
        protected RadioButton RadioButtonTipoProgramacion;
        protected RadioButton RadioButtonFamiliaProducto;
        protected Label LabelSeleccione;
        protected RadioButtonList RadioButtonListValor;
        protected TextBox TextBoxCandidad;
        protected Button ButtonEnviarPreset;
        protected Label LabelMensaje;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            vlSessionIslero = (SessionIslero)Session["Islero"];
            if (!Page.IsPostBack)
            {
                // All four radio buttons are checked and only display the earlier choices; for
                // example, dispenser number 4 shows as "D4".
                RadioButtonNumeroDispensador.Checked = true;
                RadioButtonNumeroDispensador.Text = "D" + vlSessionIslero.numeroDispensadorLocal.ToString();
                RadioButtonPosocion.Checked = true;
                RadioButtonPosocion.Text = vlSessionIslero.numeroPosicionLocal.ToString();
                RadioButtonFamiliaProducto.Checked = true;
                RadioButtonFamiliaProducto.Text = vlSessionIslero.familiaProducto;
                RadioButtonTipoProgramacion.Checked = true;
                RadioButtonTipoProgramacion.Text = vlSessionIslero.tipoProgramacion;
                // The option list depends on the programming type. "D" gets fixed amounts plus
                // "Otro" with value "0", "V" gets no items so the quantity must be typed, and "F"
                // gets a single "Full" item with the text box hidden. Items are added only when
                // the request is not a postback, so reloads do not duplicate them.
                if (vlSessionIslero.idTipoProgramacion == "D")
                {
                    ListItem vlValor = new ListItem("5000", "5000");
                    RadioButtonListValor.Items.Add(vlValor);
                    vlValor = new ListItem("10000", "10000");
                    RadioButtonListValor.Items.Add(vlValor);
                    vlValor = new ListItem("20000", "20000");
                    RadioButtonListValor.Items.Add(vlValor);
                    vlValor = new ListItem("50000", "50000");
                    RadioButtonListValor.Items.Add(vlValor);
                    vlValor = new ListItem("100000", "100000");
                    RadioButtonListValor.Items.Add(vlValor);
                    vlValor = new ListItem("Otro", "0");
                    RadioButtonListValor.Items.Add(vlValor);
                }
                else if (vlSessionIslero.idTipoProgramacion == "V")
                {

                }
                else if (vlSessionIslero.idTipoProgramacion == "F")
                {
                    ListItem vlValor = new ListItem("Full", "F");
                    RadioButtonListValor.Items.Add(vlValor);
                    LabelSeleccione.Visible = false;
                    TextBoxCandidad.Visible = false;
                }
            }
        }
        private bool validarDatos()
        {
            // Only the "D" type requires a list selection; "V" and "F" always pass here, and the
            // click handler either checks their quantity or skips it.
            if (vlSessionIslero.idTipoProgramacion == "D" && RadioButtonListValor.SelectedValue == "")
            {
                LabelMensaje.Text = "Seleccione una cantidad a dispensar";
                return false;
            }
            return true;
        }
        protected void ButtonEnviarPreset_Click(object sender, EventArgs e)
        {
            if (validarDatos())
            {
                // Stays 0 for the "F" type, so a full-tank preset is sent with ValorProgramado 0.
                decimal vlCantidad = 0;
                if (vlSessionIslero.idTipoProgramacion != "F")
                {
                    if (vlSessionIslero.idTipoProgramacion == "D")
                    {
                        // Choosing "20000" gives 20000 and skips the text box; choosing "Otro"
                        // gives 0, which leads to parsing the typed value.
                        vlCantidad = decimal.Parse(RadioButtonListValor.SelectedValue);
                    }
                    // Reached for "Otro" (value "0") and for volume presets, which have no list
                    // value; an empty or non-numeric text box stops the request with a message.
                    if (vlCantidad == 0 && !decimal.TryParse(TextBoxCandidad.Text, out vlCantidad))
                    {
                        LabelMensaje.Text = "Ingrese una cantidad valida";
                        LabelMensaje.Visible = true;
                        return;
                    }
                }
                // The quantity is written back to the session before the send step, so InfoPreset
                // shows it.
                vlSessionIslero.cantidad = vlCantidad;
                Session["Islero"] = vlSessionIslero;
                PosicionBL posicionBL = new PosicionBL();
                int vlIdGrado = vlSessionIslero.idGrado;
                posicionBL.traerProductoGrado(vlIdGrado);
                DispensadorBL dispensadorBL = new DispensadorBL();
                // Built from session ids with the transaction type fixed as "EFEC"; enviarPreset
                // reports success as a bool.
                if (dispensadorBL.enviarPreset(new ProgramacionVenta { IdEstacion = vlSessionIslero.idEstacion, IdPosicion = vlSessionIslero.idPosicion, IdGrado = vlIdGrado,
                    IdTipoProgramacion = vlSessionIslero.idTipoProgramacion, ValorProgramado = vlCantidad, IdTipoTransaccion = "EFEC", IdIslero = vlSessionIslero.idIslero }))
                {
                    // Response.Redirect with one argument ends the response, so the error lines
                    // below run only when enviarPreset returns false.
                    Response.Redirect("InfoPreset.aspx");
                }
                LabelMensaje.Text = "Ocurrio un error en el envio de preset";
                LabelMensaje.Visible = true;
                // Disabling the button stops a second send from this rendering of the page after a
                // failure.
                ButtonEnviarPreset.Enabled = false;
            }
        }
    }
}
