/*
 * Counts of imported rows, rows dropped by cellFunction and failed rows.
 */
namespace ZENMETIX.Toolbox.Data.ExcelTools
{
    public class LoadExcelTableResult
    {
        public int SuccessfulRows {get;set;}
        public int CellFunctionErrors {get;set;}
        public int RowFunctionErrors {get;set;}
    }
}
