/*
 * Event payload pairing a user event type with a user code, both set by the constructor and still
 * writable afterwards.
 */
using PelriBex.EventBus;

namespace NORVAVAN.PdmIR.Application.Event
{
    public class UserEvent :IEvent
    {
        public UserEvent(UserEventType eventType,string userCode)
        {
            this.EventType = eventType;
            this.UserCode = userCode;
        }
        public UserEventType EventType { set; get; }
        public string UserCode { set; get; }
    }
}
