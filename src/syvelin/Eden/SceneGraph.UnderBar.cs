using System.Globalization;

namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        /// <summary>
        /// Holder of a parsed bar graph and of the handlers that move its bar when the Info
        /// component it shows changes.
        /// </summary>
        public class UnderBar
        {
            public BarGraph item;

            public void RadarMapValueChangedSetpoint(Base sender, EChanger eChanger)
            {
                set_value_from(sender as Info, eChanger);
            }

            public void EventsHandlerValueChangedSensor(Base sender, EChanger eChanger)
            {
                set_value_from(sender as Info, eChanger);
            }

            private void set_value_from(Info info, EChanger eChanger)
            {
                float value;
                if (info != null && float.TryParse(info.value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    item.SetValue(value, eChanger);
            }
        }

        /// <summary>Named by the alias in mscontroller.cs; it has no members.</summary>
        public static class Main
        {
        }
    }
}
