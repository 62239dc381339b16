/*
 * Bridges untyped handler calls to the typed Handle by casting the event to TEvent.
 */
namespace PelriBex.EventBus
{
    public abstract class EventHanlder<TEvent>
        : IEventHandler<TEvent>
        where TEvent : IEvent
    {
        void IEventHandler.Handle(IEvent evnt)
        {
            this.Handle((TEvent)evnt);
        }

        public abstract void Handle(TEvent evnt);
    }
}
