/*
 * Describes a requested report run: identifier, report name, output file type, a From/To time
 * range and named parameters. All values are set once through the constructor, which stores them
 * without checks, and are exposed read-only. Parameters keeps the same sequence it was given.
 */
using System;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Models.Reporting
{
    public class ReportExecutionRequest
    {
        public string Id { get; }
        public string Name { get; }
        public FileType FileType { get; }
        public DateTime From { get; }
        public DateTime To { get; }
        public IEnumerable<ReportExecutionParameter> Parameters { get; }

        public ReportExecutionRequest(string id, string name, FileType fileType, DateTime from, DateTime to, IEnumerable<ReportExecutionParameter> parameters)
        {
            Id = id;
            Name = name;
            FileType = fileType;
            From = from;
            To = to;
            Parameters = parameters;
        }
    }
}
