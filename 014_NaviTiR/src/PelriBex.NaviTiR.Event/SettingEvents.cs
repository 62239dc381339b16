/*
 * Event-bus messages that each carry one settings value, given at construction.
 * ChangeTemperateEvent holds the new system temperature unit and ChangeLanguageEvent holds the new
 * system language type, for subscribers to apply.
 */
using NORVAVAN.PdmIR.Application.Settings.ValObject;

namespace PelriBex.NaviTiR.Event
{
    public class ChangeTemperateEvent : PelriBex.EventBus.IEvent
    {
        public SystemTemperatureUnit SystemTemperatureUnit { get; set; }

        public ChangeTemperateEvent(SystemTemperatureUnit systemTemperatureUnit)
        {
            this.SystemTemperatureUnit = systemTemperatureUnit;
        }
    }

    public class ChangeLanguageEvent : PelriBex.EventBus.IEvent
    {
        public SystemLanguageType SystemLanguageType { get; set; }

        public ChangeLanguageEvent(SystemLanguageType systemLanguageType)
        {
            this.SystemLanguageType = systemLanguageType;
        }
    }
}
