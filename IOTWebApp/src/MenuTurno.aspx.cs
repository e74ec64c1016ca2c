/*
 * First step of building a preset. On the first request, it resets every preset field of the
 * "Islero" session object and lists the dispensers returned for the islero's turn. The cash-sale
 * button stores the chosen dispenser and goes to MenuDispensador.aspx.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class MenuTurno : Page
    {
        private SessionIslero vlSessionIslero;

        #region VARIABLES CONTROLES
        protected RadioButtonList RadioButtonListDispensadores;
        protected Button ButtonVentaEfectivo;
        protected Button ButtonAutorizacionVenta;
        protected Label LabelMensaje;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            vlSessionIslero = (SessionIslero)Session["Islero"];
            if (!Page.IsPostBack)
            {
                // Resetting to -1, empty strings and 0 keeps choices from an earlier preset from
                // reaching the later pages.
                vlSessionIslero.idDispensador = "-1";
                vlSessionIslero.numeroDispensadorLocal = -1;
                vlSessionIslero.idPosicion = -1;
                vlSessionIslero.numeroPosicionLocal = -1;
                vlSessionIslero.idGrado = -1;
                vlSessionIslero.familiaProducto = "";
                vlSessionIslero.idTipoProgramacion = "";
                vlSessionIslero.tipoProgramacion = "";
                vlSessionIslero.cantidad = 0;
                Session["Islero"] = vlSessionIslero;
                cargarListaDispensadores();
            }
            // Cleared on every request; click handlers run after Page_Load, so a message they set
            // still shows.
            LabelMensaje.Text = "";
        }
        private void cargarListaDispensadores()
        {
            TurnoBL turnoBL = new TurnoBL();
            List<Dispensador> vlListDispensadores = turnoBL.traerDispensadoresTurno(vlSessionIslero.idIslero);
            RadioButtonListDispensadores.DataSource = vlListDispensadores;
            RadioButtonListDispensadores.DataTextField = "numeroDispensadorLocal";
            // Dispenser 3 is shown as "D3"; the click handler strips the "D" to get 3 back.
            RadioButtonListDispensadores.DataTextFormatString = "D{0}";
            RadioButtonListDispensadores.DataValueField = "idDispensador";
            RadioButtonListDispensadores.DataBind();
        }

        protected void ButtonVentaEfectivo_Click(object sender, EventArgs e)
        {
            if (RadioButtonListDispensadores.SelectedItem == null)
            {
                LabelMensaje.Text = "Seleccione un dispensador";
                return;
            }
            vlSessionIslero.idDispensador = RadioButtonListDispensadores.SelectedValue;
            // Replace removes every "D" in the text, so "D3" becomes "3", which int.Parse turns
            // into 3.
            vlSessionIslero.numeroDispensadorLocal = int.Parse(RadioButtonListDispensadores.SelectedItem.Text.Replace("D", ""));
            Session["Islero"] = vlSessionIslero;
            // -1 is the reset value from Page_Load, so it counts as no dispenser chosen.
            if (vlSessionIslero.idDispensador != "-1")
            {
                Response.Redirect("MenuDispensador.aspx");
            }
            else
            {
                LabelMensaje.Text = "Seleccione un dispensador";
            }
        }

        protected void ButtonAutorizacionVenta_Click(object sender, EventArgs e)
        {

        }
    }
}
