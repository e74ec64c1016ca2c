/*
 * Second step of building a preset: shows the dispenser chosen earlier, lists its positions, and
 * loads the product families (grades) of a position when the user picks one. Each of the three
 * buttons checks that a position and a product are selected. It then copies them into the "Islero"
 * session object with a programming type of "D", "V" or "F" and the button's own text, and
 * redirects to MenuCantidadPreset.aspx, which reads those values. Page_Load loads the shared
 * vlSessionIslero on every request before any handler uses it.
 */
using Entidades;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;

namespace IOTWebApp
{
    public class MenuDispensador : Page
    {
        private SessionIslero vlSessionIslero;

        #region VARIABLES CONTROLES
        protected RadioButton RadioButtonNumeroDispensador;
        protected RadioButtonList RadioButtonListPosicion;
        /// <summary>
        /// Receives the id of the most recently selected position, as text.
        /// </summary>
        protected HiddenField HiddenFieldIdPosicion;
        protected RadioButtonList RadioButtonListFamiliaProducto;
        protected Label LabelFamiliasProducto;
        protected Button ButtonDinero;
        protected Button ButtonVolumen;
        protected Button ButtonLleno;
        protected Label LabelMensaje;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            vlSessionIslero = (SessionIslero)Session["Islero"];
            if (!Page.IsPostBack)
            {
                RadioButtonNumeroDispensador.Checked = true;
                RadioButtonNumeroDispensador.Text = "D" + vlSessionIslero.numeroDispensadorLocal.ToString();
                // idDispensador comes from the session, where MenuTurno stores the chosen
                // dispenser's id.
                cargarPosicionesDispensador(vlSessionIslero.idDispensador);
            }
        }
        private void cargarPosicionesDispensador(String pIdDispensador)
        {
            DispensadorBL dispensadorBL = new DispensadorBL();
            List<Posicion> vlLsPosicions = dispensadorBL.traerPosicionesDispensador(pIdDispensador);
            // Each position item carries idPosicion as its value and numeroPosicionLocal as its
            // text; the button handlers parse both back to int.
            RadioButtonListPosicion.DataSource = vlLsPosicions;
            RadioButtonListPosicion.DataValueField = "idPosicion";
            RadioButtonListPosicion.DataTextField = "numeroPosicionLocal";
            RadioButtonListPosicion.DataBind();
            // Binding an empty grade list clears the product list, so a product can only be picked
            // after a position selection loads its grades.
            List<Grado> vlListGrados = new List<Grado>();
            RadioButtonListFamiliaProducto.DataSource = vlListGrados;
            RadioButtonListFamiliaProducto.DataTextField = "FamiliaProducto";
            RadioButtonListFamiliaProducto.DataValueField = "IdGrado";
            RadioButtonListFamiliaProducto.DataBind();
        }
        protected void DataListGrados_ItemDataBound(object sender, DataListItemEventArgs e)
        {

        }

        protected void DataListGrados_ItemCommand(object source, DataListCommandEventArgs e)
        {

        }
        private void cargarFamiliasProducto(int pIdPosicion)
        {
            PosicionBL posicionBL = new PosicionBL();
            List<Grado> vlListGrados = posicionBL.traerProductosPosicion(pIdPosicion);
            RadioButtonListFamiliaProducto.DataSource = vlListGrados;
            RadioButtonListFamiliaProducto.DataTextField = "FamiliaProducto";
            RadioButtonListFamiliaProducto.DataValueField = "IdGrado";
            RadioButtonListFamiliaProducto.DataBind();
            // With no grades, the label explains why the list is empty; otherwise the label is
            // hidden and cleared so an earlier message does not linger.
            if (vlListGrados.Count == 0)
            {
                LabelFamiliasProducto.Visible = true;
                LabelFamiliasProducto.Text = "No tiene productos configurados";
            }
            else
            {
                LabelFamiliasProducto.Visible = false;
                LabelFamiliasProducto.Text = "";
            }
        }
        private Boolean validarDatos()
        {
            // Position is checked before product, so only one message shows at a time.
            if (RadioButtonListPosicion.SelectedValue == "")
            {
                LabelMensaje.Text = "Seleccione una posición";
                LabelMensaje.Visible = true;
                return false;
            }
            else if (RadioButtonListFamiliaProducto.SelectedValue == "")
            {
                LabelMensaje.Text = "Seleccione una producto";
                LabelMensaje.Visible = true;
                return false;
            }
            return true;
        }

