/*
 * Routes messages by the generic type argument given at the call, keeping a list of Subscriber
 * objects per type in one dictionary guarded by a single lock. Subscribe wraps each handler in a
 * Subscriber that delivers on its own background task. Publish only queues the message on each
 * live subscriber, so it returns without waiting for handlers. Unsubscribe and Publish stop and
 * remove matching or dead subscribers, and they drop a type's entry once its list is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;

namespace ZENMETIX.Toolbox.Messaging
{
    public sealed class MessageBus : IMessageBus
    {
        public ILog Logger { get; set; }

        public MessageBus(ILog logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Each value is a List&lt;Subscriber&lt;TMessage&gt;&gt; for its key type; the non-generic
        /// IList lets lists of different message types share one dictionary.
        /// </summary>
        private readonly IDictionary<Type, IList> _subscribers = new Dictionary<Type, IList>();
        private readonly object                   _lock        = new object();
        #region IMessageBus Members
        public void Subscribe<TMessage>(Action<TMessage> handler) where TMessage : class
        {
            lock (_lock)
            {
                var type = typeof(TMessage);
                if (! _subscribers.ContainsKey(type))
                {
                    _subscribers[type] = new List<Subscriber<TMessage>>();
                }

                // Subscribing the same handler twice adds two subscribers, so each message then
                // reaches it twice.
                _subscribers[type].Add(new Subscriber<TMessage>(handler, Logger));
            }
        }

        public void Unsubscribe<TMessage>(Action<TMessage> handler) where TMessage : class
        {
            lock (_lock)
            {
                var type = typeof(TMessage);
                if (_subscribers.ContainsKey(type))
                {
                    var subscribers = _subscribers[type];
                    var obsolete    = new List<object>();
                    // Removal waits for the second loop because removing from a List while
                    // enumerating it throws InvalidOperationException. Every matching subscriber
                    // is removed, not just the first.
                    foreach (var o in subscribers)
                    {
                        var subscriber = o as Subscriber<TMessage>;
                        if (subscriber != null && subscriber.IsHandlerMatching(handler))
                        {
                            // Stop still lets that subscriber's task deliver messages already
                            // queued before it exits.
                            subscriber.Stop();
                            obsolete.Add(o);
                        }
                    }

                    foreach (var t in obsolete)
                    {
                        subscribers.Remove(t);
                    }

                    if (subscribers.Count == 0)
                    {
                        _subscribers.Remove(type);
                    }
                }
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : class
        {
            
            lock (_lock)
            {
                // The lookup uses typeof(TMessage), not message.GetType(), so a message published
                // through a base-type variable reaches only base-type subscribers.
                var type = typeof(TMessage);
                if (_subscribers.ContainsKey(type))
                {
                    var subscribers = _subscribers[type];
                    var obsolete    = new List<object>();
                    foreach (object o in subscribers)
                    {
                        var subscriber = o as Subscriber<TMessage>;
                        if (subscriber != null)
                        {
                            if (subscriber.IsAlive)
                            {
                                subscriber.Publish(message);
                            }
                            else
                            {
                                subscriber.Stop();
                                obsolete.Add(o);
                            }
                        }
                    }

                    foreach (object t in obsolete)
                    {
                        subscribers.Remove(t);
                    }

                    if (subscribers.Count == 0)
                    {
                        _subscribers.Remove(type);
                    }
                }
            }
        }
        
        public void PublishAsync<TMessage>(TMessage message) where TMessage : class
        {
            Publish(message);
        }

        #endregion



    }
    
}
