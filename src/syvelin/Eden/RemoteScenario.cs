/*
 * Drives a remote scenario node that records, plays and saves sequences of component values
 * through the scene recorder and a logic command. Local calls to SetValue(ESceneRecorderState)
 * coordinate with the shared recorder, fill in m_logicCommand and report EChanger.Model. The
 * logic-frame overload reads replies, rebuilds the list of recorded steps from remotescenario_get
 * and reports EChanger.Eve. Init must run with scene.sceneRecorder set, because it subscribes to
 * the recorder's state changes so that a recording stopped elsewhere also stops this node.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        /// <summary>
        /// One recorded step: a cloned component carrying the recorded value, plus the step's
        /// duration taken from ms_duration.
        /// </summary>
        public class RemoteScenarioSummary
        {
            private int _duration;
            private Base _component;

            public int duration
            {
                get { return _duration; }
                set { _duration = value; }
            }

            public Base component
            {
                get { return _component; }
                set { _component = value; }
            }
        }

        public partial class RemoteScenario : SceneGraph.Base
        {
            /// <summary>
            /// Stays null until the first remotescenario_get reply that carries a scenario array.
            /// Each such reply replaces it with a new list.
            /// </summary>
            public List<SceneGraph.RemoteScenarioSummary> components;

            public override EType eType { get { return EType.RemoteScenario; } }
            /// <summary>
            /// Reused for every state change. Each SetValue(ESceneRecorderState) call overwrites
            /// its command, arguments and wantsReturn flag.
            /// </summary>
            private LogicCommand m_logicCommand = new LogicCommand();
            private ESceneRecorderState m_value = ESceneRecorderState.Unknown;
            private ESceneRecorderPlayMode m_playMode = ESceneRecorderPlayMode.Unknown;
            /// <summary>
            /// Cleared when a remotescenario_set reply is handled. Set as soon as a
            /// remotescenario_get reply is handled, even if reading its list then fails.
            /// </summary>
            private bool _isListReady = false;
            public bool isListReady { get { return _isListReady; } }

            public RemoteScenario(Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();
                m_isLogicComponent = true;
                m_value = ESceneRecorderState.Unknown;
                m_logicCommand.Init();

                // scene.sceneRecorder is used here without a null check, so it must exist before
                // Init. Each Init call adds another handler to this event.
                scene.sceneRecorder.onRecordingStateChange += delegate (ESceneRecorderState eState)
                {
                    // Only a recorder stop seen while this node is Recording sends the node to
                    // Stop. Other states ignore the event.
                    if (eState == ESceneRecorderState.Stop)
                    {
                        if (m_value == ESceneRecorderState.Recording)
                        {
                            Console.WriteLine("SET VALUE STOP ON RECORDING STATE CHANGE OF: " + reference);
                            this.SetValue(ESceneRecorderState.Stop);
                        }
                    }
                };

            }

            public override string ToString()
            {
                return string.Format("[RemoteScenario] type={0},reference={1},name={2}", eType, reference, name);
            }

            public LogicCommand logicCommand { get { return m_logicCommand; } }

            public ESceneRecorderPlayMode playMode
            {
                get { return m_playMode; }
                // Also forwards the mode to the scene recorder when there is one, so the recorder
                // uses the mode from the latest reply or local choice.
                set
                {
                    m_playMode = value;
                    if (scene.sceneRecorder != null)
                    {
                        scene.sceneRecorder.playMode = m_playMode;
                    }
                }
            }

            public ESceneRecorderState value { get { return m_value; } }

            /// <summary>
            /// The command is rebuilt on every call, even when the state does not change. The
            /// stored state, the waiting flag and the callbacks change only when the state differs.
            /// </summary>
            public void SetValue(ESceneRecorderState eState)
            {
                // Starting or stopping a recording first ends any recording owned by another
                // reference. Every RemoteScenario registered under the recorder's pid is set to
                // Stop, and then the recorder is stopped. In that nested call the pid equals the
                // node's own reference, so it skips this block and does not recurse further.
                if (eState == ESceneRecorderState.Stop || eState == ESceneRecorderState.Recording)
                {
                    if (scene.sceneRecorder.isRecording)
                    {
                        if (scene.sceneRecorder.pid != this.reference)
                        {
                            string reference = scene.sceneRecorder.pid;
                            if (scene.components.ContainsKey(reference))
                            {
                                List<Base> components = scene.components[reference];
                                for (int i = 0; i < components.Count; i++)
                                {
                                    Base c = components[i];
                                    if (c.eType == EType.RemoteScenario)
                                    {
                                        Console.WriteLine("SET VALUE STOP BEACUSE IS IN RECORDING OF: " + this.reference);
                                        (c as RemoteScenario).SetValue(ESceneRecorderState.Stop);
                                    }
                                }
                            }
                            scene.sceneRecorder.Stop();
                        }
                    }
                }

                // Play sets the command to value 1, while Recording and Stop set value 0; none of
                // these asks for a return. StopAndSave sets remotescenario_set with the whole
                // recording and asks for a return. Recording also starts the scene recorder under
                // this node's reference.
                switch (eState)
                {
                    case ESceneRecorderState.Play:
                        Console.WriteLine("PLAY: " + this.reference);
                        m_logicCommand.wantsReturn = false;
                        m_logicCommand.command = "remotescenario_value_set";
                        m_logicCommand.args = "{\"value\":\"1\"}";
                        break;
                    case ESceneRecorderState.Recording:
                        Console.WriteLine("RECORDING: " + this.reference);
                        m_logicCommand.wantsReturn = false;
                        m_logicCommand.command = "remotescenario_value_set";
                        m_logicCommand.args = "{\"value\":\"0\"}";
                        scene.sceneRecorder.Start(this.reference);
                        break;
                    case ESceneRecorderState.Stop:
                        Console.WriteLine("STOP: " + this.reference);
                        m_logicCommand.wantsReturn = false;
                        m_logicCommand.command = "remotescenario_value_set";
                        m_logicCommand.args = "{\"value\":\"0\"}";
                        break;
                    case ESceneRecorderState.StopAndSave:
                        Console.WriteLine("STOP AND SAVE: " + this.reference);
                        m_logicCommand.wantsReturn = true;
                        m_logicCommand.command = "remotescenario_set";
                        // The recording is turned into the command arguments before the recorder
                        // is stopped.
                        m_logicCommand.args = scene.sceneRecorder.ToLogicString(false);
                        scene.sceneRecorder.Stop();
                        break;
                }
                if (m_value != eState)
                {
                    Console.WriteLine("Model send "+eState+" before was "+m_value);
                    bool wasRecording = m_value == ESceneRecorderState.Recording;
                    m_value = eState;
                    m_isWaitingResponse = true;

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }

                    // Entering or leaving Recording is treated as already answered. The waiting
                    // flag is cleared at once, and a second callback reports EChanger.Eve right
                    // after the Model one. For example, going from Recording to Stop fires Model
                    // and then Eve.
                    if (m_value == ESceneRecorderState.Recording || wasRecording)
                    {
                        Console.WriteLine("Eve response Recording for forward compatibilities");
                        m_isWaitingResponse = false;
                        if (m_onValueChangeCallback != null)
                        {
                            m_onValueChangeCallback(this, EChanger.Eve);
                        }
                    }
                }
            }

            /// <summary>
            /// Handles replies from the logic side. When the base overload returns true, this
            /// method returns false and changes nothing. Otherwise it works out a new state from
            /// the command type, stores it, clears the waiting flag, fires the EChanger.Eve
            /// callback and returns true, even for command types it does not recognise.
            /// </summary>
            public override bool SetValue(IEdenLogicParser sender, IEdenLogicFrame source, string senderCommand, uint parameterID, int mid, string strCommandType, Dictionary<string, object> jsonArgs)
            {
                Console.WriteLine("[" + this.name + "][" + strCommandType + "][" + source + "]");
                if (base.SetValue(sender, source, senderCommand, parameterID, mid, strCommandType, jsonArgs))
                {
                    return false;
                }

                ESceneRecorderState newState = m_value;

                if (strCommandType == "remotescenario_set")
                {
                    newState = ESceneRecorderState.StopAndSave;
                    _isListReady = false;
                }
                else if (strCommandType == "remotescenario_value_set" || strCommandType == "remotescenario_value_get")
                {
                    if (jsonArgs.ContainsKey("value"))
                    {
                        int value = 0;
                        if (Int32.TryParse(syvelinJson.GetValueAsString(jsonArgs["value"]), out value))
                        {
                            // Only zero and nonzero are told apart: 0 casts to the enum's value 0,
                            // and any other number, such as 2, casts to value 1. A missing or
                            // non-numeric value keeps the current state.
                            newState = (ESceneRecorderState)(value == 0 ? 0 : 1);
                        }
                    }
                }
                else if (strCommandType == "remotescenario_get")
                {
                    _isListReady = true;
                    try {
                        // A missing scenario key throws and is caught below. Steps added before
                        // any exception stay in the new list.
                        List<object> arr = syvelinJson.GetArray(jsonArgs["scenario"]);
                        if (arr != null)
                        {
                            components = new List<SceneGraph.RemoteScenarioSummary>();
                            // Each element must be a string-keyed dictionary. Any other element
                            // throws and ends reading at that point.
                            foreach (Dictionary<string, object> dict in arr)
                            {
                                // Entries missing any of pid, value or ms_duration add no step,
                                // but can still set the play mode below.
                                if (dict.ContainsKey("pid") && dict.ContainsKey("value") && dict.ContainsKey("ms_duration"))
                                {
                                    // The recorded value is applied to a clone of the component
                                    // found by pid. If the lookup gives null, the Clone call
                                    // throws and reading ends at the catch.
                                    Base component = scene.GetComponentByReference(dict["pid"].ToString()).Clone();
                                    string value = dict["value"].ToString();

                                    // Each type parses the text into the width its SetValue
                                    // expects: byte, float or uint. A value that fails to parse
                                    // leaves the clone at its copied value. The listed display and
                                    // info types keep the clone as it is, yet every matching entry
                                    // still becomes a step.
                                    switch (component.eType)
                                {
                                    case EType.Switch:
                                        {
                                            byte vByte = 0;
                                            if (Byte.TryParse(value, out vByte))
                                            {
                                                (component as Switch).SetValue(vByte);
                                            }

                                            break;
                                        }
                                    case EType.Pulse:
                                        {
                                            byte vByte = 0;
                                            if (Byte.TryParse(value, out vByte))
                                            {
                                                (component as Pulse).SetValue(vByte);
                                            }

                                            break;
                                        }
                                    case EType.Lock:
                                        {
                                            byte vByte = 0;
                                            if (Byte.TryParse(value, out vByte))
                                            {
                                                (component as Lock).SetValue(vByte);
                                            }

                                            break;
                                        }
                                    case EType.Shutter:
                                        {
                                            byte vByte = 0;
                                            if (Byte.TryParse(value, out vByte))
                                            {
                                                (component as Shutter).SetValue((EShutterValue)(vByte));
                                            }

                                            break;
                                        }
                                    case EType.Combo:
                                        {
                                            byte vByte = 0;
                                            if (Byte.TryParse(value, out vByte))
                                            {
                                                (component as Combo).SetValue(vByte);
                                            }

                                            break;
                                        }
                                    case EType.Slider:
                                        {
                                            float vFloat = 0.0f;
                                            if (float.TryParse(value, out vFloat))
                                            {
                                                (component as Slider).SetValue(vFloat);
                                            }

                                            break;
                                        }
                                    case EType.Tuner:
                                        {
                                            float vFloat = 0.0f;
                                            if (float.TryParse(value, out vFloat))
                                            {
                                                (component as Tuner).SetValue(vFloat);
                                            }

                                            break;
                                        }
                                    case EType.Thermostat:
                                        {
                                            float vFloat = 0.0f;
                                            if (float.TryParse(value, out vFloat))
                                            {
                                                (component as Thermostat).SetValue(vFloat);
                                            }

                                            break;
                                        }
                                    case EType.TimedThermostat:
                                        {
                                            byte vByte = 0;
                                            if (Byte.TryParse(value, out vByte))
                                            {
                                                (component as TimedThermostat).SetValue(vByte);
                                            }

                                            break;
                                        }
                                    case EType.Scenario:
                                        {
                                            byte vByte = 0;
                                            if (Byte.TryParse(value, out vByte))
                                            {
                                                (component as Scenario).SetValue(vByte);
                                            }

                                            break;
                                        }
                                    case EType.RGBLight:
                                        {
                                            uint vUInt = 0;
                                            if (UInt32.TryParse(value, out vUInt))
                                            {
                                                (component as RGBLight).SetValue(vUInt);
                                            }

                                            break;
                                        }
                                    case EType.ColorPreset:
                                        {
                                            uint vUInt = 0;
                                            if (UInt32.TryParse(value, out vUInt))
                                            {
                                                (component as ColorPreset).SetValue(vUInt);
                                            }

                                            break;
                                        }
                                    case EType.Seeker:
                                        {
                                            byte vByte = 0;
                                            if (Byte.TryParse(value, out vByte))
                                            {
                                                (component as Seeker).SetValue((ESeekerValue)(vByte));
                                            }

                                            break;
                                        }
                                    case EType.Label:
                                        break;
                                    case EType.Info:
                                        break;
                                    case EType.InfoColor:
                                        break;
                                    case EType.InfoText:
                                        break;
                                    case EType.DatePicker:
                                        break;
                                    case EType.TimeInterval:
                                        break;
                                    case EType.IPCamera:
                                        break;
                                    case EType.RemoteScenario:
                                        break;
                                    case EType.Chart:
                                        break;
                                    case EType.Dimmer:
                                        break;
                                    }

                                    int ms_duration = 0;
                                    // A duration that is not an integer is stored as 0.
                                    int.TryParse(dict["ms_duration"].ToString(), out ms_duration);
                                    components.Add(new RemoteScenarioSummary() {
                                        duration = ms_duration,
                                        component = component
                                    });
                                }

                                // Checked on every entry, so the last entry with a playMode key
                                // decides the mode. 0 gives Cicle, 1 gives Normal and anything
                                // else gives Unknown.
                                if(dict.ContainsKey("playMode"))
                                {
                                    switch (dict["playMode"].ToString())
                                    {
                                        case "0":
                                            this.playMode = ESceneRecorderPlayMode.Cicle;
                                            break;
                                        case "1":
                                            this.playMode = ESceneRecorderPlayMode.Normal;
                                            break;
                                        default:
                                            this.playMode = ESceneRecorderPlayMode.Unknown;
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    catch (Exception)
                    {
                        Console.WriteLine("ex on reading remotescenario_get json");
                    }
                }
                
                    // For remotescenario_get and unrecognised commands, newState is still the
                    // current state, so only the waiting flag and the Eve callback change.
                    m_value = newState;
                    m_isWaitingResponse = false;

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }

                return true;
            }

            public override string ValueToString()
            {
                // Writes the state's numeric enum value.
                return ((int)m_value).ToString();
            }

        }
    }
}
