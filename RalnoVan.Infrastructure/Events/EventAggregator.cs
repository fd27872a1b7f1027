using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// Hands out one event instance per event type, so publishers and subscribers meet on it.
    /// </summary>
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    [Export(typeof(IEventAggregator))]
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> itsEvents = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            // The lock ensures concurrent first calls create only one instance per event type.
            lock (itsEvents)
            {
                EventBase existing;
                if (!itsEvents.TryGetValue(typeof(TEvent), out existing))
                {
                    existing = new TEvent();
                    itsEvents.Add(typeof(TEvent), existing);
                }
                return (TEvent)existing;
            }
        }
    }

    public abstract class EventBase
    {
    }

    /// <summary>
    /// Identifies one subscription; disposing it removes the subscription.
    /// </summary>
    public class SubscriptionToken : IDisposable
    {
        private Action<SubscriptionToken> itsUnsubscribe;

        internal SubscriptionToken(Action<SubscriptionToken> unsubscribe)
        {
            itsUnsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            // The action is cleared before it is called, so a second Dispose does nothing.
            var unsubscribe = itsUnsubscribe;
            itsUnsubscribe = null;
            if (unsubscribe != null)
            {
                unsubscribe(this);
            }
        }
    }

    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Action<TPayload>>> itsSubscriptions =
            new List<KeyValuePair<SubscriptionToken, Action<TPayload>>>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            // The token is bound to this event's Unsubscribe, so disposing it removes the
            // subscription here.
            var token = new SubscriptionToken(Unsubscribe);
            lock (itsSubscriptions)
            {
                itsSubscriptions.Add(new KeyValuePair<SubscriptionToken, Action<TPayload>>(token, action));
            }
            return token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (itsSubscriptions)
            {
                // Tokens are compared by reference, and every entry holding this token is removed.
                itsSubscriptions.RemoveAll(subscription => subscription.Key == token);
            }
        }

        public void Publish(TPayload payload)
        {
            KeyValuePair<SubscriptionToken, Action<TPayload>>[] subscriptions;
            lock (itsSubscriptions)
            {
                // Handlers run on a snapshot taken outside the lock. They may subscribe or
                // unsubscribe during Publish, and a handler removed meanwhile still gets this
                // payload. A throwing handler stops the remaining ones.
                subscriptions = itsSubscriptions.ToArray();
            }
            foreach (var subscription in subscriptions)
            {
                subscription.Value(payload);
            }
        }
    }
}
