/*
 * Two modes, EX and EX2, with default numbering from zero.
 */
namespace ZENMETIX.Toolbox.BMS.Types
{
    public enum ZenmetixVnetExMode
    {
        EX,
        EX2
    }
}
