/*
 * Loads a height-to-volume table for one tank of the session's station into
 * TanqueBL.InsertarAforoTanque. The rows come either from text typed on the page or from an
 * uploaded CSV file. Page_Load admits only sessions whose station has the "INVCO" module and fills
 * the tank list once. The operation-type list toggles which input is shown, and the confirm button
 * dispatches to the matching loader. Both loaders parse "height;volume" lines into the same
 * four-column DataTable, stamp every row with the tank id and one shared timestamp, and send
 * nothing if any line fails to parse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using IOTControl;

namespace IOTWebApp
{
    public partial class InsertarTablaAforo : System.Web.UI.Page
    {
        /// <summary>
        /// Read from session again on every request in Page_Load; TraerTanques and both loaders
        /// rely on it being set first.
        /// </summary>
        Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // Redirect with a single argument ends the response, so a missing session or a station
            // without the "INVCO" module never reaches the use of sessionSky below.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("INVCO"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // The tank list is built only on the first request; on postbacks its items and
            // selection come back from view state, so rebinding here would discard the user's
            // choice.
            if (!Page.IsPostBack)
            {
                TraerTanques(sessionSky.IdEstacion);
                DropDownListTanque.Focus();
            }
        }

        /// <summary>
        /// "-1" is the "Seleccionar" item that TraerTanques inserts, so assigning it always finds
        /// an item; the operation type and the visibility of the inputs are left as they are.
        /// </summary>
        private void LimpiarFormulario()
        {
            DropDownListTanque.SelectedValue = "-1";
            TextBoxTablaAforo.Text = "";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MenuInventarioCombustible.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Disabled while the load runs and re-enabled below before the page renders.
            LinkButtonConfirmar.Enabled = false;
            switch (DropDownListTipoOperacion.SelectedValue)
            {
                case "CarguePorArchivo":
                    CarguePorArchivo();
                    break;
                case "CargueManual":
                    CargueManual();
                    break;
                // No operation type chosen: both inputs are hidden, a message is shown and nothing
                // is loaded.
                default:
                    TextBoxTablaAforo.Visible = false;
                    RequiredFieldValidatorTablaAforo.Visible = false;
                    FileUploadTablaAforo.Visible = false;
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Debe seleccionar un tipo de Operación.";
                    break;
            }

            LinkButtonConfirmar.Enabled = true;

            // Runs after success and failure alike, so a failed load needs the tank to be selected
            // again.
            LimpiarFormulario();
        }

        /// <summary>
        /// Parses the typed text line by line; each line is "height;volume" with decimals read in
        /// the current culture, e.g. "1.5;120.25" gives Altura 1.5 and Volumen 120.25 where '.' is
        /// the decimal separator, and fields after the second are ignored.
        /// </summary>
        private void CargueManual()
        {
            string tablaDatos = TextBoxTablaAforo.Text;
            // One timestamp for the whole batch; the string is converted to DateTime when stored
            // in the DateTime column.
            string fechaIngreso = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Yields -1 if the "Seleccionar" placeholder is still selected.
            int idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);

            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[4]
            {
                new DataColumn("IdTanque", typeof(System.Int32)),
                new DataColumn("Altura", typeof(System.Decimal)),
                new DataColumn("Volumen", typeof(System.Decimal)),
                new DataColumn("FechaIngreso", typeof(System.DateTime))
            });

            try
            {
                foreach (string linea in tablaDatos.Split('\n'))
                {
                    // Splitting on '\n' yields an empty piece after a final newline, which this
                    // skips; a trailing '\r' from Windows line endings stays on the volume field,
                    // where decimal parsing accepts it as trailing white space.
                    if (!string.IsNullOrEmpty(linea))
                    {
                        string[] datosLocales = linea.Split(';');

                        // Adds an empty row and fills it by column index, which must follow the
                        // column order defined above: 0 IdTanque, 1 Altura, 2 Volumen, 3
                        // FechaIngreso.
                        table.Rows.Add();
                        table.Rows[table.Rows.Count - 1][0] = idTanque;
                        table.Rows[table.Rows.Count - 1][1] = Convert.ToDecimal(datosLocales[0]);
                        table.Rows[table.Rows.Count - 1][2] = Convert.ToDecimal(datosLocales[1]);
                        table.Rows[table.Rows.Count - 1][3] = fechaIngreso;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the loop, such as a line without ';' (index out of range) or a
                // non-numeric value, abandons the whole batch before anything is sent.
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error. Por favor revise los datos ingresados: " + ex.Message.ToString();
                return;
            }

            try
            {
                // A false result and a thrown exception are reported with different messages; only
                // true shows success.
                if (new TanqueBL().InsertarAforoTanque(idTanque, table))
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
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
        }

        /// <summary>
        /// Same parsing and insert as CargueManual, but the text comes from the uploaded file after
        /// it has been stored on the server.
        /// </summary>
        private void CarguePorArchivo()
        {
            string fechaIngreso = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            int idTanque = Convert.ToInt32(DropDownListTanque.SelectedValue);
            // Named after the selected tank id, e.g. tank 7 gives ~/Repositorio/Canastilla/7.csv,
            // so a new upload for the same tank replaces the earlier file.
            string rutaArchivo = Server.MapPath("~/Repositorio/Canastilla/") + DropDownListTanque.SelectedValue + ".csv";

            // Saving here and the read below run outside the try blocks, so their exceptions are
            // not caught by this method.
            FileUploadTablaAforo.SaveAs(rutaArchivo);

            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[4]
            {
                new DataColumn("IdTanque", typeof(System.Int32)),
                new DataColumn("Altura", typeof(System.Decimal)),
                new DataColumn("Volumen", typeof(System.Decimal)),
                new DataColumn("FechaIngreso", typeof(System.DateTime))
            });

            string datosCanastilla = File.ReadAllText(rutaArchivo);

            try
            {
                foreach (string linea in datosCanastilla.Split('\n'))
                {
                    if (!string.IsNullOrEmpty(linea))
                    {
                        string[] datosLocales = linea.Split(';');

                        table.Rows.Add();
                        table.Rows[table.Rows.Count - 1][0] = idTanque;
                        table.Rows[table.Rows.Count - 1][1] = Convert.ToDecimal(datosLocales[0]);
                        table.Rows[table.Rows.Count - 1][2] = Convert.ToDecimal(datosLocales[1]);
                        table.Rows[table.Rows.Count - 1][3] = fechaIngreso;
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió un error. Por favor revise los datos ingresados: " + ex.Message.ToString();
                return;
            }

            try
            {
                if (new TanqueBL().InsertarAforoTanque(idTanque, table))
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
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
        }

        /// <summary>
        /// Binds the station's tanks as id/label pairs, then puts "Seleccionar" with value "-1"
        /// first and selects it; LimpiarFormulario depends on that placeholder value.
        /// </summary>
        private void TraerTanques(int idEstacion)
        {
            List<Entidades.Tanque> listaTanques = new EstacionBL().traerTanques(sessionSky.IdEstacion);

            List<KeyValuePair<int, string>> miListaKeyValuePair = new List<KeyValuePair<int, string>>();
            foreach (Entidades.Tanque tanqueLocal in listaTanques)
            {
                int parKey = tanqueLocal.idTanque;
                string parValue = tanqueLocal.numeroYNombreProducto;

                miListaKeyValuePair.Add(new KeyValuePair<int, string>(parKey, parValue));
            }

            DropDownListTanque.Items.Clear();
            // Ordered by display text, so the list is alphabetical by label rather than by id.
            DropDownListTanque.DataSource = miListaKeyValuePair.OrderBy(item => item.Value);
            DropDownListTanque.DataValueField = "Key";
            DropDownListTanque.DataTextField = "Value";
            DropDownListTanque.DataBind();
            DropDownListTanque.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListTanque.SelectedValue = "-1";
        }

        /// <summary>
        /// Shows the text box with its required-field validator for manual entry, or the file
        /// picker for file upload; any other value hides all three, and hiding the validator with
        /// the text box keeps it from rendering in file mode.
        /// </summary>
        protected void DropDownListTipoOperacion_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (DropDownListTipoOperacion.SelectedValue)
            {
                case "CarguePorArchivo":
                    TextBoxTablaAforo.Visible = false;
                    RequiredFieldValidatorTablaAforo.Visible = false;
                    FileUploadTablaAforo.Visible = true;
                    break;
                case "CargueManual":
                    TextBoxTablaAforo.Visible = true;
                    RequiredFieldValidatorTablaAforo.Visible = true;
                    FileUploadTablaAforo.Visible = false;
                    break;
                default:
                    TextBoxTablaAforo.Visible = false;
                    RequiredFieldValidatorTablaAforo.Visible = false;
                    FileUploadTablaAforo.Visible = false;
                    break;
            }
        }
    }
}
