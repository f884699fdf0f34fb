using System;
using System.Threading;
using ZENMETIX.Toolbox.Enviroment;

namespace ZENMETIX.Toolbox.Threading
{
    /// <summary>
    /// The ThreadDispatcher encapsulates and manages a thread pool. 
    /// If the thread pool is not active, any incomming work is refired 
    /// within a newly created thread. This saves you the time to check if a
    /// threadpools is configured or not.
    /// </summary>
    public class ThreadDispatcher : IDisposable
    {
        protected object mPoolLock_;
        protected ThreadPool mThreadPool_;

        public ThreadDispatcher()
        {
            mPoolLock_ = new object();
        }

        public void Dispose()
        {
            Stop(true);
        }

        /// <summary>
        /// Sets the number of threads for the thread Pool,
        /// and the maximum of queued work items. 
        /// </summary>
        /// <param name="maxThreads">the number of threads in the pool, 
        /// 0 shuts down the threadpool.</param>
        /// <param name="maxQueue">0 uses the same value as maxThreads</param>
        public virtual void SetThreading(uint maxThreads, uint maxQueue)
        {
            lock (mPoolLock_)
            {
                if (maxThreads == 0)
                {
                    if (mThreadPool_ != null)
                    {
                        mThreadPool_.Stop(false);
                        mThreadPool_ = null;
                    }
                    return;
                }

                if (mThreadPool_ == null) mThreadPool_ = new ThreadPool();
                mThreadPool_.Init(maxThreads, maxQueue == 0 ? maxThreads : maxQueue);
            }
        }

        /// <summary>
        /// Fire a new thread for performing the work specified in delWork.
        /// If no thread pool exists for fireing the work, a newly created
        /// thread is started instead of a re-usable one.
        /// </summary>
        /// <param name="delWork">the work delegate that runs as a newly created Thread
        /// if no thread pool exit. Otherwise the delWork performs on a thread-pool thread
        /// or is delayed until a thread is available.</param>
        public virtual void Work(ThreadStart delWork)
        {
            lock (mPoolLock_)
            {
                if (mThreadPool_ != null)
                {
                    mThreadPool_.Fire(delWork);
                    return;
                }
                var thrd = new Thread(delWork)
                {
                    IsBackground = Globals.UseBackgroundThreads
                };
                thrd.Start();
            }
        }

        /// <summary>
        /// Shuts down the thread dispatcher and all its threads. 
        /// </summary>
        /// <param name="abortThreads">if true all unfinished threads in the thread pool 
        /// are brutal aborted without any data cleanup</param>
        public virtual void Stop(bool abortThreads)
        {
            lock (mPoolLock_)
            {
                if (mThreadPool_ != null) mThreadPool_.Stop(abortThreads);
                mThreadPool_ = null;
            }
        }
    }
}
