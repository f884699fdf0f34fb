/*
 * Tracks a daily alarm time. Setting EventTime moves a past time forward in whole days until it
 * lies after now, and DateTime.MinValue means inactive. IndicateEvent is polled: it returns true
 * once the time has passed and, with AutoNextEvent, moves the alarm to the next future day.
 */
using System;

namespace ZENMETIX.Toolbox.Timing
{
    public class TimeSchedule
    {
        public enum ScheduleLoop { Day };

        protected ScheduleLoop mSchedule_;
        protected DateTime mActualEventTime_;

        public DateTime EventTime
        {
            get { return mActualEventTime_; }
            set
            {
                mActualEventTime_ = value;
                CreateFirstEvent();
            }
        }
        public bool AutoNextEvent { get; set; }

        public bool Active { get { return mActualEventTime_ != DateTime.MinValue; } }

        public TimeSchedule(bool autonextEvent)
        {
            mActualEventTime_ = DateTime.MinValue;
            mSchedule_ = ScheduleLoop.Day;
            AutoNextEvent = autonextEvent;
        }

        /// <summary>
        /// Builds today's date at the given hour and minute with zero seconds. The result may
        /// already be past, and the EventTime setter then moves it forward.
        /// </summary>
        public static DateTime GenerateAlarmTime(int hour, int minute)
        {
            var now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, hour, minute, 0);
        }

        public void GoToNextEvent()
        {
            GenerateNextEvent();
        }


        public bool IndicateEvent()
        {
            if (Active && mActualEventTime_ < DateTime.Now)
            {
                if (AutoNextEvent)
                {
                    GenerateNextEvent();
                }
                // Returns true even without AutoNextEvent. In that case every later poll also
                // returns true until GoToNextEvent is called.
                return true;
            }
            return false;
        }

        protected void GenerateNextEvent()
        {
            // The do-while always adds at least one day. Example: for an alarm at 08:00 yesterday
            // and a current time of 09:00, the first pass gives 08:00 today, which is still past,
            // so the second pass gives 08:00 tomorrow.
            do
            {
                mActualEventTime_ = mActualEventTime_.AddDays(1);
            } while (mActualEventTime_ < DateTime.Now);
        }

        protected void CreateFirstEvent()
        {
            if (!Active) return;
            if (mActualEventTime_ < DateTime.Now) GenerateNextEvent();
        }
    }
}
