/*
 * Shows every storage location (bodega) of the session's station for the session's selected basket
 * product, with minimum, maximum and current stock, an active flag and a principal flag. Cargar
 * fetches the station's bodegas and this product's per-bodega records from BodegaBL, merges them
 * with ConvertirModelo into a DataTable, and binds it with principal rows first.
 * LinkButtonAplicar_Click saves minimum, maximum and active for all rows; gvBodegas_RowCommand
 * adds or subtracts stock on one row. Both read their values back from grid cells and templated
 * text boxes, call BodegaBL, report through LabelMensaje and reload with Cargar when the BodegaBL
 * calls finish.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class AsignarBodegaProducto : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        /// <summary>
        /// One BodegaBL instance per page object, used by Cargar and by both save handlers.
        /// </summary>
        BodegaBL bodegaBL = new BodegaBL();

        // EVENTOS

        /// <summary>
        /// lectura y escritura de variables de sessiony del viewstate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.sessionSky = (SessionSky)Session["SessionSky"];
            // A missing session or a station without the "CANAS" module sends the user to
            // LogOut.aspx.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                Cargar();
            }
        }

        protected void foo()
        {
        }


        // METODOS

        /// <summary>
        /// Carga los producto Canastilla con existencia o no en las bodegas
        /// </summary>
        protected void Cargar()
        {
            List<Entidades.BodegaCanasta> Bodegas=  bodegaBL.TraerBodegasCanasta(sessionSky.IdEstacion);
            // Bodegas lists all of the station's bodegas; Existentes holds only the records that
            // already exist for this product.
            List<ProductoBodegaModel> Existentes= bodegaBL.TraerBodegasPorProducto(sessionSky.IdProductoCanastilla, sessionSky.IdEstacion);
            DataTable tabla = ConvertirModelo(Bodegas, Existentes);
            // The columns hold text, so "Principal DESC" orders "True" above "False" and the
            // principal bodega comes first; ToTable copies the rows in that order into the table
            // that is bound.
            tabla.DefaultView.Sort = "Principal DESC";
            tabla = tabla.DefaultView.ToTable();

            gvBodegas.DataSource = tabla;
            gvBodegas.DataBind();
        }

        /// <summary>
        /// Produces one row per entry in bodegas, in that order, taking stock values from the
        /// matching product record when there is one and defaults otherwise.
        /// </summary>
        protected DataTable ConvertirModelo(List<Entidades.BodegaCanasta> bodegas, List<ProductoBodegaModel> existentes)
        {
            DataTable tabla = new DataTable();

            // Columns added by name only are string columns, so booleans and numbers are stored as
            // text such as "True" or "0".
            tabla.Columns.Add("IdProducto");
            tabla.Columns.Add("IdBodega");
            tabla.Columns.Add("NombreBodega");
            tabla.Columns.Add("Existe");
            tabla.Columns.Add("Minimo");
            tabla.Columns.Add("Maximo");
            tabla.Columns.Add("StockActual");
            tabla.Columns.Add("Principal");

            foreach (Entidades.BodegaCanasta todas in bodegas)
            {
                DataRow Nuevo = tabla.NewRow();
                bool Bingo = false;
                // If several records share the same bodega id, each match overwrites the row, so
                // the last one wins.
                foreach (ProductoBodegaModel filtro in existentes)
                {
                    if (todas.IdBodega == filtro.IdBodega)
                    {
                        Bingo = true;
                        Nuevo["IdProducto"] = filtro.IdProductoCanastilla;
                        Nuevo["IdBodega"] = filtro.IdBodega;
                        Nuevo["NombreBodega"] = todas.Nombre;
                        Nuevo["Existe"] = filtro.Activo;
                        Nuevo["Minimo"] = filtro.StockMinimo;
                        Nuevo["Maximo"] = filtro.StockMaximo;
                        Nuevo["StockActual"] = filtro.StockActual;
                        Nuevo["Principal"] = todas.Principal;
                    }
                }
                // A bodega with no record for this product still gets a row: the session product
                // id, Existe false and zero stock values. That way every bodega of the station
                // appears in the grid.
                if (Bingo == false)
                {
                    Nuevo["IdProducto"] = sessionSky.IdProductoCanastilla;
                    Nuevo["IdBodega"] = todas.IdBodega;
                    Nuevo["NombreBodega"] = todas.Nombre;
                    Nuevo["Existe"] = false;
                    Nuevo["Minimo"] = 0;
                    Nuevo["Maximo"] = 0;
                    Nuevo["StockActual"] = 0;
                    Nuevo["Principal"] = todas.Principal;
                }
                tabla.Rows.Add(Nuevo);
            }
            return tabla;
        }


        /// <summary>
        /// First builds a model for every data row and validates all of them; saving starts only
        /// after every row has parsed.
        /// </summary>
        protected void LinkButtonAplicar_Click(object sender, EventArgs e)
        {
            List<ProductoBodegaModel> NuevoModelo = new List<ProductoBodegaModel>();
            bool Actualizado = true;
            foreach (System.Web.UI.WebControls.GridViewRow fila in gvBodegas.Rows)
            {
                if (fila.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
                {
                    ProductoBodegaModel filaActual = new ProductoBodegaModel();
                    // Cell 1 holds the bodega id, in line with the grid's column order.
                    filaActual.IdBodega = int.Parse(fila.Cells[1].Text);
                    filaActual.IdProductoCanastilla = sessionSky.IdProductoCanastilla;
                    // Empty or non-numeric min and max boxes show a message, and nothing is
                    // saved.
                    int maximoFila;
                    int minimoFila;
                    if (!int.TryParse(
                            ((System.Web.UI.WebControls.TextBox)fila.FindControl("txtMaximo")).Text, out maximoFila) ||
                        !int.TryParse(
                            ((System.Web.UI.WebControls.TextBox)fila.FindControl("txtMinimo")).Text, out minimoFila))
                    {
                        LabelMensaje.CssClass = "alert alert-danger";
                        LabelMensaje.Text = "Ingrese valores numéricos válidos para el stock minimo y maximo";
                        return;
                    }
                    filaActual.StockMaximo = maximoFila;
                    filaActual.StockMinimo = minimoFila;
                    // Every row is sent with StockActual 0 and TipoActualizacion "ACTUALIZACION";
                    // the stock shown in the grid is not read here.
                    filaActual.StockActual = 0;
                    filaActual.FechaActualizacion = System.DateTime.Now;
                    filaActual.Activo = ((System.Web.UI.WebControls.CheckBox)fila.FindControl("ckActivo"))
                        .Checked;
                    filaActual.IdUsuario = sessionSky.UsuarioRegistrado.IdUsuario;
                    filaActual.TipoActualizacion = "ACTUALIZACION";
                    NuevoModelo.Add(filaActual);
                }
            }
            foreach (ProductoBodegaModel fila in NuevoModelo)
            {
                // The single & still calls InsertarProductoBodega for every row after a failure;
                // Actualizado ends false if any call returned false.
                Actualizado = Actualizado & bodegaBL.InsertarProductoBodega(fila);
            }

            // On failure the method returns without Cargar, so the grid keeps what the user typed.
            if (!Actualizado)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "No se lograron actualizar correctamente todas las bodegas";
                return;
            }

            LabelMensaje.CssClass = "alert alert-success";
            LabelMensaje.Text = "Se lograron actualizar correctamente todas las bodegas";
            Cargar();
        }

        /// <summary>
        /// A row whose cell 8 reads "True" shows the text in cell 2 in bold; both indexes follow
        /// the grid's column layout.
        /// </summary>
        protected void GridViewProductosCanastilla_RowDataBound(object sender,
            System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            //bold a productos principales
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                if (e.Row.Cells[8].Text.Equals("True"))
                {
                    e.Row.Cells[2].Font.Bold = true;
                }
            }
        }

        /// <summary>
        /// Handles the "Disminuir" and "Aumentar" buttons inside a row; the clicked button's
        /// NamingContainer is its GridViewRow, which gives access to that row's cells and text
        /// boxes.
        /// </summary>
        protected void gvBodegas_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
        {
            System.Web.UI.WebControls.GridViewRow gvRow =
                (System.Web.UI.WebControls.GridViewRow)((System.Web.UI.WebControls.LinkButton)e.CommandSource)
                .NamingContainer;
            int ind = gvRow.RowIndex;

            System.Web.UI.WebControls.TextBox txtVal =
                (System.Web.UI.WebControls.TextBox)gvRow.FindControl("txtNumElementos");
            System.Web.UI.WebControls.TextBox txtMin =
                (System.Web.UI.WebControls.TextBox)gvRow.FindControl("txtMinimo");
            System.Web.UI.WebControls.TextBox txtMax =
                (System.Web.UI.WebControls.TextBox)gvRow.FindControl("txtMaximo");
            System.Web.UI.WebControls.TextBox txtVal2 =
                (System.Web.UI.WebControls.TextBox)gvRow.FindControl("txtNumElementos");

            // Cells 0, 1 and 6 hold the product id, the bodega id and the current stock as text.
            string stockactual = gvRow.Cells[6].Text;
            string IdProducto = gvRow.Cells[0].Text;
            string IdBodega = gvRow.Cells[1].Text;

            int valorCambio = 0;
            int Minimo;
            int Maximo;
            // The minimum and maximum come from the row's text boxes, that is, the values
            // currently typed, not necessarily the saved ones.
            if (!int.TryParse(txtMin.Text, out Minimo) || !int.TryParse(txtMax.Text, out Maximo))
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ingrese valores numéricos válidos para el stock minimo y maximo";
                return;
            }
            int stockA = int.Parse(stockactual);
            int prod = int.Parse(IdProducto);
            int bodega = int.Parse(IdBodega);

            // The adjustment amount must be a positive whole number; min and max are validated
            // and stock is parsed before this check.
            if (string.IsNullOrEmpty(txtVal.Text))
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ingrese un valor válido mayor a 0";
                return;
            }

            valorCambio = int.Parse(txtVal.Text);
            if (valorCambio <= 0)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ingrese un valor válido mayor a 0";
                return;
            }

            // result starts at -3, the same code that maps to the generic error message.
            int result = -3;
            if (e.CommandName.Equals("Disminuir"))
            {
                // Example: with stock 10 and minimum 5, subtracting 6 gives 4, which is below 5
                // and is rejected; subtracting 5 gives 5 and goes ahead. A minimum below -1 turns
                // this check off.
                if (((stockA - valorCambio < Minimo) && (Minimo >= -1)))
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text =
                        "Al realizar este cambio incumple el stock minimo, porfavor ingrese un valor válido";
                    return;
                }
                else
                {
                    if (bodegaBL.DisminuirStockBodega(bodega, prod, valorCambio, sessionSky.UsuarioRegistrado.IdUsuario, "AJUSTE",
                        out result))
                    {
                        // The codes are mapped as follows: 0 means success, -1 breaks the
                        // principal bodega's limits, -2 breaks this bodega's limits, and -3 is a
                        // generic failure.
                        switch (result)
                        {
                            case 0:
                                LabelMensaje.CssClass = "alert alert-success";
                                LabelMensaje.Text = "Valor actualizado correctamente, porfavor revise";
                                break;
                            case -1:
                                LabelMensaje.CssClass = "alert alert-danger";
                                LabelMensaje.Text =
                                    "Al hacer el cambio incumple el stock minimo o maximo de la bodega principal, porfavor ingrese un valor válido";
                                break;
                            case -2:
                                LabelMensaje.CssClass = "alert alert-danger";
                                LabelMensaje.Text =
                                    "Al hacer el cambio incumple el stock minimo o maximo de la bodega, porfavor ingrese un valor válido";
                                break;
                            case -3:
                                LabelMensaje.CssClass = "alert alert-danger";
                                LabelMensaje.Text =
                                    "Ocurrió un error al ejecutar la activdad, no se actualizó el inventario";
                                break;
                        }
                    }
                    else
                    {
                        // The BodegaBL call itself returned false, so the message reports that the
                        // inventory was not updated.
                        LabelMensaje.CssClass = "alert alert-danger";
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la activdad, no se actualizó el inventario";
                    }
                }
            }

            if (e.CommandName.Equals("Aumentar"))
            {
                // Example: with stock 10 and maximum 12, adding 3 gives 13, which is above 12 and
                // is rejected. A maximum of 0 or less turns this check off.
                if (((stockA + valorCambio > Maximo) && (Maximo > 0)))
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text =
                        "Al realizar este cambio incumple el stock maximo, porfavor ingrese un valor válido";
                    return;
                }
                else
                {
                    if (bodegaBL.AumentarStockBodega(bodega, prod, valorCambio, sessionSky.UsuarioRegistrado.IdUsuario, "AJUSTE",
                        out result))
                    {
                        switch (result)
                        {
                            case 0:
                                LabelMensaje.CssClass = "alert alert-success";
                                LabelMensaje.Text = "Valor actualizado correctamente, porfavor revise";
                                break;
                            case -1:
                                LabelMensaje.CssClass = "alert alert-danger";
                                LabelMensaje.Text =
                                    "Al hacer el cambio incumple el stock minimo o maximo de la bodega principal, porfavor ingrese un valor válido";
                                break;
                            case -2:
                                LabelMensaje.CssClass = "alert alert-danger";
                                LabelMensaje.Text =
                                    "Al hacer el cambio incumple el stock minimo o maximo de la bodega, porfavor ingrese un valor válido";
                                break;
                            case -3:
                                LabelMensaje.CssClass = "alert alert-danger";
                                LabelMensaje.Text =
                                    "Ocurrió un error al ejecutar la activdad, no se actualizó el inventario";
                                break;
                        }
                    }
                    else
                    {
                        LabelMensaje.CssClass = "alert alert-danger";
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad, no se actualizó el inventario";
                    }
                }
            }


            // Reloads after either command so the grid shows the stock stored by BodegaBL;
            // validation failures return earlier and skip this reload.
            Cargar();
        }

        /// <summary>
        /// Same rule as the other RowDataBound handler: a row whose cell 8 reads "True" gets its
        /// cell 2 text in bold.
        /// </summary>
        protected void gvBodegas_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            //bold a productos principales
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                if (e.Row.Cells[8].Text.Equals("True"))
                {
                    e.Row.Cells[2].Font.Bold = true;
                }
            }
        }
    }
}
