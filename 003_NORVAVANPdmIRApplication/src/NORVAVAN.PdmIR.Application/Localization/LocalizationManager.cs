/*
 * Holds one shared temperature converter for the application, chosen from the system temperature
 * setting when the manager is constructed. GetInstance creates the manager lazily on first use,
 * and CreateInstance replaces it so the setting is read again. SetLocalTemperatureUnit swaps the
 * converter on the current instance without touching the system setting.
 */
using PelriBex.Utils;
using PelriBex.Utils.IR;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;

namespace NORVAVAN.PdmIR.Application.Localization
{
    public class LocalizationManager
    {

        private TemperatureConverter temperatureConverter;

        public TemperatureConverter CurrentTemperatureConverter
        {
            get { return temperatureConverter; }
        }

        private static LocalizationManager instance;
        private static SystemSettings systemSettings;

        public static LocalizationManager GetInstance()
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
            }
            return instance;
        }

        public static void CreateInstance()
        {
            // Replaces any existing instance; callers still holding the old one keep its
            // converter.
            instance = new LocalizationManager();
        }

        private LocalizationManager()
        {
            systemSettings = new NORVAVAN.PdmIR.Application.Settings.SystemSettings();
            SystemTemperatureUnit systemUnit = systemSettings.GetSystemTemperatureUnit();
            // Maps system unit C, F or K to the matching converter; any other value leaves the
            // converter null.
            if (systemUnit == SystemTemperatureUnit.C)
            {
                temperatureConverter = new TemperatureConverter(TemperatureUnit.Celsiur);
            }
            else if (systemUnit == SystemTemperatureUnit.F)
            {
                temperatureConverter = new TemperatureConverter(TemperatureUnit.Fahrenheit);
            }
            else if (systemUnit == SystemTemperatureUnit.K)
            {
                temperatureConverter = new TemperatureConverter(TemperatureUnit.Kelvin);
            }
        }

        public  void SetLocalTemperatureUnit(TemperatureUnit temperatureUnit)
        {
            temperatureConverter = new TemperatureConverter(temperatureUnit);
        }
    }
}
