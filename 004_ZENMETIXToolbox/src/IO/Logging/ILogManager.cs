/*
 * A logger that can also flush and clear its entries.
 */
namespace ZENMETIX.Toolbox.IO.Logging
{
    public interface ILogManager : ILogger
    {
        void Flush();
        void Clear();
    }
}
