/*
 * Holds the scene-graph component types: each keeps its own state, resets it in Init, and reports
 * changes through m_onValueChangeCallback. Frames from the device arrive through SetValue(IFrame).
 * A Physical or Response scope clears m_isWaitingResponse, and some frames notify listeners tagged
 * EChanger.Eve before the frame is handed on to Base. Local setters work the other way round: they
 * store the value, set m_isWaitingResponse, and notify with EChanger.Model. ListView keeps a
 * second, filtered list that it rebuilds when its filter or an item changes. RemoteScenario turns
 * a list of summaries into a recorder string and loads it into its logic command.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace syvelin.Eden
{
	public partial class SceneGraph
	{

		public partial class RemoteScenario : Base
		{
			/// <summary>
			/// Builds a scene recording from the given summaries and places it in m_logicCommand as
			/// "remotescenario_set" arguments. It then moves the state to StopAndSave and notifies
			/// listeners once or twice, depending on whether recording was in progress.
			/// </summary>
			public void UpdateRecordedList (System.Collections.Generic.List<RemoteScenarioSummary> list) 
			{
				SceneRecorder sr = new SceneRecorder();
				// The recorder is started on this component's reference before any entries are
				// added. It is stopped only after ToLogicString has produced the arguments, so the
				// string is taken while the recorder is still running.
				sr.Start(reference);

				//add cmp's
				foreach (RemoteScenarioSummary recordable in list) 
				{      
					// Null summaries and summaries without a component are skipped without error,
					// so an empty list still yields a command with no entries.
					if (recordable != null && recordable.component != null) 
					{
						System.Console.WriteLine("UPDATE RECORDED LIST --> ADD CMP " + recordable.component.reference);
						string strValue = recordable.component.ValueToString ();

						// For sliders, the text from ValueToString is replaced by the result of
						// GetValueNormalized. Every other component type is recorded with its
						// ValueToString text.
						if (recordable.component.eType == EType.Slider) 
						{
							strValue = ((Slider)recordable.component).GetValueNormalized().ToString ();
						}

						// Entries are added in list order, each with its own duration and false as
						// the third argument.
						sr.Add(recordable.component.reference, strValue, false, recordable.duration);
					}
				}

				//set new play mode
				sr.playMode = m_playMode;

				//send command to server
				m_logicCommand.wantsReturn = true; 
				m_logicCommand.command = "remotescenario_set";
				m_logicCommand.args = sr.ToLogicString(true);

				//stop recorder
				sr.Stop();


				// The previous state is captured before m_value is overwritten, because the check
				// after the first callback needs to know whether recording was active.
				bool recording = m_value == ESceneRecorderState.Recording;

				m_value = ESceneRecorderState.StopAndSave;
				m_isWaitingResponse = true;

				if (m_onValueChangeCallback != null) {
					// Listeners first see StopAndSave, tagged as a Model change.
					m_onValueChangeCallback(this, EChanger.Model);
				}

				// If the scenario was recording before the call, or the state is Recording again
				// after the Model callback, waiting ends and a second Eve notification follows.
				// Otherwise the component stays in StopAndSave, waiting for a response.
				if (m_value == ESceneRecorderState.Recording || recording ) {
					m_isWaitingResponse = false;
					if (m_onValueChangeCallback != null)
						m_onValueChangeCallback(this, EChanger.Eve);
				}
			}
		}


		/// <summary>
		/// A single float reading with display settings: a range, bar count, mode, direction, text
		/// visibility and four colors, plus a nested Info built on the same scene.
		/// </summary>
		public class BarGraph : Base
		{
			float m_value;
			public Info data;
			public float min;
			public float max;
			public int bars;
			public int mode;
			public int direction;


			public override EType eType { get { return EType.BarGraph; } }

			public float value { get { return m_value; } }

			public bool HideText { 
									get { return this.hide_text;  }
				 					set {this.hide_text = value; }
									}
			/// <summary>
			/// Defaults to true. Init resets neither this flag nor the four colors, so values
			/// assigned to them survive a reset.
			/// </summary>
			bool hide_text = true; 
			public ColorByte color1 = new ColorByte ();
			public ColorByte color2 = new ColorByte ();
			public ColorByte color3 = new ColorByte ();
			public ColorByte color4 = new ColorByte ();


			public BarGraph(Scene scene) : base(scene) 
			{
				data = new Info(scene);
			}

			/// <summary>
			/// Resets base state, the nested Info, and the range and layout numbers to zero. After
			/// Init, value is 0 and ValueToString gives "0".
			/// </summary>
			public override void Init() 
			{
				base.Init();
				data.Init();
				min = max = 0;
				bars = mode = direction = 0;
				m_value = 0;
			}

			public override string ToString() 
			{          
				return string.Format("[BarGraph] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			/// <summary>
			/// Only a changed value marks the component as waiting and notifies with Model. Calling
			/// SetValue(5) twice fires the callback once, because the comparison is exact float
			/// equality.
			/// </summary>
			public void SetValue(float value)
			{
				if(m_value != value) 
				{
					m_value = value;

					m_isWaitingResponse = true;
					if (m_onValueChangeCallback != null) m_onValueChangeCallback (this, EChanger.Model);	
				}	
			}
			/// <summary>
			/// Same change check as the overload above, but the caller picks the EChanger tag that
			/// listeners receive.
			/// </summary>
			public void SetValue(float value, EChanger eChanger)
			{
				if(m_value != value) 
				{
					m_value = value;

					m_isWaitingResponse = true;
					if (m_onValueChangeCallback != null) m_onValueChangeCallback (this, eChanger);	
				}	
			}

			/// <summary>
			/// float.ToString uses the current culture, so 0.5 may come out as "0,5" on some
			/// systems.
			/// </summary>
			public override string ValueToString() 
			{
				return m_value.ToString();
			}
		}

		public class Time : Base
		{
			public override EType eType { get { return EType.Time; } }

			/// <summary>
			/// Init clears this text back to "".
			/// </summary>
			public string value = "";



			public Time(Scene scene) : base(scene) 
			{}

			public override void Init() 
			{
				base.Init();
				value ="";
			}

			public override string ToString() 
			{          
				return string.Format("[Time] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class WeekTimer : Base
		{
			public override EType eType { get { return EType.WeekTimer; } }

			public bool isDefault;


			public WeekTimer(Scene scene) : base(scene) 
			{}

			public override void Init() 
			{
				base.Init();
				// Both fields are set after base.Init, so these values take precedence over
				// anything the base reset assigns to them.
				isDefault=false;
				m_isLogicComponent=false;
			}

			public override string ToString() 
			{          
				return string.Format("[WeekTimer] type={0},reference={1},name={2},default={3}",
				                     eType,reference, name,isDefault);
			}
		}

		public class WidgetThermostat : Base
		{
			public override EType eType { get { return EType.WidgetThermostat; } }

			public Info temperature;

			/// <summary>
			/// The Info child is created once here; Init resets it but never replaces it.
			/// </summary>
			public WidgetThermostat(Scene scene) : base(scene) 
			{
				temperature = new Info(scene);
			}

			public override void Init() 
			{
				base.Init();
				temperature.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[WeekTimerCalendar] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class WidgetDimmer : Base
		{
			public override EType eType { get { return EType.WidgetDimmer; } }

			public Switch power;
			public Slider intensity;

			/// <summary>
			/// Both children are created here and only reset in Init, so references to power and
			/// intensity stay valid across resets.
			/// </summary>
			public WidgetDimmer(Scene scene) : base(scene) 
			{
				power = new Switch(scene);
				intensity = new Slider(scene);
			}

			public override void Init() 
			{
				base.Init();
				power.Init ();
				intensity.Init ();
			}

			public override string ToString() 
			{          
				return string.Format("[WidgetDimmer] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class Shell : Base
		{
			public override EType eType { get { return EType.Shell; } }

			public Shell(Scene scene) : base(scene) 
			{}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[Shell] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class LogicDataTunnel : Base
		{
			public override EType eType { get { return EType.LogicDataTunnel; } }

			string m_value = "";

			public LogicDataTunnel(Scene scene) : base(scene) 
			{}

			public string value { get { return m_value; } }

			/// <summary>
			/// Holds the dictionary from the last successful parse. It is null before any string
			/// frame and after a failed parse. An empty string frame leaves the previous dictionary
			/// in place.
			/// </summary>
			Dictionary<string, object> m_json = null;
			public Dictionary<string, object> json 
			{
				get {return m_json;}
			}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[LogicDataTunnel] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			/// <summary>
			/// Only frames carry JSON; SetValue(string) below updates the text but leaves m_json as
			/// it was.
			/// </summary>
			public override void SetValue(IFrame frame)
			{
				// A Physical or Response frame ends the wait for a reply; frames of any other
				// scope leave m_isWaitingResponse unchanged.
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if(frame.typeValue == EValue.CharString)
				{
					m_value = frame.GetAsString();

					// A parse exception is swallowed and turned into a null dictionary, so a
					// malformed string still reaches the callback and base.SetValue.
					try
					{
						if(!string.IsNullOrEmpty(m_value))
						m_json = syvelinJson.Parse(m_value);
					}
					catch 
					{
						m_json = null;
					}

					// Listeners are notified on every CharString frame, even when the text is
					// unchanged. The notification comes after m_json is updated, so a callback can
					// read both.
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}		

			/// <summary>
			/// This setter has no equality check, unlike the string setters further down. Every
			/// call sets the waiting flag and notifies with Model.
			/// </summary>
			public void SetValue(string value)
			{
				m_value = value;
				m_isWaitingResponse = true;
				if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Model);
			}
		}

		public class RemoteControl: Base
		{
			public override EType eType { get { return EType.RemoteControl; } }

			/// <summary>
			/// Init does not clear this list, so the devices stay attached across resets.
			/// </summary>
			public List<MultimediaDevice> multimediaDevice = new List<MultimediaDevice>();

			public RemoteControl(Scene scene) : base(scene) 
			{}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[RemoteControl] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}
				// Only UChar frames notify listeners. Other value types just update the waiting
				// flag and pass through to Base.
				if(frame.typeValue == EValue.UChar)
				{
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}
		}

		public class MultimediaDevice: Base
		{
			public override EType eType { get { return EType.MultimediaDevice; } }

			public string title = "";
			public bool hideIcon;
			/// <summary>
			/// These child components are plain references; this class neither creates nor resets
			/// them.
			/// </summary>
			public NavigationPad navigator;
			public KeyPad keyPad;
			public Base more;

			public MultimediaDevice(Scene scene) : base(scene) 
			{}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[MultimediaDevice] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if(frame.typeValue == EValue.UChar)
				{
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			public void SetValue(int index, int option, int value)
			{		
			}		

		}

	    /// <summary>
	    /// Holds a list of child components and a text filter. components returns either the full
	    /// list or the subset whose HasValueEqualTo matches the filter.
	    /// </summary>
	    public class ListView: Base

		{

			public override EType eType { get { return EType.ListView; } }

			/// <summary>
			/// Called each time the filtered list is rebuilt, whether or not its contents actually
			/// changed.
			/// </summary>
			protected PtrOnComponentsChangeCallback m_onComponentsChangeCallback;
			public PtrOnComponentsChangeCallback onComponentsChangeCallback {
				get { return m_onComponentsChangeCallback;}
				set { m_onComponentsChangeCallback=value;}
			}

			public delegate void PtrOnComponentsChangeCallback(SceneGraph.ListView	sender);

			List <Base> m_components= new List<Base>();
			/// <summary>
			/// Rebuilt from scratch by update_filtered_components. It is only exposed through
			/// components while the filter is non-empty.
			/// </summary>
			List <Base> m_filteredComponents= new List<Base>();

			/// <summary>
			/// Returns the internal list instance, not a copy. When the filter is "" or null the
			/// full list is returned, even if a filtered list was built earlier.
			/// </summary>
			public IList<Base> components 
			{
				get { 
					IList<Base> returnValue =null;
					if (string.IsNullOrEmpty (m_filterValue)) {
						returnValue = m_components;
					} else {
						returnValue = m_filteredComponents;
					}
					return returnValue;
				}
			}

			/// <summary>
			/// Counts every added item, ignoring the filter. With 5 items and 2 matches,
			/// components.Count is 2 and totalComponents is 5.
			/// </summary>
			public int totalComponents 
			{
				get { return m_components.Count; }

			}


			string m_filterValue="";

			public string filterValue 
			{
				get { return m_filterValue; }
				set {

					// Assigning the current filter again does nothing. Any different value,
					// including "", rebuilds the filtered list and fires
					// onComponentsChangeCallback.
					if (value != m_filterValue) {
						m_filterValue = value;
						update_filtered_components ();
					}
			
				}
			}


			public ListView(Scene scene) : base(scene) 
			{
				
			}


			/// <summary>
			/// Adding an item does not rebuild the filtered list; the item is filtered only at the
			/// next rebuild. Adding the same item twice stores and subscribes it twice.
			/// </summary>
			public void AddComponent(Base component) {
				m_components.Add(component);

				component.onValueChangeCallback += onBaseItemChange;
			}



			/// <summary>
			/// Items are unsubscribed before the list is cleared so they stop calling back into
			/// this ListView. The filter is reset directly, bypassing the property, so no
			/// components-change callback fires.
			/// </summary>
			public override void Init() 
			{
				base.Init();
				foreach (Base cmp in m_components) {
					cmp.onValueChangeCallback -= onBaseItemChange;
				}
				m_components.Clear ();
				m_filteredComponents.Clear ();
				m_filterValue = "";

			}

			public override string ToString() 
			{          
				return string.Format("[ListView] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				// Only CharString frames notify value listeners; the child list is not touched by
				// frames.
				if(frame.typeValue == EValue.CharString)
				{
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			public void SetValue(int index, int option, int value)
			{		
			}

			/// <summary>
			/// Only Engine-tagged item changes trigger a rebuild. A Model or Eve change on an item
			/// leaves the filtered list as it was until the next Engine change or filter change.
			/// </summary>
			private void onBaseItemChange (Base sender, EChanger eChanger) {
				
				if (eChanger == EChanger.Engine) {
					
					update_filtered_components ();

				}
			}

			/// <summary>
			/// Scans the full list in insertion order. For items [A, B, C] where A and C match, the
			/// filtered list becomes [A, C].
			/// </summary>
			private void update_filtered_components () {
				
				m_filteredComponents.Clear ();

				for (int index = 0; index < m_components.Count; index++) {
					if (m_components [index].HasValueEqualTo (m_filterValue)) {
						m_filteredComponents.Add (m_components [index]);

					}
				}
				if ( m_onComponentsChangeCallback != null ) {
					m_onComponentsChangeCallback(this);
				}
			}
		}

		public class NavigationPad: Base
		{
			public override EType eType { get { return EType.NavigationPad; } }

			public Base Up;
			public Base Down;
			public Base Left;
			public Base Right;
			public Base Ok;

			public Base F1;
			public Base F2;
			public Base F3; 
			public Base F4;  

			public Base Preset1;   
			public Base Preset2;
			public Base Preset3;
			public Base Preset4;
			public Base Preset5;
			public Base Preset6;

			/// <summary>
			/// Starts at -1, and Init leaves it unchanged.
			/// </summary>
			public float repeatTime = -1;

			public NavigationPad(Scene scene) : base(scene) 
			{}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[NavigationPad] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}
					// Unlike most components here, every frame notifies listeners, whatever its
					// value type.
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);

				base.SetValue(frame);
			}

			public void SetValue(int index, int value)
			{		
				// Each call sets waiting and notifies with Model, with no change check.
				m_isWaitingResponse = true;
				if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Model);
			}
		}

		public class KeyPad: Base
		{
			public override EType eType { get { return EType.KeyPad; } }

			public List <Base> Keys= new List<Base>();

			public KeyPad(Scene scene) : base(scene) 
			{
				
			}

			public override void Init() 
			{
				base.Init();
				// Init empties the key list, while the list object itself stays the same instance.
				Keys.Clear ();
			}

			public override string ToString() 
			{          
				return string.Format("[KeyPad] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}
				// Every frame notifies, as in NavigationPad, before Base handles the frame.
				if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);

				base.SetValue(frame);
			}

			public void SetValue(int index, int value)
			{		
				m_isWaitingResponse = true;
				if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Model);
			}
		}

		/// <summary>
		/// Number display settings: digit count, decimal count, a divisor (defaulting to 1) and a
		/// suffix string.
		/// </summary>
		public class TextFormat
		{
			public byte digits=0;   
			public byte decimals = 0;
			/// <summary>
			/// Clone copies all four fields into a new instance. The suffix string is shared, which
			/// is harmless because strings are immutable.
			/// </summary>
			public TextFormat Clone (){
				return new TextFormat {
					digits = this.digits,
					decimals = this.decimals,
					divisor = this.divisor,
					suffix = this.suffix,
				};
			}
			public double divisor = 1;
			public string suffix = "";
		}

		public class GoTo :Base
		{
			public override EType eType { get { return EType.GoTo; } }

			int _x;
			int _y;

			public int x 
			{
				get { return _x; }
				set {_x=value; }
			}

			public int y 
			{
				get { return _y; }
				set {_y=value; }
			}

			public GoTo (Scene scene) : base(scene) {

			}

			public override void Init() 
			{
				base.Init();
				// Coordinates read as -1 after Init but as 0 on a freshly constructed object that
				// has not been initialized.
				_x = -1;
				_y = -1;
			}

			public override string ToString() 
			{          
				return string.Format("[GoTo] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class Clima: Base
		{
			public override EType eType { get { return EType.Clima; } }

			/// <summary>
			/// The child components are only declared. Init resets only the base state, not any of
			/// these references.
			/// </summary>
			public Info temperature;
			public Info workingSpeed;

			public Thermostat setPoint;
			public Combo mode;
			public Combo fanSpeed;
			public Combo verticalVanePosition;
			public Combo horizontalVanePosition;
			public Combo season;
			public TimedThermostat timedThermostat;
			public Switch workingStatus;

			public Switch onOffSwitch;

			public Scenario powerOnScenario;
			public Scenario powerOffScenario;

			public Clima(Scene scene) : base(scene) 
			{
				
			}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[Clima] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}
				if(frame.typeValue == EValue.UChar)
				{
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}
		}

		public class CheckIn: Base
		{
			public override EType eType { get { return EType.CheckIn; } }
			public List <AccessControlZone> zones = new List<AccessControlZone>();
			public List<AccessControlReader> readers = new List<AccessControlReader>();

			public CheckIn(Scene scene) : base(scene) {

			}

			public override void Init() 
			{
				base.Init();
				// Init replaces zones with a new list rather than clearing it, so anyone still
				// holding the old list no longer sees updates. readers is kept.
				zones = new List<AccessControlZone>();
			}

			public override string ToString() 
			{          
				return string.Format("[CheckIn] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class AccessControlZone: Base
		{
			public override EType eType { get { return EType.AccessControlZone; } }
			/// <summary>
			/// Gates belong to a zone, and readers belong to a gate, forming a zone → gate → reader
			/// hierarchy beneath CheckIn.
			/// </summary>
			public List <AccessControlGate> gates = new List<AccessControlGate>();

			public AccessControlZone(Scene scene) : base(scene) {

			}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[AccessControlZone] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class AccessControlGate: Base
		{
			public override EType eType { get { return EType.AccessControlGate; } }
			public List <AccessControlReader> readers = new List<AccessControlReader>();

			public AccessControlGate(Scene scene) : base(scene) {

			}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[AccessControlGate] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class AccessControlReader: Base
		{
			public override EType eType { get { return EType.AccessControlReader; } }

			public AccessControlReader(Scene scene) : base(scene) {

			}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[AccessControlReader] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
				
		}

		public class MediaController: Base
		{
			public override EType eType { get { return EType.MediaController; } }

			public string udnDefaultDevice = "";

			public MediaController(Scene scene) : base(scene) {

			}

			public override void Init() 
			{
				// The device identifier is cleared before base.Init runs.
				udnDefaultDevice = "";
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[MediaController] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class TextEntry : Base
		{
			public override EType eType { get { return EType.TextEntry; } }

			/// <summary>
			/// Must be assigned before ValueToString is called; while it is null, ValueToString
			/// throws a NullReferenceException.
			/// </summary>
			Info _infoValue;

			public Info infoValue {
				get {
					return this._infoValue;
				}
				set {
					this._infoValue = value;
				}
			}

			bool _isMd5Entry;

			public bool isMd5Entry {
				get {
					return this._isMd5Entry;
				}
				set {
					this._isMd5Entry = value;
				}
			}

			public TextEntry(Scene scene) : base(scene) 
			{}

			public override void Init() 
			{
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[TextEntry] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			public override string ValueToString()
			{ 
				// The text comes entirely from the wrapped Info, not from any value held on this
				// component.
				return _infoValue.ValueToString();
			}
		}

		public class Dynamic:Base
		{
			public override EType eType { get { return EType.Dynamic; } }

			string m_value = "";

			public Dynamic(Scene scene) : base(scene) 
			{

			}

			public override void Init() 
			{
				base.Init();
				m_value = "";
			}

			public override string ToString() 
			{          
				return string.Format("[Dynamic] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

 			public string value { get { return m_value; } }

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if(frame.typeValue == EValue.CharString)
				{
					m_value = frame.GetAsString();
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

 			  	base.SetValue(frame);
			}		

			/// <summary>
			/// Assigning the current string again does nothing: there is no waiting flag and no
			/// callback. A frame with the same text still notifies with Eve.
			/// </summary>
			public void SetValue(string value)
			{
				if(m_value != value) 
				{
					m_value = value;
					m_isWaitingResponse = true;

					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Model);
				}	
			}

			public override string ValueToString() 
			{ 
				// m_value starts as "" and is reset by Init, so this normally returns text rather
				// than throwing.
				return  m_value.ToString(); 
			}

		}

		public class Seat:Base
		{
			public override EType eType { get { return EType.Seat; } }

			string m_value = "";

			public Seat(Scene scene) : base(scene) 
			{

			}

			public override void Init() 
			{
				base.Init();
				m_value = ""; 
			}

			public override string ToString() 
			{          
				return string.Format("[Seat] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

			public string value { get { return m_value; } }

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if(frame.typeValue == EValue.CharString)
				{
					m_value = frame.GetAsString();
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				// Same handling as Dynamic: a CharString frame replaces the text and notifies with
				// Eve, then Base receives the frame.
				base.SetValue(frame);
			}		

			public void SetValue(string value)
			{
				if(m_value != value) 
				{
					m_value = value;
					m_isWaitingResponse = true;

					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Model);
				}	

			}

			public override string ValueToString() 
			{ 
				return  m_value.ToString(); 
			}

			/// <summary>
			/// These child components are not created or reset here; Init clears only the string
			/// value.
			/// </summary>
			public Dynamic dynamic;
			public Info seatID;
			public Info seatName;
		}

		public class Form : Base
		{
			public override EType eType { get { return EType.Form; } }

			public string title = "";
			public string button1Title;
			public string button2Title;
			public string button3Title;

			public IList<Base> components; 

			public Form(Scene scene) : base(scene) 
			{

			}

			public override void Init() 
			{
				title = "";
				button1Title = "";
				button2Title = "";
				button3Title = "";

				// Init gives the form a fresh, empty component list and blank titles before
				// base.Init runs. Before the first Init, components is null.
				components = new List<Base>();
				base.Init();
			}

			public override string ToString() 
			{          
				return string.Format("[MediaController] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class TimerEditor : Base
		{
			public override EType eType { get { return EType.TimerEditor; } }

			string m_value = "";

			public Base componentToEdit;

			public string value { get { return m_value; } }

			public TimerEditor(Scene scene) : base(scene) 
			{}

			public override void Init() 
			{
				// Init drops the reference to the edited component but keeps m_value.
				componentToEdit = null;
				base.Init();
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if(frame.typeValue == EValue.CharString)
				{
					m_value = frame.GetAsString();
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}		

			public void SetValue(string value)
			{
				if(m_value != value) 
				{
					m_value = value;
					m_isWaitingResponse = true;

					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Model);
				}	

			}

			public override string ToString() 
			{          
				return string.Format("[TimerEditor] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class DynamicWebPage:Base
		{
			public override EType eType { get { return EType.DynamicWebPage; } }

			string m_value = "";

			public string value { get { return m_value; } }

			List<string> _urls;

			public List<string> urls 
			{
				get {return this._urls;}
				set {this._urls = value;}
			}

			bool _forceReload;

			public bool forceReload 
			{
				get {return this._forceReload;}
				set {this._forceReload = value;}
			}

			int _reloadTime = -1;

			public int reloadTime 
			{
				get {return _reloadTime;}
				set {_reloadTime = value;}
			}

			public DynamicWebPage(Scene scene) : base(scene) 
			{	}

			public override void Init() 
			{
				base.Init();

				// Init starts a new, empty URL list and restores reloadTime to -1. The last string
				// value is kept.
				_urls = new List<string>();
				_forceReload = false;
				_reloadTime = -1;
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if(frame.typeValue == EValue.CharString)
				{
					// Each CharString frame stores its text and notifies with Eve, whether or not
					// the text changed.
					m_value = frame.GetAsString();
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}		

			public void SetValue(string value)
			{
				if(m_value != value) 
				{
					m_value = value;
					m_isWaitingResponse = true;
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Model);
				}	

			}

			public override string ToString() 
			{          
				return string.Format("[DynamicWebPage] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}
		}

		public class IBeacon : Base
		{
			public override EType eType { get { return EType.IBeacon; } }

			string m_value = "";

			public string value { get { return m_value; } }

			string _uuid = "";
			string _major = "";
			string _minor = "";
			/// <summary>
			/// Set to float.MinValue at construction and again in Init, so it holds that value
			/// until StatusLevel is assigned.
			/// </summary>
			float _statusLevel = float.MinValue;
			List<string> _users = new List<string> ();
			Switch _status;

			public string UUID {
				get {
					return this._uuid;
				}
				set {
					this._uuid = value;
				}
			}

			public string Major {
				get {
					return this._major;
				}
				set {
					this._major = value;
				}
			}

			public string Minor {
				get {
					return this._minor;
				}
				set {
					this._minor = value;
				}
			}
					
			public float StatusLevel {
				get {
					return _statusLevel;
				}
				set {
					_statusLevel = value;
				}
			}

			public List<string> Users {
				get {
					return this._users;
				}
				set {
					this._users = value;
				}
			}

			public Switch Status {
				get {
					return this._status;
				}
				set {
					this._status = value;
				}
			}

			public IBeacon(Scene scene) : base(scene) 
			{	}

			public override void Init() 
			{
				base.Init();
				_uuid = "";
				_major = "";
				_minor = "";
				_statusLevel = float.MinValue;
				_users = new List<string> ();
				// The status switch is dropped on Init, so Status is null until it is assigned
				// again.
				_status = null;
			}

			public override void SetValue(IFrame frame)
			{
				if((frame.scope == EProtocolDataFrameScope.Physical) ||
				   (frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if(frame.typeValue == EValue.CharString)
				{
					// Only CharString frames update m_value; identifiers, users and status are set
					// solely through their properties.
					m_value = frame.GetAsString();
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}		

			public void SetValue(string value)
			{
				if(m_value != value) 
				{
					m_value = value;
					m_isWaitingResponse = true;
					if (m_onValueChangeCallback != null) m_onValueChangeCallback(this, EChanger.Model);
				}	
			}

			public override string ToString() 
			{          
				return string.Format("[IBeacon] type={0},reference={1},name={2}",
				                     eType,reference, name);
			}

		}

		public partial class Dimmer: Base
		{  
			public override EType eType { get { return EType.Dimmer; } }

			/// <summary>
			/// The dimmer pairs a Switch for power with a Slider for intensity, the same pair
			/// WidgetDimmer builds in its constructor.
			/// </summary>
			public Switch power;
			public Slider intensity;

			public Base lastChanger;
		}
	}
}
