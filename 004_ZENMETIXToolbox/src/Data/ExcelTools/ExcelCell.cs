namespace ZENMETIX.Toolbox.Data.ExcelTools
{
    /// <summary>
    /// Small data class representing an excel cell object
    /// </summary>
    public class ExcelCell
    {
        /// <summary>
        /// Human readable name of the column the cell was loaded from (first row)
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Human readable name of the row the cell was loaded from (first cell)
        /// </summary>
        public string RowName { get; set; }

        /// <summary>
        /// Column index the cell was loaded from
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// String value representation of the first column (ID).
        /// </summary>
        public string IdString { get; set; }

        /// <summary>
        /// Value of the cell.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// String representation of the value
        /// </summary>
        public string StringValue
        {
            get { return Value?.ToString(); }
            set { Value = value; }
        }
    }
}
