/*
 * Settings for ThreadManager's pause between passes: the WaitTime, and whether the delegate's run
 * time is subtracted from it, which is off by default.
 */
using System;

namespace ZENMETIX.Toolbox.Threading
{
    public class ThreadWaitSchedule
    {
        public ThreadWaitSchedule()
        {
            ExcludeRuntime = false;
        }

        public TimeSpan WaitTime { get; set; }
        public bool ExcludeRuntime { get; set; }
    }
}
