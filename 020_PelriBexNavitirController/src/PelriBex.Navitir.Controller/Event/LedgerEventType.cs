/*
 * Kinds of ledger event, numbered from zero in the declared order.
 */
using PelriBex.EventBus;

namespace PelriBex.Navitir.Controller.Event
{
    public enum LedgerEventType
    {
        Add,
        Import,
        Update,
        Delete,
        Load
    }
}
