/*
 * Kinds of task event, with ExtUpdate as the fifth value, 4.
 */
using PelriBex.EventBus;

namespace PelriBex.Navitir.Controller.Event
{
    public enum TaskEventType
    {
        Import,
        Update,
        Delete,
        Load,
        ExtUpdate
    }
}
