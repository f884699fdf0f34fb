/*
 * Holds one time bin's start, center and optional end, all in UTC.
 */
using System;

namespace ZENMETIX.Toolbox.BinCalculation
{
    public class Bin
    {
        public DateTime BinStartUtc { get; set; }
        public DateTime? BinEndUtc { get; set; }
        public DateTime BinCenterUtc { get; set; }
    }
}
