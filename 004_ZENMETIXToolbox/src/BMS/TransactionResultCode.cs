/*
 * Two result codes for a transaction, where zero means Ok.
 */
namespace ZENMETIX.Toolbox.BMS
{
    public enum TransactionResultCode
    {
        Ok = 0,
        Error = 1
    }
}
