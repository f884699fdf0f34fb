/*
 * Splits a time range into consecutive bins stepped in the local time of a given zone and returns
 * each bin's start, center and end in UTC. The shorter overloads only fill in defaults and feed
 * the eight-argument GetBins, which first calls GetStartEndDate to turn a graph range and offset
 * into the actual span and step, using GetAutoInterval when a custom range asks for Auto. JoinBins
 * serialises a bin list into semicolon-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENMETIX.Toolbox.BinCalculation
{
    public class BinCalculation
    {
        public static List<Bin> GetBins(DateTime start, DateTime end, TimeZoneInfo timeZoneInfo, GraphRange graphRange)
        {
            // Interval 0 with Auto is replaced by GetStartEndDate: fixed ranges set their own step
            // and Custom resolves Auto from the span.
            return GetBins(start, end, timeZoneInfo, graphRange, 0, IntervalType.Auto, 0, DayOfWeek.Monday);
        }

        public static List<Bin> GetBins(DateTime start, DateTime end, TimeZoneInfo timeZoneInfo, GraphRange graphRange, int interval,
            IntervalType intervalType)
        {
            return GetBins(start, end, timeZoneInfo, graphRange, interval, intervalType, 0, DayOfWeek.Monday);
        }

        public static List<Bin> GetBins(DateTime start, DateTime end, TimeZoneInfo timeZoneInfo, GraphRange graphRange, int offset,
            DayOfWeek firstDayOfWeek)
        {
            // Offset counts whole days, weeks, months or years depending on graphRange.
            return GetBins(start, end, timeZoneInfo, graphRange, 0, IntervalType.Auto, offset, firstDayOfWeek);
        }

        /// <summary>
        /// binCount is passed on as the interval length, not as a number of bins: with
        /// MeterPeriodType.Day and binCount 2 each bin spans two days. Any period other than Hour,
        /// Day or Month maps to Years.
        /// </summary>
        public static List<Bin> GetBins(DateTime start, DateTime end, TimeZoneInfo timeZoneInfo, int binCount, MeterPeriodType meterPeriod)
        {
            IntervalType intervalType;
            switch (meterPeriod)
            {
                case MeterPeriodType.Hour:
                    intervalType = IntervalType.Hours;
                    break;
                case MeterPeriodType.Day:
                    intervalType = IntervalType.Days;
                    break;
                case MeterPeriodType.Month:
                    intervalType = IntervalType.Months;
                    break;
                default:
                    intervalType = IntervalType.Years;
                    break;
            }

            return GetBins(start, end, timeZoneInfo, GraphRange.Custom, binCount, intervalType);
        }

        /// <summary>
        /// The range is expanded by GetStartEndDate before any zone conversion, so offsets and week
        /// alignment use the clock of the input values. Only Utc-kind inputs are converted to the
        /// zone's local time; Local and Unspecified inputs are taken as already local. For a Custom
        /// range with an explicit interval type, interval must be positive, since a zero step never
        /// advances the loop.
        /// </summary>
        public static List<Bin> GetBins(DateTime start, DateTime end, TimeZoneInfo timeZoneInfo, GraphRange graphRange, int interval,
            IntervalType intervalType, int offset, DayOfWeek firstDayOfWeek)
        {
            // Determine start, end and intervalType
            (start, end, intervalType, interval) = GetStartEndDate(start, end, graphRange, offset, firstDayOfWeek, interval, intervalType);

            if (start.Kind == DateTimeKind.Utc)
            {
                start = TimeZoneInfo.ConvertTimeFromUtc(start, timeZoneInfo);
            }

            if (end.Kind == DateTimeKind.Utc)
            {
                end = TimeZoneInfo.ConvertTimeFromUtc(end, timeZoneInfo);
            }

            // Calculate bins
            var timeIterator = start;
            var bins = new List<Bin>();
            // Time of day of the first bin, added back in the month-end branch, where EndOfMonth
            // yields midnight.
            var offsetTimeOfDay = start.TimeOfDay;
            // Bins are added while their start lies before end, so the last one may run past it: a
            // 25-minute custom span from 10:00 gets 2-minute bins starting 10:00 through 10:24,
            // thirteen bins, the last ending at 10:26.
            while (timeIterator < end)
            {
                DateTime binCenter;
                DateTime nextIterator;
                var daysUntilEndOfMonth = (EndOfMonth(timeIterator) - timeIterator).Days;
                switch (intervalType)
                {
                    case IntervalType.Minutes:
                        // Each center sits half a step after its start: interval times 30 seconds
                        // is half of interval minutes, and likewise 30 minutes per hour, 12 hours
                        // per day and 84 hours per week.
                        binCenter = timeIterator.AddSeconds(interval * 30.0);
                        nextIterator = timeIterator.AddMinutes(interval);
                        break;
                    case IntervalType.Hours:
                        binCenter = timeIterator.AddMinutes(interval * 30.0);
                        nextIterator = timeIterator.AddHours(interval);
                        break;
                    case IntervalType.Days:
                        binCenter = timeIterator.AddHours(interval * 12.0);
                        nextIterator = timeIterator.AddDays(interval);
                        break;
                    case IntervalType.Weeks:
                        binCenter = timeIterator.AddHours(interval * 84.0);
                        nextIterator = timeIterator.AddDays(interval * 7);
                        break;
                    case IntervalType.Months:
                        // Month centers are approximate: an even interval adds half its months, an
                        // odd one above 2 adds interval/2 whole months plus 14 days (3 gives one
                        // month and 14 days), and a single month adds 14 days.
                        if (interval % 2 == 0)
                        {
                            binCenter = timeIterator.AddMonths(interval / 2);
                        }
                        else if (interval > 2)
                        {
                            binCenter = timeIterator.AddMonths(interval / 2);
                            binCenter = binCenter.AddDays(14);
                        }
                        else
                        {
                            binCenter = timeIterator.AddDays(14);
                        }

                        // Starts after day 15 keep their distance from the month end rather than
                        // their day number: day 30 of a 31-day month is one day before the end, so
                        // the next start is day 27 of a following 28-day month, then day 30 of the
                        // next 31-day month.
                        if (timeIterator.Day > 15)
                        {
                            var monthEnd = EndOfMonth(timeIterator.AddMonths(interval));
                            monthEnd = monthEnd.AddDays(daysUntilEndOfMonth * -1);
                            nextIterator = monthEnd.AddTicks(offsetTimeOfDay.Ticks);
                        }
                        else
                            nextIterator = timeIterator.AddMonths(interval);
                        break;
                    default:
                        binCenter = timeIterator.AddMonths(interval * 6);
                        nextIterator = timeIterator.AddYears(interval);
                        break;
                }

                // ConvertTimeToUtc throws when a Local or Utc kind does not match the source zone,
                // so the kind is reset to Unspecified; the conversion from UTC above yields Local
                // kind when the zone is the machine's own.
                timeIterator = DateTime.SpecifyKind(timeIterator, DateTimeKind.Unspecified);
                binCenter = DateTime.SpecifyKind(binCenter, DateTimeKind.Unspecified);
                nextIterator = DateTime.SpecifyKind(nextIterator, DateTimeKind.Unspecified);

                // Local times skipped by a daylight-saving jump are not converted: such a start
                // produces no bin and such an end leaves BinEndUtc null, while the iteration still
                // moves on.
                if (!timeZoneInfo.IsInvalidTime(timeIterator))
                {
                    bins.Add(new Bin()
                    {
                        BinStartUtc = TimeZoneInfo.ConvertTimeToUtc(timeIterator, timeZoneInfo),
                        BinCenterUtc = TimeZoneInfo.ConvertTimeToUtc(binCenter, timeZoneInfo),
                        BinEndUtc = timeZoneInfo.IsInvalidTime(nextIterator) ? null : (DateTime?)TimeZoneInfo.ConvertTimeToUtc(nextIterator, timeZoneInfo),
                    });
                }

                timeIterator = nextIterator;
            }

            return bins;
        }

        public static string JoinBins(IList<Bin> bins)
        {
            // Sorts a copy, so the caller's list keeps its order.
            bins = bins.OrderBy(b => b.BinStartUtc).ToList();
            var result = "";
            foreach (var b in bins)
            {
                if (result != "")
                    result += ";";
                // Each bin becomes start|center in the "u" pattern with the trailing Z stripped,
                // and bins are joined by semicolons.
                result += b.BinStartUtc.ToString("u").Replace("Z", "") + "|";
                result += b.BinCenterUtc.ToString("u").Replace("Z", "");
            }

            // An empty list yields just ";".
            if (bins.Count <= 0)
                return result + ";";

            // If the last bin has an end, a closing pair of that end and the last bin's center is
            // appended.
            var lastEndUtc = bins.Last().BinEndUtc;
            if (lastEndUtc.HasValue)
            {
                result += ";" + lastEndUtc.Value.ToString("u").Replace("Z", "") + "|";
                result += bins.Last().BinCenterUtc.ToString("u").Replace("Z", "");
            }

            return result + ";";
        }

        public static (DateTime start, DateTime end, IntervalType intervalType, int interval) GetStartEndDate(DateTime start, DateTime end,
            GraphRange graphRange, int offset, DayOfWeek firstDayOfWeek, int interval = 1, IntervalType intervalType = IntervalType.Years)
        {
            switch (graphRange)
            {
                case GraphRange.Day:
                    interval = 1;
                    intervalType = IntervalType.Hours;
                    start = start.AddDays(offset);
                    // Day ranges run 24 hours from the shifted start in hourly bins; the given end
                    // is discarded, as in the Week, Month and Year cases.
                    end = start.AddDays(1);
                    break;
                case GraphRange.Week:
                    interval = 1;
                    intervalType = IntervalType.Days;
                    // Moves start back to the latest firstDayOfWeek, keeping its time of day: a
                    // Wednesday with Monday first gives (3 - 1 + 7) % 7 = 2 days back, then offset
                    // whole weeks.
                    start = start.AddDays(-(((int)start.DayOfWeek - (int)firstDayOfWeek + 7) % 7)).AddDays(offset * 7);
                    end = start.AddDays(7);
                    break;
                case GraphRange.Month:
                    interval = 1;
                    intervalType = IntervalType.Days;
                    start = start.AddMonths(offset);
                    end = start.AddMonths(1);
                    break;
                case GraphRange.Year:
                    interval = 1;
                    intervalType = IntervalType.Months;
                    start = start.AddYears(offset);
                    end = start.AddYears(1);
                    break;
                // Custom keeps start and end as given; only an Auto interval type is resolved
                // here, and an explicit type and interval stay untouched.
                case GraphRange.Custom:
                    if (intervalType == IntervalType.Auto)
                    {
                        (intervalType, interval) = GetAutoInterval(start, end);
                    }
                    break;
            }

            return (start, end, intervalType, interval);
        }

        /// <summary>
        /// Uses the default overload, so the same range rules and Auto interval apply as in
        /// GetBins.
        /// </summary>
        public static int GetNumberOfBins(DateTime startDate, DateTime endDate, TimeZoneInfo timeZoneInfo, GraphRange graphRange)
        {
            return GetBins(startDate, endDate, timeZoneInfo, graphRange).Count;
        }

        /// <summary>
        /// Midnight at the start of the month's last day, with Unspecified kind.
        /// </summary>
        private static DateTime EndOfMonth(DateTime day)
        {
            return new DateTime(
                day.Year,
                day.Month,
                DateTime.DaysInMonth(day.Year, day.Month),
                0, 0, 0);
        }

        /// <summary>
        /// Chooses a step that grows with the span from a fixed ladder; spans up to 0.1 day beyond
        /// a whole day count still take the finer step. A 3-day span falls under 7.1 days and gets
        /// 6-hour bins, twelve in all; anything above 730.1 days falls through to one-year bins.
        /// </summary>
        private static (IntervalType, int) GetAutoInterval(DateTime start, DateTime end)
        {
            var retInterval = IntervalType.Years;
            var retIntervalLength = 1;
            var diff = end - start;
            if (diff.TotalMinutes <= 20)
            {
                retInterval = IntervalType.Minutes;
                retIntervalLength = 1;
            }
            else if (diff.TotalMinutes <= 40)
            {
                retInterval = IntervalType.Minutes;
                retIntervalLength = 2;
            }
            else if (diff.TotalHours <= 1)
            {
                retInterval = IntervalType.Minutes;
                retIntervalLength = 5;
            }
            else if (diff.TotalHours <= 2)
            {
                retInterval = IntervalType.Minutes;
                retIntervalLength = 10;
            }
            else if (diff.TotalHours <= 4)
            {
                retInterval = IntervalType.Minutes;
                retIntervalLength = 15;
            }
            else if (diff.TotalHours <= 12)
            {
                retInterval = IntervalType.Minutes;
                retIntervalLength = 30;
            }
            else if (diff.TotalDays <= 1.1)
            {
                retInterval = IntervalType.Hours;
                retIntervalLength = 1;
            }
            else if (diff.TotalDays <= 2.1)
            {
                retInterval = IntervalType.Hours;
                retIntervalLength = 2;
            }
            else if (diff.TotalDays <= 7.1)
            {
                retInterval = IntervalType.Hours;
                retIntervalLength = 6;
            }
            else if (diff.TotalDays <= 14.1)
            {
                retInterval = IntervalType.Hours;
                retIntervalLength = 12;
            }
            else if (diff.TotalDays <= 31.1)
            {
                retInterval = IntervalType.Days;
                retIntervalLength = 1;
            }
            else if (diff.TotalDays <= 62.1)
            {
                retInterval = IntervalType.Days;
                retIntervalLength = 2;
            }
            else if (diff.TotalDays <= 185.1)
            {
                retInterval = IntervalType.Days;
                retIntervalLength = 7;
            }
            else if (diff.TotalDays <= 730.1)
            {
                retInterval = IntervalType.Months;
                retIntervalLength = 1;
            }

            return (retInterval, retIntervalLength);
        }
    }
}
