/*
 * Limits how many callers run a delegate at the same time. Each Work call creates a
 * ManualResetEvent and adds it to a waiting queue. A balancing step then moves queued handles,
 * oldest first, into the active list and signals them while the active count is below MaxParallel.
 * Both lists are changed only under mWorkLock_, and every add or remove is followed by a
 * rebalance. This way a caller that finishes or gives up frees its slot for the next one in line.
 */
using System;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Base.Delegates;
using System.Collections.Generic;
using System.Threading;

namespace ZENMETIX.Toolbox.Threading
{
    /// <summary>
    /// use this class to limit the number of threads in work
    /// and put a hard lock on that number of threads.
    /// </summary>
    public class ParallelGate : ObjectBase
    {
        /// <summary>
        /// A value of 0 removes the cap, because the balancing loop then promotes every queued
        /// handle at once.
        /// </summary>
        public uint MaxParallel { get; set; }
        public TimeSpan MaxWaitTime { get; set; }

        protected object mLock_ = new object();
        protected object mWorkLock_ = new object();
        /// <summary>
        /// Holds handles that were signalled and own a slot, while mWorkQueue_ holds waiting
        /// handles in arrival order. A handle is in at most one of the two lists.
        /// </summary>
        protected List<EventWaitHandle> mWorkList_ = new List<EventWaitHandle>();
        protected List<EventWaitHandle> mWorkQueue_ = new List<EventWaitHandle>(); 

        public ParallelGate(uint maxParalell)
        {
            MaxParallel = maxParalell;
            MaxWaitTime = new TimeSpan(0, 1, 0);
        }

        protected void InternalAddEvent(EventWaitHandle eventHandle)
        {
            lock (mWorkLock_)
            {
                mWorkQueue_.Add(eventHandle);
                UnlockedBalanceLists();
            }
        }

        protected void InternalRemoveEvent(EventWaitHandle eventHandle)
        {
            lock (mWorkLock_)
            {
                // A caller that timed out may still be waiting in the queue, so both lists are
                // searched.
                if (mWorkList_.Contains(eventHandle))
                    mWorkList_.Remove(eventHandle);
                else if (mWorkQueue_.Contains(eventHandle)) mWorkQueue_.Remove(eventHandle);
                UnlockedBalanceLists();
            }
        }

        /// <summary>
        /// Must only be called while mWorkLock_ is held, as both helpers above do.
        /// </summary>
        protected void UnlockedBalanceLists()
        {
            // Example: with MaxParallel 2, two active and three queued, nothing moves until a
            // removal drops the active count to 1. The oldest queued handle is then promoted and
            // set.
            while ((MaxParallel < 1 || mWorkList_.Count < MaxParallel) && mWorkQueue_.Count >= 1)
            {
                var handle = mWorkQueue_[0];
                mWorkQueue_.RemoveAt(0);
                mWorkList_.Add(handle);
                handle.Set();
            }
        }

        public bool Work(EmptyDelegate worker, TimeSpan? waitTimeOut = null)
        {
            var handle = new ManualResetEvent(false);
            try
            {
                InternalAddEvent(handle);
                var waitTime = MaxWaitTime;
                if (waitTimeOut != null) waitTime = waitTimeOut.Value;
                // On timeout the worker is skipped and false is returned. The finally block still
                // removes the handle from whichever list holds it.
                if (!handle.WaitOne(waitTime)) return false;
                worker.Invoke();
                return true;
            }
            finally
            {
                // This also runs when the worker throws, so the slot is released and the next
                // queued caller is signalled.
                InternalRemoveEvent(handle);
            }
        }
    }
}
