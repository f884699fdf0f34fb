/*
 * A ThreadLoopBase variant whose WorkMethod first asks WaitMethod, passing this loop. It runs the
 * stored thread method with the parameter only when WaitMethod returns true.
 */
using ZENMETIX.Toolbox.Base.Delegates;

namespace ZENMETIX.Toolbox.Threading
{
    public class ThreadLoop<T>  : ThreadLoopBase<T>
    {
        public delegate bool WaitHandler(ThreadLoopBase<T> sender);
        
        public ThreadLoop(string name, ThreadMethod threadMethod, T parameter, WaitHandler waitMethod)
            : base(name, threadMethod, parameter)
        {
            WaitMethod = waitMethod;
        }

        public WaitHandler WaitMethod { get; set; }

        protected override void WorkMethod(T param)
        {
            if(WaitMethod(this)) mMethod_(param);
        }
    }
}
