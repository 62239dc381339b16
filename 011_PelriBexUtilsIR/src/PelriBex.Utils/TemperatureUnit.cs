/*
 * Temperature units are enumerated with explicit values, numbered from one.
 */
namespace PelriBex.Utils
{
    /// <summary>
    /// 温度单位
    /// </summary>
    public enum TemperatureUnit
    {
        /// <summary>
        /// Because numbering starts at 1, the default value 0 matches no member.
        /// </summary>
        Celsiur = 1,
        Kelvin = 2,
        Fahrenheit = 3
    }
}
