/*
 * Immutable name and value pair passed with a report request; the value can be of any type and is
 * not checked.
 */
namespace ZENMETIX.Toolbox.Models.Reporting
{
    public class ReportExecutionParameter
    {
        public string Name { get; }
        public object Value { get; }

        public ReportExecutionParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }
}
