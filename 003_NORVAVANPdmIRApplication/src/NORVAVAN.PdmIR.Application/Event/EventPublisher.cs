/*
 * Static wrappers attach and detach typed event handlers on the bus returned by EventBus.Current,
 * so callers need no bus reference of their own.
 */
using PelriBex.EventBus;
using System;

namespace NORVAVAN.PdmIR.Application.Event
{
    public static class EventPublisher
    {
        public static void Subscribe<T>(Action<T> action) where T : IEvent
        {
            PelriBex.EventBus.EventBusExtension.Subscribe<T>(EventBus.Current, action);
        }
        public static void UnSubscribe<T>(Action<T> action) where T : IEvent
        {
            PelriBex.EventBus.EventBusExtension.Unsubscribe<T>(EventBus.Current, action);
        }
    }
}
