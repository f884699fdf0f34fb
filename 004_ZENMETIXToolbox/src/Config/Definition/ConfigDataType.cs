/*
 * Config data kinds; UNDEFINED is zero and the rest follow in order.
 */
namespace ZENMETIX.Toolbox.Config.Definition
{
    public enum ConfigDataType
    {
        UNDEFINED = 0,
        LIM,
        STRING
    }
}
