/*
 * Selects the span and bin step that GetStartEndDate applies.
 */
namespace ZENMETIX.Toolbox.BinCalculation
{
    public enum GraphRange
    {
        Day,
        Week,
        Month,
        Year,
        Custom
    }
}
