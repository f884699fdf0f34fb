namespace ZENMETIX.Toolbox.BinCalculation
{
    /// <summary>
    /// Time interval types for bin calculations.
    /// </summary>
    public enum IntervalType
    {
        Auto,
        Minutes,
        Hours,
        Days,
        Weeks,
        Months,
        Years
    }
}
