/*
 * Keeps a date for a date picker node, read from text frames in a fixed day-first format or set
 * locally. Frames raise the value change callback with EChanger.Eve. SetValue(DateTime) raises it
 * with EChanger.Model after marking the node as waiting for a response.
 */
using System;

namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class DatePicker : SceneGraph.Base
        {
            public override EType eType { get { return EType.DatePicker; } }
            public bool dateOnly { get; set; } = true;
            /// <summary>
            /// Starts as the current local time, and Init resets it to the time of that call.
            /// </summary>
            private DateTime m_value = DateTime.Now;

            public DatePicker(Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();

                m_value = DateTime.Now;
            }

            public override string ToString()
            {
                return string.Format("[DatePicker] type={0},reference={1},name={2}", eType, reference, name);
            }

            public DateTime value { get { return m_value; } }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }

                if (frame.typeValue == EValue.CharString)
                {
                    string strDate = frame.GetAsString();
                    try
                    {
                        DateTime result;
                        // Accepts day/month/four-digit year with an optional 24-hour time, parsed
                        // with invariant culture. When parsing fails the old date stays, but the
                        // callback below still fires.
                        if (DateTime.TryParseExact(strDate, new[] { "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy" }, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out result))
                        {
                            m_value = result;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
                base.SetValue(frame);
            }

            public void SetValue(DateTime value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public override string ValueToString()
            {
                // Uses the current culture's default date and time format, not the day-first
                // format that frames carry.
                return m_value.ToString();
            }
        }
    }
}
