/*
 * Reads and applies the language and temperature-unit settings. Load copies the stored enums into
 * the view's select indexes, and the Apply methods cast those indexes back to the enums, so the
 * list order must match the enum values. Applying a change stores it, updates the language or
 * localization state, and publishes an event on the shared EventBus. SetSysLang repeats the
 * language setup from the stored settings and never touches the view.
 */
using PelriBex.NaviTiR.Controller.OTA;

using PelriBex.NaviTiR.Event;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Setting;

using PelriBex.EventBus;
using PelriBex.LanguageUtils;

using PelriBex.Navitir.BaseUIV2;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;


namespace PelriBex.NaviTiR.Controller.Setting
{
    public class SettingController
    {
        private SettingViewModel view;

        private SystemSettings systemSettings;

        /// <summary>
        /// This constructor leaves view null, so only GetLangStr and SetSysLang can be used on an
        /// instance built with it.
        /// </summary>
        public  SettingController()
        {
            systemSettings = new SystemSettings();
        }

        public SettingController(SettingViewModel view)
        {
            this.view = view;
            systemSettings = new SystemSettings();
        }

        
        public void Load()
        {
            // GetHashCode on an int-based enum returns its underlying value, so stored enum value
            // 1 selects index 1.
            view.DisplayLanguageSelectIndex = systemSettings.GetSystemLanguageType().GetHashCode();
            view.TemperatureUnitSelectIndex = systemSettings.GetSystemTemperatureUnit().GetHashCode();
        }

      

        public void ApplyTemperature()
        {
            systemSettings.SetSystemTemperatureUnit((SystemTemperatureUnit)view.TemperatureUnitSelectIndex);
            // After the unit is stored, the localization manager is recreated before the event is
            // published.
            LocalizationManager.CreateInstance();

            PelriBex.EventBus.EventBus.Current.Publish(new ChangeTemperateEvent((SystemTemperatureUnit)view.TemperatureUnitSelectIndex));
        }

        public void ApplyLanguage()
        {
            systemSettings.SetSystemLanguageType((SystemLanguageType)view.DisplayLanguageSelectIndex);

            string displayStr = GetLangStr(view.DisplayLanguageSelectIndex);
            LanguageUtil.SetLanguage(displayStr);

            AppLanguageUtil.SetLanguage(displayStr);
            AppConstant.LanguageType = (SystemLanguageType)view.DisplayLanguageSelectIndex;

            // The font family is chosen by the language enum's integer value.
            ThemeAssist.ChangeFontFamily(AppConstant.LanguageType.GetHashCode());
            PelriBex.EventBus.EventBus.Current.Publish(new ChangeLanguageEvent((SystemLanguageType)view.DisplayLanguageSelectIndex));

        }

        /// <summary>
        /// Picks the culture name from the language already stored in settings: Chinese gives
        /// "zh-CN" and any other type gives "EN". For this reason ApplyLanguage stores the choice
        /// before calling it.
        /// </summary>
        public string GetLangStr(int index)
        {
            if (systemSettings.GetSystemLanguageType() == SystemLanguageType.Chinese)
            {
                return "zh-CN";
            }
            else
            {
                return "EN";
            }
        }

        public void SetSysLang()
        {
            AppConstant.LanguageType = systemSettings.GetSystemLanguageType();
            LanguageUtil.SetLanguage(GetLangStr(AppConstant.LanguageType.GetHashCode()));
            AppLanguageUtil.SetLanguage(GetLangStr(AppConstant.LanguageType.GetHashCode()));
            ThemeAssist.ChangeFontFamily(AppConstant.LanguageType.GetHashCode());
        }
    }
}
