/*
 * Defines several scene-graph node kinds as classes nested in SceneGraph, the enums those nodes
 * and the rest of the graph use, and a small SceneMath comparison helper. Most nodes follow one
 * round trip. SetValue(IFrame) clears the inherited m_isWaitingResponse flag when the frame's
 * scope is Physical or Response, stores the value if the frame carries one of the node's kind,
 * fires m_onValueChangeCallback with EChanger.Eve and then passes the frame to the base class. The
 * local setters go the other way: they store a value, set m_isWaitingResponse to true and fire the
 * callback with EChanger.Model, and the Dimmer setters also add the change to the scene's recorder
 * while it records. Each Clone override builds a new node on the same scene and calls Init before
 * CopyFrom, so Init's resets come first and the copied state lands on top. Favorites, CustomWidget
 * and MapTemplate also look up other nodes in the owning scene by reference.
 */
using System.Collections.Generic;

namespace syvelin.Eden
{
    /// <summary>
    /// Contient les données d'une scene
    /// </summary>
    public partial class SceneGraph
    {
        /// <summary>
        /// View modes for a component's GUI. The values are explicit, so the numbers stay fixed if
        /// members are reordered; Widget and Unknown sit below zero, outside the 0 to 7 run of the
        /// other modes.
        /// </summary>
        public enum EComponentGuiViewMode
        {
            Widget = -1,
            Classic = 0,
            Modal = 1,
            TextOnly = 2,
            Hidden = 3,
            KeepOpened = 4,
            ClassicWithText = 5,
            Center = 6,
            Trigger = 7,
            Unknown = -2,
        }
        public partial class Dimmer : SceneGraph.Base
        {
            /// <summary>
            /// Cached power state. byte.MaxValue marks it as not yet known, and GetPowerValue then
            /// reads the power switch's value instead; SetValue(IFrame) and SetPowerValue overwrite
            /// it.
            /// </summary>
            private byte m_power_value = byte.MaxValue;
            private float m_intensity_value = float.MinValue;

            /// <summary>
            /// power and intensity stay null until they are assigned from outside; while they are
            /// null, no frame is matched to them and the getters return the marker values
            /// unchanged.
            /// </summary>
            public Dimmer(SceneGraph.Scene scene)
                : base(scene)
            {
                this.power = null;
                this.intensity = null;
            }

            public override void Init()
            {
                base.Init();
            }

            /// <summary>
            /// Copies the base state, then takes deep copies of the other dimmer's power switch and
            /// intensity slider rather than sharing them, and finally copies its two values. If
            /// node is not a Dimmer, only the base copy happens.
            /// </summary>
            public override void CopyFrom(SceneGraph.Base node)
            {
                base.CopyFrom(node);
                SceneGraph.Dimmer dimmer = node as SceneGraph.Dimmer;
                if (dimmer != null)
                {
                    this.power = dimmer.power.Clone() as SceneGraph.Switch;
                    this.intensity = dimmer.intensity.Clone() as SceneGraph.Slider;

                    // The children are assigned before the values because SetIntensityValue writes
                    // into this.intensity. The values pass through the public setters, so each
                    // value that differs from the copy's cached one sets m_isWaitingResponse, sets
                    // lastChanger, fires the Model callback if one is set and is recorded while
                    // recording. The values are read through the getters, so a source that still
                    // holds a marker supplies its child control's stored value.
                    SetIntensityValue(dimmer.GetIntensityValue());
                    SetPowerValue(dimmer.GetPowerValue());
                }
            }

            /// <summary>
            /// Init runs before CopyFrom so that the base resets cannot wipe the copied children
            /// and values. The clone shares this node's scene.
            /// </summary>
            public override SceneGraph.Base Clone()
            {
                SceneGraph.Dimmer dimmer = new SceneGraph.Dimmer(this.scene);
                dimmer.Init();
                dimmer.CopyFrom(this);
                return dimmer;
            }

