/*
 * Holds the per-control node types of a scene graph, each keeping one current value alongside its
 * display settings. Values arrive two ways: SetValue(IFrame) applies a received protocol frame,
 * clears the waiting flag for physical or response frames and reports EChanger.Eve, while the
 * typed SetValue overloads change the value locally, set the waiting flag, report EChanger.Model
 * and, for most types, add an entry to the scene recorder while it is recording. Where Clone is
 * defined, it builds a fresh node, calls Init to reset it and then CopyFrom, which passes the
 * copied value through the typed setter. HasValueEqualTo and ValueToString expose the value as
 * text.
 */
using System.Collections.Generic;
using System;
using syvelin.Unity;

namespace syvelin.Eden
{
	public partial class SceneGraph
	{
		public partial class Pulse : Base
		{
			override public string ToString()
			{
				return String.Format("[Pulse] type={0},reference={1},name={2}", eType, reference, name);
			}

			/// <summary>
			/// Matches the stored byte against textual booleans after lower-casing the input: 0
			/// matches "0", "false" or "off", 1 matches "1", "true" or "on", and any other stored
			/// value matches nothing. strCompare must not be null, since ToLower is called on it.
			/// </summary>
			override public bool HasValueEqualTo(string strCompare)
			{
				bool result = false;
				string strLower = strCompare.ToLower();

				switch (m_value)
				{
					case 0: result = ((strLower == "0") || (strLower == "false") || (strLower == "off")); break;
					case 1: result = ((strLower == "1") || (strLower == "true") || (strLower == "on")); break;
				}

				return result;
			}

			public byte value
			{
				get { return m_value; }
			}

			/// <summary>
			/// The waiting flag is cleared only for Physical or Response scopes, so a frame of any
			/// other scope leaves a pending local change marked as waiting. The byte is read only
			/// from UChar frames; any other type leaves the value alone, yet base.SetValue still
			/// runs for every frame.
			/// </summary>
			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.UChar)
				{
					m_value = frame.GetAsUChar();
					// Fires even when the received byte equals the current one, unlike the local
					// setter, and names Eve as the source of the change.
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			/// <summary>
			/// Does nothing when the byte is unchanged; otherwise it stores it, marks the node as
			/// waiting for a response and reports Model as the source.
			/// </summary>
			public void SetValue(byte value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					// Only a change to 1 is recorded. Example: 0 to 1 records "1", while 1 to 0
					// updates and notifies but adds no recorder entry.
					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording && m_value == 1)
					{
						scene.sceneRecorder.Add(reference, m_value.ToString());
					}
				}
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		/// <summary>
		/// Lock node holding an on/off byte plus the reversed, password, passwordRequest and
		/// dynamicPassword settings that CopyFrom carries across.
		/// </summary>
		public class Lock : Base
		{
			public bool reversed;
			public string password = "";
			public ELockPasswordRequest passwordRequest = ELockPasswordRequest.Unknown;
			public TextEntry dynamicPassword;

			private byte m_value;

			public Lock(Scene scene)
				: base(scene)
			{
			}

			/// <summary>
			/// Resets every setting to its default, so Clone starts from a known state before
			/// CopyFrom runs.
			/// </summary>
			override public void Init()
			{
				base.Init();

				reversed = false;
				password = "";
				passwordRequest = ELockPasswordRequest.Unknown;
				m_value = 0;
				dynamicPassword = null;
			}

			/// <summary>
			/// Settings are copied only when the source is also a Lock; for any other type only
			/// base.CopyFrom applies. dynamicPassword is assigned by reference, so both nodes point
			/// at the same TextEntry.
			/// </summary>
			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				Lock nodeLock = node as Lock;
				if (nodeLock != null)
				{
					reversed = nodeLock.reversed;
					password = nodeLock.password;
					passwordRequest = nodeLock.passwordRequest;
					// Going through the setter means the copy marks this node as waiting, notifies
					// and may record only when the source value differs from the current one.
					SetValue(nodeLock.value);
					dynamicPassword = nodeLock.dynamicPassword;
				}
			}

