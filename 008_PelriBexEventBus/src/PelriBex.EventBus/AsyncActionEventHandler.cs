/*
 * Runs the wrapped action through the delegate's BeginInvoke, so Handle returns before the action
 * finishes; the completion callback then calls EndInvoke on the same delegate.
 */
using System;

namespace PelriBex.EventBus
{
    internal class AsyncActionEventHandler<TEvent>
        : ActionEventHandler<TEvent>
        where TEvent : IEvent
    {
        public AsyncActionEventHandler(Action<TEvent> action)
            : base(action)
        {
        }

        public override void Handle(TEvent evnt)
        {
            this.Action.BeginInvoke(evnt, new AsyncCallback(this.MethodCompleted), this.Action);
        }

        private void MethodCompleted(IAsyncResult result)
        {
            this.Action.EndInvoke(result);
        }
    }
}