            public override string ToString()
            {
                return string.Format("[Dimmer] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            /// <summary>
            /// Routes a frame by its parameterID. A match with the power switch's reference stores
            /// a byte, a match with the intensity slider's reference stores a float, and either
            /// match fires the Eve callback. The comparison uses parameterID.ToString(), so for a
            /// numeric parameterID of 42 only a reference written "42" matches.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                // Physical and Response frames end the wait that a local setter started. Other
                // scopes leave m_isWaitingResponse as it is, but the value they carry is still
                // applied below.
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                // Power is tested first, so if both children shared a reference, only the power
                // value would be updated.
                if (this.power != null && this.power.reference == frame.parameterID.ToString())
                {
                    this.m_power_value = frame.GetAsUChar();
                    if (this.m_onValueChangeCallback != null)
                        this.m_onValueChangeCallback(this, SceneGraph.EChanger.Eve);
                }
                else if (this.intensity != null && this.intensity.reference == frame.parameterID.ToString())
                {
                    this.m_intensity_value = frame.GetAsFloat();
                    if (this.m_onValueChangeCallback != null)
                        this.m_onValueChangeCallback(this, SceneGraph.EChanger.Eve);
                }
                // The base handler sees every frame, matched or not.
                base.SetValue(frame);
            }

            /// <summary>
            /// Local change of the power state. An unchanged value returns at once, with no
            /// callback, no waiting flag and no recorder entry. Any other value marks the node as
            /// waiting until a Physical or Response frame arrives.
            /// </summary>
            public void SetPowerValue(byte value)
            {
                if (this.m_power_value == value)
                    return;
                this.m_power_value = value;
                this.lastChanger = this.power;
                this.m_isWaitingResponse = true;
                if (this.m_onValueChangeCallback != null)
                    this.m_onValueChangeCallback(this, SceneGraph.EChanger.Model);
                // Recording needs both a recorder on the scene and an active recording. The entry
                // pairs the power switch's reference with the value as decimal text, so 1 becomes
                // "1".
                if (this.scene.sceneRecorder == null || !this.scene.sceneRecorder.isRecording)
                    return;
                this.scene.sceneRecorder.Add(this.power.reference, this.m_power_value.ToString(), false);
            }

            /// <summary>
            /// Same flow as SetPowerValue, applied to the intensity, with the slider kept in step:
            /// the new value is pushed into this.intensity before the node is marked as waiting.
            /// Equality is an exact float comparison, so setting the same number twice only acts
            /// the first time.
            /// </summary>
            public void SetIntensityValue(float value)
            {
                if (this.m_intensity_value == value)
                    return;
                this.m_intensity_value = value;
                this.intensity.SetValue(value);
                this.lastChanger = this.intensity;
                this.intensity.SetValue(this.m_intensity_value);
                this.m_isWaitingResponse = true;
                if (this.m_onValueChangeCallback != null)
                    this.m_onValueChangeCallback(this, SceneGraph.EChanger.Model);
                if (this.scene.sceneRecorder == null || !this.scene.sceneRecorder.isRecording)
                    return;
                // float.ToString() uses the current culture, so the recorded text for 0.5 can be
                // "0.5" or "0,5" depending on the machine's settings.
                this.scene.sceneRecorder.Add(this.intensity.reference, this.m_intensity_value.ToString(), false);
            }

            /// <summary>
            /// While the cache still holds byte.MaxValue and a power switch is set, the switch's
            /// value is copied into the cache. Once the cached value differs from byte.MaxValue,
            /// later reads skip the switch.
            /// </summary>
            public byte GetPowerValue()
            {
                if (this.m_power_value == byte.MaxValue && this.power != null)
                    this.m_power_value = this.power.value;
                return this.m_power_value;
            }

            public float GetIntensityValue()
            {
                // float.MinValue is the "not yet known" sentinel set at construction, so the first
                // read falls back to the intensity slider's stored value.
                if (this.m_intensity_value == float.MinValue && this.intensity != null)
                    this.m_intensity_value = this.intensity.value;
                return this.m_intensity_value;
            }
        }

        /// <summary>
        /// Groups the nodes that make up a power meter: the active power and energy readings, a
        /// chart for each, and a maxPower figure. It keeps no value of its own; its SetValue only
        /// ends the response wait and passes the frame on.
        /// </summary>
        public class PowerMeter : SceneGraph.Base
        {
            public SceneGraph.Base activePower;
            public SceneGraph.Base activeEnergy;
            public SceneGraph.Chart powerChart;
            public SceneGraph.Chart energyChart;
            public float maxPower;
            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.PowerMeter;
                }
            }

            public PowerMeter(SceneGraph.Scene scene)
                : base(scene)
            {
                this.activePower = null;
                this.activeEnergy = null;
                this.powerChart = null;
                this.energyChart = null;
            }

            public override void Init()
            {
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[PowerMeter] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                base.SetValue(frame);
            }
        }

