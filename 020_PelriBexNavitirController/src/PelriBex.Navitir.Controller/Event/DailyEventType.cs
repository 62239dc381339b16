/*
 * Kinds of daily events; DailyUploadController publishes CloudLoad once its upload loop ends.
 */
using PelriBex.EventBus;

namespace PelriBex.Navitir.Controller.Event
{
    public enum DailyEventType
    {
        Load,
        CloudLoad,//云端数据加载
        Delete,
        Update
    }
}
