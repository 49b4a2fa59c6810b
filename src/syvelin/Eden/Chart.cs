/*
 * Holds the latest text payload that reaches a chart node and exposes it through value and
 * ValueToString. Only incoming frames change the text, and Init clears it back to an empty string.
 */
namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class Chart : SceneGraph.Base
        {
            public override EType eType { get { return EType.Chart; } }
            private string m_value = "";

            public DatePicker dateSelector;
            public Combo viewSelector;
            public Pulse enableDataReceive;
            public int refreshTime;

            public EChartViewType defaultView = EChartViewType.Unknown;

            public Chart(Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();

                m_value = "";
            }

            public override string ToString()
            {
                return string.Format("[Chart] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value { get { return m_value; } }

            /// <summary>
            /// A frame in physical or response scope ends the wait for a reply. Only
            /// character-string frames replace the text and raise the callback with EChanger.Eve.
            /// base.SetValue always runs last, so the base class sees every frame, typed or not.
            /// </summary>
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

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
                base.SetValue(frame);
            }

            public void SetValue(string value)
            {
            }

            public override string ValueToString()
            {
                return m_value.ToString();
            }
        }
    }
}
