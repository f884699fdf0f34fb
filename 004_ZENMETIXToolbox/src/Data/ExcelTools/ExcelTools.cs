/*
 * Reads the first worksheet of a workbook row by row into cell objects handed to caller callbacks,
 * and writes new workbooks either as header-only templates or filled with data rows. Every public
 * method registers the library license first, then loads or creates an ExcelFile. Loading reports
 * the headers once, runs cellFunction per usable cell and rowFunction per accepted row, and
 * returns counts of outcomes rather than the data; the write methods return a MemoryStream holding
 * the saved xlsx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using ZENMETIX.Toolbox.Data.Extensions;
using GemBox.Spreadsheet;

namespace ZENMETIX.Toolbox.Data.ExcelTools
{
    public class ExcelTools
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static LoadExcelTableResult LoadExcelTable(Stream fileStream, int skipRows, int skipColumns,
            Func<ExcelCell, bool> cellFunction, Func<IEnumerable<ExcelCell>, bool> rowFunction, Action<IEnumerable<string>> headerFunction)
        {
            SetLicense();
            return LoadExcelTable(ExcelFile.Load(fileStream), skipRows, skipColumns, cellFunction, rowFunction, headerFunction);
        }

        public static LoadExcelTableResult LoadExcelTable(string filePath, int skipRows, int skipColumns,
            Func<ExcelCell, bool> cellFunction, Func<IEnumerable<ExcelCell>, bool> rowFunction, Action<IEnumerable<string>> headerFunction)
        {
            SetLicense();
            return LoadExcelTable(ExcelFile.Load(filePath), skipRows, skipColumns, cellFunction, rowFunction, headerFunction);
        }

        /// <summary>
        /// Only the first worksheet is read. Row 0 supplies the column names both for
        /// headerFunction and for each cell's ColumnName; with skipRows 0 the header row is also
        /// passed through the callbacks as data.
        /// </summary>
        private static LoadExcelTableResult LoadExcelTable(ExcelFile file, int skipRows, int skipColumns,
            Func<ExcelCell, bool> cellFunction, Func<IEnumerable<ExcelCell>, bool> rowFunction, Action<IEnumerable<string>> headerFunction)
        {
            var worksheet = file.Worksheets.First();
            var result = new LoadExcelTableResult();

            var headers = new List<string>();
            // Header collection stops at the first empty cell, so columns after a gap are not
            // reported to headerFunction, though their cells are still read below.
            foreach (var cell in worksheet.Rows[0].AllocatedCells)
            {
                if (cell.Value == null)
                    break;
                headers.Add(cell.Value.ToString());
            }
            headerFunction(headers);

            foreach (var row in worksheet.Rows.Skip(skipRows))
            {
                try
                {
                    var rowCells = new List<ExcelCell>();
                    var rowError = true;
                    // The ID comes from column 0 even when skipColumns excludes that column from
                    // the cells.
                    var cellValue0 = row.Cells[0].Value;
                    string idString = null;
                    if (cellValue0 != null)
                        idString = cellValue0.ToString();

                    foreach (var cell in row.AllocatedCells.Skip(skipColumns))
                    {
                        var column = cell.Column.Index;
                        var rowName = cell.Row.Name;
                        // Cells whose column has no header, or which hold no value, are skipped
                        // without reaching cellFunction.
                        var cellType = worksheet.Cells[0, column].Value;
                        var cellObject = cell.Value;
                        if (cellType != null && cellObject != null)
                        {
                            var columnName = cellType.ToString();
                            if (String.IsNullOrEmpty(columnName))
                                continue;

                            var excelCell = new ExcelCell()
                            {
                                ColumnIndex = column,
                                ColumnName = columnName,
                                RowName = rowName,
                                IdString = idString,
                                Value = cellObject
                            };

                            // Tries to read the cell as a date and time; when the library throws,
                            // the raw value set above is kept.
                            try
                            {
                                excelCell.Value = cell.DateTimeValue;
                            }
                            catch (System.Exception)
                            {
                            }

                            // rowError starts true and turns false on any cellFunction failure;
                            // the remaining cells still go to cellFunction, but the whole row is
                            // then dropped and counted once.
                            if (!cellFunction(excelCell))
                            {
                                rowError = false;
                            }
                            rowCells.Add(excelCell);
                        }
                    }

                    if (!rowError)
                    {
                        result.CellFunctionErrors++;
                        rowCells = null;
                    }

                    // Rows with no usable cells count as neither success nor error.
                    if (rowCells != null && rowCells.Any())
                    {
                        if (rowFunction(rowCells))
                            result.SuccessfulRows++;
                        else
                            result.RowFunctionErrors++;
                    }
                }
                catch (System.Exception e)
                {
                    // Any exception in a row, including one from a callback, is counted as a row
                    // error and logged, and loading goes on with the next row.
                    result.RowFunctionErrors++;
                    Log.Warn("Unable to load row", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty excel workbook with only headers
        /// </summary>
        /// <param name="headers">Column headers</param>
        /// <param name="worksheetName">Name of the worksheet</param>
        /// <returns>Excel workbook</returns>
        public static MemoryStream CreateTemplate(List<(string, string)> headers, string worksheetName)
        {
            SetLicense();
            var file = new ExcelFile();

            var worksheet = file.Worksheets.Add(worksheetName);
            // Each header pair is the column title and an optional number format applied to the
            // whole column; every column gets a fixed 200-pixel width.
            for (int ii = 0; ii < headers.Count; ii++)
            {
                // Set reasonable default width
                worksheet.Columns[ii].SetWidth(200, LengthUnit.Pixel);
                worksheet.Cells[0, ii].Value = headers[ii].Item1;

                // Set default format, if any
                if (!headers[ii].Item2.IsNullOrEmpty())
                {
                    worksheet.Columns[ii].Style.NumberFormat = headers[ii].Item2;
                }
            }

            // The stream is returned open and undisposed; the caller owns it.
            var stream = new MemoryStream();
            file.Save(stream, SaveOptions.XlsxDefault);

            return stream;
        }

        public static MemoryStream ExportData(IList<string> headers, string worksheetName, List<List<object>> data)
        {
            SetLicense();
            var file = new ExcelFile();

            var worksheet = file.Worksheets.Add(worksheetName);
            for (int ii = 0; ii < headers.Count; ii++)
            {
                worksheet.Cells[0, ii].Value = headers[ii];

                // Set reasonable default width
                worksheet.Columns[ii].SetWidth(200.0, LengthUnit.Pixel);
            }

            // Data rows start at worksheet row 1 below the headers; a row may hold more values
            // than there are headers.
            for (int rowIndex = 0; rowIndex < data.Count; rowIndex++)
                for (int colIndex = 0; colIndex < data[rowIndex].Count; colIndex++)
                {
                    var value = data[rowIndex][colIndex];
                    if (value is DateTime)
                    {
                        var dateTime = (DateTime)value;
                        worksheet.Cells[rowIndex + 1, colIndex].SetValue(dateTime);
                        // A DateTime value also sets the date-time format for its entire column,
                        // so other values in that column share it.
                        worksheet.Columns[colIndex].Style.NumberFormat = "YYYY-MM-DD hh:mm:ss.000";
                    }
                    else
                    {
                        worksheet.Cells[rowIndex + 1, colIndex].Value = data[rowIndex][colIndex];
                    }
                }

            var stream = new MemoryStream();
            file.Save(stream, SaveOptions.XlsxDefault);

            return stream;
        }

        /// <summary>
        /// Called at the start of each public method, before any ExcelFile is loaded or created.
        /// </summary>
        private static void SetLicense()
        {
            var key = "GEMBOX-SPREADSHEET-LICENSE-KEY";
            SpreadsheetInfo.SetLicense(key);
        }
    }
}
