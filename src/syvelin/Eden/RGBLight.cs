/*
 * Converts between HSL components and the light's packed unsigned value, and returns that value as
 * decimal text.
 */
namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public partial class RGBLight : SceneGraph.Base
        {
            /// <summary>
            /// Uses the same packing as ColorPreset: hue*180 in byte 2, with saturation and
            /// lightness percentages in bytes 1 and 0. For example, 1.0, 1.0 and 0.5 give 180*65536
            /// + 100*256 + 50 = 11822130. The callback fires even if the value did not change.
            /// While the scene recorder is recording, the packed value is logged as text under this
            /// node's reference.
            /// </summary>
            public void SetHSLValue(double h, double s, double l, bool isOn)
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

                if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
                {
                    scene.sceneRecorder.Add(this.reference, m_value.ToString());
                }
            }

            public void GetHSLValue(out double h, out double s, out double l, out bool isOn)
            {
                h = (float)(m_value >> 16 & 0xFF) * 2.0f / 360.0f;
                s = (float)(m_value >> 8 & 0xFF) / 100.0f;
                l = (float)(m_value & 0xFF) / 100.0f;
                isOn = false;
            }

            public override string ValueToString()
            {
                return m_value.ToString();
            }
        }
    }
}
