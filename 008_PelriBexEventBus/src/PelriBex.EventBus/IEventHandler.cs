/*
 * The non-generic base lets handlers for any event type share one list.
 */
namespace PelriBex.EventBus
{
    public interface IEventHandler
    {
        void Handle(IEvent evnt);
    }


    public interface IEventHandler<in TEvent>
        : IEventHandler
        where TEvent : IEvent
    {
        void Handle(TEvent evnt);
    }
}
