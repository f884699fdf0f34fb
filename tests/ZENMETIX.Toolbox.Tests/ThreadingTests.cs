/*
 * Tests for the toolbox thread pool, its queue and dispatcher, the scheduler, a stoppable loop
 * thread and the watchdog. The tests wait on countdown or reset events with a ten second limit, so
 * a lost work item fails the test instead of hanging it. Both pools are stopped in finally blocks
 * so their threads do not outlive a failing test.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZENMETIX.Toolbox.Security.Watchdog;
using ZENMETIX.Toolbox.Threading;
using ThreadPool = ZENMETIX.Toolbox.Threading.ThreadPool;

namespace ZENMETIX.Toolbox.Tests
{
    public class ThreadingTests
    {
        [Fact]
        public void RunsWorkOnThePool()
        {
            // Init returns the pool, so construction and setup chain in one expression.
            var pool = new ThreadPool().Init(2, 10);
            try
            {
                // Five signals are expected: one direct Fire and four items passed through a Queue
                // wrapped around the pool.
                using (var done = new CountdownEvent(5))
                {
                    Assert.Equal(ThreadPool.ThreadPoolFireResult.Immediate, pool.Fire(() => done.Signal()));
                    Assert.True(new Queue(pool).FireItems(Enumerable.Range(0, 4).Select(i => new ThreadStart(() => done.Signal()))));
                    Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
                }

                // A stopped pool runs work again after Init
                pool.Stop(false);
                pool.Init(2, 10);
                using (var again = new ManualResetEventSlim())
                {
                    Assert.Equal(ThreadPool.ThreadPoolFireResult.Immediate, pool.Fire(() => again.Set()));
                    Assert.True(again.Wait(TimeSpan.FromSeconds(10)));
                }
            }
            finally
            {
                pool.Stop(false);
            }
        }

        [Fact]
        public void RunsDueScheduledTasksOnce()
        {
            // A new scheduler whose tasks are keyed by strings.
            var sheduler = new ZENMETIX.Toolbox.Tasks.Sheduler<string>();
            var runs = 0;
            // A task's action may schedule another one
            sheduler.Add(TimeSpan.FromMilliseconds(-1), "now", () => { runs++; sheduler.Add(TimeSpan.FromHours(1), "later", () => runs += 100); });

            // The first Tick runs the overdue task once; the second must neither repeat it nor run
            // the task it added an hour away, so runs stays 1.
            sheduler.Tick();
            sheduler.Tick();

            Assert.Equal(1, runs);
        }

        [Fact]
        public async Task RunsEveryFiredOrQueuedItem()
        {
            var pool = new ThreadPool().Init(4, 0);
            try
            {
                // Four producers fire 5000 items each, 20000 in all, and each item signals once.
                using (var done = new CountdownEvent(20000))
                {
                    // Without a queue each item is fired again until a thread is free
                    await Task.WhenAll(Enumerable.Range(0, 4).Select(p => Task.Run(() =>
                    {
                        // SpinUntil retries Fire until it reports Immediate or ten seconds pass; a
                        // timeout ends that producer's loop early and the count then falls short.
                        for (var i = 0; i < 5000 && SpinWait.SpinUntil(() => pool.Fire(() => done.Signal()) == ThreadPool.ThreadPoolFireResult.Immediate, TimeSpan.FromSeconds(10)); i++)
                        {
                        }
                    })));
                    Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
                }
            }
            finally
            {
                pool.Stop(false);
            }

            using (var dispatcher = new ThreadDispatcher())
            using (var done = new CountdownEvent(4))
            {
                // A queue size of 0 takes the number of threads
                dispatcher.SetThreading(2, 0);
                // Four 50 ms jobs on two threads must all finish, so Work keeps items handed over
                // while both threads are busy.
                for (var i = 0; i < 4; i++)
                    dispatcher.Work(() => { Thread.Sleep(50); done.Signal(); });
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            }
        }

        [Fact]
        public void LoopsUntilStopped()
        {
            var rounds = 0;
            // The worker adds its step of 1 to rounds with Interlocked because it runs on the
            // loop's own thread.
            var loop = new ThreadLoop<int>("counter", step => Interlocked.Add(ref rounds, step), 1, sender => { Thread.Sleep(1); return true; });

            loop.Start();
            // Waits, at most ten seconds, for more than three rounds before asking the loop to
            // stop.
            SpinWait.SpinUntil(() => Volatile.Read(ref rounds) > 3, TimeSpan.FromSeconds(10));
            loop.Stop(false);
            // IsRunning is polled because the loop thread may still be ending after Stop returns.
            SpinWait.SpinUntil(() => !loop.IsRunning, TimeSpan.FromSeconds(10));

            Assert.True(rounds > 3);
            Assert.False(loop.IsRunning);
        }

        [Fact]
        public void WatchdogReportsMethodsThatRunTooLong()
        {
            var expired = false;
            // A method that returns at once, well inside five seconds, does not trigger the expiry
            // callback.
            new Watchdog(TimeSpan.FromSeconds(5), () => { }, sender => expired = true).Execute();
            Assert.False(expired);

            // An exception from the guarded method reaches the caller of Execute.
            Assert.Throws<InvalidOperationException>(() => new Watchdog(TimeSpan.FromSeconds(5), () => throw new InvalidOperationException()).Execute());

            // The method sleeps far past the 50 ms limit, and expired is already true when Execute
            // returns.
            new Watchdog(TimeSpan.FromMilliseconds(50), () => Thread.Sleep(10000), sender => expired = true).Execute();
            Assert.True(expired);
        }
    }
}
