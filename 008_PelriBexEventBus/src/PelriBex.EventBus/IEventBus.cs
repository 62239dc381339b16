namespace PelriBex.EventBus
{
    /// <summary>
    /// Contract for publishing events and registering handlers, each typed by an event type
    /// implementing IEvent.
    /// </summary>
    public interface IEventBus
    {
        void Publish<TEvent>(TEvent evt)
            where TEvent : IEvent;

        /// <summary>
        /// Handler registration is keyed by the generic TEvent argument.
        /// </summary>
        void Subscribe<TEvent>(IEventHandler<TEvent> handler)
            where TEvent : IEvent;

        void Unsubscribe<TEvent>(IEventHandler<TEvent> handler)
            where TEvent : IEvent;
    }
}
