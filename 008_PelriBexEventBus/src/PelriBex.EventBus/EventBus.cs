/*
 * A process-wide publish/subscribe bus that keeps handler lists keyed by event type. Subscribe and
 * Unsubscribe change those lists under a lock on the dictionary. Publish copies the matching list
 * under the same lock and then calls each handler outside it. Lookup uses typeof(TEvent), the
 * compile-time type argument, so a handler subscribed for a base type is not reached when the
 * caller publishes with a derived type argument.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.EventBus
{
    public sealed class EventBus
        : IEventBus
    {
        private IDictionary<Type, List<IEventHandler>> EventHandlers { get; set; }

        public static EventBus Current
        {
            get
            {
                // The single instance lives in Nested's static readonly field, which the runtime
                // initializes only once.
                return Nested.instance;
            }
        }

        private EventBus()
        {
            this.EventHandlers = new ConcurrentDictionary<Type, List<IEventHandler>>();
        }

        public void Publish<TEvent>(TEvent evt)
            where TEvent : IEvent
        {
            var eventType = typeof(TEvent);

            if (this.EventHandlers.ContainsKey(eventType))
            {
                IEventHandler[] handlers;
                lock (this.EventHandlers)
                {
                    // Without this copy, a handler that subscribes or unsubscribes during dispatch
                    // would modify the list while it is being iterated.
                    handlers = this.EventHandlers[eventType].ToArray();
                }
                // Null entries are skipped, and an exception from one handler stops the later ones
                // and propagates to the publisher.
                Array.ForEach(handlers, (x) => x?.Handle(evt));
            }
        }

        public void Subscribe<TEvent>(IEventHandler<TEvent> handler)
            where TEvent : IEvent
        {
            if (handler != null)
            {
                var eventType = typeof(TEvent);

                List<IEventHandler> eventHandlers = null;

                lock (this.EventHandlers)
                {
                    //  create event handlers for event, if it not exists
                    if (!this.EventHandlers.ContainsKey(eventType))
                    {
                        eventHandlers = this.EventHandlers[eventType] = new List<IEventHandler>();
                    }
                    else
                    {
                        // Duplicates are not checked, so a handler subscribed twice is called
                        // twice per publish.
                        eventHandlers = this.EventHandlers[eventType];
                    }

                    //  add handler
                    eventHandlers.Add(handler);
                }
            }
        }

        public void Unsubscribe<TEvent>(IEventHandler<TEvent> handler)
            where TEvent : IEvent
        {
            if (handler != null)
            {
                var eventType = typeof(TEvent);

                lock (this.EventHandlers)
                {
                    if (this.EventHandlers.ContainsKey(eventType))
                    {
                        // List.Remove drops only the first matching entry, and an emptied list
                        // stays in the dictionary.
                        this.EventHandlers[eventType].Remove(handler);
                    }
                }
            }
        }

        private static class Nested
        {
            internal static readonly EventBus instance = new EventBus();
        }
    }
}
