/*
 * Holds a named weekly schedule: events that fire at a time of day on a set of weekdays, each
 * carrying a mode byte and a value string. Events are grouped in a sorted dictionary whose key
 * writes the time and day mask as one eight-character string, so events sharing both land in one
 * list. The JSON builders reset the schedule and feed each parsed entry through AddEvent.
 * RemoveEvent, GetEvent and GetEventsByDaysMask find events by that key or by mask bits. ToString
 * writes the schedule as JSON using the same field names the builders read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace syvelin.Eden
{
	public class SceneWeekTimer 
	{
		/// <summary>
		/// An Event cannot change after construction; its fields are set only by the two
		/// constructors.
		/// </summary>
		public class Event
		{
			private byte _hour=0;
			private byte _minutes=0;
			private byte _seconds=0;
			private byte _daysMask=(byte)0x00;
			private byte _mode=(byte)ESceneRecorderInputMode.Unknown;
			private string _value="";

			public byte hour
			{
				get
				{
					return _hour;
				}
			}
			public byte minutes
			{
				get
				{
					return _minutes;
				}
			}
			public byte seconds
			{
				get
				{
					return _seconds;
				}
			}
			public byte daysMask
			{
				get
				{
					return _daysMask;
				}
			}
			public byte mode
			{
				get
				{
					return _mode;
				}
			}
			public string value
			{
				get
				{
					return _value;
				}
			}
			public Event(byte hour,byte minutes, byte seconds, byte daysMask, byte mode, string value)
			{
				_hour=hour;
				_minutes=minutes;
				_seconds=seconds;
				_daysMask=daysMask;
				_mode=mode;
				_value=value;
			}
			public Event(Event source)
			{
				_hour=source._hour;
				_minutes=source._minutes;
				_seconds=source._seconds; 
				_daysMask=source._daysMask; 
				_value=source._value; 
				_mode=source._mode;
			}
			public override string ToString()
			{
				// The time field packs HHmmSS in decimal plus the mask in two hex digits, e.g.
				// 8:05:00 on mask 0x7F gives "0805007F"; mode is written in hex.
				string strJson =
					"{" +
					"\"" + "time" + "\":" + "\"" + hour.ToString("D2")+minutes.ToString("D2")+seconds.ToString("D2")+ daysMask.ToString("X2") + "\"" +","+
					"\"" + "value" + "\":" + "\"" + value + "\"" + "," +
					"\"" + "mode" + "\":" + "\"" + mode.ToString("X") + "\"" +
					"}";				
				return strJson;
			}
		};
		private uint m_tid=0;
		private uint m_pid=0;
		private string m_name = "";
		private bool m_bEnable=true;
		/// <summary>
		/// The key is hour, minute and second (two decimal digits each) followed by the day mask in
		/// two hex digits; the value lists every event added with that key, in insertion order.
		/// </summary>
		private SortedDictionary<string, List<Event>> m_events = new SortedDictionary<string, List<Event>>();
		public SceneWeekTimer()
		{
			
		}
		public SceneWeekTimer(SceneWeekTimer source)
		{
			m_tid=source.m_tid;
			m_pid=source.m_pid;
			m_name=source.m_name;
			m_bEnable=source.m_bEnable;
			// This is a deep copy: each Event is cloned into new lists, so changes to the copy's
			// lists never reach the source.
			foreach (KeyValuePair<string, List<Event>> item in source.m_events)
			{
				List<Event> sourceValues=item.Value;
				List<Event> copyValues=new List<Event>();
				for(int i=0;i<sourceValues.Count;i++)
				{
					copyValues.Add (new Event(sourceValues[i]));
				}
				m_events.Add(item.Key, copyValues);
			}
		}
		public SceneWeekTimer(string name,uint tid, bool bEnable = true)
		{
			m_tid = tid;
			m_name = name;
			m_bEnable=bEnable;
			m_pid=0;
		}

		~SceneWeekTimer()
		{
			DeleteAllEvents();
		}

		public string name
		{
			get { return m_name; }
		}
		public uint tid
		{
			get { return m_tid; }
		}
		public uint pid
		{
			get { return m_pid; }
			set { m_pid = value; }
		}
		public bool enable
		{
			get { return m_bEnable; }
			set { m_bEnable = value;}
		}
		/// <summary>
		/// Counts distinct time/mask keys rather than events, so two events added with the same
		/// time and mask count once.
		/// </summary>
		public int EventsCount
		{
			get
			{
				return m_events.Count;
			}
		}
		public void BuildFromJsonData(Dictionary<string, object> jsonRoot)
		{
			try
			{
				// Events, pid, name and enable are reset first; tid is not, so it keeps its old
				// value if the input lacks one.
				DeleteAllEvents();
				m_pid=0;
				m_name="";
				m_bEnable=true;
				if (jsonRoot != null)
				{
					if (!jsonRoot.ContainsKey("tid"))
					{
						throw new syvelinException(EError.Failed, "Invalid tid variable");
					}
					m_tid = uint.Parse(jsonRoot["tid"].ToString());

					if (!jsonRoot.ContainsKey("pid"))
					{
						throw new syvelinException(EError.Failed, "Invalid pid variable");
					}
					m_pid = uint.Parse(jsonRoot["pid"].ToString());

					if (!jsonRoot.ContainsKey("name"))
					{
						throw new syvelinException(EError.Failed, "Invalid id variable");
					}
					m_name = jsonRoot["name"].ToString();
					if (jsonRoot.ContainsKey("enable"))
					{
						m_bEnable = int.Parse(jsonRoot["enable"].ToString())>0?true:false;
					}

					// The events key must be present; a missing key throws, and the catch clears
					// all events.
					List<object> items = syvelinJson.GetArray(jsonRoot["events"]);

					for (int j = 0; j < items.Count; j++)
					{
						Dictionary<string, object> jsonNodes = syvelinJson.GetNodeAt(items, j);
						//时分秒：HHmmSS,周期
						string strHourMinuteSeconds = jsonNodes["time"].ToString();
						byte mode = 0;
						// Mode is parsed as decimal; a missing key throws, but an unparsable value
						// just leaves mode at 0.
						byte.TryParse(jsonNodes["mode"].ToString(), out mode);
						// The time string needs at least eight characters, e.g. "0830001F" gives
						// 08:30:00 with day mask 0x1F; a shorter string throws, and the catch
						// clears every event added so far.
						AddEvent(byte.Parse(strHourMinuteSeconds.Substring(0, 2)), byte.Parse(strHourMinuteSeconds.Substring(2, 2)), byte.Parse(strHourMinuteSeconds.Substring(4, 2)), byte.Parse(strHourMinuteSeconds.Substring(6, 2),System.Globalization.NumberStyles.HexNumber), mode, jsonNodes["value"].ToString());
					}

				}
			}
			catch(Exception e)
			{
				DeleteAllEvents();
				Console.WriteLine(e);
			}
		}

		public void BuildEventsFromJson(List<object> aJsonEvents)
		{
			try
			{
				DeleteAllEvents();

				for (int j = 0; j < aJsonEvents.Count; j++)
				{
					Dictionary<string, object> jsonNodes = syvelinJson.GetNodeAt(aJsonEvents, j);
					//时分秒：HHmmSS,周期
					string strHourMinuteSeconds = jsonNodes["time"].ToString();
					byte mode = 0;
					// Unlike BuildFromJsonData, this builder treats mode as optional and defaults
					// it to 0.
					if (jsonNodes.ContainsKey("mode"))
					{
						byte.TryParse(jsonNodes["mode"].ToString(), out mode);
					}
					AddEvent(byte.Parse(strHourMinuteSeconds.Substring(0, 2)), byte.Parse(strHourMinuteSeconds.Substring(2, 2)), byte.Parse(strHourMinuteSeconds.Substring(4, 2)), byte.Parse(strHourMinuteSeconds.Substring(6, 2),System.Globalization.NumberStyles.HexNumber), mode, jsonNodes["value"].ToString());
				}
			}
			catch (Exception e)
			{
				DeleteAllEvents();
				Console.WriteLine(e);
			}
		}

		public Event AddEvent(byte hour, byte minutes, byte seconds, byte daysMask, byte mode,  string value)
		{
			Event eEvent = new Event(hour, minutes, seconds, daysMask, mode, value);
			string strHourMinuteSeconds = eEvent.hour.ToString("D2") + eEvent.minutes.ToString("D2") + eEvent.seconds.ToString("D2") + eEvent.daysMask.ToString("X2");

			// Creates the list on first use of a key; later events with the same time and mask are
			// appended to it.
			if (!m_events.ContainsKey(strHourMinuteSeconds))
			{
				m_events.Add(strHourMinuteSeconds, new List<Event>());
			}
			m_events[strHourMinuteSeconds].Add(eEvent);
			return eEvent;
		}
		/// <summary>
		/// Returns a new list, so callers may change it without affecting the schedule; an unknown
		/// key gives an empty list.
		/// </summary>
		public List<Event> GetEvent(byte hour, byte minutes, byte seconds, byte daysMask, byte mode)
		{
			string strHourMinuteSeconds = hour.ToString("D2") + minutes.ToString("D2") + seconds.ToString("D2") + daysMask.ToString("X2");
			List<Event> ltodelete = new List<Event>();
			if (m_events.ContainsKey(strHourMinuteSeconds))
			{
				List<Event> ltEvents = m_events[strHourMinuteSeconds];
				for (int j = 0; j < ltEvents.Count; j++)
				{
					ltodelete.Add(ltEvents[j]);
				}
			}
			return ltodelete;
		}
		public void RemoveEvent(byte hour, byte minutes, byte seconds, byte daysMask, byte mode )
		{
			string strHourMinuteSeconds = hour.ToString("D2") + minutes.ToString("D2") + seconds.ToString("D2") + daysMask.ToString("X2");
			if (m_events.ContainsKey(strHourMinuteSeconds))
			{
				// Drops every event under this time and mask at once.
				m_events[strHourMinuteSeconds].Clear();
				m_events.Remove(strHourMinuteSeconds);
			}
		}
		public void RemoveEvent(Event oEvent)
		{
			string strHourMinuteSeconds = oEvent.hour.ToString("D2") + oEvent.minutes.ToString("D2") + oEvent.seconds.ToString("D2") + oEvent.daysMask.ToString("X2");
			if (m_events.ContainsKey(strHourMinuteSeconds))
			{
				// Event does not override Equals, so this matches by reference: only that exact
				// object is removed, and a look-alike copy does not match.
				m_events[strHourMinuteSeconds].Remove(oEvent);
				// An emptied list goes with its key, as in the other RemoveEvent.
				if (m_events[strHourMinuteSeconds].Count == 0)
				{
					m_events.Remove(strHourMinuteSeconds);
				}
			}
		}
		public void DeleteAllEvents()
		{			
			foreach (KeyValuePair<string, List<Event>> item in m_events)
			{
				item.Value.Clear();
			}
			m_events.Clear();
		}
		public List<Event> GetEventsByDaysMask(byte daysMask)
		{
			List<Event> eventsToReturn=new List<Event>();
			foreach (KeyValuePair<string, List<Event>> hmsItem in m_events)
			{
				List<Event> events = hmsItem.Value;
				for (int j = 0; j < events.Count; j++)
				{
					Event oEvent = events[j];
					// Keeps events whose mask has every bit of the query set, e.g. event mask 0x1F
					// matches query 0x01 or 0x03 but not 0x20; a query of 0 matches every event.
					if((oEvent.daysMask & daysMask) == daysMask)
					{
						eventsToReturn.Add(oEvent);
					}
				}
			}
			return eventsToReturn;
		}

		public override string ToString()
		{
			// Numeric fields are written as quoted strings, and enable becomes "1" or "0", which
			// BuildFromJsonData reads back with int.Parse.
			string strJson =
				"{"+
				"\"" + "tid" + "\":" + "\"" + m_tid+ "\"" +","+
				"\"" + "name" + "\":" + "\"" + m_name+ "\"" +","+
				"\"" + "enable" + "\":" + "\"" + (m_bEnable?1:0)+ "\"" +","+
				"\"" + "pid" + "\":" + "\"" + m_pid + "\"" +","+
				"\"" + "events" + "\":" + "[";
			int itemIndex = 0;
			foreach (KeyValuePair<string, List<Event>> hmsitem in m_events)
			{
				List<Event> ltValues = hmsitem.Value;
				itemIndex++;
				// Only the last key's last event omits the trailing comma.
				if (itemIndex == m_events.Count)
				{
					int lastEventIndex = ltValues.Count - 1;
					for (int i = 0; i < ltValues.Count; ++i)
					{
						Event eEvent = ltValues[i];
						if (i == lastEventIndex)
						{
							strJson += eEvent;
						}
						else
						{
							strJson += eEvent + ",";
						}
					}
				}
				else
				{
					for (int i = 0; i < ltValues.Count; ++i)
					{
						Event eEvent = ltValues[i];
						strJson += eEvent + ",";
					}
				}
			}
			strJson += "]}";
			return strJson;
		}

	}
}
