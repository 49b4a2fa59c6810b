/*
 * Defines a two-state node whose byte value arrives either from an incoming frame or from a local
 * call. Frame values notify listeners with EChanger.Eve. Local values go through SetValue(byte),
 * which marks the node as waiting for a response, notifies with EChanger.Model and feeds the scene
 * recorder. Clone and CopyFrom reuse that local path.
 */
using System;

using syvelin;
using syvelin.Eden;

namespace syvelin
{
    namespace Eden
    {
        public partial class SceneGraph
        {

            // *************************************************************************
            // NODE : Switch
            // *************************************************************************
            public class Switch : Base
            {
                public override EType eType
                {
                    get { return EType.Switch; }
                }

                public bool reversed = false;
                public ESwitchMode switchMode = ESwitchMode.Normal;

                /// <summary>
                /// Read-only. Writes go through one of the SetValue overloads.
                /// </summary>
                public byte value
                {
                    get { return this.m_value; }
                }

                private byte m_value = 0;

                public Switch(Scene scene) : base(scene)
                {
                }

                public override void Init()
                {
                    base.Init();
                    this.reversed = false;
                    m_value = 0;
                }

                public override void CopyFrom(Base node)
                {
                    base.CopyFrom(node);

                    Switch switchNode = node as Switch;

                    if (switchNode != null)
                    {
                        this.switchMode = switchNode.switchMode;
                        this.reversed = switchNode.reversed;
                        // Copies through SetValue(byte), so the copied value counts as a local
                        // change. After Clone's Init has set m_value to 0, copying a 1 notifies,
                        // sets the waiting flag and records. Copying a 0 does nothing unless
                        // withoutCache is set.
                        this.SetValue(switchNode.value);
                    }
                }

                public override Base Clone()
                {
                    Switch clonedNode = new Switch(this.scene);
                    clonedNode.Init();
                    clonedNode.CopyFrom(this);
                    return clonedNode;
                }

                public override string ToString()
                {
                    return String.Format("[Switch] type={0},reference={1},name={2}",
                        this.eType, this.reference, this.name);
                }

                #region Public methods

                /// <summary>
                /// Ignores case. Value 0 matches "0", "false" or "off", and value 1 matches "1",
                /// "true" or "on", so "ON" with value 1 gives true. Any other byte value matches
                /// nothing.
                /// </summary>
                public override bool HasValueEqualTo(string strCompare)
                {
                    bool isEqual = false;

                    string strLocalCompare = strCompare.ToLower();

                    switch (this.m_value)
                    {
                    case 0x00:
                        {
                            isEqual = strLocalCompare == "0" || strLocalCompare == "false" || strLocalCompare == "off";
                            break;
                        }

                    case 0x01:
                        {
                            isEqual = strLocalCompare == "1" || strLocalCompare == "true" || strLocalCompare == "on";
                            break;
                        }
                    }

                    return isEqual;
                }

                /// <summary>
                /// Takes the switch state from a byte frame.
                /// </summary>
                /// <param name="frame"></param>
                public override void SetValue(IFrame frame)
                {
                    // Physical and Response frames clear the flag that SetValue(byte) set, which
                    // ends the wait for a reply.
                    if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    {
                        m_isWaitingResponse = false;
                    }

                    // Only UChar frames change the value, and they notify even when the byte is
                    // the same as before. base.SetValue then runs for every frame type.
                    if (frame.typeValue == EValue.UChar)
                    {
                        m_value = frame.GetAsUChar();
                        if (this.m_onValueChangeCallback != null)
                        {
                            this.m_onValueChangeCallback(this, EChanger.Eve);
                        }
                    }

                    base.SetValue(frame);
                }

                /// <summary>
                /// Sets the switch state from the model and records it when recording.
                /// </summary>
                /// <param name="value"></param>
                public void SetValue(byte value)
                {
                    // Skipped when the value hasn't changed, unless withoutCache forces it, so
                    // setting the same value again gives no callback and no recording.
                    if (this.m_value != value || withoutCache == true)
                    {
                        this.m_value = value;
						m_isWaitingResponse = true;

                        if (this.m_onValueChangeCallback != null)
                        {
                            this.m_onValueChangeCallback(this, EChanger.Model);
                        }

						// Recorded as the reference together with the value's decimal text, such
						// as "1".
						if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording == true)
						{
							scene.sceneRecorder.Add(this.reference, m_value.ToString(), false);
						}
                    }
                }

                public override string ValueToString()
                {
                    return this.m_value.ToString();
                }
                #endregion
            }
        }
    }
}
