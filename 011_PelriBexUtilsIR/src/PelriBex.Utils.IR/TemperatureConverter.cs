/*
 * Converts temperatures between Celsiur, Kelvin and Fahrenheit and a single local unit fixed at
 * construction. ToLocal picks one of the XToLocal methods by the source unit, and the LocalToX
 * methods go the other way. Each of those methods switches on LocalTemperatureUnit and returns its
 * input unchanged when the source and target units match. Every conversion passes through Celsiur,
 * so Fahrenheit to or from Kelvin takes two private steps. Each step rounds to two decimals, so a
 * two-step conversion is rounded twice.
 */
namespace PelriBex.Utils.IR
{
    public class TemperatureConverter
    {
        /// <summary>
        /// Offset added to a Celsiur value to get Kelvin and subtracted to go back, so 25 becomes
        /// 298.15.
        /// </summary>
        private const float CELSIUR_ZERO = 273.15f;

        /// <summary>
        /// Gets the local temperature unit.
        /// </summary>
        /// <value>
        /// The local temperature unit.
        /// </value>
        public TemperatureUnit LocalTemperatureUnit { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemperatureConverter"/> class.
        /// </summary>
        /// <param name="localUnit">The local unit.</param>
        public TemperatureConverter(TemperatureUnit localUnit = TemperatureUnit.Celsiur)
        {
            LocalTemperatureUnit = localUnit;
        }

        /// <summary>
        /// Converts to local.
        /// </summary>
        /// <param name="temperatureValue">The temperature value.</param>
        /// <param name="tUnit">The t unit.</param>
        public float ToLocal(float temperatureValue, TemperatureUnit tUnit)
        {
            // Any TemperatureUnit value other than these three falls to the default and is
            // returned without conversion.
            switch (tUnit)
            {
                case TemperatureUnit.Celsiur:
                    return CelsiurToLocal(temperatureValue);
                case TemperatureUnit.Kelvin:
                    return KelvinToLocal(temperatureValue);
                case TemperatureUnit.Fahrenheit:
                    return FahrenheitToLocal(temperatureValue);
                default:
                    return temperatureValue;
            }
        }

        /// <summary>
        /// Kelvins to local.
        /// </summary>
        /// <param name="kelvinValue">The kelvin value.</param>
        public float KelvinToLocal(float kelvinValue)
        {
            float value = kelvinValue;

            // There is no Kelvin case, so with a Kelvin local unit the copied input is returned as
            // is.
            switch (LocalTemperatureUnit)
            {
                case TemperatureUnit.Celsiur:
                    value = KelvinToCelsiur(kelvinValue);
                    break;
                case TemperatureUnit.Fahrenheit:
                    // Fahrenheit is reached through Celsiur, with rounding after each step: 300 K
                    // gives 26.85, then 80.33 F.
                    float celsiur = KelvinToCelsiur(kelvinValue);
                    value = CelsiurToFahrenheit(celsiur);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Celsiurs to local.
        /// </summary>
        /// <param name="celsiurValue">The celsiur value.</param>
        public float CelsiurToLocal(float celsiurValue)
        {
            float value = celsiurValue;

            // A Celsiur local unit matches no case and keeps the input.
            switch (LocalTemperatureUnit)
            {
                case TemperatureUnit.Fahrenheit:
                    value = CelsiurToFahrenheit(celsiurValue);
                    break;
                case TemperatureUnit.Kelvin:
                    value = CelsiurToKelvin(celsiurValue);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Fahrenheits to local.
        /// </summary>
        /// <param name="fahrenheitValue">The fahrenheit value.</param>
        public float FahrenheitToLocal(float fahrenheitValue)
        {
            float value = fahrenheitValue;
            switch (LocalTemperatureUnit)
            {
                case TemperatureUnit.Kelvin:
                    // Two rounded steps: 100 F gives 37.78, then 310.93 K.
                    value = CelsiurToKelvin(FahrenheitToCelsiur(fahrenheitValue));
                    break;
                case TemperatureUnit.Celsiur:
                    value = FahrenheitToCelsiur(fahrenheitValue);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Locals to kelvin.
        /// </summary>
        /// <param name="localValue">The local value.</param>
        public float LocalToKelvin(float localValue)
        {
            float value = localValue;

            // This is the inverse of KelvinToLocal; a Kelvin local unit leaves the value
            // untouched.
            switch (LocalTemperatureUnit)
            {
                case TemperatureUnit.Celsiur:
                    value = CelsiurToKelvin(localValue);
                    break;
                case TemperatureUnit.Fahrenheit:
                    float celsiur = FahrenheitToCelsiur(localValue);
                    value = CelsiurToKelvin(celsiur);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Locals to celsiur.
        /// </summary>
        /// <param name="localValue">The local value.</param>
        public float LocalToCelsiur(float localValue)
        {
            float value = localValue;

            // This is the inverse of CelsiurToLocal; a Celsiur local unit matches no case.
            switch (LocalTemperatureUnit)
            {
                case TemperatureUnit.Kelvin:
                    value = KelvinToCelsiur(localValue);
                    break;
                case TemperatureUnit.Fahrenheit:
                    value = FahrenheitToCelsiur(localValue);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Locals to fahrenheit.
        /// </summary>
        /// <param name="localValue">The local value.</param>
        public float LocalToFahrenheit(float localValue)
        {
            float value = localValue;

            // This is the inverse of FahrenheitToLocal; the Kelvin path rounds twice, as in
            // KelvinToLocal.
            switch (LocalTemperatureUnit)
            {
                case TemperatureUnit.Celsiur:
                    value = CelsiurToFahrenheit(localValue);
                    break;
                case TemperatureUnit.Kelvin:
                    float celsiur = KelvinToCelsiur(localValue);
                    value = CelsiurToFahrenheit(celsiur);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Gets the temperature unit string.
        /// </summary>
        public string GetTemperatureUnit()
        {
            // These symbols are for display. An unknown unit falls back to the Celsiur symbol,
            // which is also the constructor's default unit.
            switch (LocalTemperatureUnit)
            {
                case TemperatureUnit.Celsiur:
                    return "℃";
                case TemperatureUnit.Kelvin:
                    return "K";
                case TemperatureUnit.Fahrenheit:
                    return "F";
                default:
                    return "℃";
            }
        }

        private float CelsiurToKelvin(float value)
        {
            // Formatting with F2 and parsing back rounds the sum to two decimals. Both calls use
            // the current culture, so the text round-trips.
            return float.Parse((value + CELSIUR_ZERO).ToString("F2"));
        }

        private static float KelvinToCelsiur(float value)
        {
            return float.Parse((value - CELSIUR_ZERO).ToString("F2"));
        }

        private float FahrenheitToCelsiur(float value)
        {
            // The double divisor turns the arithmetic into double before rounding: 100 gives
            // 37.777…, then 37.78.
            return float.Parse(((value - 32) / 1.8).ToString("F2"));
        }

        private float CelsiurToFahrenheit(float value)
        {
            // 0 gives 32 and 100 gives 212. Non-whole results are rounded to two decimals like the
            // other steps.
            return float.Parse((1.8 * value + 32).ToString("F2"));
        }
    }
}