        /// <summary>
        /// Holds a JSON list of component ids as a string and resolves it into the matching scene
        /// nodes in favoriteList.
        /// </summary>
        public class Favorites : SceneGraph.Base
        {
            /// <summary>
            /// Rebuilt from m_value by UpdateFavoritesList. It holds the nodes themselves, in the
            /// order their ids appear in the JSON array.
            /// </summary>
            public List<SceneGraph.Base> favoriteList = new List<SceneGraph.Base>();
            private string m_value = "";
            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.Favorites;
                }
            }

            public Favorites(SceneGraph.Scene scene)
                : base(scene)
            {
            }

            /// <summary>
            /// Replaces the list object rather than clearing it, so code that holds the old list
            /// keeps its old contents.
            /// </summary>
            public override void Init()
            {
                base.Init();
                this.m_value = "";
                this.favoriteList = new List<SceneGraph.Base>();
            }

            public override string ToString()
            {
                return string.Format("[Favorites] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            /// <summary>
            /// Both sides are lower-cased, so the comparison ignores letter case. The argument must
            /// be non-null.
            /// </summary>
            public override bool HasValueEqualTo(string strCompare)
            {
                return this.m_value?.ToLower() == strCompare.ToLower();
            }

            public string value
            {
                get
                {
                    return this.m_value;
                }
            }

            /// <summary>
            /// Only text frames change the value. The Eve callback fires before UpdateFavoritesList
            /// runs, so a handler that reads favoriteList during the callback still sees the list
            /// built from the previous value.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                if (frame.typeValue == EValue.CharString)
                {
                    this.m_value = frame.GetAsString();
                    if (this.m_onValueChangeCallback != null)
                        this.m_onValueChangeCallback(this, SceneGraph.EChanger.Eve);

                    this.UpdateFavoritesList();
                }
                base.SetValue(frame);
            }

            /// <summary>
            /// Local change: an equal string returns early. favoriteList is not rebuilt here; it
            /// follows the new value only after UpdateFavoritesList is called.
            /// </summary>
            public void SetValue(string value)
            {
                if (!(this.m_value != value))
                    return;
                this.m_value = value;
                this.m_isWaitingResponse = true;
                if (this.m_onValueChangeCallback != null)
                    this.m_onValueChangeCallback(this, SceneGraph.EChanger.Model);
            }

            public override string ValueToString()
            {
                return this.m_value.ToString();
            }

            /// <summary>
            /// Expects a JSON array of objects such as [{"id":"a"},{"id":"b"}]. Each object's id is
            /// looked up in the scene, and missing ids, objects without an id and null entries are
            /// skipped, so if only a exists the list ends with one node. An empty or null value
            /// gives an empty list.
            /// </summary>
            public void UpdateFavoritesList()
            {
                this.favoriteList.Clear();
                this.favoriteList = new List<SceneGraph.Base>();
                try
                {
                    if (!string.IsNullOrEmpty(this.m_value))
                    {
                        // A null result from the parser leaves the list empty.
                        List<object> jsonArray = syvelinJson.ParseAsArray(this.m_value);
                        if (jsonArray != null)
                        {
                            // The foreach casts each element to Dictionary<string, object>. An
                            // element of any other type makes the cast throw, and the catch below
                            // turns that into a log line, keeping only the nodes added before it.
                            foreach (Dictionary<string, object> dictionary in jsonArray)
                            {
                                if (dictionary != null && dictionary.ContainsKey("id"))
                                {
                                    string reference = dictionary["id"].ToString();
                                    SceneGraph.Base componentByReference = this.scene.GetComponentByReference(reference);
                                    if (componentByReference != null)
                                        this.favoriteList.Add(componentByReference);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // A failure is only logged; the list keeps whatever was added before it.
                    Console.WriteLine("error on parsing favorites json: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Unit for irrigation timing. Minutes is 0 and is therefore the default of an unset field.
        /// </summary>
        public enum EIrrigationTimingType
        {
            Minutes,
            Seconds
        }

        /// <summary>
        /// Holds an irrigation state as a string, plus the zone switches and the timing unit.
        /// Values arrive in text frames and are echoed to the console; local changes go through
        /// SetValue(string).
        /// </summary>
        public class Irrigation : SceneGraph.Base
        {
            public List<SceneGraph.Switch> zonesList = new List<SceneGraph.Switch>();
            private string m_value = "";
            /// <summary>
            /// Init does not touch this field, so a reinitialised node keeps its timing unit, while
            /// a new node starts at Minutes.
            /// </summary>
            private SceneGraph.EIrrigationTimingType _timingType;
            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.Irrigation;
                }
            }

            public SceneGraph.EIrrigationTimingType timingType
            {
                get { return _timingType; }
                set { _timingType = value; }
            }

            public Irrigation(SceneGraph.Scene scene)
                : base(scene)
            {
            }

            /// <summary>
            /// Resets the value and swaps in a new, empty zone list.
            /// </summary>
            public override void Init()
            {
                base.Init();
                this.m_value = "";
                this.zonesList = new List<SceneGraph.Switch>();
            }

            public override string ToString()
            {
                return string.Format("[Irrigation] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            /// <summary>
            /// Matches without regard to letter case. A null stored value compares as null and
            /// never equals the lower-cased argument, and strCompare must not be null.
            /// </summary>
            public override bool HasValueEqualTo(string strCompare)
            {
                return this.m_value?.ToLower() == strCompare.ToLower();
            }

            public string value
            {
                get
                {
                    return this.m_value;
                }
            }

            /// <summary>
            /// Text frames replace the value and fire the Eve callback. Frames of other types only
            /// affect the wait flag and reach the base handler.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                if (frame.typeValue == EValue.CharString)
                {
                    this.m_value = frame.GetAsString();
                    Console.WriteLine("IRRIGATION VALUE: " + m_value);
                    if (this.m_onValueChangeCallback != null)
                        this.m_onValueChangeCallback(this, SceneGraph.EChanger.Eve);
                }
                base.SetValue(frame);
            }

            /// <summary>
            /// An unchanged string is ignored; a new one marks the node as waiting and fires the
            /// Model callback.
            /// </summary>
            public void SetValue(string value)
            {
                if (!(this.m_value != value))
                    return;
                this.m_value = value;
                this.m_isWaitingResponse = true;
                if (this.m_onValueChangeCallback != null)
                    this.m_onValueChangeCallback(this, SceneGraph.EChanger.Model);
            }

            public override string ValueToString()
            {
                return this.m_value.ToString();
            }
        }

        /// <summary>
        /// A light with a power switch, an intensity slider and a colour node, plus a lightType. It
        /// holds no scalar value of its own, so ValueToString is empty and SetValue only ends the
        /// response wait.
        /// </summary>
        public class HUELight : SceneGraph.Base
        {
            public SceneGraph.Switch virtualPower;
            public SceneGraph.Slider intensity;
            public SceneGraph.RGBLight color;
            /// <summary>
            /// Unknown until set, and reset to Unknown by Init.
            /// </summary>
            public SceneGraph.HUELightType lightType = HUELightType.Unknown;
            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.HUELight;
                }
            }

            public HUELight(SceneGraph.Scene scene)
                : base(scene)
            {
            }
            public override void Init()
            {
                base.Init();
                this.virtualPower = null;
                this.intensity = null;
                this.color = null;
                this.lightType = HUELightType.Unknown;
            }
            /// <summary>
            /// Unlike Dimmer.CopyFrom, this shares the child nodes instead of cloning them. A copy
            /// and its source point at the same switch, slider and colour objects, so a change made
            /// through one is seen by the other.
            /// </summary>
            public override void CopyFrom(SceneGraph.Base node)
            {
                base.CopyFrom(node);
                SceneGraph.HUELight hueLight = node as SceneGraph.HUELight;
                if (hueLight != null)
                {
                    this.virtualPower = hueLight.virtualPower;
                    this.intensity = hueLight.intensity;
                    this.color = hueLight.color;
                }
            }
            /// <summary>
            /// Init clears the three children before CopyFrom fills them from this node.
            /// </summary>
            public override SceneGraph.Base Clone()
            {
                SceneGraph.HUELight hueLight = new SceneGraph.HUELight(this.scene);
                hueLight.Init();
                hueLight.CopyFrom(this);
                return hueLight;
            }

            public override string ToString()
            {
                return string.Format("[HUELight] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                base.SetValue(frame);
            }

            public override string ValueToString()
            {
                return "";
            }
        }

        /// <summary>
        /// Same shape as HUELight without a light type: its child references are shared on copy and
        /// it has no value of its own.
        /// </summary>
        public class HUEGroup : SceneGraph.Base
        {
            public SceneGraph.Switch virtualPower;
            public SceneGraph.Slider intensity;
            public SceneGraph.RGBLight color;
            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.HUEGroup;
                }
            }

            public HUEGroup(SceneGraph.Scene scene)
                : base(scene)
            {
            }
            public override void Init()
            {
                base.Init();
                this.virtualPower = null;
                this.intensity = null;
                this.color = null;
            }
            public override void CopyFrom(SceneGraph.Base node)
            {
                base.CopyFrom(node);
                SceneGraph.HUEGroup hueGroup = node as SceneGraph.HUEGroup;
                if (hueGroup != null)
                {
                    this.virtualPower = hueGroup.virtualPower;
                    this.intensity = hueGroup.intensity;
                    this.color = hueGroup.color;
                }
            }
            public override SceneGraph.Base Clone()
            {
                SceneGraph.HUEGroup hueGroup = new SceneGraph.HUEGroup(this.scene);
                hueGroup.Init();
                hueGroup.CopyFrom(this);
                return hueGroup;
            }

            public override string ToString()
            {
                return string.Format("[HUEGroup] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                base.SetValue(frame);
            }

            public override string ValueToString()
            {
                return "";
            }
        }

        /// <summary>
        /// A custom widget with a text value, an integer width and height, a click pulse and an
        /// optional map template to open.
        /// </summary>
        public class CustomWidget : SceneGraph.Base
        {
            private string m_value = "";

            #region PROPERTIES
            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.CustomWidget;
                }
            }

            public string value
            {
                get { return m_value; }
            }
            #endregion

        	/// <summary>
        	/// Both start at 0 and Init resets them to 0.
        	/// </summary>
        	private int m_width;
        	private int m_heigth;
        	private SceneGraph.Pulse m_userClick;
            /// <summary>
            /// The template this widget opens. Only its reference is used, to find the matching
            /// templates in the scene.
            /// </summary>
            private SceneGraph.MapTemplate m_mapTemplateClick;

            public int width
        	{
        		get {
        			return this.m_width;
        		}
        		set { this.m_width = value; }
        	}

        	public int heigth
        	{
        		get {
        			return this.m_heigth;
        		}
        		set { this.m_heigth = value; }
        	}

            public SceneGraph.Pulse userClick
            {
                get { return m_userClick; }
                set { m_userClick = value; }
            }

            public SceneGraph.MapTemplate mapTemplateClick
            {
                get { return m_mapTemplateClick; }
                set { m_mapTemplateClick = value; }
            }

            public CustomWidget(SceneGraph.Scene scene): base(scene)
            {
            }

            /// <summary>
            /// Resets the value, the size and the click pulse; mapTemplateClick keeps its current
            /// value.
            /// </summary>
            public override void Init()
            {
        		base.Init();
        		m_value = "";
            	m_width = 0;
            	m_heigth = 0;
            	m_userClick = null;
            }
            public override string ToString()
            {
                return string.Format("[CustomWidget] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            /// <summary>
            /// Text frames set the value and fire the Eve callback; the base handler always runs
            /// afterwards.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;

                if (frame.typeValue == EValue.CharString)
                {
                    this.m_value = frame.GetAsString();
                    if (this.m_onValueChangeCallback != null)
                        this.m_onValueChangeCallback(this, SceneGraph.EChanger.Eve);
                }
                base.SetValue(frame);
            }
            public override string ValueToString()
            {
                return value;
            }
            /// <summary>
            /// Finds every scene component that shares the linked template's reference and calls
            /// the open callback of each one that is a MapTemplate, so several templates with that
            /// reference all open. Nothing happens without a linked template, and a template with
            /// no callback is skipped.
            /// </summary>
            public void OpenMapTemplate()
            {
                if (m_mapTemplateClick != null)
                {
                    foreach (SceneGraph.Base item in m_scene.GetComponentsByReference(m_mapTemplateClick.reference))
                    {
                        if (item is SceneGraph.MapTemplate)
                        {
                            SceneGraph.MapTemplate template = item as SceneGraph.MapTemplate;
                            if (template.onOpenSelected != null)
                            {
                                template.onOpenSelected();
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// A template view that holds components, a container size and position, colours, an
        /// optional component it shows, and an open callback the GUI can attach. Templates link to
        /// each other through ShowComponent: when one template's ShowComponent names another's
        /// reference, the second counts as a trigger, and opening the second runs the first one's
        /// callback.
        /// </summary>
        public class MapTemplate : SceneGraph.Base
        {
            private List<SceneGraph.Base> _components = new List<SceneGraph.Base>();
            private SceneGraph.SizePx _containerSize ;
            private SceneGraph.PositionPx _containerPosition;
            private SceneGraph.Base _showComponent;
            /// <summary>
            /// White, fully opaque defaults that last only until Init, which sets both colours to
            /// null.
            /// </summary>
            private SceneGraph.ColorByte _backgroundColor = new SceneGraph.ColorByte() { a = 255, r = 255, g = 255, b = 255 };
            private SceneGraph.ColorByte _borderColor = new SceneGraph.ColorByte() { a = 255, r = 255, g = 255, b = 255 };
            private bool _isTrigger;
            /// <summary>
            /// Parameterless callback that runs when a template is to be opened; it is set through
            /// onOpenSelected.
            /// </summary>
            public delegate void PtrOnMapTemplateOpenCallback();
            private PtrOnMapTemplateOpenCallback _onOpenSelected;

            public override SceneGraph.EType eType {
				get { return SceneGraph.EType.MapTemplate; }
			}

            public List<SceneGraph.Base> Components
            {
                get { return _components; }
                set { _components = value; }
            }

            public SceneGraph.SizePx ContainerSize
            {
                get { return _containerSize; }
                set { _containerSize = value; }
            }

            public SceneGraph.PositionPx ContainerPosition
            {
                get { return _containerPosition; }
                set { _containerPosition = value; }
            }

            public SceneGraph.Base ShowComponent
            {
                get { return _showComponent; }
                set { _showComponent = value; }
            }

            public SceneGraph.ColorByte BackgroundColor
            {
                get { return _backgroundColor; }
                set { _backgroundColor = value; }
            }

            public SceneGraph.ColorByte BorderColor
            {
                get { return _borderColor; }
                set { _borderColor = value; }
            }

            /// <summary>
            /// Computed on every read by walking all component lists in the scene. It is true when
            /// any MapTemplate's ShowComponent has this template's reference, including this
            /// template pointing at itself, and its cost grows with the number of components.
            /// </summary>
            public bool IsTrigger
            {
                get {
                    foreach (KeyValuePair<string, List<SceneGraph.Base>> comp in scene.components)
                    {
                        foreach (SceneGraph.Base item in comp.Value)
                        {
                            if (item.eType == SceneGraph.EType.MapTemplate)
                            {
                                var map = item as SceneGraph.MapTemplate;
                                if (map.ShowComponent != null && map.ShowComponent.reference == this.reference)
                                    return true;
                            }
                               
                        }
                    }
                    return false;
                }
       
            }

            public PtrOnMapTemplateOpenCallback onOpenSelected
            {
                get { return _onOpenSelected; }
                set { _onOpenSelected = value; }
            }


            public MapTemplate(SceneGraph.Scene scene) : base(scene)
            {
                
            }

            /// <summary>
            /// Clears all template state, including both colours; the open callback is left as it
            /// is.
            /// </summary>
            public override void Init()
            {
                base.Init();
                _components = new List<SceneGraph.Base>();
                _containerSize = null;
                _containerPosition = null;
                _showComponent = null;
                _backgroundColor = null;
                _borderColor = null;
                _isTrigger = false;
            }

            /// <summary>
            /// Copies only the base state, so a clone carries none of the template's components,
            /// container geometry, colours, shown component or callback; those stay at the values
            /// Init gave them.
            /// </summary>
            public override void CopyFrom(SceneGraph.Base node)
            {
                base.CopyFrom(node);
            }

            public override SceneGraph.Base Clone()
            {
                SceneGraph.MapTemplate item = new SceneGraph.MapTemplate(scene);
                item.Init();
                item.CopyFrom(this);
                return item;
            }

            public override string ToString()
            {
                return string.Format("[MapTemplate] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }
        	public override void SetValue(IFrame frame)
            {
				if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
					this.m_isWaitingResponse = false;

                base.SetValue(frame);
            }
            public override string ValueToString()
            {
                return "";
            }

            /// <summary>
            /// Opens the templates that show this one: every MapTemplate whose ShowComponent
            /// reference equals this reference has its callback run. This template's own callback
            /// runs only if it shows itself.
            /// </summary>
            public void OpenMapTemplate()
            {
                foreach (KeyValuePair<string, List<SceneGraph.Base>> comp in scene.components)
                {
                    foreach (SceneGraph.Base item in comp.Value)
                    {
                        if (item.eType == SceneGraph.EType.MapTemplate)
                        {
                            var map = item as SceneGraph.MapTemplate;
                            if(map.ShowComponent != null && map.ShowComponent.reference == this.reference && map.onOpenSelected != null)
                                 map.onOpenSelected();
                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// A PIN entry node with a text value and a digit count between 4 and 6.
        /// </summary>
        public class PinPad : SceneGraph.Base
        {
            private int _digits = 4;
            private string m_value = "";

            public int Digits
            {
                get { return _digits; }
                // Values outside 4 to 6 are ignored without error, so setting 8 keeps the previous
                // count, which is 4 by default.
                set
                {
                    if (value >= 4 && value <= 6)
                        _digits = value;
                }
            }

            /// <summary>
            /// Info node linked to the pad; this class only stores it.
            /// </summary>
            public SceneGraph.Info ValueFrom
            {
                get;
                set;
            }

            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.PinPad;
                }
            }

            public PinPad(SceneGraph.Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();
                this.m_value = "";
            }

            public override string ToString()
            {
                return string.Format("[PinPad] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            public override bool HasValueEqualTo(string strCompare)
            {
                return this.m_value?.ToLower() == strCompare.ToLower();
            }

            public string value
            {
                get
                {
                    return this.m_value;
                }
            }

            /// <summary>
            /// Text frames set the value and fire the Eve callback before the base handler runs.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                if (frame.typeValue == EValue.CharString)
                {
                    this.m_value = frame.GetAsString();
                    if (this.m_onValueChangeCallback != null)
                        this.m_onValueChangeCallback(this, SceneGraph.EChanger.Eve);
                }
                base.SetValue(frame);
            }

            /// <summary>
            /// No equality check here: every call, even with the current value, marks the node as
            /// waiting and fires the Model callback.
            /// </summary>
            public void SetValue(string value)
            {
                this.m_value = value;
                this.m_isWaitingResponse = true;
                if (this.m_onValueChangeCallback == null)
                    return;
                this.m_onValueChangeCallback(this, SceneGraph.EChanger.Model);
            }

            public override string ValueToString()
            {
                return this.m_value.ToString();
            }
        }

        /// <summary>
        /// A log node that holds a text value, with the same frame and local-setter flow as the
        /// other text nodes.
        /// </summary>
        public class Log : SceneGraph.Base
        {
            private string m_value = "";

            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.Log;
                }
            }

            public Log(SceneGraph.Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();
                this.m_value = "";
            }

            public override string ToString()
            {
                return string.Format("[Log] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            public override bool HasValueEqualTo(string strCompare)
            {
                return this.m_value?.ToLower() == strCompare.ToLower();
            }

            public string value
            {
                get
                {
                    return this.m_value;
                }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                if (frame.typeValue == EValue.CharString)
                {
                    this.m_value = frame.GetAsString();
                    if (this.m_onValueChangeCallback != null)
                        this.m_onValueChangeCallback(this, SceneGraph.EChanger.Eve);
                }
                base.SetValue(frame);
            }

            /// <summary>
            /// An equal string returns early, without a callback.
            /// </summary>
            public void SetValue(string value)
            {
                if (!(this.m_value != value))
                    return;
                this.m_value = value;
                this.m_isWaitingResponse = true;
                if (this.m_onValueChangeCallback == null)
                    return;
                this.m_onValueChangeCallback(this, SceneGraph.EChanger.Model);
            }

            public override string ValueToString()
            {
                return this.m_value.ToString();
            }
        }

        /// <summary>
        /// An event list node that holds a text value; its flow matches Log except for the setter.
        /// </summary>
        public class EventList : SceneGraph.Base
        {
            private string m_value = "";

            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.EventList;
                }
            }

            public EventList(SceneGraph.Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();
                this.m_value = "";
            }

            public override string ToString()
            {
                return string.Format("[EventList] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }

            public override bool HasValueEqualTo(string strCompare)
            {
                return this.m_value?.ToLower() == strCompare.ToLower();
            }

            public string value
            {
                get
                {
                    return this.m_value;
                }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    this.m_isWaitingResponse = false;
                if (frame.typeValue == EValue.CharString)
                {
                    this.m_value = frame.GetAsString();
                    if (this.m_onValueChangeCallback != null)
                        this.m_onValueChangeCallback(this, SceneGraph.EChanger.Eve);
                }
                base.SetValue(frame);
            }

            /// <summary>
            /// Like PinPad and unlike Log, this has no equality check, so repeating the same value
            /// still fires the Model callback.
            /// </summary>
            public void SetValue(string value)
            {
                this.m_value = value;
                this.m_isWaitingResponse = true;
                if (this.m_onValueChangeCallback == null)
                    return;
                this.m_onValueChangeCallback(this, SceneGraph.EChanger.Model);
            }

            public override string ValueToString()
            {
                return this.m_value.ToString();
            }
        }

        /// <summary>
        /// Wraps one SourceAudio node. There is no SetValue override, so frames go straight to the
        /// base handler and the response wait is not cleared here.
        /// </summary>
        public class Audio : SceneGraph.Base
        {
            public SceneGraph.SourceAudio audio;

            public override SceneGraph.EType eType
            {
                get
                {
                    return SceneGraph.EType.Audio;
                }
            }

            public Audio(SceneGraph.Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[Audio] type={0},reference={1},name={2}", this.eType, this.reference, this.name);
            }
        }

        /// <summary>
        /// Node kinds. The members have implicit values counted from Unknown = 0, so inserting a
        /// member anywhere but the end renumbers every later kind.
        /// </summary>
        public enum EType
        {
            Unknown,
            Scene,
            Group,
            Base,
            MainBar,
            TabBar,
            Image,
            Browser,
            BroadcastMessage,
            Switch,
            Pulse,
            Lock,
            Shutter,
            Slider,
            Tuner,
            Thermostat,
            TimedThermostat,
            Combo,
            Label,
            Info,
            InfoColor,
            InfoText,
            DatePicker,
            TimeInterval,
            IPCamera,
            RGBLight,
            ColorPreset,
            RemoteScenario,
            Chart,
            Scenario,
            Seeker,
            BarGraph,
            Time,
            WeekTimer,
            WeekTimerCalendar,
            WidgetDimmer,
            WidgetThermostat,
            Shell,
            RemoteControl,
            KeyPad,
            NavigationPad,
            MultimediaDevice,
            ListView,
            Web,
            GoTo,
            Clima,
            CheckIn,
            TextEntry,
            Dynamic,
            Seat,
            LogicDataTunnel,
            MediaController,
            Form,
            TimerEditor,
            IPCameraImage,
            DynamicWebPage,
            IBeacon,
            PowerMeter,

            Dimmer,
            Favorites,
            Irrigation,

            AccessControlZone,
            AccessControlGate,
            AccessControlReader,
            HUELight,
            HUEGroup,
            CustomWidget,
            MapTemplate,
            PinPad,
            Log,
            EventList,
            Audio,
            MenuRow,
        }

        public enum ELockPasswordRequest
        {
            Always,
            Activation,
            Deactivation,
            Unknown
        }

        public enum EChartViewType
        {
            Day,
            Week,
            Month,
            Year,
            Unknown
        }

        public enum ESeekerValue
        {
            Idle,
            PrevPlay,
            PrevStop,
            NextPlay,
            NextStop
        }

        /// <summary>
        /// Close is set to 1, so Stop and Open follow as 2 and 3. An unset field, whose default is
        /// 0, therefore holds none of the named values.
        /// </summary>
        public enum EShutterValue
        {
            Close = 1,
            Stop,
            Open,
        }

        /// <summary>
        /// Switch send modes; Normal is 0 and so is the default.
        /// </summary>
        public enum ESwitchMode
        {
            Normal,
            SendOnlyOn,
            SendOnlyOff
        }

        /// <summary>
        /// Only Eve, Model and Engine have distinct values: 0, 1 and 2. Because the aliases equal
        /// Eve, a switch cannot list Eve and an alias as separate cases, and Enum.ToString on 0 may
        /// return any of the names that share it.
        /// </summary>
        public enum EChanger
        {
            Eve,
            Model,
            Engine,
            // Other names of Eve: the handlers read a change from the server under these names, and
            // nothing sets any value but Eve (the server) and Model (a local change).
            Controller = Eve,
            View = Eve,
            User = Eve,
            Logic = Eve,
            Graphics = Eve,
            Gui = Eve,
            Remote = Eve,
            Core = Eve,
            Scene = Eve,
            SceneNode = Eve,
            Main = Eve,
            None = Eve,
            EVE = Eve,
            Server = Eve,
            GUI = Eve,
            EChangerNone = Eve
        }

        public enum EIPCameraFormat
        {
            Mpeg4,
            Mjpeg,
            Jpeg,
            Auto,
            Unknown
        }

        public enum EGfxStyle
        {
            Icon,
            Row
        }

        public enum HUELightType
        {
            RGB,
            White,
            Unknown
        }
    }

    /// <summary>
    /// Holds static comparison helpers.
    /// </summary>
    public class SceneMath
    {
        public enum EOperands
        {
            Equal,
            EqualLower,
            EqualGreather,
            Lower,
            Greather,
        }
        /// <summary>
        /// Returns the result of comparing two values with the given operand. Only Equal is
        /// handled; every other operand, and any exception such as one from a null argument, is
        /// logged and yields false.
        /// </summary>
        public static bool SimpleLogic(SceneMath.EOperands eOperand, object left, object right)
        {
            bool result = false;
            try
            {
                switch (eOperand)
                {
                    case SceneMath.EOperands.Equal:
                        // Compares the text forms, so values of different types can match: 5 and
                        // "5" both give "5" and return true.
                        result = (left.ToString() == right.ToString());
                        break;
                    default:
                        throw new syvelinException(EError.NotImplemented, "Operand " + eOperand + " not implemented");
                }
            }
            catch (System.Exception ex)
            {
                // The exception is written to the console, and result keeps its starting value of
                // false.
                Console.WriteLine(ex);
            }
            return result;
        }
    }
}
