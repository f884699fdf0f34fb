/*
 * Keeps a set of WorkThread objects, each a dedicated thread that sleeps on its own
 * ManualResetEvent until it is handed a ThreadStart. Fire gives work straight to an idle thread
 * taken from mOpenThreadSlots_. When no thread is idle, Fire queues the work, up to MaxQueueSize
 * items. A ThreadManager monitor pass, about every 20 ms, moves queued work onto threads that have
 * become idle. After each item a WorkThread raises ItemDoneSignal and rejoins the open queue
 * through AddOpenWorkThread. mLockObj_ guards the queues between Fire, the monitor and the
 * workers, while mAdminLockObj_ serializes Init and Stop.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Data.Clones;
using ZENMETIX.Toolbox.Enviroment;
using ZENMETIX.Toolbox.Exceptions;

namespace ZENMETIX.Toolbox.Threading
{
    public class ThreadPool : ObjectBase, ICloneable<ThreadPool>
    {                                                                 
        /// <summary>
        /// Raised on the worker thread after each pass, with the item that ran, or null if none
        /// did.
        /// </summary>
        public delegate void ItemDone(ThreadStart item);

        /// <summary>
        /// Fire returns ErrorPoolFull both when the queue is full and when MaxQueueSize is 0.
        /// </summary>
        public enum ThreadPoolFireResult
        {
            Immediate = 0,
            Enqueued = 1,
            ErrorPoolFull = 3,
            Error = 4
        }

        protected bool mInit_;
        protected bool mManagedThreads_;
        /// <summary>
        /// Idle threads; a thread sits here only between finishing one item and being handed the
        /// next.
        /// </summary>
        protected Queue<WorkThread> mOpenThreadSlots_;
        protected ThreadManager<ThreadPool> mQueueMonitorManager_;
        /// <summary>
        /// Set by Stop, and makes AddOpenWorkThread turn returning threads away.
        /// </summary>
        protected bool mStopped_;
        /// <summary>
        /// Every thread the pool owns, idle or busy.
        /// </summary>
        protected List<WorkThread> mThreadSlots_;
        /// <summary>
        /// Work waiting for an idle thread, at most MaxQueueSize items.
        /// </summary>
        protected Queue<ThreadStart> mWorkerQueue_;
        protected readonly object mAdminLockObj_ = new object();
        protected readonly object mLockObj_ = new object();

        public ThreadPool()
        {
            MaxQueueSize = 0;
            MaxThreads = 0;
            mInit_ = false;
            mStopped_ = false;
        }

        public uint MaxThreads { get; protected set; }
        public uint MaxQueueSize { get; protected set; }

        public ItemDone ItemDoneSignal { get; set; }

        /// <summary>
        /// Copies only the two limits; the clone gets its own threads and monitor, and no
        /// ItemDoneSignal.
        /// </summary>
        public ThreadPool Clone()
        {
            return new ThreadPool().Init(MaxThreads, MaxQueueSize);
        }

        /// <summary>
        /// Stops without aborting, so busy threads finish their current item.
        /// </summary>
        ~ThreadPool()
        {
            Stop(false);
        }

        /// <summary>
        /// Can be called again to resize the pool. The queues are created only once, so queued work
        /// survives a second Init. For example, Init(4, 100) on a pool of 6 threads stops 2 idle
        /// ones, and on a pool of 2 it adds 2.
        /// </summary>
        public ThreadPool Init(uint maxThreads, uint maxQueueSize)
        {
            lock (mAdminLockObj_)
            {
                // Création d'une queue de travaux
                mWorkerQueue_ ??= new Queue<ThreadStart>();

                // Création des threads
                mThreadSlots_ ??= new List<WorkThread>();

                mOpenThreadSlots_ ??= new Queue<WorkThread>();

                // Maximum des threads dans la queue
                MaxQueueSize = maxQueueSize;

                // Nombre de Treads
                MaxThreads = maxThreads;

                // New threads only join the open slots of a running pool
                mStopped_ = false;

                while (mThreadSlots_.Count < MaxThreads)
                {
                    // A new thread starts parked on its event and counts as idle at once.
                    var wt = (new WorkThread()).Init(this);

                    mThreadSlots_.Add(wt);
                    AddOpenWorkThread(wt);
                }
                // Shrinks by stopping idle threads only. While all threads are busy this loop
                // keeps repeating until enough of them finish and rejoin the open queue; it holds
                // mAdminLockObj_ but not mLockObj_, which lets them do so.
                while (mThreadSlots_.Count > MaxThreads)
                {
                    if (HasFreeThread())
                    {
                        var wt = mOpenThreadSlots_.Dequeue();

                        wt.Stop();

                        RemoveFromThreadList(wt);
                    }
                }

                // One monitor is created per Init after construction or Stop; it passes this pool
                // to MonitorThreadMethod every 20 ms, minus that pass's run time.
                if (mQueueMonitorManager_ == null)
                {
                    var waitSchedule = new ThreadWaitSchedule
                    {
                        WaitTime = new TimeSpan(0, 0, 0, 0, 20),
                        ExcludeRuntime = true
                    };

                    mQueueMonitorManager_ = new ThreadManager<ThreadPool>("mpool", MonitorThreadMethod, this, waitSchedule);
                    mQueueMonitorManager_.Start();
                }

                mInit_ = true;
            }

            return this;
        }

        protected void RemoveFromThreadList(WorkThread workThread)
        {
            // Queue has no remove-by-item, so the open queue is rebuilt without this thread while
            // the order of the others is kept.
            mThreadSlots_.Remove(workThread);

            var oldOpenThreads = mOpenThreadSlots_;

            mOpenThreadSlots_ = new Queue<WorkThread>();

            while (oldOpenThreads.Count > 0)
            {
                WorkThread openThread = oldOpenThreads.Dequeue();

                if (!ReferenceEquals(openThread, workThread))
                {
                    mOpenThreadSlots_.Enqueue(openThread);
                }
            }
        }

        protected bool HasFreeThread()
        {
            return mOpenThreadSlots_.Count > 0;
        }

        /// <summary>
        /// Returns false once the pool is stopped; the worker's RunMethod takes that as the signal
        /// to leave its loop.
        /// </summary>
        protected bool AddOpenWorkThread(WorkThread wt)
        {
            lock (mLockObj_)
            {
                if (mStopped_)
                    return false;

                mOpenThreadSlots_.Enqueue(wt);
            }

            return true;
        }

        /// <summary>
        /// Hands queued items to idle threads until either runs out; the recursion depth equals the
        /// number of items moved in one pass. The caller holds mLockObj_.
        /// </summary>
        protected void InternalAddThreadRecursive()
        {
            if (mWorkerQueue_.Count > 0 && HasFreeThread())
            {
                InternalFireThreadImmediate(mWorkerQueue_.Dequeue());

                InternalAddThreadRecursive();
            }
        }

        /// <summary>
        /// Exceptions are caught here, so they never reach the monitor's ThreadManager or its
        /// LastError.
        /// </summary>
        protected void MonitorThreadMethod(ThreadPool poolToWatch)
        {
            try
            {
                lock (mLockObj_)
                {
                    InternalAddThreadRecursive();
                }
            }
            catch (Exception)
            {

            }
        }

        protected bool EnqueueWorker(ThreadStart worker)
        {
            // Refuses the item when MaxQueueSize is 0 or the queue is full, e.g. MaxQueueSize 2
            // with 2 items waiting gives false.
            if (MaxQueueSize <= 0 || mWorkerQueue_.Count <= -1 || mWorkerQueue_.Count >= MaxQueueSize) return false;

            mWorkerQueue_.Enqueue(worker);

            return true;
        }

        /// <summary>
        /// The caller must first check HasFreeThread, as Dequeue throws InvalidOperationException
        /// on an empty queue.
        /// </summary>
        protected void InternalFireThreadImmediate(ThreadStart worker)
        {
            WorkThread tst = mOpenThreadSlots_.Dequeue();

            tst.Fire(worker);
        }

        /// <summary>
        /// Every exception is wrapped in a ChainedException, including the NullReferenceException
        /// raised when Fire is called before Init has created the queues.
        /// </summary>
        public ThreadPoolFireResult Fire(ThreadStart worker)
        {
            try
            {
                lock (mLockObj_)
                {
                    // Runs now as we have a openslot ready.
                    if (HasFreeThread())
                    {
                        InternalFireThreadImmediate(worker);

                        return ThreadPoolFireResult.Immediate;
                    }

                    //Queue it up
                   return EnqueueWorker(worker) ? ThreadPoolFireResult.Enqueued : ThreadPoolFireResult.ErrorPoolFull;
                }
            }
            catch (Exception ex)
            {
                throw new ChainedException("ThreadPool->Fire").Chain(ex);
            }
        }

        public bool Pause(bool pause)
        {
            return true;
        }

        public bool IsPaused()
        {
            return false;
        }

        /// <summary>
        /// Sets MaxThreads to 0, drops the queued work, stops or aborts every thread, then stops
        /// the monitor and waits for it to end. Busy threads are flagged Stopping, so they exit
        /// after their current item instead of rejoining the open queue. A later Init builds new
        /// threads and a new monitor.
        /// </summary>
        public void Stop(bool abortThreads)
        {
            lock (mAdminLockObj_)
            {
                MaxThreads = 0;

                try
                {
                    lock (mLockObj_)
                    {
                        // Swapped for an empty queue, so waiting items are dropped and never run.
                        mWorkerQueue_ = new Queue<ThreadStart>();
                    }

                    foreach (WorkThread tst in mThreadSlots_)
                    {
                        try
                        {
                            if (abortThreads)
                            {
                                tst.Abort();
                            }
                            else
                            {
                                // Stop lets a busy thread finish its current item, while Abort
                                // interrupts it.
                                tst.Stop();
                            }
                        }
                        catch (Exception ex)
                        {
                            LogDebug($"ThreadPool->Stop() Can't Abort thread. Exception: {ex}");
                        }
                    }

                    // Stopped threads take no more work; Init creates new ones
                    lock (mLockObj_)
                    {
                        mThreadSlots_.Clear();
                        mOpenThreadSlots_.Clear();
                    }
                }
                catch (Exception ex)
                {
                    LogDebug($"ThreadPool->Stop() Exception: {ex}");
                }

                try
                {
                    // Stop(true) blocks until the monitor loop ends, pumping Windows Forms
                    // messages while it waits.
                    mQueueMonitorManager_?.Stop(true);
                }
                catch (Exception ex)
                {
                    LogDebug($"ThreadPool->Stop() Can't Abort QueueMonitorManager. Exception: {ex}");
                }

                mQueueMonitorManager_ = null;

                mStopped_ = true;
                mInit_ = false;
            }
        }

        #region Internal helper class
        /// <summary>
        /// Wraps one pool thread. Fire stores the work and sets the event; RunMethod wakes, runs
        /// the work, reports it through the parent's ItemDoneSignal and puts itself back in the
        /// parent's open queue. This repeats until Stopping is set or the pool refuses it.
        /// </summary>
        protected class WorkThread : ObjectBase
        {
            protected Thread mThread_;
            protected ManualResetEvent mResetEvent_;

            protected ThreadStart WorkObj;

            public WorkThread()
            {
                Working = false;
            }

            public ThreadPool Parent { get; protected set; }

            /// <summary>
            /// RunMethod nulls the event on exit, so Running turns false and Fire knows to create a
            /// new thread.
            /// </summary>
            public bool Running => mResetEvent_ != null;

            public bool Stopping { get; protected set; }

            public bool Working { get; protected set; }

            public virtual WorkThread Init(ThreadPool parentPool)
            {
                Parent = parentPool;

                CreateThread();

                return this;
            }
            protected virtual void CreateThread()
            {
                mResetEvent_ = new ManualResetEvent(false);

                mThread_ = new Thread(RunMethod)
                {
                    IsBackground = Globals.UseBackgroundThreads
                };

                mThread_.Start();
            }

            public virtual void Fire(ThreadStart delWork)
            {
                // WorkObj must be stored before the event is set, or the woken thread could run
                // the previous value.
                WorkObj = delWork;

                if (!Running)
                {
                    CreateThread();
                }

                mResetEvent_.Set();
            }

            public virtual bool Abort()
            {
                if (Running)
                {
                    try
                    {
                        // Stopping is set before Abort, so RunMethod's finally sees it and leaves
                        // the loop.
                        Stopping = true;
                        mThread_.Abort();
                    }
                    catch(Exception ex)
                    {
                        LogDebug($"WorkThread->Abort Exception: {ex}");
                    }
                }

                return true;
            }
            public virtual bool Stop()
            {
                if (Running)
                {
                    try
                    {
                        Stopping = true;
                        // Wakes an idle thread, which sees Stopping, skips the work and exits; a
                        // busy thread exits after its current item.
                        mResetEvent_.Set();
                    }
                    catch(Exception ex)
                    {
                        LogDebug($"WorkThread->Stop Exception: {ex}");
                    }
                }

                return true;
            }

            protected virtual void RunMethod()
            {
                bool keepRunning = true;

                while(keepRunning)
                {
                    try
                    {
                        // Once Stopping is set the wait is skipped, so a stopping thread falls
                        // straight through to the exit.
                        if (!Stopping)
                        {
                            mResetEvent_.WaitOne();

                            // Reset right after waking, so the next WaitOne blocks until the next
                            // Fire.
                            mResetEvent_.Reset();
                        }

                        if (!Stopping)
                        {
                            Working = true;

                            if (WorkObj != null)
                            {
                                WorkObj();
                            }
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        Stopping = true;
                        //Closing thread, do nothing
                    }
                    catch(Exception ex)
                    {
                        LogDebug($"ThreadPool.WorkThread->RunMethod exception: {ex}");
                    }
                    finally
                    {
                        try
                        {
                            // Raised after every pass, including passes that ran nothing or threw.
                            Parent.ItemDoneSignal?.Invoke(WorkObj);
                        }
                        catch(Exception ex)
                        {
                            LogDebug($"ThreadPool.WorkThread->RunMethod->ItemDoneSignal exception: {ex}");
                        }

                        WorkObj = null;
                        Working = false;

                        if (Stopping)
                        {
                            keepRunning = false;
                        }

                        if (keepRunning)
                        {
                            // Rejoining the open queue fails once the pool is stopped, and that
                            // ends the loop.
                            keepRunning = Parent.AddOpenWorkThread(this);
                        }
                    }
                }

                // Closing and nulling the event makes Running false for any later Fire.
                mResetEvent_.Close();
                mResetEvent_ = null;

            }
        }
        #endregion
    }
}
