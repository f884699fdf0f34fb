/*
 * Checks how BinCalculation splits a time range into bins, for the fixed day, week and year ranges
 * and for custom ranges with a chosen or automatic interval. Every GetBins call goes through Bins
 * with UTC as the time zone. The results are checked by bin count, start, centre and end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZENMETIX.Toolbox.BinCalculation;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Time bins for chart and report ranges
    /// </summary>
    public class BinCalculationTests
    {
        /// <summary>
        /// Start falls on a Monday at midnight, so week bins line up with it.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 2, 0, 0, 0);

        /// <summary>
        /// Fails instead of hanging when the calculation never ends
        /// </summary>
        private static List<Bin> Bins(Func<List<Bin>> calculation)
        {
            var task = Task.Run(calculation);
            // Wait returns false on timeout. A faulted task makes Wait or Result throw an
            // AggregateException instead.
            Assert.True(task.Wait(TimeSpan.FromSeconds(10)), "the bin calculation did not end");
            return task.Result;
        }

        [Fact]
        public void SplitsFixedRangesIntoBins()
        {
            var day = Bins(() => BinCalculation.BinCalculation.GetBins(Start.AddHours(5), Start, TimeZoneInfo.Utc, GraphRange.Day, 1, DayOfWeek.Monday));
            Assert.Equal(24, day.Count);
            // The bins are an hour long, since the centre lies 30 minutes after the start. The
            // first bin begins at 05:00 one day after Start.
            Assert.Equal(Start.AddDays(1).AddHours(5), day[0].BinStartUtc);
            Assert.Equal(Start.AddDays(1).AddHours(5).AddMinutes(30), day[0].BinCenterUtc);

            var week = Bins(() => BinCalculation.BinCalculation.GetBins(Start.AddDays(3), Start, TimeZoneInfo.Utc, GraphRange.Week, 0, DayOfWeek.Monday));
            Assert.Equal(7, week.Count);
            // The first argument is three days later, a Thursday, yet the week begins at Start,
            // the Monday before.
            Assert.Equal(Start, week[0].BinStartUtc);

            Assert.Equal(12, Bins(() => BinCalculation.BinCalculation.GetBins(Start, Start, TimeZoneInfo.Utc, GraphRange.Year)).Count);
            // For one day-long bin, the string holds the bin start and then its end, each followed
            // by "|", the noon centre and ";".
            Assert.Equal("2026-03-02 00:00:00|2026-03-02 12:00:00;2026-03-03 00:00:00|2026-03-02 12:00:00;",
                BinCalculation.BinCalculation.JoinBins(week.Take(1).ToList()));
        }

        [Fact]
        public void CustomRangesGetAnIntervalOfTheirLength()
        {
            var days = Bins(() => BinCalculation.BinCalculation.GetBins(Start, Start.AddDays(3), TimeZoneInfo.Utc, GraphRange.Custom));
            // Three days split into 12 bins gives 72 / 12 = 6 hours per bin, and GetNumberOfBins
            // must return the same count as GetBins.
            Assert.Equal(12, days.Count);
            Assert.Equal(TimeSpan.FromHours(6), days[0].BinEndUtc - days[0].BinStartUtc);
            Assert.Equal(12, BinCalculation.BinCalculation.GetNumberOfBins(Start, Start.AddDays(3), TimeZoneInfo.Utc, GraphRange.Custom));

            var minutes = Bins(() => BinCalculation.BinCalculation.GetBins(Start, Start.AddMinutes(30), TimeZoneInfo.Utc, GraphRange.Custom, 0, IntervalType.Auto));
            // With Auto, 30 minutes become 15 bins of 2 minutes. The first centre is therefore 1
            // minute in, and the last bin ends exactly at the range end.
            Assert.Equal(15, minutes.Count);
            Assert.Equal(Start.AddMinutes(1), minutes[0].BinCenterUtc);
            Assert.Equal(Start.AddMinutes(30), minutes.Last().BinEndUtc);

            var weeks = Bins(() => BinCalculation.BinCalculation.GetBins(Start, Start.AddDays(28), TimeZoneInfo.Utc, GraphRange.Custom, 1, IntervalType.Weeks));
            Assert.Equal(4, weeks.Count);
            // Week bins are 7 days long, with centres 3.5 days after their start.
            Assert.Equal(Start.AddDays(3.5), weeks[0].BinCenterUtc);
            Assert.Equal(Start.AddDays(7), weeks[1].BinStartUtc);

            var months = Bins(() => BinCalculation.BinCalculation.GetBins(Start, Start.AddMonths(3), TimeZoneInfo.Utc, 1, MeterPeriodType.Month));
            // This overload takes a MeterPeriodType, and three months give one bin per month.
            Assert.Equal(3, months.Count);
        }
    }
}