			/// <summary>
			/// Init sets the value to 0 first, so cloning a Lock whose value is 1 makes SetValue
			/// see a change: the clone is marked waiting, its callback, if any, fires with Model,
			/// and an entry is recorded while the recorder is active.
			/// </summary>
			public override Base Clone()
			{
				Lock node = new Lock(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public EType eType
			{
				get { return EType.Lock; }
			}

			override public string ToString()
			{
				return String.Format("[Lock] type={0},reference={1},name={2}", eType, reference, name);
			}

			/// <summary>
			/// Same textual boolean match as Pulse: only the values 0 and 1 can match, and
			/// strCompare must not be null.
			/// </summary>
			override public bool HasValueEqualTo(string strCompare)
			{
				bool result = false;
				string strLower = strCompare.ToLower();

				switch (m_value)
				{
					case 0: result = ((strLower == "0") || (strLower == "false") || (strLower == "off")); break;
					case 1: result = ((strLower == "1") || (strLower == "true") || (strLower == "on")); break;
				}

				return result;
			}

			public byte value
			{
				get { return m_value; }
			}

			/// <summary>
			/// Mirrors Pulse: the flag clears for Physical or Response scope, a UChar frame
			/// replaces the byte and notifies with Eve without checking for a change, and
			/// base.SetValue runs for every frame.
			/// </summary>
			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.UChar)
				{
					m_value = frame.GetAsUChar();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			public void SetValue(byte value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					// Unlike Pulse, every changed value is recorded, both 0 and 1, as its decimal
					// text.
					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(reference, m_value.ToString());
					}
				}
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		/// <summary>
		/// Shutter node whose value is an EShutterValue, stored as the enum and recorded and
		/// printed as its integer code.
		/// </summary>
		public class Shutter : Base
		{
			override public EType eType
			{
				get { return EType.Shutter; }
			}

			private EShutterValue m_value = EShutterValue.Stop;

			public Shutter(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				// The literal 0 is the enum's zero value, and after Init it replaces the Stop set
				// by the field initializer.
				m_value = 0;
			}

			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				Shutter nodeShutter = node as Shutter;
				if (nodeShutter != null)
				{
					// Passes through the setter, so the copy notifies and may record only when the
					// value differs, unless withoutCache forces the update.
					SetValue(nodeShutter.value);
				}
			}

			public override Base Clone()
			{
				Shutter node = new Shutter(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public string ToString()
			{
				return String.Format("[Shutter] type={0},reference={1},name={2}", eType, reference, name);
			}

			public EShutterValue value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.UChar)
				{
					// The received byte is cast directly, so the stored enum is whatever code the
					// frame carries.
					m_value = (EShutterValue)frame.GetAsUChar();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			public void SetValue(EShutterValue value)
			{
				// When withoutCache is true, an unchanged value still passes, so a repeated
				// command again marks the node as waiting, notifies and records.
				if (m_value != value || withoutCache)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						// Records the integer code rather than the enum name, in the same form
						// ValueToString returns. Example: a value whose code is 2 is recorded as
						// "2".
						scene.sceneRecorder.Add(reference, ((int)m_value).ToString());
					}
				}
			}

			override public string ValueToString()
			{
				return ((int)m_value).ToString();
			}
		}
		/// <summary>
		/// Combo node whose byte value sits alongside two lists, descriptions and
		/// descriptionsEnabled, and an onlyView flag.
		/// </summary>
		public class Combo : Base
		{
			public bool onlyView;

			public List<string> descriptions = new List<string>();
			public List<bool> descriptionsEnabled = new List<bool>();

			private byte m_value;

