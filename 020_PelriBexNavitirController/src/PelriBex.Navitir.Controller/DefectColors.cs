/*
 * Maps each DefectType severity to a fixed display color. DefectColors holds five RGB colors
 * ordered from alarm level 0 to level 4, and the GetColor extension method returns one of them for
 * each named enum value.
 */
using System.Drawing;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller
{
    public class DefectColors
    {
        /// <summary>
        /// Color.FromArgb with three arguments sets alpha to 255, so every level color is fully
        /// opaque.
        /// </summary>
        public static readonly Color ALARM_LEVEL_0 = Color.FromArgb(6, 151, 112);
        public static readonly Color ALARM_LEVEL_1 = Color.FromArgb(243, 176, 68);
        public static readonly Color ALARM_LEVEL_2 = Color.FromArgb(249, 111, 30);
        public static readonly Color ALARM_LEVEL_3 = Color.FromArgb(234, 28, 65);
        public static readonly Color ALARM_LEVEL_4 = Color.FromArgb(184, 22, 144);
    }

    public static class DefectTypeExtension
    {
        public static Color GetColor(this DefectType type)
        {
            switch(type)
            {
                case DefectType.OK:
                    return DefectColors.ALARM_LEVEL_0;
                case DefectType.Attention:
                    return DefectColors.ALARM_LEVEL_1;
                case DefectType.General:
                    return DefectColors.ALARM_LEVEL_2;
                case DefectType.Critical:
                    return DefectColors.ALARM_LEVEL_3;
                case DefectType.Emergency:
                    return DefectColors.ALARM_LEVEL_4;
                // Any DefectType value outside the five listed cases gets white rather than an
                // exception.
                default:
                    return Color.White;
            }
        }
    }
}
