/*
 * An IEvent for the event bus that reports a domain login state change by type, with an optional
 * message; TokenInvalid builds the CLOUD_TOKEN_INVALID case.
 */
using PelriBex.Dependency;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Domain.Helper;
using System;

namespace NORVAVAN.PdmIR.Domain.Event
{
    public class DomainLoginEvent : IEvent
    {
        /// <summary>
        /// Set only by the constructor, so an event's type can't change once it exists.
        /// </summary>
        public DomainLoginEventType EventType { get; private set; }

        public String Message { get; set; }

        public DomainLoginEvent(DomainLoginEventType eventType)
        {
            EventType = eventType;
        }

        public static DomainLoginEvent TokenInvalid()
        {
            return new DomainLoginEvent(DomainLoginEventType.CLOUD_TOKEN_INVALID);
        }
    }
}
