/*
 * Event payload carrying only the domain login event type.
 */
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Domain.Event;

namespace NORVAVAN.PdmIR.Application.Event
{
    public class LoginEvent:IEvent
    {
        public DomainLoginEventType EventType { set; get; }
    }
}
