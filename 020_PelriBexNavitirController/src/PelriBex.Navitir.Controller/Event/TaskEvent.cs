/*
 * Carries one TaskEventType value as an IEvent, set only through the constructor because the
 * setter is private.
 */
using PelriBex.EventBus;

namespace PelriBex.Navitir.Controller.Event
{
    public class TaskEvent : IEvent
    {
        public TaskEventType EventType { get; private set; }

        public TaskEvent(TaskEventType eventType)
        {
            this.EventType = eventType;
        }
    }
}
