/*
 * Submits a batch of ThreadStart items to a ThreadPool. It uses the pool passed in, or otherwise a
 * new one set up with Init(1, 10000).
 */
using System.Collections.Generic;
using System.Threading;
using ZENMETIX.Toolbox.Data;
using ZENMETIX.Toolbox.Enviroment;

namespace ZENMETIX.Toolbox.Threading
{
    public class Queue
    {
        protected object mPoolLock_;
        protected ThreadPool mThreadPool_;

        public Queue(ThreadPool pool=null )
        {
            mThreadPool_ = pool;
            if (mThreadPool_ == null) mThreadPool_ = new ThreadPool().Init(1, 10000);
        }
        public bool FireItems(IEnumerable<ThreadStart> items)
        {
            // The pool stays paused while the whole batch is being fired and is unpaused
            // afterwards.
            mThreadPool_.Pause(true);
            var fired = true;
            foreach (var item in items)
            {
                // An item counts as fired only if Fire returns a result ordered at or below
                // Enqueued. One failure makes the whole call return false, but the remaining items
                // are still fired.
                fired &= mThreadPool_.Fire(item) <= ThreadPool.ThreadPoolFireResult.Enqueued;
            }
            mThreadPool_.Pause(false);
            return fired;
        }
    }
}
