/*
 * Carries one LedgerEventType as an IEvent; SynLedgerBaseController publishes one with Import
 * after every selected ledger finishes synchronizing.
 */
using PelriBex.EventBus;


namespace PelriBex.Navitir.Controller.Event
{
    public class LedgerEvent : IEvent
    {
        public LedgerEventType EventType { get; private set; }

        public LedgerEvent(LedgerEventType eventType)
        {
            this.EventType = eventType;
        }
    }
}
