/*
 * Represents a two-way seek control whose prev and next halves are Scenario nodes, folding their
 * on/off frames into one ESeekerValue. Frames decide the direction from the frame's parameter ID
 * and report EChanger.Eve. SetValue(ESeekerValue) sets the value locally, marks it as waiting,
 * reports EChanger.Model and logs it to a running scene recorder. Clone and CopyFrom give the copy
 * clones of prev and next.
 */
namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class Seeker : SceneGraph.Base
        {
            public override EType eType { get { return EType.Seeker; } }
            private ESeekerValue m_value;

            public Scenario prev;
            public Scenario next;

            public Seeker(Scene scene)
                : base(scene)
            {
                // Both halves exist from construction on, so Init, CopyFrom and the frame handler
                // read them without null checks.
                prev = new Scenario(scene);
                next = new Scenario(scene);
            }

            public override void Init()
            {
                base.Init();

                prev.Init();
                next.Init();
                m_value = ESeekerValue.Idle;
            }

            public override void CopyFrom(Base node)
            {
                base.CopyFrom(node);

                Seeker c = node as Seeker;
                if (c != null)
                {
                    // The copy gets clones of the source's halves in place of the ones its own
                    // constructor made.
                    prev = c.prev.Clone() as Scenario;
                    next = c.next.Clone() as Scenario;
                    SetValue(c.value);
                }
            }

            public override Base Clone()
            {
                Seeker c = new Seeker(scene);
                c.Init();
                c.CopyFrom(this);
                return c;
            }

            public override string ToString()
            {
                return string.Format("[Seeker] type={0},reference={1},name={2}", eType, reference, name);
            }

            public ESeekerValue value { get { return m_value; } }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }

                if (frame.typeValue == EValue.UChar)
                {
                    byte value = frame.GetAsUChar();
                    // Only a frame whose parameter ID, as text, equals prev's reference counts as
                    // prev. Every other UChar frame, whatever its ID, is read as next. Zero means
                    // stop and any other byte means play; for example, 5 from prev gives PrevPlay.
                    if (prev.reference == frame.parameterID.ToString())
                    {
                        if (value == 0)
                        {
                            m_value = ESeekerValue.PrevStop;
                        }
                        else
                        {
                            m_value = ESeekerValue.PrevPlay;
                        }
                    }
                    else
                    {
                        if (value == 0)
                        {
                            m_value = ESeekerValue.NextStop;
                        }
                        else
                        {
                            m_value = ESeekerValue.NextPlay;
                        }
                    }

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }

                base.SetValue(frame);
            }

            public void SetValue(ESeekerValue value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }

                    if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
                    {
                        // Logs the numeric enum value, the same text that ValueToString returns.
                        scene.sceneRecorder.Add(this.reference, ((int)m_value).ToString());
                    }
                }
            }

            public override string ValueToString()
            {
                return ((int)m_value).ToString();
            }

        }
    }
}
