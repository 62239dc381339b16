/*
 * Builds action wrappers for the bus: synchronous or asynchronous ones on subscribe, and on
 * unsubscribe a new wrapper that matches a stored one through delegate equality.
 */
using System;

namespace PelriBex.EventBus
{
    public static class EventBusExtension
    {
        public static void Subscribe<TEvent>(this IEventBus bus, Action<TEvent> action)
            where TEvent : IEvent
        {
            // A null bus makes each of these methods do nothing instead of throwing.
            if (bus != null)
            {
                bus.Subscribe(new ActionEventHandler<TEvent>(action));
            }
        }

        public static void SubscribeAsync<TEvent>(this IEventBus bus, Action<TEvent> action)
            where TEvent : IEvent
        {
            if (bus != null)
            {
                bus.Subscribe(new AsyncActionEventHandler<TEvent>(action));
            }
        }

        public static void Subscribe<TEvent>(this IEventBus bus, Action<TEvent> action, bool async = false)
            where TEvent : IEvent
        {
            if (bus != null)
            {
                if (async)
                {
                    bus.SubscribeAsync(action);
                }
                else
                {
                    bus.Subscribe(action);
                }
            }
        }

        public static void Unsubscribe<TEvent>(this IEventBus bus, Action<TEvent> action)
            where TEvent : IEvent
        {
            if (bus != null)
            {
                // The new wrapper is compared by its delegate, so passing the same method and
                // target that was given to either subscribe method removes the first such handler.
                bus.Unsubscribe(new ActionEventHandler<TEvent>(action));
            }
        }
    }
}
