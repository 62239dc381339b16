/*
 * Wraps a delegate as a typed event handler, so the bus can store plain actions and later find
 * them again when unsubscribing.
 */
using System;

namespace PelriBex.EventBus
{
    internal class ActionEventHandler<TEvent>
        : EventHanlder<TEvent>
        where TEvent : IEvent
    {
        protected Action<TEvent> Action { get; }

        public ActionEventHandler(Action<TEvent> action)
        {
            this.Action = action;
        }

        public override void Handle(TEvent evnt)
        {
            this.Action(evnt);
        }

        public override bool Equals(object obj)
        {
            if (this == obj) return true;

            var eAction = obj as ActionEventHandler<TEvent>;

            if (eAction == null) return false;

            // Handlers are equal when their delegates are equal (same target and method), so a new
            // wrapper around the same action matches a stored one.
            return object.Equals(this.Action, eAction.Action);
        }

        public override int GetHashCode()
        {
            if (this.Action != null)
            {
                // Hashes by the delegate to stay consistent with Equals.
                return this.Action.GetHashCode();
            }

            return base.GetHashCode();
        }
    }
}
