/*
 * Shows one sale, whose id comes from the session, and offers actions on it. The user can fix the
 * plate or mileage, mark the card payment for cancellation, split a recovered sale, cancel Puntos
 * Colombia accrual or redemption, open a receipt copy, or go back. Page_Load fills the read-only
 * fields only on the first request and only when the session id is not -1; later postbacks keep
 * those values in view state. Each action passes the session's sale id to VentaBL or the loyalty
 * class and reports the result in a label styled as a success or error alert. Going back resets
 * the sale id in the session to -1.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class Venta : System.Web.UI.Page
    {
        /// <summary>
        /// Restored from the session on every request; the sale id it carries is what every action
        /// works on.
        /// </summary>
        Entidades.SessionSky sessionSky;
        /// <summary>
        /// A new business object is created with each page instance and shared by Page_Load and the
        /// handlers.
        /// </summary>
        IOTControl.VentaBL ventaBl = new IOTControl.VentaBL();

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            if (!this.Page.IsPostBack)
            {
                // -1 means no sale is selected, and the fields then stay empty.
                if (!sessionSky.IdVenta.Equals(-1))
                {
                    Entidades.VentaResumida ventaResumida = ventaBl.TraerVentaResumida(sessionSky.IdVenta);

                    // Informacion de la venta
                    TextBoxDescuento.Text = ventaResumida.Descuento.ToString("c");
                    // "c" and "n" format with the current culture's currency and number rules, so
                    // the text shown depends on the server's culture.
                    TextBoxDinero.Text = ventaResumida.Dinero.ToString("c");
                    TextBoxDineroNeto.Text = ventaResumida.DineroNeto.ToString("c");
                    TextBoxFechaFinal.Text = ventaResumida.FechaFinal.ToString("yyyy-MM-dd HH:mm");
                    TextBoxFechaInicial.Text = ventaResumida.FechaInicial.ToString("yyyy-MM-dd HH:mm");
                    TextBoxId.Text = ventaResumida.IdVenta.ToString();
                    TextBoxIdVentaLocal.Text = ventaResumida.IdVentaLocal.ToString();
                    TextBoxIslero.Text = "CC: " + ventaResumida.Cedula + " - " + ventaResumida.Nombres + " " + ventaResumida.Apellidos;
                    TextBoxKilometraje.Text = ventaResumida.Kilometraje.ToString();
                    TextBoxNombreProducto.Text = ventaResumida.NombreProducto;
                    TextBoxNombreTipoTransaccion.Text = ventaResumida.NombreTipoTransaccion;
                    TextBoxNumeroPosicionLocal.Text = ventaResumida.NumeroPosicionLocal.ToString();
                    TextBoxPlaca.Text = ventaResumida.Placa;
                    TextBoxPrecio.Text = ventaResumida.Precio.ToString("c");
                    TextBoxVolumen.Text = ventaResumida.Volumen.ToString("n");

                    if (ventaResumida.EsRecuperada)
                    {
                        // Mostrar panel venta recuperada
                        PanelEsRecuperada.Visible = true;
                        // The range validator's upper bound is the sale's net money as text, e.g.
                        // a net of 50000 gives "50000", so a recovered value above the net amount
                        // is rejected.
                        RangeValidatorValorARecuperar.MaximumValue = System.Convert.ToDecimal(ventaResumida.DineroNeto).ToString();
                    }

                    // Loyalty data is looked up only when the station has the "PNCOL" module;
                    // otherwise the panel keeps its markup visibility.
                    if (sessionSky.ModulosEstacion.Contains("PNCOL"))
                    {
                        // Mostar programaciones de Puntos Colombia
                        Entidades.ProgramacionVenta programacionVenta = ventaBl.traerProgramacionVenta(ventaResumida.IdVenta);

                        // An id of 0 or less means the sale has no loyalty record, and the panel
                        // is hidden.
                        if (programacionVenta.IdProgramacionVenta > 0)
                        {
                            PanelPuntosColombia.Visible = true;

                            TextBoxPuntosAcumulados.Text = programacionVenta.PointsEarned.ToString();
                            TextBoxPuntosRedimidos.Text = programacionVenta.PuntosRedimidosFidelidad.ToString();

                            // Each cancel button appears only when there is something to cancel,
                            // e.g. 120 earned and 0 redeemed shows only the accrual cancel button.
                            if (programacionVenta.PointsEarned > 0)
                            {
                                LinkButtonCancelarAcumulacion.Visible = true;
                            }
                            if (programacionVenta.PuntosRedimidosFidelidad > 0)
                            {
                                LinkButtonCancelarRedencion.Visible = true;
                            }
                        }
                        else
                        {
                            PanelPuntosColombia.Visible = false;
                        }
                    }

                    TextBoxPlaca.Focus();
                }
            }
        }

        protected void LinkButtonActualizarKilometraje_Click(object sender, EventArgs e)
        {
            // The validators are run and checked on the server, so an invalid entry stops here
            // even if client-side checks were skipped.
            RequiredFieldValidatorKilometraje.Validate();
            RangeValidatorKilometraje.Validate();
            if (!RequiredFieldValidatorKilometraje.IsValid || !RangeValidatorKilometraje.IsValid)
            {
                return;
            }

            // Reached only after both validators pass; the conversion relies on them having
            // accepted the text.
            int kilometraje = Convert.ToInt32(TextBoxKilometraje.Text);

            // The business call returns true on success; the result only changes the message, and
            // the text box keeps the value entered.
            if (ventaBl.ActualizarKilometrajeVenta(sessionSky.IdVenta, kilometraje))
            {
                LabelMensaje.CssClass = "alert alert-success";
                LabelMensaje.Text = "Actividad ejecutada exitosamente. Dato kilometraje actualizado.";
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
            }
        }
        protected void LinkButtonActualizarPlaca_Click(object sender, EventArgs e)
        {
            // Only a required check runs here; the plate text is sent as typed.
            RequiredFieldValidatorPlaca.Validate();
            if (!RequiredFieldValidatorPlaca.IsValid)
            {
                return;
            }

            string placa = TextBoxPlaca.Text;

            if (ventaBl.ActualizarPlacaVenta(sessionSky.IdVenta, placa))
            {
                LabelMensaje.CssClass = "alert alert-success";
                LabelMensaje.Text = "Actividad ejecutada exitosamente. Dato Placa actualizado.";
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
            }

        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            // Resetting to -1 means that opening this page again without picking a sale shows no
            // data.
            sessionSky.IdVenta = -1;
            Session["SessionSky"] = sessionSky;
            Response.Redirect("Ventas.aspx");
        }
        protected void LinkButtonCopiaRecibo_Click(object sender, EventArgs e)
        {
            // The session sale id is left unchanged on the way to the receipt copy page.
            Response.Redirect("ReporteCopiaReciboVentaCombustible.aspx");
        }

        protected void LinkButtonAnularVenta_Click(object sender, EventArgs e)
        {
            // The call returns a bool; as the success message says, the sale is marked for
            // cancellation of the card-terminal payment, not cancelled here.
            if (ventaBl.AnularPagoRedBancaria(sessionSky.IdVenta))
            {
                LabelMensaje.CssClass = "alert alert-success";
                LabelMensaje.Text = "Actividad ejecutada exitosamente. Venta marcada para anulación de pago por datafono.";
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
            }
        }

        protected void LinkButtonValorARecuperar_Click(object sender, EventArgs e)
        {
            // Both validators are checked on the server; the range maximum was set in Page_Load
            // from the net money and is kept in view state.
            RequiredFieldValidatorValorARecuperar.Validate();
            RangeValidatorValorARecuperar.Validate();
            if (!RequiredFieldValidatorValorARecuperar.IsValid || !RangeValidatorValorARecuperar.IsValid)
            {
                return;
            }

            decimal valorARecuperar = System.Convert.ToDecimal(TextBoxValorARecuperar.Text);
            // The split returns the new receipt number, and a value of 0 or less is treated as
            // failure.
            int reciboVentaRecuperada = ventaBl.DividirVentaRecuperada(sessionSky.IdVenta, valorARecuperar);

            if (reciboVentaRecuperada > 0)
            {
                LabelMensaje.CssClass = "alert alert-success";
                // E.g. a return of 4521 shows "... Recibo venta recuperada: 4521" in the
                // recovered-value label.
                LabelMensajeValorARecuperar.Text = "Actividad ejecutada exitosamente. Recibo venta recuperada: " + reciboVentaRecuperada.ToString();
            }
            else
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
            }
        }

        protected void LinkButtonCancelarAcumulacion_Click(object sender, EventArgs e)
        {
            IOTControl.FidelidadPuntosColombiaBL fidelidadPuntosColombiaBL = new IOTControl.FidelidadPuntosColombiaBL();
            // The sale summary is fetched again because the loyalty call needs the station,
            // position, local sale id, seller and end time, which the page does not keep.
            Entidades.VentaResumida ventaResumida = ventaBl.TraerVentaResumida(sessionSky.IdVenta);

            if (fidelidadPuntosColombiaBL.CancelarAcumularVentaPuntosColimbia(ventaResumida.IdEstacion, ventaResumida.IdPosicion, ventaResumida.IdVentaLocal, ventaResumida.IdIslero,ventaResumida.FechaFinal))
            {
                LabelMensajePuntoscolombia.CssClass = "alert alert-success";
                LabelMensajePuntoscolombia.Text = "Actividad ejecutada exitosamente. Cancelación acumulación puntos Colombia.";
                // On success the shown points drop to 0 and the button is hidden, so this screen
                // no longer offers the cancellation.
                TextBoxPuntosAcumulados.Text = "0";
                LinkButtonCancelarAcumulacion.Visible = false;
            }
            else
            {
                LabelMensajePuntoscolombia.CssClass = "alert alert-danger";
                LabelMensajePuntoscolombia.Text = "Ocurrió un error al ejecutar la actividad.";
            }
        }

        protected void LinkButtonCancelarRedencion_Click(object sender, EventArgs e)
        {
            IOTControl.FidelidadPuntosColombiaBL fidelidadPuntosColombiaBL = new IOTControl.FidelidadPuntosColombiaBL();
            // Same lookup as for accrual, feeding the redemption cancel call.
            Entidades.VentaResumida ventaResumida = ventaBl.TraerVentaResumida(sessionSky.IdVenta);
            if (fidelidadPuntosColombiaBL.CancelarRedimirVentaPuntosColimbia(ventaResumida.IdEstacion, ventaResumida.IdPosicion, ventaResumida.IdVentaLocal, ventaResumida.IdIslero, ventaResumida.FechaFinal))
            {
                LabelMensajePuntoscolombia.CssClass = "alert alert-success";
                LabelMensajePuntoscolombia.Text = "Actividad ejecutada exitosamente. Cancelación redención puntos Colombia.";
                // On success the redeemed points show 0 and the cancel button is hidden.
                TextBoxPuntosRedimidos.Text = "0";
                LinkButtonCancelarRedencion.Visible = false;
            }
            else
            {
                LabelMensajePuntoscolombia.CssClass = "alert alert-danger";
                LabelMensajePuntoscolombia.Text = "Ocurrió un error al ejecutar la actividad.";
            }
        }
    }
}
