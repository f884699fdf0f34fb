/*
 * Byte orders, with Little as zero and Big as one.
 */
namespace ZENMETIX.Toolbox.Data.Conversion
{
    public enum Endianess 
    {
        Little = 0x00,
        Big = 0x01
    }
}
