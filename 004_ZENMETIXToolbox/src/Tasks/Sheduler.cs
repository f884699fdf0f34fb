/*
 * Keeps delayed callbacks keyed by id, each with a due time in DateTime ticks, and runs the due
 * ones whenever an outside caller invokes Tick; nothing here runs on a timer. Add, Remove and Tick
 * share one lock, so each action runs while that lock is held.
 */
using System;
using System.Collections.Generic;
using ZENMETIX.Toolbox.Base;

namespace ZENMETIX.Toolbox.Tasks
{
	public class Sheduler<TK> : ObjectBase
    {
        public delegate void WorkDelegate();

        public class ScheduledTask
        {
            /// <summary>
            /// Defaults to the creation time, so a task built outside Add is due on the first Tick
            /// after it.
            /// </summary>
            public long WorkTime { get; set; } = DateTime.Now.Ticks;

            public WorkDelegate WorkAction { get; set; }
        }

        protected SortedList<TK, ScheduledTask> mTasks_;
        protected object mLock_ = new object();

        public Sheduler()
        {
            mTasks_ = new SortedList<TK, ScheduledTask>();
        }

        /// <summary>
        /// A timeOut of 5 s sets the due time to now plus 50,000,000 ticks. Re-adding an id
        /// replaces that id's task, and a null workItem adds nothing.
        /// </summary>
        public bool Add(TimeSpan timeOut, TK id, WorkDelegate workItem)
        {
            lock (mLock_)
            {
                if (workItem != null)
                {
                    ScheduledTask si = new ScheduledTask
                    {
                        WorkTime = DateTime.Now.Add(timeOut).Ticks,
                        WorkAction = workItem
                    };

                    mTasks_[id] = si;
                }

                return true;
            }
        }

        public bool Remove(TK id)
        {
            lock (mLock_)
            {
                if (mTasks_.ContainsKey(id))
                {
                    mTasks_.Remove(id);
                }

                return true;
            }
        }

        public void Tick()
        {
            lock (mLock_)
            {
                if (mTasks_.Count > 0)
                {
                    List<TK> list = new List<TK>();
                    // A task runs only once now is strictly past its due time.
                    long now = DateTime.Now.Ticks;
                    // A copy, as a task's action may add or remove tasks
                    foreach (var t in new List<KeyValuePair<TK, ScheduledTask>>(mTasks_))
                    {
                        if (now > t.Value.WorkTime)
                        {
                            t.Value.WorkAction?.Invoke();
                            // If an action throws, the exception leaves Tick before the removal
                            // loop, so tasks already run in this pass stay and run again on the
                            // next Tick.
                            list.Add(t.Key);
                        }
                    }

                    foreach (var t in list)
                    {
                        // Removal is by key, so a task that an action re-added under the same id
                        // during this pass is removed too.
                        mTasks_.Remove(t);
                    }
                }
            }
        }
    }
}