			public Combo(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				// Only the value is reset; the lists and onlyView keep whatever they held.
				m_value = 0;
			}

			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				Combo nodeCombo = node as Combo;
				if (nodeCombo != null)
				{
					// Both lists are assigned by reference, so a clone and its source share them,
					// and adding to or removing from one list shows in both nodes.
					descriptions = nodeCombo.descriptions;
					descriptionsEnabled = nodeCombo.descriptionsEnabled;
					onlyView = nodeCombo.onlyView;
					SetValue(nodeCombo.value);
				}
			}
			public override Base Clone()
			{
				Combo node = new Combo(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public EType eType
			{
				get { return EType.Combo; }
			}

			override public string ToString()
			{
				return String.Format("[Combo] type={0},reference={1},name={2}", eType, reference, name);
			}

			public byte value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.UChar)
				{
					m_value = frame.GetAsUChar();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			public void SetValue(byte value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(reference, m_value.ToString());
					}
				}
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		/// <summary>
		/// Info node whose value is free text, with a list of TextFormat entries and a colour taken
		/// from its first icon.
		/// </summary>
		public class Info : Base
		{
			override public EType eType
			{
				get { return EType.Info; }
			}

			/// <summary>
			/// Backing list for TextFormat; the property setter swaps in the given instance rather
			/// than copying its entries.
			/// </summary>
			List<TextFormat> _textFormat = new List<TextFormat>();

			private string m_value = "";

			public Info(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				m_value = "";
			}

			override public string ToString()
			{
				return String.Format("[Info] type={0},reference={1},name={2}", eType, reference, name);
			}

			override public bool HasValueEqualTo(string strCompare)
			{
				// Both sides are lower-cased, so the comparison ignores letter case.
				return (m_value?.ToLower() == strCompare.ToLower());
			}

			public string value
			{
				get { return m_value; }
			}

			/// <summary>
			/// Returns opaque white, 255 on every channel, unless the node has at least one icon
			/// and that first icon has colours enabled, in which case that icon's colour is
			/// returned. Only icons[0] is consulted.
			/// </summary>
			public ColorByte GetColor() {
				ColorByte color = new ColorByte { r = 255, g = 255, b = 255, a = 255};
				if (icons.Count > 0 && icons[0].enableColors)
				{
					color = icons[0].color;
				}

				return color;
			}

			public List<TextFormat> TextFormat {
				get { return _textFormat; }
				set { _textFormat = value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				// Only CharString frames carry text; frames of other types still reach
				// base.SetValue but leave the text unchanged.
				if (frame.typeValue == EValue.CharString)
				{
					m_value = frame.GetAsString();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			/// <summary>
			/// Uses string equality, so setting the same text again does nothing. Unlike most
			/// setters here, text changes are never sent to the scene recorder.
			/// </summary>
			public void SetValue(string value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);
				}
			}

			override public string ValueToString()
			{
				return m_value;
			}
		}
		/// <summary>
		/// InfoColor node with a byte value and two colours, color0 and color1, which Init resets
		/// along with the value.
		/// </summary>
		public class InfoColor : Base
		{
			public ColorByte color0 = new ColorByte();
			public ColorByte color1 = new ColorByte();

			private byte m_value;

			override public EType eType
			{
				get { return EType.InfoColor; }
			}

			public InfoColor(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				color0.Init();
				color1.Init();
				m_value = 0;
			}

			override public string ToString()
			{
				return String.Format("[InfoColor] type={0},reference={1},name={2}", eType, reference, name);
			}

			/// <summary>
			/// Same textual boolean match as Pulse: only 0 and 1 can match, and strCompare must not
			/// be null.
			/// </summary>
			override public bool HasValueEqualTo(string strCompare)
			{
				bool result = false;
				string strLower = strCompare.ToLower();

				switch (m_value)
				{
					case 0: result = ((strLower == "0") || (strLower == "false") || (strLower == "off")); break;
					case 1: result = ((strLower == "1") || (strLower == "true") || (strLower == "on")); break;
				}

				return result;
			}

			public byte value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.UChar)
				{
					m_value = frame.GetAsUChar();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			/// <summary>
			/// A local change sets the waiting flag and notifies with Model but, as with Info, adds
			/// nothing to the recorder.
			/// </summary>
			public void SetValue(byte value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);
				}
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		/// <summary>
		/// Handles its byte value as InfoColor does, and adds two texts, text0 and text1, which
		/// Init empties.
		/// </summary>
		public class InfoText : Base
		{
			public ColorByte color0 = new ColorByte();
			public ColorByte color1 = new ColorByte();
			public string text0 = "";
			public string text1 = "";

			private byte m_value;

			override public EType eType
			{
				get { return EType.InfoText; }
			}

			public InfoText(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				color0.Init();
				color1.Init();
				text0 = "";
				text1 = "";
				m_value = 0;
			}

			override public string ToString()
			{
				return String.Format("[InfoText] type={0},reference={1},name={2}", eType, reference, name);
			}

			override public bool HasValueEqualTo(string strCompare)
			{
				bool result = false;
				string strLower = strCompare.ToLower();

				switch (m_value)
				{
					case 0: result = ((strLower == "0") || (strLower == "false") || (strLower == "off")); break;
					case 1: result = ((strLower == "1") || (strLower == "true") || (strLower == "on")); break;
				}

				return result;
			}

			public byte value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.UChar)
				{
					m_value = frame.GetAsUChar();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			/// <summary>
			/// Unrecorded local change: the node is marked as waiting and the callback gets Model.
			/// </summary>
			public void SetValue(byte value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);
				}
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		/// <summary>
		/// Slider node holding a float value with min, max, step, digits, suffix, a ranges list and
		/// the noLabel and rightSide layout flags.
		/// </summary>
		public class Slider : Base
		{
			public bool noLabel;
			public float min;
			public float max;
			public float step;
			public int digits;
			public string suffix = "";
			public List<float> ranges = new List<float>();
			public bool rightSide;

			private float m_value;

			override public EType eType
			{
				get { return EType.Slider; }
			}

			public Slider(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				noLabel = false;
				min = max = step = 0;
				digits = 0;
				suffix = "";
				m_value = 0;
				rightSide = false;
				// ranges is cleared in place rather than replaced, so a list it shares with
				// another node through CopyFrom is emptied for that node too.
				ranges.Clear();
			}

			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				Slider nodeSlider = node as Slider;
				if (nodeSlider != null)
				{
					noLabel = nodeSlider.noLabel;
					min = nodeSlider.min;
					max = nodeSlider.max;
					step = nodeSlider.step;
					digits = nodeSlider.digits;
					suffix = nodeSlider.suffix;
					// ranges is shared by reference with the source, not copied entry by entry.
					this.ranges = nodeSlider.ranges;
					rightSide = nodeSlider.rightSide;
					SetValue(nodeSlider.value);
				}
			}

			public override Base Clone()
			{
				Slider node = new Slider(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public string ToString()
			{
				return String.Format("[Slider] type={0},reference={1},name={2}", eType, reference, name);
			}

			public float value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.Float)
				{
					m_value = frame.GetAsFloat();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			/// <summary>
			/// The float comparison is exact, so any difference counts as a change. The recorded
			/// text comes from float.ToString(), which follows the current culture's number format.
			/// </summary>
			public void SetValue(float value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(reference, m_value.ToString());
					}
				}
			}

			/// <summary>
			/// Passes the value together with min and max to
			/// syvelinMathUtility.NormalizedValueInRange and returns its result.
			/// </summary>
			public float GetValueNormalized()
			{
				return syvelinMathUtility.NormalizedValueInRange(m_value, min, max);
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		/// <summary>
		/// Tuner node: float value handling like Slider's, with min, max, step, digits, suffix,
		/// noLabel and a TextFormat list that CopyFrom rebuilds.
		/// </summary>
		public class Tuner : Base
		{
			public bool noLabel;
			public float min;
			public float max;
			public float step;
			public int digits = 1;
			public string suffix = "";

			private float m_value;

			override public EType eType
			{
				get { return EType.Tuner; }
			}

			public List<TextFormat> TextFormat
			{
				get { return _textFormat; }
				set { this._textFormat = value; }
			}

		    List<TextFormat> _textFormat = new List<TextFormat>();

			public Tuner(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				noLabel = false;
				min = max = step = 0;
				// Init resets digits to 0, so a node built by Clone does not keep the
				// initializer's 1 unless CopyFrom brings over a value.
				digits = 0;
				suffix = "";
				m_value = 0;
			}

			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				Tuner nodeTuner = node as Tuner;
				if (nodeTuner != null)
				{
					noLabel = nodeTuner.noLabel;
					min = nodeTuner.min;
					max = nodeTuner.max;
					step = nodeTuner.step;
					digits = nodeTuner.digits;
					suffix = nodeTuner.suffix;
					// The copy gets a new list filled with format.Clone() results, so adding or
					// removing entries on one node does not change the other's list.
					List<TextFormat> textFormatClone = new List<TextFormat>();
					foreach(var format in nodeTuner.TextFormat) {
						textFormatClone.Add(format.Clone());
					}
					this.TextFormat = textFormatClone;
					SetValue(nodeTuner.value);
				}
			}

			public override Base Clone()
			{
				Tuner node = new Tuner(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public string ToString()
			{
				return String.Format("[Tuner] type={0},reference={1},name={2}", eType, reference, name);
			}

			public float value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.Float)
				{
					m_value = frame.GetAsFloat();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			/// <summary>
			/// Exact float comparison; a real change marks the node as waiting, notifies with Model
			/// and records the value's text.
			/// </summary>
			public void SetValue(float value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(reference, m_value.ToString());
					}
				}
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		/// <summary>
		/// Thermostat node with a float value, min, max and step settings, and a TextFormat list.
		/// </summary>
		public class Thermostat : Base
		{
			public float min;
			public float max;
			public float step;

			private float m_value;

			override public EType eType
			{
				get { return EType.Thermostat; }
			}

			public List<TextFormat> TextFormat
			{
				get { return _textFormat; }
				set { this._textFormat = value; }
			}

			List<TextFormat> _textFormat = new List<TextFormat>();

			public Thermostat(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				min = max = step = 0;
				m_value = 0;
			}

			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				Thermostat nodeThermostat = node as Thermostat;
				if (nodeThermostat != null)
				{
					min = nodeThermostat.min;
					max = nodeThermostat.max;
					step = nodeThermostat.step;
					// Rebuilds the list from cloned entries, as Tuner does, rather than sharing
					// the source list.
					List<TextFormat> textFormatClone = new List<TextFormat>();
					foreach(var format in nodeThermostat.TextFormat) {
						textFormatClone.Add(format.Clone());
					}
					this.TextFormat = textFormatClone;
					SetValue(nodeThermostat.value);
				}
			}

			public override Base Clone()
			{
				Thermostat node = new Thermostat(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public string ToString()
			{
				return String.Format("[Thermostat] type={0},reference={1},name={2}", eType, reference, name);
			}

			public float value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.Float)
				{
					m_value = frame.GetAsFloat();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			public void SetValue(float value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(reference, m_value.ToString());
					}
				}
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		/// <summary>
		/// Timed thermostat node holding a mode byte and a table of 168 float temperatures
		/// addressed as 24 * day + hour, giving seven days of 24 entries.
		/// </summary>
		public class TimedThermostat : Base
		{
			public float min;
			public float max;
			public float step;

			private byte m_mode;
			private float[] m_temperatures = new float[168];

			override public EType eType
			{
				get { return EType.TimedThermostat; }
			}

			public TimedThermostat(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				min = max = step = 0;
				m_mode = 0;
				// A new array is allocated rather than cleared, so an array obtained earlier
				// through temperatures keeps its old contents.
				m_temperatures = new float[168];
			}

			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				TimedThermostat nodeTimedThermostat = node as TimedThermostat;
				if (nodeTimedThermostat != null)
				{
					min = nodeTimedThermostat.min;
					max = nodeTimedThermostat.max;
					step = nodeTimedThermostat.step;
					// Because mode is assigned here first, the later SetValue(mode) also finds it
					// unchanged, so copying neither marks the node as waiting nor records.
					m_mode = nodeTimedThermostat.mode;
					// The source array is copied, not shared. Because the copy then holds the same
					// values, the following SetValue finds no difference and neither marks the
					// node as waiting nor notifies.
					m_temperatures = (float[])nodeTimedThermostat.temperatures.Clone();
					SetValue(nodeTimedThermostat.temperatures);
					SetValue(nodeTimedThermostat.mode);
				}
			}

			public override Base Clone()
			{
				TimedThermostat node = new TimedThermostat(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public string ToString()
			{
				return String.Format("[TimedThermostat] type={0},reference={1},name={2}", eType, reference, name);
			}

			public byte mode
			{
				get { return m_mode; }
			}

			/// <summary>
			/// Returns the node's own array, so a caller writing into it changes the node without
			/// setting the waiting flag or notifying.
			/// </summary>
			public float[] temperatures
			{
				get { return m_temperatures; }
			}

			/// <summary>
			/// Dispatches on frame type: UChar frames carry only the mode, BinaryData frames carry
			/// the mode byte followed by raw temperature bytes, and other types change neither.
			/// </summary>
			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				switch (frame.typeValue)
				{
					case EValue.UChar:
						m_mode = frame.GetAsUChar();
						m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
						break;

					case EValue.BinaryData:
						{
							long dataIndex = (long)frame.dataPtrIndex;
							long dataSize = (long)frame.dataSize;
							// The block is read only when a buffer exists, holds at least the mode
							// byte, starts at a non-negative index and ends inside the buffer.
							// Otherwise the frame leaves mode and temperatures unchanged and sends
							// no notification.
							if (frame.bufferPtr != null && dataSize >= 1 && dataIndex >= 0 &&
									dataIndex + dataSize <= frame.bufferPtr.Length)
							{
								m_mode = frame.bufferPtr[(int)dataIndex];
								// At most the table's byte size, 168 floats or 672 bytes, is
								// copied after the mode byte, in raw machine layout. Example:
								// dataSize 673 fills the whole table; dataSize 9 copies 8 bytes,
								// the first two temperatures, and leaves the rest as they were.
								int count = (int)Math.Min(dataSize - 1, (long)Buffer.ByteLength(m_temperatures));
								Buffer.BlockCopy(frame.bufferPtr, (int)dataIndex + 1, m_temperatures, 0, count);
								m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
							}
						}
						break;

				}

				base.SetValue(frame);
			}

			/// <summary>
			/// Only mode changes are recorded; table changes from the other overloads notify but
			/// add no recorder entry, and ValueToString also reports only the mode.
			/// </summary>
			public void SetValue(byte mode)
			{
				if (m_mode != mode)
				{
					m_mode = mode;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(reference, m_mode.ToString());
					}
				}
			}
			/// <summary>
			/// Compares entry by entry over the node's 168 slots and stops at the first difference;
			/// only then copies every entry into the existing array, so the caller's array is not
			/// kept. The argument must be non-null and hold at least 168 elements.
			/// </summary>
			public void SetValue(float[] temperatures)
			{
				bool changed = false;
				for (int i = 0; i < m_temperatures.Length; i++)
				{
					if (m_temperatures[i] != temperatures[i])
					{
						changed = true;
						break;
					}
				}
				if (changed)
				{
					for (int i = 0; i < m_temperatures.Length; i++)
					{
						m_temperatures[i] = temperatures[i];
					}
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);
				}
			}
			/// <summary>
			/// Addresses one slot as 24 * iDay + iHour, so iDay 2 and iHour 5 give 53. iDay 0 to 6
			/// with iHour 0 to 23 covers the table; other pairs that still land in 0 to 167 hit
			/// another day's slot, and indexes outside it throw.
			/// </summary>
			public void SetValue(int iDay, int iHour, float value)
			{
				int index = 24 * iDay + iHour;
				if (m_temperatures[index] != value)
				{
					m_temperatures[index] = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);
				}
			}
			override public string ValueToString()
			{
				return m_mode.ToString();
			}
		}
		/// <summary>
		/// Scenario node holding a byte value and an isHardware flag carried by CopyFrom.
		/// </summary>
		public class Scenario : Base
		{
			public bool isHardware;

			private byte m_value;

			override public EType eType
			{
				get { return EType.Scenario; }
			}

			public Scenario(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				isHardware = false;
				m_value = 0;
			}

			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				Scenario nodeScenario = node as Scenario;
				if (nodeScenario != null)
				{
					isHardware = nodeScenario.isHardware;
					SetValue(nodeScenario.value);
				}
			}

			public override Base Clone()
			{
				Scenario node = new Scenario(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public string ToString()
			{
				// Adds eGfxStyle to the type, reference and name that the other nodes print.
				return String.Format("[Scenario] type={0},reference={1},name={2},gfxStyle{3}", eType, reference, name, eGfxStyle);
			}

			public byte value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				if (frame.typeValue == EValue.UChar)
				{
					m_value = frame.GetAsUChar();
					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}

				base.SetValue(frame);
			}

			/// <summary>
			/// Despite the parameter name, this sets the scenario's value; an unchanged byte is
			/// ignored.
			/// </summary>
			public void SetValue(byte mode)
			{
				if (m_value != mode)
				{
					m_value = mode;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(reference, m_value.ToString());
					}
				}
			}

			override public string ValueToString()
			{
				return m_value.ToString();
			}
		}
		public partial class RGBLight : Base
		{
		    /// <summary>
		    /// Reference to a Switch node; Init clears it and CopyFrom copies the reference, so a
		    /// clone and its source point at the same Switch.
		    /// </summary>
		    public Switch virtualPower;
		    bool _useHSL;

			/// <summary>
			/// The colour as one unsigned number; nothing here splits it into channels.
			/// </summary>
			private uint m_value;

			override public EType eType
			{
				get { return EType.RGBLight; }
			}

		    public bool UseHSL {
		        get { return _useHSL; }
		        set { _useHSL = value; }
		    }

			public RGBLight(Scene scene)
				: base(scene)
			{
			}

			override public void Init()
			{
				base.Init();
				virtualPower = null;
				m_value = 0;
			}

			override public void CopyFrom(Base node)
			{
				base.CopyFrom(node);

				RGBLight nodeRGBLight = node as RGBLight;
				if (nodeRGBLight != null)
				{
					virtualPower = nodeRGBLight.virtualPower;
					SetValue(nodeRGBLight.value);
				}
			}


			public override Base Clone()
			{
				RGBLight node = new RGBLight(scene);
				node.Init();
				node.CopyFrom(this);
				return node;
			}

			override public string ToString()
			{
				return String.Format("[RGBLight] type={0},reference={1},name={2}", eType, reference, name);
			}

			public uint value
			{
				get { return m_value; }
			}

			override public void SetValue(IFrame frame)
			{
				if ((frame.scope == EProtocolDataFrameScope.Physical) ||
						(frame.scope == EProtocolDataFrameScope.Response))
				{
					m_isWaitingResponse = false;
				}

				// Only UInt frames change the colour; frames of other types still reach
				// base.SetValue.
				if (frame.typeValue == EValue.UInt)
				{
					m_value = frame.GetAsUInt();

					m_onValueChangeCallback?.Invoke(this, EChanger.Eve);
				}
				base.SetValue(frame);
			}

			/// <summary>
			/// Records the colour as its decimal number; for example, 0xFF0000 is recorded as
			/// "16711680".
			/// </summary>
			public void SetValue(uint value)
			{
				if (m_value != value)
				{
					m_value = value;
					m_isWaitingResponse = true;
					m_onValueChangeCallback?.Invoke(this, EChanger.Model);

					if (scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(reference, m_value.ToString());
					}
				}
			}
		}
	}
}
