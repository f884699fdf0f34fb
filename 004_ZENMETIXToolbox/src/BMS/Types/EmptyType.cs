/*
 * Value starts null, and only derived classes can assign it.
 */
namespace ZENMETIX.Toolbox.BMS.Types
{
    public class EmptyType
    {
        public EmptyType()
        {
            Value = null;
        }

        public object Value { get; protected set; }
    }
}
