using Entidades;
using IOTControl;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class SubirVehiculosPorCuenta : System.Web.UI.Page
    {
        SessionSky sessionSky;
        List<VehiculoExportarModel> _listVehiculo;
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request with no "SessionSky" entry never gets here: Principal.master's Page_Init
            // has already redirected it to LogOut.aspx.
            sessionSky = (SessionSky)Session["SessionSky"];
            // Access requires the "FLOTL" module on the station. Redirect ends the response, so
            // nothing below runs for users without it.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                // The same session object is written back on first load only. Postbacks reuse what
                // is already stored.
                Session["SessionSky"] = sessionSky;
                TraerClientesEDS(sessionSky.IdEstacion);
                // The account list starts with just the placeholder. Real accounts are added once
                // a client is picked.
                DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListCuentaClienteEDS.SelectedValue = "-1";
            }
        }

        /// <summary>
        /// Sends the selected account's vehicles as an HTML table with an Excel content type and an
        /// .xls name. Excel opens it as a spreadsheet even though it is not a binary workbook.
        /// </summary>
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            VehiculoBL vehiculoBL = new VehiculoBL();
            // With the placeholder still selected this asks for account -1. The export link is
            // shown only after an account with vehicles was chosen.
            _listVehiculo = vehiculoBL.TraerVehiculosExportarPorCuenta(Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue));

            string attachment = "Datos.xls";
            DataGrid dg = new DataGrid();
            dg.AllowPaging = false;
            dg.DataSource = _listVehiculo;
            dg.DataBind();
            Response.Clear();
            Response.Buffer = true;
            // UTF-8 is set so accented names in the table reach Excel intact. The empty Charset
            // keeps a charset parameter off the Content-Type header.
            Response.ContentEncoding = System.Text.Encoding.UTF8;
            Response.Charset = "";
            Response.AddHeader("Content-Disposition", "attachment; filename=" + attachment);
            Response.ContentType = "application/vnd.ms-excel";
            StringWriter s = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(s);
            // Rendering a control outside the page form would normally throw. The empty
            // VerifyRenderingInServerForm override below is what allows this call.
            dg.RenderControl(htw);
            Response.Write(s.ToString());
            // Response.End stops the page here, so none of the normal page HTML is added after the
            // table. In Web Forms it does this by raising a ThreadAbortException.
            Response.End();
        }

        protected void LinkButtonImportarExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The client must be chosen before the account, because the account list is filled
                // only after a client is selected. "-1" is the placeholder value added to both
                // lists.
                if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
                {
                    if (!DropDownListCuentaClienteEDS.SelectedValue.Equals("-1"))
                    {
                        int idCuentaClienteEDS = Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue);
                        int idClienteEDS = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                        List<VehiculoExportarModel> recordList = new List<VehiculoExportarModel>();
                        // Every upload is saved under the CarpetaCargues folder (Web.config, ending
                        // in /; the temp folder if unset) using only the file's own name, so a later
                        // upload with the same name overwrites the earlier copy before it is parsed.
                        string direccionURL = System.Configuration.ConfigurationManager.AppSettings["CarpetaCargues"] ?? Path.GetTempPath();
                        if (!System.IO.Directory.Exists(direccionURL))
                        {
                            System.IO.Directory.CreateDirectory(direccionURL);
                        }
                        if (FileUpload1.HasFile)
                        {
                            // Path.GetFileName drops any folder part sent by the browser, so only
                            // the bare name is added to the target folder.
                            string fileName = Path.GetFileName(FileUpload1.FileName);
                            direccionURL += fileName;
                            FileUpload1.SaveAs(direccionURL);
                            string extension = Path.GetExtension(fileName).ToLower();
                            // Only .xls and .xlsx are parsed. Any other extension matches no case,
                            // leaves recordList empty, skips the save, and still shows the green
                            // success message.
                            switch (extension)
                            {
                                case ".xls":
                                    using (FileStream file = new FileStream(direccionURL, FileMode.Open, FileAccess.Read))
                                    {
                                        //CARGA EL CONTENIDO DEL ARCHIVO SELECCIONADO
                                        HSSFWorkbook hssfwb = new HSSFWorkbook(file);
                                        // Cells never written come back blank instead of null.
                                        hssfwb.MissingCellPolicy = MissingCellPolicy.CREATE_NULL_AS_BLANK;
                                        //OBTIENE LA PRIMERA HOJA DE LA EXCEL

                                        ISheet sheet = hssfwb.GetSheetAt(0);
                                        // Row 0 is treated as the header and skipped. LastRowNum
                                        // is zero-based and inclusive, so a sheet with a header
                                        // and 3 data rows gives LastRowNum = 3 and reads rows 1, 2
                                        // and 3.
                                        for (int row = 1; row <= sheet.LastRowNum; row++)
                                        {
                                            // NPOI returns null for rows that were never written,
                                            // so gaps between data rows are passed over instead of
                                            // producing an empty record.
                                            if (sheet.GetRow(row) != null)
                                            {
                                               
                                                    // The .xls branch reads cells 0 to 31: SUPR at 24,
                                                    // then the day-of-week fields DOMINGO to SABADO at
                                                    // 25 to 31, the .xlsx columns 26 to 32.
                                                    VehiculoExportarModel vehiculoExportarModel = new VehiculoExportarModel();
                                                    //verifica si el campo es tipo double o string
                                                    switch (sheet.GetRow(row).GetCell(0).CellType)
                                                    {
                                                        // A numeric cell is turned into text with
                                                        // double.ToString(), so a value typed as 1500
                                                        // arrives as "1500" and 12.5 as "12.5", formatted
                                                        // with the server's current culture. A cell type not
                                                        // listed (formula, boolean, error) matches no case
                                                        // and leaves the property at its default.
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.NombreCliente = sheet.GetRow(row).GetCell(0).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            // Only the client and account names are upper-cased
                                                            // in the .xls branch. Plates and identifiers keep
                                                            // the case they had in the sheet.
                                                            vehiculoExportarModel.NombreCliente = sheet.GetRow(row).GetCell(0).StringCellValue.ToString().ToUpper();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.NombreCliente = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(1).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.NombreCuenta = sheet.GetRow(row).GetCell(1).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.NombreCuenta = sheet.GetRow(row).GetCell(1).StringCellValue.ToString().ToUpper();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.NombreCuenta = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(2).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.Placa = sheet.GetRow(row).GetCell(2).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.Placa = sheet.GetRow(row).GetCell(2).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.Placa = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(3).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.IdTipoIdentificador = sheet.GetRow(row).GetCell(3).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.IdTipoIdentificador = sheet.GetRow(row).GetCell(3).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.IdTipoIdentificador = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(4).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.Identificador = sheet.GetRow(row).GetCell(4).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.Identificador = sheet.GetRow(row).GetCell(4).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.Identificador = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(5).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.VisitasDia = sheet.GetRow(row).GetCell(5).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.VisitasDia = sheet.GetRow(row).GetCell(5).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.VisitasDia = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(6).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.VisitasSemana = sheet.GetRow(row).GetCell(6).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.VisitasSemana = sheet.GetRow(row).GetCell(6).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.VisitasSemana = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(7).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.VisitasMes = sheet.GetRow(row).GetCell(7).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.VisitasMes = sheet.GetRow(row).GetCell(7).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.VisitasMes = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(8).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.PorVolumen = sheet.GetRow(row).GetCell(8).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.PorVolumen = sheet.GetRow(row).GetCell(8).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.PorVolumen = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(9).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.ValorVisita = sheet.GetRow(row).GetCell(9).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.ValorVisita = sheet.GetRow(row).GetCell(9).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.ValorVisita = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(10).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.ValorSemana = sheet.GetRow(row).GetCell(10).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.ValorSemana = sheet.GetRow(row).GetCell(10).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.ValorSemana = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(11).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.ValorMes = sheet.GetRow(row).GetCell(11).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.ValorMes = sheet.GetRow(row).GetCell(11).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.ValorMes = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(12).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.AcumuladoVisitasDia = sheet.GetRow(row).GetCell(12).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.AcumuladoVisitasDia = sheet.GetRow(row).GetCell(12).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.AcumuladoVisitasDia = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(13).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.AcumuladoVisitasSemana = sheet.GetRow(row).GetCell(13).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.AcumuladoVisitasSemana = sheet.GetRow(row).GetCell(13).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.AcumuladoVisitasSemana = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(14).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.AcumuladoVisitasMes = sheet.GetRow(row).GetCell(14).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.AcumuladoVisitasMes = sheet.GetRow(row).GetCell(14).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.AcumuladoVisitasMes = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(15).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.AcumuladoValorDia = sheet.GetRow(row).GetCell(15).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.AcumuladoValorDia = sheet.GetRow(row).GetCell(15).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.AcumuladoValorDia = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(16).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.AcumuladoValorSemana = sheet.GetRow(row).GetCell(16).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.AcumuladoValorSemana = sheet.GetRow(row).GetCell(16).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.AcumuladoValorSemana = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(17).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.AcumuladoValorMes = sheet.GetRow(row).GetCell(17).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.AcumuladoValorMes = sheet.GetRow(row).GetCell(17).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.AcumuladoValorMes = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(18).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.CORR = sheet.GetRow(row).GetCell(18).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.CORR = sheet.GetRow(row).GetCell(18).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.CORR = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(19).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.DIES = sheet.GetRow(row).GetCell(19).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.DIES = sheet.GetRow(row).GetCell(19).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.DIES = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(20).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.EXTR = sheet.GetRow(row).GetCell(20).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.EXTR = sheet.GetRow(row).GetCell(20).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.EXTR = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(21).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.PLUS = sheet.GetRow(row).GetCell(21).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.PLUS = sheet.GetRow(row).GetCell(21).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.PLUS = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(22).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.PREM = sheet.GetRow(row).GetCell(22).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.PREM = sheet.GetRow(row).GetCell(22).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.PREM = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(23).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.SUPM = sheet.GetRow(row).GetCell(23).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.SUPM = sheet.GetRow(row).GetCell(23).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.SUPM = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(24).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.SUPR = sheet.GetRow(row).GetCell(24).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.SUPR = sheet.GetRow(row).GetCell(24).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.SUPR = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(25).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.DOMINGO = sheet.GetRow(row).GetCell(25).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.DOMINGO = sheet.GetRow(row).GetCell(25).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.DOMINGO = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(26).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.LUNES = sheet.GetRow(row).GetCell(26).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.LUNES = sheet.GetRow(row).GetCell(26).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.LUNES = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(27).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.MARTES = sheet.GetRow(row).GetCell(27).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.MARTES = sheet.GetRow(row).GetCell(27).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.MARTES = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(28).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.MIERCOLES = sheet.GetRow(row).GetCell(28).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.MIERCOLES = sheet.GetRow(row).GetCell(28).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.MIERCOLES = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(29).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.JUEVES = sheet.GetRow(row).GetCell(29).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.JUEVES = sheet.GetRow(row).GetCell(29).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.JUEVES = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(30).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.VIERNES = sheet.GetRow(row).GetCell(30).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.VIERNES = sheet.GetRow(row).GetCell(30).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.VIERNES = string.Empty;
                                                            break;
                                                    }
                                                    switch (sheet.GetRow(row).GetCell(31).CellType)
                                                    {
                                                        case CellType.Numeric:
                                                            vehiculoExportarModel.SABADO = sheet.GetRow(row).GetCell(31).NumericCellValue.ToString();
                                                            break;
                                                        case CellType.String:
                                                            vehiculoExportarModel.SABADO = sheet.GetRow(row).GetCell(31).StringCellValue.ToString();
                                                            break;
                                                        case CellType.Blank:
                                                            vehiculoExportarModel.SABADO = string.Empty;
                                                            break;
                                                    }

                                                    recordList.Add(vehiculoExportarModel);
                                            }
                                        }
                                    }
                                    break;
                                case ".xlsx":
                                    // EPPlus worksheet indexes start at 1 here, so Worksheets[1]
                                    // is the first sheet, matching GetSheetAt(0) in the .xls
                                    // branch. The package is not disposed, so the saved file stays
                                    // in use until it is collected.
                                    var package = new ExcelPackage(new FileInfo(direccionURL));
                                    ExcelWorksheet ws = package.Workbook.Worksheets[1];
                                    // Dimension covers only the used range, so the first used row
                                    // is taken as the header even if it is not row 1. On an empty
                                    // sheet Dimension is null and this line throws, which ends up
                                    // in the catch message.
                                    int rowStart = ws.Dimension.Start.Row + 1;
                                    for (int row = rowStart; row <= ws.Dimension.End.Row; row++)
                                    {
                                        VehiculoExportarModel vehiculoExportarModel = new VehiculoExportarModel();
                                        // A blank client name or account name is read as an
                                        // empty text. Unlike the .xls branch, only the client name
                                        // is upper-cased here, not the account name.
                                        vehiculoExportarModel.NombreCliente = Convert.ToString(ws.Cells[row, 1].Value).ToUpper();
                                        vehiculoExportarModel.NombreCuenta = Convert.ToString(ws.Cells[row, 2].Value);
                                        // EPPlus cell addresses are 1-based. Column n here holds
                                        // the same field as cell n-1 in the .xls branch, so the
                                        // two layouts must be kept in step when a column is added.
                                        if (ws.Cells[row, 3].Value != null)
                                        {
                                            vehiculoExportarModel.Placa = ws.Cells[row, 3].Value.ToString();
                                        }
                                        if (ws.Cells[row, 4].Value != null)
                                        {
                                            vehiculoExportarModel.IdTipoIdentificador = ws.Cells[row, 4].Value.ToString();
                                        }
                                        if (ws.Cells[row, 5].Value != null)
                                        {
                                            vehiculoExportarModel.Identificador = ws.Cells[row, 5].Value.ToString();
                                        }
                                        if (ws.Cells[row, 6].Value != null)
                                        {
                                            vehiculoExportarModel.VisitasDia = ws.Cells[row, 6].Value.ToString();
                                        }
                                        if (ws.Cells[row, 7].Value != null)
                                        {
                                            vehiculoExportarModel.VisitasSemana = ws.Cells[row, 7].Value.ToString();
                                        }
                                        if (ws.Cells[row, 8].Value != null)
                                        {
                                            vehiculoExportarModel.VisitasMes = ws.Cells[row, 8].Value.ToString();
                                        }
                                        if (ws.Cells[row, 9].Value != null)
                                        {
                                            vehiculoExportarModel.PorVolumen = ws.Cells[row, 9].Value.ToString();
                                        }
                                        if (ws.Cells[row, 10].Value != null)
                                        {
                                            vehiculoExportarModel.ValorVisita = ws.Cells[row, 10].Value.ToString();
                                        }
                                        if (ws.Cells[row, 11].Value != null)
                                        {
                                            vehiculoExportarModel.ValorSemana = ws.Cells[row, 11].Value.ToString();
                                        }
                                        if (ws.Cells[row, 12].Value != null)
                                        {
                                            vehiculoExportarModel.ValorMes = ws.Cells[row, 12].Value.ToString();
                                        }
                                        if (ws.Cells[row, 13].Value != null)
                                        {
                                            vehiculoExportarModel.AcumuladoVisitasDia = ws.Cells[row, 13].Value.ToString();
                                        }
                                        if (ws.Cells[row, 14].Value != null)
                                        {
                                            vehiculoExportarModel.AcumuladoVisitasSemana = ws.Cells[row, 14].Value.ToString();
                                        }
                                        if (ws.Cells[row, 15].Value != null)
                                        {
                                            vehiculoExportarModel.AcumuladoVisitasMes = ws.Cells[row, 15].Value.ToString();
                                        }
                                        if (ws.Cells[row, 16].Value != null)
                                        {
                                            vehiculoExportarModel.AcumuladoValorDia = ws.Cells[row, 16].Value.ToString();
                                        }
                                        if (ws.Cells[row, 17].Value != null)
                                        {
                                            vehiculoExportarModel.AcumuladoValorSemana = ws.Cells[row, 17].Value.ToString();
                                        }
                                        if (ws.Cells[row, 18].Value != null)
                                        {
                                            vehiculoExportarModel.AcumuladoValorMes = ws.Cells[row, 18].Value.ToString();
                                        }
                                        if (ws.Cells[row, 19].Value != null)
                                        {
                                            vehiculoExportarModel.CORR = ws.Cells[row, 19].Value.ToString();
                                        }
                                        if (ws.Cells[row, 20].Value != null)
                                        {
                                            vehiculoExportarModel.DIES = ws.Cells[row, 20].Value.ToString();
                                        }
                                        if (ws.Cells[row, 21].Value != null)
                                        {
                                            vehiculoExportarModel.EXTR = ws.Cells[row, 21].Value.ToString();
                                        }
                                        if (ws.Cells[row, 22].Value != null)
                                        {
                                            vehiculoExportarModel.PLUS = ws.Cells[row, 22].Value.ToString();
                                        }
                                        if (ws.Cells[row, 23].Value != null)
                                        {
                                            vehiculoExportarModel.PREM = ws.Cells[row, 23].Value.ToString();
                                        }
                                        if (ws.Cells[row, 24].Value != null)
                                        {
                                            vehiculoExportarModel.SUPM = ws.Cells[row, 24].Value.ToString();
                                        }
                                        if (ws.Cells[row, 25].Value != null)
                                        {
                                            vehiculoExportarModel.SUPR = ws.Cells[row, 25].Value.ToString();
                                        }
                                        if (ws.Cells[row, 26].Value != null)
                                        {
                                            vehiculoExportarModel.DOMINGO = ws.Cells[row, 26].Value.ToString();
                                        }
                                        if (ws.Cells[row, 27].Value != null)
                                        {
                                            vehiculoExportarModel.LUNES = ws.Cells[row, 27].Value.ToString();
                                        }
                                        if (ws.Cells[row, 28].Value != null)
                                        {
                                            vehiculoExportarModel.MARTES = ws.Cells[row, 28].Value.ToString();
                                        }
                                        if (ws.Cells[row, 29].Value != null)
                                        {
                                            vehiculoExportarModel.MIERCOLES = ws.Cells[row, 29].Value.ToString();
                                        }
                                        if (ws.Cells[row, 30].Value != null)
                                        {
                                            vehiculoExportarModel.JUEVES = ws.Cells[row, 30].Value.ToString();
                                        }
                                        if (ws.Cells[row, 31].Value != null)
                                        {
                                            vehiculoExportarModel.VIERNES = ws.Cells[row, 31].Value.ToString();
                                        }
                                        if (ws.Cells[row, 32].Value != null)
                                        {
                                            vehiculoExportarModel.SABADO = ws.Cells[row, 32].Value.ToString();
                                        }
                                        // Every row inside Dimension is added, including rows
                                        // whose optional columns are all empty. Blank optional
                                        // cells stay at the property default rather than becoming
                                        // string.Empty as in the .xls branch.
                                        recordList.Add(vehiculoExportarModel);
                                    }
                                    break;

                            }

                            // Rows from both formats go to the business layer in one call. Nothing
                            // is sent when the sheet had no data rows, though the success message
                            // is still shown.
                            if (recordList.Count > 0)
                            {
                                VehiculoBL vehiculoBL = new VehiculoBL();
                                // The owner, station and user come from the session, not from the
                                // page, so the upload is recorded against the logged-in user. The
                                // account and client ids come from the two drop-downs.
                                vehiculoBL.SubirVehiculosPorCuenta(recordList, sessionSky.UsuarioRegistrado.IdPropietarioEDS,
                                    sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdUsuario, idCuentaClienteEDS,
                                    idClienteEDS);
                                
                            }

                            // The colour is set only on success. The error branches change only
                            // the text, so the label keeps whatever colour it had from an earlier
                            // request or the markup.
                            LabelMensaje.ForeColor = System.Drawing.Color.Green;
                            LabelMensaje.Text = "Se han modificado o agregado algunos vehículos de la cuenta";
                        }
                        else
                        {
                            LabelMensaje.Text = "No fué posible cargar el archivo";
                        }
                    }
                    else
                    {
                        LabelMensaje.Text = "Debe seleccionar la cuenta que ud quiere para subir los vehículos";
                    }
                }
                else
                {
                    LabelMensaje.Text = "Para importar vehículos se debe seleccionar Cliente y Cuenta. Estos vehículos serán insetados en esa Cuenta";
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.Text = "No fué posible completar la operación, verifique el formato del archivo " + ex.Message;
            }
        }

        /// <summary>
        /// Verifies that the specified control (server control) was rendered within 
        /// the server form tag of an ASP.NET page. 
        /// This method prevents the "Control 'ControlName' of type 'ControlType' must be
        /// placed inside a form tag with runat=server" runtime error. 
        /// Note: Although this function needs the be part of any page that renders ASP.NET 
        /// server controls, it doesn't have to be called.
        /// </summary>
        /// <param name="control">Server control</param>
        public override void VerifyRenderingInServerForm(Control control)
        {
            // Do Nothing 
        }

        /// <summary>
        /// Fills the client drop-down for the station. Users with role "CLIC" instead see the
        /// clients shared with their owner, so the idEstacion argument is not used for them.
        /// </summary>
        private void TraerClientesEDS(int idEstacion)
        {
            ClienteEDSBL clienteEDSBL = new ClienteEDSBL();

            List<ClienteEDS> listClienteEDS = new List<ClienteEDS>();
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
            {
                listClienteEDS = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            }
            else
            {
                listClienteEDS = clienteEDSBL.TraerClientesEDS(idEstacion);
            }
            List<KeyValuePair<int, string>> listKeyValuePair = new List<KeyValuePair<int, string>>();
            foreach (var item in listClienteEDS)
            {
                int value = item.IdClienteEDS;
                string text = item.Nombre;
                listKeyValuePair.Add(new KeyValuePair<int, string>(value, text));
            }
            DropDownListClienteEDS.Items.Clear();
            // Clients are sorted by name. The id is bound as the value so the import handlers can
            // convert it back to an int.
            DropDownListClienteEDS.DataSource = listKeyValuePair.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            // The placeholder is inserted after DataBind, because binding replaces the item list
            // and would remove it.
            DropDownListClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";

        }


        /// <summary>
        /// Rebuilds the account list for one client and resets the choice to the placeholder, so an
        /// account from the previous client cannot stay selected.
        /// </summary>
        private void TraerCuentasClienteEDS(int idClienteEDS)
        {
            CuentaClienteEDSBL cuentaClienteEDSBL = new CuentaClienteEDSBL();
            List<CuentaClienteEDS> listCuentaClienteEDS = cuentaClienteEDSBL.TraerCuentasClienteEDS(idClienteEDS);
            List<KeyValuePair<int, string>> listKeyValuePair = new List<KeyValuePair<int, string>>();
            foreach (var item in listCuentaClienteEDS)
            {
                int value = item.IdCuentaCliente;
                string text = item.Nombre;
                listKeyValuePair.Add(new KeyValuePair<int, string>(value, text));
            }
            DropDownListCuentaClienteEDS.Items.Clear();
            DropDownListCuentaClienteEDS.DataSource = listKeyValuePair.OrderBy(item => item.Value);
            DropDownListCuentaClienteEDS.DataValueField = "Key";
            DropDownListCuentaClienteEDS.DataTextField = "Value";
            DropDownListCuentaClienteEDS.DataBind();
            DropDownListCuentaClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCuentaClienteEDS.SelectedValue = "-1";

        }

        /// <summary>
        /// Choosing an account only decides whether the export link is visible. Picking the
        /// placeholder again leaves the link as it was.
        /// </summary>
        protected void DropDownListCuentaClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!DropDownListCuentaClienteEDS.SelectedValue.Equals("-1"))
            {
                int idCuentaCliente = Convert.ToInt32(DropDownListCuentaClienteEDS.SelectedValue);
                TraerVehiculosPorCuenta(idCuentaCliente);
            }
        }

        /// <summary>
        /// Going back to the placeholder client leaves the account list as it was, so accounts from
        /// the previous client can still be chosen.
        /// </summary>
        protected void DropDownListClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!DropDownListClienteEDS.SelectedValue.Equals("-1"))
            {
                DropDownListCuentaClienteEDS.Items.Clear();
                int idEntidad = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                TraerCuentasClienteEDS(idEntidad);
            }
        }

        /// <summary>
        /// Hides the export link when the account has no vehicles, so an empty file is never
        /// offered. The list kept here is not reused by the export, which loads the data again.
        /// </summary>
        private void TraerVehiculosPorCuenta(int idCuentaClienteEDS)
        {
            VehiculoBL vehiculoBL = new VehiculoBL();
            _listVehiculo = vehiculoBL.TraerVehiculosExportarPorCuenta(idCuentaClienteEDS);
            // Any non-empty list shows the link. It is hidden only when the count is exactly zero.
            if (_listVehiculo.Count.Equals(0))
                LinkButtonExportarExcel.Visible = false;
            else
                LinkButtonExportarExcel.Visible = true;
        }
    }
}
