/*
 * Logical combinators for conditions, with And as zero.
 */
namespace ZENMETIX.Toolbox.Data.Condition
{
    public enum EnumOperation
    {
        And = 0x00,
        Or = 0x01
    }
}
