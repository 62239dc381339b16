/*
 * Turns a weather description given in Chinese or English into text for the current UI language by
 * mapping it to a language resource key.
 */
namespace PelriBex.NaviTiR.Utils
{
    /// <summary>
    /// 天气预报 转换类
    /// </summary>
    public static class WeatherConverter
    {
        public static string GetCurentLanWeather(string weather)
        {
            // Matching is exact and case-sensitive, so "sunny" or " Sunny" falls through. The
            // resource keys do not follow the English words one-to-one: Overcast maps to ResCloudy
            // and Cloudy maps to ResPartlyCloudy.
            if (weather == "晴" || weather == "Sunny")
            {
                return PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSunny");
            }
            else if (weather == "阴" || weather == "Overcast")
            {
                return PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResCloudy");
            }
            else if (weather == "雨" || weather == "Rain")
            {
                return PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResRain");
            }
            else if (weather == "雪" || weather == "Snow")
            {
                return PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSnow");
            }
            else if (weather == "雾" || weather == "Fog")
            {
                return PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResFoggy");
            }
            else if (weather == "雷阵雨" || weather == "Thunderstorm")
            {
                return PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResThunderstorm");
            }
            else if (weather == "多云" || weather == "Cloudy")
            {
                return PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResPartlyCloudy");
            }
            // Any unrecognized value, null included, is returned unchanged instead of localized.
            return weather;
        }
    }
}
