/*
 * Implements one pass of the loop: it calls the supplied delegate once, then waits on the stop
 * event for the WaitSchedule time, so Stop cuts the pause short. An exception is stored in
 * LastError and the loop goes on, unless StopOnError is set; then it is rethrown and the loop
 * ends.
 */
using System;

namespace ZENMETIX.Toolbox.Threading
{
    public class ThreadManager<T> : ThreadLoopBase<T>
    {
        public ThreadManager(string name, ThreadMethod threadMethod, T parameter, ThreadWaitSchedule waitTime) : base(name, threadMethod, parameter)
        {
            WaitSchedule = waitTime;
        }

        public ThreadWaitSchedule WaitSchedule { get; set; }

        protected override void WorkMethod(T param)
        {
            DateTime preRun = DateTime.Now;

            try
            {
                mMethod_(param);
            }
            catch (Exception e)
            {
                if (StopOnError)
                {
                    throw;
                }

                LastError = e;
            }

            double ms = WaitSchedule.WaitTime.TotalMilliseconds;
            if (WaitSchedule.ExcludeRuntime)
            {
                try
                {
                    // With ExcludeRuntime on, a 20 ms wait after a 5 ms run gives 15 ms. A run
                    // longer than the wait gives a negative value, which is raised to 10 below.
                    ms = (WaitSchedule.WaitTime.Subtract(DateTime.Now.Subtract(preRun))).TotalMilliseconds;
                    // A clock set back during the run would make the elapsed time negative and the
                    // wait longer than WaitTime, so the wait is capped.
                    if (ms > WaitSchedule.WaitTime.TotalMilliseconds)
                    {
                        ms = WaitSchedule.WaitTime.TotalMilliseconds;
                    }
                }
                catch (Exception) 
                {
                    ms = WaitSchedule.WaitTime.TotalMilliseconds;
                }

            }

            // Waits at least 10 ms per pass, whatever the schedule says.
            var waitms = (int)Math.Max(10, ms);

            mStopEvent_.WaitOne(waitms);
        }
    }
}
