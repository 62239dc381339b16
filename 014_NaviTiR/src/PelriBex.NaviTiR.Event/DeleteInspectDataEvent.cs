/*
 * Event-bus message that carries the UUID of a deleted inspection record, so the ledger tree side
 * can act on it.
 */
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.EventBus;

namespace PelriBex.NaviTiR.Event
{
    /// <summary>
    /// 删除巡检记录事件，跟台帐树交互
    /// </summary>
    public class DeleteInspectDataEvent : IEvent
    {
        /// <summary>
        /// UUID
        /// </summary>
        public string ID { get; set; }

        public DeleteInspectDataEvent(string id)
        {
            ID = id;
        }
    }
}
