/*
 * Holds seven float settings, three temperatures, a distance, a humidity, an emissivity and an
 * external optics transmittance, in a mutable value type, with a shared DEFAULT instance as the
 * starting point.
 */
namespace PelriBex.Navitir.IR.Native.File.Model
{
    public struct ThermalParams
    {
        /// <summary>
        /// Reading DEFAULT yields a copy of the struct, so changing a copy's properties leaves
        /// DEFAULT unchanged; it sets all three temperatures equal, humidity to 0.5 and the rest to
        /// 1.
        /// </summary>
        public static readonly ThermalParams DEFAULT = new ThermalParams(293.15f, 293.15f, 1, 0.5f, 1, 293.15f, 1);

        /// <summary>
        /// The constructor stores each argument as given with no range check, so zero, negative or
        /// NaN values are kept.
        /// </summary>
        public ThermalParams(float reflTemp, float atmTemp, float distance, float relHumidity, float emissivity, float extOptTemp, float extOptTrans)
        {
            ReflTemp = reflTemp;
            AtmTemp = atmTemp;
            Distance = distance;
            RelHumidity = relHumidity;
            Emissivity = emissivity;
            ExtOptTemp = extOptTemp;
            ExtOptTrans = extOptTrans;
        }

        /// <summary>
        /// 反射温度
        /// </summary>
        public float ReflTemp { get; set; }

        /// <summary>
        /// 大气温度
        /// </summary>
        public float AtmTemp { get; set; }

        /// <summary>
        /// 目标物距离
        /// </summary>
        public float Distance { get; set; }

        /// <summary>
        /// 相对湿度
        /// </summary>
        public float RelHumidity { get; set; }

        /// <summary>
        /// 发射率
        /// </summary>
        public float Emissivity { get; set; }

        /// <summary>
        /// 外部光学温度
        /// </summary>
        public float ExtOptTemp { get; set; }

        /// <summary>
        /// 外部光学透过率
        /// </summary>
        public float ExtOptTrans { get; set; }
    }
}
