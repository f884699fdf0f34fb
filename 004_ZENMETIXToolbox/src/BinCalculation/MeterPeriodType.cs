/*
 * Meter period that GetBins maps to an hour-to-year interval type.
 */
namespace ZENMETIX.Toolbox.BinCalculation
{
    public enum MeterPeriodType
    {
        Hour,
        Day,
        Month,
        Year
    }
}
