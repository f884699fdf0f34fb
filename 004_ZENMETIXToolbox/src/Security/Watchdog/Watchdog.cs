/*
 * Runs a delegate on its own thread and waits at most Timeout for it. If it finishes in time, any
 * exception it threw is rethrown on the calling thread. If it does not, the cleanup delegate can
 * keep the thread alive by returning true; otherwise the thread is aborted, and the expiry
 * delegate is called last. The worker and the caller share the Finished flag and the stored
 * exception.
 */
namespace ZENMETIX.Toolbox.Security.Watchdog
{
    using ZENMETIX.Toolbox.Enviroment;

    using System;
    using System.Threading;

    public class Watchdog
    {
        public delegate void WatchDelegate();
        public delegate void WatchExpiredDelegate(Watchdog sender);
        public delegate bool WatchCleanupDelegate(Watchdog sender, Thread methodThread);

        protected const int LoopTime = 50;

        protected Exception mExecutionException_;
        protected bool mMethodFinished_;

        public Watchdog(TimeSpan timeout, WatchDelegate watchMethod)
            : this(timeout, watchMethod, null, null)
        {
        }

        public Watchdog(TimeSpan timeout, WatchDelegate watchMethod, WatchExpiredDelegate onTimerExpired)
            : this(timeout, watchMethod, onTimerExpired, null)
        {
        }

        public Watchdog(TimeSpan timeout, WatchDelegate watchMethod, WatchExpiredDelegate onTimerExpired, WatchCleanupDelegate onWatchdogMethodExpired)
        {
            Timeout = timeout;
            WatchMethod = watchMethod;
            OnTimerExpired = onTimerExpired;
            OnWatchdogMethodExpired = onWatchdogMethodExpired;
        }

        public TimeSpan Timeout { get; protected set; }
        public WatchDelegate WatchMethod { get; protected set; }
        public WatchExpiredDelegate OnTimerExpired { get; protected set; }
        public WatchCleanupDelegate OnWatchdogMethodExpired { get; protected set; }

        public object Tag { get; set; }

        /// <summary>
        /// Guarded by a lock because the worker thread writes the flag while Execute reads it.
        /// </summary>
        protected bool Finished { get { lock (this) { return mMethodFinished_; } } set { lock (this) { mMethodFinished_ = value; } } }

        public void Execute()
        {
            Finished = false;

            Thread mWatchThread = new Thread(InternalWatchMethod)
            {
                IsBackground = Globals.UseBackgroundThreads
            };

            try
            {
                mWatchThread.Start();
                mWatchThread.Join(Timeout);
                
                if(!Finished)
                {
                    bool preventAbort = false;
                    if(OnWatchdogMethodExpired != null)
                    {
                        // Returning true leaves the overrunning thread running.
                        preventAbort = OnWatchdogMethodExpired(this, mWatchThread);
                    }

                    if(!preventAbort)
                    {
                        mWatchThread.Abort();
                    }

                    if(OnTimerExpired != null)
                    {
                        OnTimerExpired(this);
                    }
                }
                else
                {
                    if(mExecutionException_ != null)
                    {
                        throw mExecutionException_;
                    }
                }
                // Cleared only on the normal path, so the finally block aborts the thread whenever
                // an exception, including the rethrown one, leaves the try.
                mWatchThread = null;
            }
            finally
            {
                if(mWatchThread != null)
                {
                    mWatchThread.Abort();
                }
            }
        }

        protected void InternalWatchMethod()
        {
            try
            {
                // Cleared first so that an error from a previous run is not thrown again.
                mExecutionException_ = null;
                WatchMethod();
            }
            catch (Exception e)
            {
                mExecutionException_ = e;
            }
            finally
            {
                // Set even after an exception, so Execute treats a failing method as finished and
                // rethrows its error instead of reporting a timeout.
                Finished = true;
            }
        }
    }
}
