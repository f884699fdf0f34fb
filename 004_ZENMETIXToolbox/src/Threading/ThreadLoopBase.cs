/*
 * Runs a subclass's WorkMethod over and over on a dedicated thread until Stop or Abort. IsRunning
 * and IsStopping are the flags shared by the caller and the loop thread. mStopEvent_ lets Stop
 * wake a subclass that waits on it between passes. An exception that escapes WorkMethod ends the
 * loop and is kept in LastError.
 */
using System;
using System.Threading;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Enviroment;

namespace ZENMETIX.Toolbox.Threading
{
    public abstract class ThreadLoopBase<T> : ObjectBase
    {
        public delegate void ThreadMethod(T parameter);

        protected ThreadMethod mMethod_;
        protected T mParam_;

        /// <summary>
        /// Set by Stop so that a WorkMethod waiting on it returns at once; it is reset when the
        /// loop exits.
        /// </summary>
        protected ManualResetEvent mStopEvent_ = new ManualResetEvent(false);
        protected ThreadLoopBase(string name, ThreadMethod threadMethod, T parameter)
        {
            Name = name;
            mMethod_ = threadMethod;
            mParam_ = parameter;
            IsRunning = false;
            IsStopping = false;
        }

        public string Name { get; set; }
        public bool IsRunning { get; protected set; }
        public bool IsStopping { get; protected set; }
        public Thread Thread { get; protected set; }
        public bool StopOnError { get; set; }

        public T Parameter => mParam_;
        public Exception LastError { get; protected set; } = null;

        public void ClearLastError()
        {
            LastError = null;
        }

        protected abstract void WorkMethod(T param);

        /// <summary>
        /// The outer finally clears the flags whether the loop ends through Stop or through an
        /// exception, so Start can run it again.
        /// </summary>
        private void InternalWorkMethod()
        {
            try
            {
                IsStopping = false;
                IsRunning = true;

                try
                {
                    // IsStopping is only checked between passes, so a pass already under way
                    // finishes first.
                    while (!IsStopping)
                        WorkMethod(mParam_);
                }
                catch (Exception e)
                {
                    LastError = e;

                    LogDebug($"InternalWorkMethod Exception: {e}");
                }
            }
            finally
            {
                mStopEvent_.Reset();
                IsStopping = false;
                IsRunning = false;
            }
        }
        public virtual void Start()
        {
            // Starting while running does nothing.
            if (IsRunning) return;

            // Globals.UseBackgroundThreads decides whether this thread keeps the process alive at
            // exit.
            Thread = new Thread(InternalWorkMethod)
            {
                IsBackground = Globals.UseBackgroundThreads
            };

            Thread.Start();
        }
        public virtual void Stop(bool wait)
        {
            if (!IsRunning) return;

            IsStopping = true;

            mStopEvent_.Set();

            // With wait false, Stop returns while the loop may still be finishing its current
            // pass.
            if (!wait) return;

            while (IsRunning)
            {
                // Pumps Windows Forms messages while polling every 25 ms, so a UI thread calling
                // Stop(true) keeps handling messages.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(25);
            }
        }
        public virtual void Abort()
        {
            if (!IsRunning) return;

            try
            {
                Thread?.Abort();
            }
            finally
            {
                // The finally clears the flags even if Abort throws.
                IsStopping = false;
                IsRunning = false;

                mStopEvent_.Reset();
            }
        }
    }
}
