/*
 * Stores a colour preset as one packed unsigned integer and keeps it in step with frames from the
 * device side and with local edits. Frames update it and report EChanger.Eve. SetValue(uint) and
 * SetHSLValue change it locally, mark the node as waiting for a response and report
 * EChanger.Model. GetHSLValue unpacks the layout that SetHSLValue builds, and Clone carries the
 * value over through CopyFrom.
 */
namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class ColorPreset : SceneGraph.Base
        {
            public override EType eType { get { return EType.ColorPreset; } }
            private uint m_value = 0;

            public ColorPreset(Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();

                m_value = 0;
            }

            public override void CopyFrom(Base node)
            {
                base.CopyFrom(node);

                ColorPreset c = node as ColorPreset;
                if (c != null)
                {
                    SetValue(c.value);
                }
            }

            public override Base Clone()
            {
                ColorPreset c = new ColorPreset(scene);
                c.Init();
                c.CopyFrom(this);
                return c;
            }

            public override string ToString()
            {
                return string.Format("[ColorPreset] type={0},reference={1},name={2}", eType, reference, name);
            }

            public uint value { get { return m_value; } }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }

                if (frame.typeValue == EValue.UInt)
                {
                    m_value = frame.GetAsUInt();

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }

                base.SetValue(frame);
            }

            /// <summary>
            /// Does nothing when the value is unchanged, so there is no callback and no recorder
            /// entry. Otherwise the new value is also logged as text under this node's reference
            /// while the scene recorder is recording.
            /// </summary>
            public void SetValue(uint value)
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
                        scene.sceneRecorder.Add(this.reference, m_value.ToString());
                    }
                }
            }

            /// <summary>
            /// Packs hue as h*180 into byte 2, and saturation and lightness as percentages into
            /// bytes 1 and 0. For h, s and l in 0..1, each part fits in 8 bits. Example: 0.5, 0.4
            /// and 0.6 give 90, 40 and 60, and 90*65536 + 40*256 + 60 = 5908540. Unlike
            /// SetValue(uint), it fires the callback even when nothing changed and adds nothing to
            /// the scene recorder.
            /// </summary>
            public void SetHSLValue(double h, double s, double l)
            {
                int hConv = (int)(h * 360.0 / 2.0);
                int sConv = (int)(s * 100.0);
                int lConv = (int)(l * 100.0);

                m_value = (uint)((hConv << 16) + (sConv << 8) + lConv);
                m_isWaitingResponse = true;

                if (m_onValueChangeCallback != null)
                {
                    m_onValueChangeCallback(this, EChanger.Model);
                }
            }

            /// <summary>
            /// Reverses the packing by masking each byte. The int truncation during packing makes
            /// the round trip lossy: for example, s = 0.456 is stored as 45 and read back as 0.45.
            /// </summary>
            public void GetHSLValue(out double h, out double s, out double l)
            {
                h = (float)(m_value >> 16 & 0xFF) * 2.0f / 360.0f;
                s = (float)(m_value >> 8 & 0xFF) / 100.0f;
                l = (float)(m_value & 0xFF) / 100.0f;
            }

            public override string ValueToString()
            {
                return m_value.ToString();
            }
        }
    }
}
