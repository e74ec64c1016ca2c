/*
 * Bulk-loads basket products for a station from an uploaded semicolon-separated file, and is open
 * only to stations whose modules include "CANAS". Confirmar runs the load only when a file was
 * chosen. The load saves the upload to a per-station file on the server and parses every line into
 * a DataTable. It then inserts each row as a product in the owner's category of the same name.
 * Parsing is all-or-nothing. Inserting is row by row, and the success message appears only when
 * every row received a positive id.
 */
namespace IOTWebApp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using Entidades;
    using IOTControl;
    using OfficeOpenXml;
    using System.IO;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    public partial class CargueMasivoCanastilla : System.Web.UI.Page
    {
        #region Variables

        /// <summary>
        /// Replaced by the session's SessionSky on every load; supplies the station id, owner and
        /// user for the load.
        /// </summary>
        SessionSky sessionSky = new SessionSky();

        #endregion Variables

        #region Metodos
        protected void Page_Load(object sender, EventArgs e)
        {

            sessionSky = (SessionSky)Session["SessionSky"];

            // Valida que tenga modulo de canastilla
            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                // Stations without the module are sent away before any control is used.
                Response.Redirect("LogOut.aspx");
            }

        }

        private void CargueMasivo()
        {
            // Rutina que realiza la operacion
            // Carga el primer archivo seleccionado
            string saveLocation = Server.MapPath("~/Repositorio/Canastilla/CargueProductosCanastillaEDS") + sessionSky.IdEstacion.ToString() + ".csv"; ;
            // One file per station: the id is appended to the base name, e.g. station 7 gives
            // ".../CargueProductosCanastillaEDS7.csv", and the same path is reused by every upload
            // from that station.
            Directory.CreateDirectory(Path.GetDirectoryName(saveLocation));
            FileUploadTablaAforo.SaveAs(saveLocation);

            // Lee el archivo en el datarable
            DataTable tableProductos = new DataTable();
            // IdCategoria is always filled with 0 and not read again, IdProducto later receives
            // the insert result, and Resultado stays empty.
            tableProductos.Columns.AddRange(new DataColumn[10] { new DataColumn("IdCategoria", typeof(int)),
                                                            new DataColumn("Categoria", typeof(string)),
                                                            new DataColumn("IdProducto", typeof(int)),
                                                            new DataColumn("Producto", typeof(string)),
                                                            new DataColumn("Descripcion", typeof(string)),
                                                            new DataColumn("Precio", typeof(decimal)),
                                                            new DataColumn("Impuesto", typeof(decimal)),
                                                            new DataColumn("CodigoSistema", typeof(string)),
                                                            new DataColumn("CodigoBarras", typeof(string)),
                                                            new DataColumn("Resultado", typeof(string))});
            string text = System.IO.File.ReadAllText(saveLocation);

            try
            {
                // Splitting only on '\n' leaves a trailing '\r' on the last field of Windows line
                // endings (trimmed from the barcode below); blank lines, including the final one, are skipped.
                foreach (string row in text.Split('\n'))
                {
                    if (!string.IsNullOrEmpty(row))
                    {
                        // Each line needs at least seven fields in the order
                        // categoria;producto;descripcion;precio;impuesto;codigoSistema;codigoBarras.
                        // Extra fields are ignored, and a shorter line throws, which is caught
                        // below.
                        string[] fila = row.Split(';');

                        tableProductos.Rows.Add();
                        tableProductos.Rows[tableProductos.Rows.Count - 1][0] = 0;
                        tableProductos.Rows[tableProductos.Rows.Count - 1][1] = Convert.ToString(fila[0]);
                        tableProductos.Rows[tableProductos.Rows.Count - 1][2] = 0;
                        tableProductos.Rows[tableProductos.Rows.Count - 1][3] = Convert.ToString(fila[1]);
                        tableProductos.Rows[tableProductos.Rows.Count - 1][4] = Convert.ToString(fila[2]);
                        // Convert.ToDecimal uses the server's current culture, so the decimal
                        // separator in the file must match it. A header line fails here because
                        // "Precio" is not a number.
                        tableProductos.Rows[tableProductos.Rows.Count - 1][5] = Convert.ToDecimal(fila[3]);
                        tableProductos.Rows[tableProductos.Rows.Count - 1][6] = Convert.ToDecimal(fila[4]);
                        tableProductos.Rows[tableProductos.Rows.Count - 1][7] = Convert.ToString(fila[5]);
                        tableProductos.Rows[tableProductos.Rows.Count - 1][8] = Convert.ToString(fila[6]).Trim();
                        tableProductos.Rows[tableProductos.Rows.Count - 1][9] = "";

                    }
                }
            }
            catch (Exception ex)
            {
                // Any bad line aborts the whole load before a single insert, so nothing from the
                // file is saved.
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error. Por favor revise los datos ingresados: " + ex.Message.ToString();
                return;
            }

            try
            {
                CanastillaBL objCanastillaBL = new CanastillaBL();
                // Categories are fetched once per upload and matched by trimmed, case-insensitive
                // name; for example " bebidas " finds "Bebidas". With duplicate names, Find takes
                // the first.
                List<CategoriaProductoCanastilla> categorias = objCanastillaBL.TraerCategoriasProductoCanastilla(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
                // Stays 1 only if every row gets an id above zero. Rows already inserted are not
                // undone here when a later row fails.
                int cargueMasivo = 1;
                // Each row is saved as InsertarProductoCanastilla does, in the owner's category of that name;
                // IdProducto gets the new id or the refusal code (0 when the category does not exist).
                foreach (DataRow producto in tableProductos.Rows)
                {
                    CategoriaProductoCanastilla categoria = categorias.Find(c => c.NombreCategoria.Equals(producto["Categoria"].ToString().Trim(), StringComparison.OrdinalIgnoreCase));
                    // Every product is created active, with quantity 1 and an empty image. The
                    // LogOperacion passes the station and user to the insert.
                    producto["IdProducto"] = categoria == null ? 0 : objCanastillaBL.InsertarProductoCanastilla(new ProductoCanastilla { Activo = true, Cantidad = 1, Imagen = "",
                        IdCategoriaProducto = categoria.IdCategoriaProducto, NombreCategoriaProducto = categoria.NombreCategoria, IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS,
                        Nombre = producto["Producto"].ToString(), Descripcion = producto["Descripcion"].ToString(), Precio = (decimal)producto["Precio"], Impuesto = (decimal)producto["Impuesto"],
                        CodigoSistema = producto["CodigoSistema"].ToString(), CodigoBarras = producto["CodigoBarras"].ToString() },
                        new LogOperacion { IdEstacion = sessionSky.IdEstacion, IdUsuario = sessionSky.UsuarioRegistrado.IdUsuario });
                    // The unboxing cast works because the column is typed int and both branches
                    // above store an int.
                    if ((int)producto["IdProducto"] <= 0)
                        cargueMasivo = 0;
                }
                // An empty file adds no rows, so the loop never clears the flag and the success
                // message is shown.
                if (cargueMasivo == 1)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente.";
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad.";
                }
            }
            catch (Exception ex)
            {
                // An exception partway through the loop leaves the rows inserted before it in
                // place.
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
        }

        private void LimpiarFormulario()
        {

        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MenuCanastilla.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            // With no file chosen the handler does nothing visible and shows no message.
            if (FileUploadTablaAforo.HasFile)
                CargueMasivo();
            LinkButtonConfirmar.Enabled = true;
            LimpiarFormulario();
        }

        #endregion
    }
}
