using UnityEngine;

namespace Assets.ms.Extension
{
    /// <summary>
    /// Chart helpers: the number of X units an axis type spans (hours of a day, days of a week, a
    /// month or a year, as the chart info popup counts them) and RRGGBBAA hex to colour.
    /// </summary>
    public static class EAxisXTypeExtension
    {
        public static float GetMultiplyingFactor(this EAxisXType type)
        {
            switch (type)
            {
                case EAxisXType.Daily: return 24;
                case EAxisXType.Weekly: return 7;
                case EAxisXType.Monthly: return 31;
                case EAxisXType.Annual: return 365;
                default: return 1;
            }
        }

        public static Color ColorFromHex(this string rgba)
        {
            return syvelin.Unity.syvelinMathUtility.ColorFromHex(rgba);
        }
    }
}
