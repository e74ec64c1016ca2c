/*
 * Shows the islands of the logged-in user's station that have no open shift, alongside that user's
 * open shifts, and lets the user open a shift on a chosen island or close one from the grid. Both
 * actions call TurnoBL and then rebind both lists through cargarListas, so the page shows the
 * state TurnoBL reports after the change. User and station ids come from the "Islero" session
 * entry.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class Islas : System.Web.UI.Page
    {
        private SessionIslero vlSessionIslero;
        protected void Page_Load(object sender, EventArgs e)
        {            
            vlSessionIslero = (SessionIslero)Session["Islero"];
            if (!this.Page.IsPostBack) 
            {
                cargarListas();
            }
        }

        private void cargarListas() 
        {
            EstacionBL vlEstacion = new EstacionBL();
            
            List<Isla> lstIslas = vlEstacion.traerIslasSinTurno(vlSessionIslero.idEstacion);
            RadioButtonListIslas.DataSource = lstIslas;
            RadioButtonListIslas.DataTextField = "numeroLocal";
            RadioButtonListIslas.DataValueField = "idIsla";            
            RadioButtonListIslas.DataBind();
            TurnoBL vlTurno = new TurnoBL();

            List<Entidades.Turno> lstTurno = vlTurno.traerTurnosAbiertos(vlSessionIslero.idIslero);
            GridViewTurnosAbiertos.DataSource = lstTurno;
            GridViewTurnosAbiertos.DataBind();
        }

        protected void ButtonAbrirTurno_Click(object sender, EventArgs e)
        {
            TurnoBL vlTurno = new TurnoBL();
            MensajeAbrirTurno vlMnesajeAbrirTurno = new MensajeAbrirTurno();
            vlMnesajeAbrirTurno.idIslero = vlSessionIslero.idIslero;
            // SelectedItem is null when no radio button is chosen, so clicking with nothing
            // selected throws here.
            vlMnesajeAbrirTurno.idIsla = int.Parse(RadioButtonListIslas.SelectedItem.Value.ToString());
            vlTurno.abrirTurno(vlMnesajeAbrirTurno);
            Session["Islero"] = vlSessionIslero;
            cargarListas();
        }

        protected void GridViewTurnosAbiertos_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "CerrarTurno")
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                // CommandArgument is the row index within the displayed page; "idTurno" must be
                // listed in the grid's DataKeyNames for this lookup to find a value.
                int idTurno = int.Parse(GridViewTurnosAbiertos.DataKeys[rowIndex].Values["idTurno"].ToString());
                TurnoBL vlTurno = new TurnoBL();
                vlTurno.cerrarTurno(idTurno);
                cargarListas();
            }
        }
    }
}
