/*
 * Holds an opaque text value for a time interval node, taken from character-string frames or set
 * locally. Frame updates report EChanger.Eve after any physical or response frame has cleared the
 * waiting flag. SetValue(string) reports EChanger.Model and marks the node as waiting, but only
 * when the text differs.
 */
namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class TimeInterval : SceneGraph.Base
        {
            public override EType eType { get { return EType.TimeInterval; } }
            private string m_value = "";

            public TimeInterval(Scene scene)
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
                return string.Format("[TimeInterval] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value { get { return m_value; } }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }

                if (frame.typeValue == EValue.CharString)
                {
                    // The text is stored as received, without parsing, and the callback fires even
                    // if it matches the previous text.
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
                // An ordinal string comparison decides whether anything happens, and no entry is
                // written to the scene recorder.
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
                return m_value.ToString();
            }
        }
    }
}
