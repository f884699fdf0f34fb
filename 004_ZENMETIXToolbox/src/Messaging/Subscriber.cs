/*
 * Wraps one handler in its own unbounded queue and a background task, started by the constructor,
 * that takes messages in order and invokes the handler. An exception from the handler is logged
 * and the loop moves on to the next message. Stop marks the queue complete, and the task drains
 * what is left and then ends.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using log4net;

namespace ZENMETIX.Toolbox.Messaging
{

    public sealed class Subscriber<TMessage> where TMessage : class
    {

        private readonly ILog                    _log;
        private readonly WeakReference           _weakReference;
        private readonly Action<TMessage>        _target;
        private readonly BlockingCollection<TMessage> _messages;

        public bool IsAlive
        {
            // The null check keeps static handlers alive: their Target is null, and a
            // WeakReference to null always reports not alive, so Publish would otherwise prune
            // them.
            get { return (_target.Target == null) || _weakReference.IsAlive; }
        }
        public Subscriber(Action<TMessage> action, ILog logger)
        {
            _target = action;
            _log = logger;
            _weakReference = new WeakReference(action.Target);
            _messages = new BlockingCollection<TMessage>();

            ProcessMessages();
        }
        public bool IsHandlerMatching(Action<TMessage> handler)
        {
            // The target is compared by reference and the method by equality, so a newly created
            // delegate for the same method on the same object matches.
            return handler.Target == _target.Target && handler.Method.Equals(_target.Method);
        }

        public void Publish(TMessage message)
        {
            _messages.Add(message);
        }

        public void Stop()
        {
            _messages.CompleteAdding();
        }



        private void ProcessMessages()
        {
            Task.Factory.StartNew(() =>
            {
                while (!_messages.IsCompleted)
                {
                    TMessage msg = null;
                    // blocks if buffer.Count == 0
                    // IOE means that Take() was called on a completed collection
                    try
                    {
                        msg = _messages.Take();
                    }
                    catch (InvalidOperationException)
                    {
                    }

                    // A null message passed to Publish is queued but never handed to the handler,
                    // and the same holds when Take threw.
                    if (msg != null)
                    {
                        try
                        {
                            _target(msg);
                        }
                        catch (Exception e)
                        {
                            _log.Error(@"Publish method", e);
                        }
                    }
                }
            });
        }
    }
}
