/*
 * Keeps a week timer calendar in two forms: the raw JSON text in m_value and a
 * SceneWeekTimerCollectionCalendar rebuilt from that text. Frames and SetValue(string) both store
 * the text and rebuild the calendar. Frames report EChanger.Eve and local sets report
 * EChanger.Model. SetValue with a calendar goes through the calendar's ToString form.
 */
namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class WeekTimerCalendar : SceneGraph.Base
        {
            public override EType eType { get { return EType.WeekTimerCalendar; } }

            public SceneWeekTimerCollectionCalendar timersCalendar { get { return m_timersCalendar; } }
            public string value { get { return m_value; } }

            private SceneWeekTimerCollectionCalendar m_timersCalendar = new SceneWeekTimerCollectionCalendar();
            private string m_value = "";

            public WeekTimerCalendar(Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();
                m_value = "";
                // Empties the current calendar object rather than replacing it.
                m_timersCalendar.RemoveAllTimers();
            }

            public override string ToString()
            {
                return string.Format("[WeekTimerCalendar] type={0},reference={1},name={2}", eType, reference, name);
            }

            public void SetWeekTimerCollection(SceneWeekTimerCollection timerCollection)
            {
                // Replaces the calendar object without touching m_value, so value and
                // timersCalendar can disagree until the next frame or SetValue(string).
                m_timersCalendar = new SceneWeekTimerCollectionCalendar(timerCollection);
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }

                if (frame.typeValue == EValue.CharString)
                {
                    m_value = frame.GetAsString();
                    // The calendar is rebuilt from the frame text on every such frame, even when
                    // the text is unchanged.
                    m_timersCalendar.BuildDaysFromJsonData(frame.GetAsString());

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }

                base.SetValue(frame);
            }

            public void SetValue(string value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_timersCalendar.BuildDaysFromJsonData(m_value);
                    m_isWaitingResponse = true;

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public void SetValue(SceneWeekTimerCollectionCalendar value)
            {
                // If ToString yields the same text as m_value, there is no rebuild, no waiting
                // flag and no callback.
                SetValue(value.ToString());
            }

            public override string ValueToString()
            {
                return m_value.ToString();
            }
        }
    }
}
