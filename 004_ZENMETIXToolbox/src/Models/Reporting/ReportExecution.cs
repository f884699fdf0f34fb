/*
 * Tracks one run of a report request: an identifier, the request, its state, a timestamp and the
 * name and path of the produced file. New starts a run with a fresh GUID string as Id and the
 * state Enqueued.
 */
using System;

namespace ZENMETIX.Toolbox.Models.Reporting
{
    public class ReportExecution
    {
        public string Id { get; set; }
        public ReportExecutionRequest Request { get; set; }
        public ReportState State { get; set; }
        public DateTime TimeStamp { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }

        /// <summary>
        /// TimeStamp, FileName and FilePath keep their default values until a caller sets them.
        /// </summary>
        public static ReportExecution New(ReportExecutionRequest request)
        {
            return new ReportExecution
            {
                Id = Guid.NewGuid().ToString(),
                Request = request,
                State = ReportState.Enqueued
            };
        }
    }
}