        protected void RadioButtonListPosicion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is an idPosicion from the binding in cargarPosicionesDispensador; it
            // is stored in HiddenFieldIdPosicion before the grades are loaded.
            int vlIdPosocion = int.Parse(RadioButtonListPosicion.SelectedValue);
            HiddenFieldIdPosicion.Value = vlIdPosocion.ToString();
            cargarFamiliasProducto(vlIdPosocion);
        }

        protected void ButtonDinero_Click(object sender, EventArgs e)
        {
            if (validarDatos())
            {
                vlSessionIslero.idPosicion = int.Parse(RadioButtonListPosicion.SelectedValue);
                // The item text is numeroPosicionLocal, so text "2" becomes 2; MenuCantidadPreset
                // shows it next to the dispenser number.
                vlSessionIslero.numeroPosicionLocal = int.Parse(RadioButtonListPosicion.SelectedItem.Text);
                vlSessionIslero.idGrado = int.Parse(RadioButtonListFamiliaProducto.SelectedValue);
                vlSessionIslero.familiaProducto = RadioButtonListFamiliaProducto.SelectedItem.Text;
                // "D" makes MenuCantidadPreset offer fixed amounts, and the button text is saved
                // as the display name of the programming type.
                vlSessionIslero.idTipoProgramacion = "D";
                vlSessionIslero.tipoProgramacion = ButtonDinero.Text;
                Session["Islero"] = vlSessionIslero;
                Response.Redirect("MenuCantidadPreset.aspx");
            }
        }

        protected void ButtonVolumen_Click(object sender, EventArgs e)
        {
            if (validarDatos())
            {
                vlSessionIslero.idPosicion = int.Parse(RadioButtonListPosicion.SelectedValue);
                vlSessionIslero.numeroPosicionLocal = int.Parse(RadioButtonListPosicion.SelectedItem.Text);
                vlSessionIslero.idGrado = int.Parse(RadioButtonListFamiliaProducto.SelectedValue);
                vlSessionIslero.familiaProducto = RadioButtonListFamiliaProducto.SelectedItem.Text;
                // "V" leads to an empty option list on MenuCantidadPreset, so the quantity must be
                // typed.
                vlSessionIslero.idTipoProgramacion = "V";
                vlSessionIslero.tipoProgramacion = ButtonVolumen.Text;
                Session["Islero"] = vlSessionIslero;
                Response.Redirect("MenuCantidadPreset.aspx");
            }
        }

        protected void ButtonLleno_Click(object sender, EventArgs e)
        {
            if (validarDatos())
            {
                vlSessionIslero.idPosicion = int.Parse(RadioButtonListPosicion.SelectedValue);
                vlSessionIslero.numeroPosicionLocal = int.Parse(RadioButtonListPosicion.SelectedItem.Text);
                vlSessionIslero.idGrado = int.Parse(RadioButtonListFamiliaProducto.SelectedValue);
                vlSessionIslero.familiaProducto = RadioButtonListFamiliaProducto.SelectedItem.Text;
                // "F" leads to a single "Full" option and a quantity of 0 on MenuCantidadPreset.
                vlSessionIslero.idTipoProgramacion = "F";
                vlSessionIslero.tipoProgramacion = ButtonLleno.Text;
                Session["Islero"] = vlSessionIslero;
                Response.Redirect("MenuCantidadPreset.aspx");
            }
        }

        protected void RadioButtonListPosicion_DataBound(object sender, EventArgs e)
        {

        }
    }
}
