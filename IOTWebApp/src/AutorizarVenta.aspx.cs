/*
 * Sends a preset to a dispenser position. The user picks a position, a product family, a preset
 * type and a value, then confirms. On the first request Page_Load resets the session's position id
 * to -1, binds the station's positions and all product families, and selects the first of each. On
 * confirm, PosicionBL lists the grades at the chosen position and the grade whose family text
 * matches the chosen product is used. DispensadorBL.enviarPreset then receives a ProgramacionVenta
 * built from these choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class AutorizarVenta : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        #region Eventos

        protected void Page_Load(object sender, EventArgs e)
        {
            this.sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                this.sessionSky.IdPosicion = -1; // Variable global
                Session["SessionSky"] = sessionSky;

                TraerPosiciones(sessionSky.IdEstacion);

                TraerFamiliasProducto();

                RadioButtonListPosicion.SelectedIndex = 0;
                RadioButtonListProducto.SelectedIndex = 0;
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MenuVentas.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Page.IsValid reflects the page's validators; invalid input returns without sending
            // anything.
            if (!Page.IsValid)
                return;
            int vlIdPosicion = int.Parse(RadioButtonListPosicion.SelectedValue);
            // The grade is matched by the product's display text, not by the radio list's value
            // key.
            Grado vlGrado = new PosicionBL().traerProductosPosicion(vlIdPosicion).Find(g => g.familiaProducto == RadioButtonListProducto.SelectedItem.Text);
            // Because of &&, enviarPreset is called only when a grade matched. Either no match or
            // a false return from enviarPreset shows the "no product" message.
            bool vlEnviado = vlGrado != null && new DispensadorBL().enviarPreset(new ProgramacionVenta { IdEstacion = sessionSky.IdEstacion, IdPosicion = vlIdPosicion,
                IdGrado = vlGrado.idGrado, IdTipoProgramacion = RadioButtonListTipoPreset.SelectedValue, ValorProgramado = decimal.Parse(TextBoxValor.Text) });
            LabelMensaje.Text = vlEnviado ? "Preset enviado a la posición" : "La posición no tiene ese producto";
            LabelMensaje.CssClass = vlEnviado ? "alert alert-success" : "alert alert-danger";
        }

        protected void RadioButtonListPosicion_SelectedIndexChanged(object sender, EventArgs e)
        {
            TraerFamiliasProducto();
        }

        protected void RadioButtonListTipoPreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            TextBoxValor.Text = "";
            // "Full" pre-fills 999999999 as the value; any other type leaves the box empty for the
            // user to fill in.
            if (RadioButtonListTipoPreset.SelectedItem.Text.Equals("Full"))
            {
                TextBoxValor.Text = "999999999";
            }
        }
        #endregion

        #region Metodos

        /// <summary>
        /// Binds all product families as id/name pairs sorted by name. Rebinding replaces the items
        /// and reselects the first one, so changing the position resets the product choice.
        /// </summary>
        private void TraerFamiliasProducto()
        {
            //traer lista de producto disponibles
            FamiliaProductoBL familiaProductoBL = new FamiliaProductoBL();
            var listaFamiliaProducto = familiaProductoBL.traerFamiliasProducto();

            var XX = new List<KeyValuePair<string, string>>();

            foreach (Entidades.FamiliaProducto pro in listaFamiliaProducto)
            {
                string clave = pro.idFamiliaProducto;
                string valor = pro.familiaProducto;
                XX.Add(new KeyValuePair<string, string>(clave, valor));
            }

            RadioButtonListProducto.Items.Clear();
            RadioButtonListProducto.DataSource = XX.OrderBy(item => item.Value);
            RadioButtonListProducto.DataValueField = "Key";
            RadioButtonListProducto.DataTextField = "Value";
            RadioButtonListProducto.DataBind();
            RadioButtonListProducto.SelectedIndex = 0;
        }

        private void TraerPosiciones(int idEstacion)
        {
            //traer listado de posciones activas
            PosicionBL posicionBL = new PosicionBL();
            var result = posicionBL.TraerPosiciones(idEstacion);

            //Asignar elementos
            RadioButtonListPosicion.DataSource = result.OrderBy(item => item.numeroPosicionLocal);
            RadioButtonListPosicion.DataValueField = "idPosicion";
            RadioButtonListPosicion.DataTextField = "numeroPosicionLocal";
            RadioButtonListPosicion.DataBind();
        }

        #endregion
    }
}
