/*
 * Carries one DailyEventType value as an IEvent, fixed at construction because its setter is
 * private.
 */
using PelriBex.EventBus;

namespace PelriBex.Navitir.Controller.Event
{
    public class DailyEvent : IEvent
    {
        public DailyEventType EventType { get; private set; }

        public DailyEvent(DailyEventType eventType)
        {
            this.EventType = eventType;
        }
    }
}
