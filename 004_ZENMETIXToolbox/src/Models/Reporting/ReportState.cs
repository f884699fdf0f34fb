/*
 * Report lifecycle states, from Enqueued at zero to Finished.
 */
namespace ZENMETIX.Toolbox.Models.Reporting
{
    public enum ReportState
    {
        Enqueued = 0x00,
        Running = 0x01,
        Stopped = 0x02,
        Finished = 0x03
    }   
}
