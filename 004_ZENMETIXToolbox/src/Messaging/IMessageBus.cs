/*
 * Typed publish/subscribe bus: handlers register per message class, and messages of that class are
 * published synchronously or asynchronously.
 */
using System;

namespace ZENMETIX.Toolbox.Messaging
{
    public interface IMessageBus
    {
        void Subscribe<TMessage>(Action<TMessage> handler) where TMessage : class;
        void Unsubscribe<TMessage>(Action<TMessage> handler) where TMessage : class;
        void Publish<TMessage>(TMessage message) where TMessage : class;
        void PublishAsync<TMessage>(TMessage message) where TMessage : class;
    }
}
