/*
 * Date helpers for three jobs: counting time from an adjustable reference moment, combining the
 * date of one value with the time of another, and finding a day's position in a week that starts
 * on a chosen day. The weekday table is built once in the static constructor. The reference moment
 * is a shared static field, so SetReferenceDate changes every later CTime result in the process.
 */
using System;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// The outer key is the chosen first day of the week; the inner list gives each weekday its
        /// offset, 0 to 6, from that day.
        /// </summary>
        private static readonly SortedList<DayOfWeek, SortedList<DayOfWeek, int>> sWeekDayTable__;

        static DateExtensions()
        {
            sWeekDayTable__ = new SortedList<DayOfWeek, SortedList<DayOfWeek, int>>();

            sWeekDayTable__[DayOfWeek.Sunday]    = StatWeekListGen(DayOfWeek.Sunday,    DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday);
            sWeekDayTable__[DayOfWeek.Monday]    = StatWeekListGen(DayOfWeek.Monday,    DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday);
            sWeekDayTable__[DayOfWeek.Tuesday]   = StatWeekListGen(DayOfWeek.Tuesday,   DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Monday);
            sWeekDayTable__[DayOfWeek.Wednesday] = StatWeekListGen(DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday);
            sWeekDayTable__[DayOfWeek.Thursday]  = StatWeekListGen(DayOfWeek.Thursday,  DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday);
            sWeekDayTable__[DayOfWeek.Friday]    = StatWeekListGen(DayOfWeek.Friday,    DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday);
            sWeekDayTable__[DayOfWeek.Saturday]  = StatWeekListGen(DayOfWeek.Saturday,  DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday);
        }

        /// <summary>
        /// The seven days must be passed in week order starting at the first day, because each
        /// day's position in the argument list becomes its offset.
        /// </summary>
        private static SortedList<DayOfWeek, int> StatWeekListGen(DayOfWeek d0, DayOfWeek d1, DayOfWeek d2, DayOfWeek d3, DayOfWeek d4, DayOfWeek d5, DayOfWeek d6)
        {
            return new SortedList<DayOfWeek, int>
            {
                {d0, 0},
                {d1, 1},
                {d2, 2},
                {d3, 3},
                {d4, 4},
                {d5, 5},
                {d6, 6},
            };
        }

        public static void SetReferenceDate(int actualDateInIntegers)
        {
             // Places the reference moment that many whole days before now, so an immediate
             // DateTime.Now.CTimeDays() returns about actualDateInIntegers. With 5 it gives 5 plus
             // the few milliseconds since the call.
             _refTimeCtime = DateTime.Now.Subtract(new TimeSpan(actualDateInIntegers, 0, 0, 0));
        }


        /// <summary>
        /// Default reference, used until SetReferenceDate replaces it.
        /// </summary>
        private static DateTime _refTimeCtime = new DateTime(1900, 1, 1).Subtract(new TimeSpan(2, 0, 0, 0));

        public static double CTimeSeconds (this DateTime self) { return self.Subtract(_refTimeCtime).TotalSeconds; }

        public static double CTimeMilliSeconds(this DateTime self) { return  self.Subtract(_refTimeCtime).TotalMilliseconds; }

        public static double CTimeDays (this DateTime self) { return  self.Subtract(_refTimeCtime).TotalDays; }

        public static DateTime ReplaceDateSection(this DateTime timePart, DateTime datePart)
        {
            // Sub-millisecond ticks and the Kind of both inputs are dropped, because the new value
            // is built from its parts.
            return new DateTime(datePart.Year, datePart.Month, datePart.Day, timePart.Hour, timePart.Minute,
                                timePart.Second, timePart.Millisecond);
        }

        public static DateTime ReplaceTimeSection(this DateTime datePart, DateTime timePart)
        {
            return new DateTime(datePart.Year, datePart.Month, datePart.Day, timePart.Hour, timePart.Minute,
                                timePart.Second, timePart.Millisecond);
        }


        public static DateTime ReplaceTimeSection(this DateTime datePart, TimeSpan timeSpan)
        {
            // Only the Hours component of the span is used, so a span of one day and two hours
            // sets the time to 02:00. A negative span makes the constructor throw.
            return new DateTime(datePart.Year, datePart.Month, datePart.Day, timeSpan.Hours, timeSpan.Minutes,
                                timeSpan.Seconds, timeSpan.Milliseconds);
        }

        public static int WeekDayOffset(this DateTime self, DayOfWeek firstDay)
        {
            // Example: with Monday as the first day, a Wednesday gives 2 and a Sunday gives 6.
            return sWeekDayTable__[firstDay][self.DayOfWeek];
        }

    }

}
