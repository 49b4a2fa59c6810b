/*
 * Keeps week timers keyed by their unique name, with one optional default timer remembered by name
 * and id. BuildFromJsonData replaces the whole set from a "timers" array, letting each
 * SceneWeekTimer parse its own node. The index-based lookups walk the dictionary in its
 * enumeration order, and SceneWeekTimerCollectionCalendar relies on the same order when it reads
 * timers by index. ToString joins each timer's JSON into the same "timers" array shape.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
	public class SceneWeekTimerCollection
	{
		private uint m_defaultTimerID=0;
		/// <summary>
		/// The key is the timer name; names must be unique, but ids are not checked for uniqueness.
		/// </summary>
		private Dictionary<string ,SceneWeekTimer> m_timers = new Dictionary<string, SceneWeekTimer>();
		private string m_defaultTimer = "";
		public SceneWeekTimerCollection()
		{
			
		}
		public SceneWeekTimerCollection(SceneWeekTimerCollection source)
		{
			if(source!=null)
			{
				foreach(KeyValuePair<string,SceneWeekTimer> item in source.m_timers)
				{
					// Each timer is deep-copied through SceneWeekTimer's copy constructor.
					m_timers.Add(item.Key,new SceneWeekTimer(item.Value));
				}
			}
		}
		~SceneWeekTimerCollection()
		{
			DeleteAllTimersWeek();
		}
		public void BuildFromJsonData(string strJsonData)
		{
			try
			{
				DeleteAllTimersWeek();
				Dictionary<string ,object> jsonRoot = syvelinJson.Parse(strJsonData);
				if (jsonRoot != null)
				{

					List<object> items = syvelinJson.GetArray(jsonRoot["timers"]);

					for (int j = 0; j < items.Count; j++)
					{
						Dictionary<string, object> jsonNodes = syvelinJson.GetNodeAt(items, j);
						SceneWeekTimer oTimer = new SceneWeekTimer();
						oTimer.BuildFromJsonData(jsonNodes);
						// A timer whose own parse failed is still added, because
						// SceneWeekTimer.BuildFromJsonData catches its errors itself; Add throws
						// on a repeated name, and the catch then discards every timer.
						m_timers.Add(oTimer.name, oTimer);
					}

				}
			}
			catch(Exception e)
			{
				DeleteAllTimersWeek();
				Console.WriteLine(e);
			}
		}
		public int timerWeekCount
		{
			get{ return m_timers.Count; }
		}
		public void SetParameterID(uint paramterID)
		{
			foreach(KeyValuePair<string ,SceneWeekTimer> weekTimer in m_timers)
			{
				weekTimer.Value.pid = paramterID;
			}
		}
		public SceneWeekTimer AddTimerWeek(string strUniqueName, uint timerID, bool bDefault = false)
		{
			SceneWeekTimer newTimer = null;

			// An existing name makes this return null and leaves the default unchanged, even when
			// bDefault is set.
			if (!m_timers.ContainsKey(strUniqueName))
			{
				newTimer = new SceneWeekTimer(strUniqueName, timerID);
				m_timers.Add(strUniqueName, newTimer);
				if (bDefault)
				{
					m_defaultTimer = strUniqueName;
					m_defaultTimerID=timerID;
				}
			}
			return newTimer;
		}
		public bool IsDefaultTimerWeek(string strUniqueName)
		{
			return m_defaultTimer == strUniqueName;
		}
		public bool IsDefaultTimerWeek(SceneWeekTimer timerWeek)
		{
			return m_defaultTimer == timerWeek.name;
		}
		/// <summary>
		/// Returns true when the timer at index has the default timer's name.
		/// </summary>
		public bool IsDefaultTimerWeek(int index)
		{
			SceneWeekTimer timer=null;
			int i = 0;
			foreach(KeyValuePair<string,SceneWeekTimer> item in m_timers)
			{
				timer=item.Value;
				// Only the entry at position index is tested; an out-of-range index falls through
				// to false.
				if (i == index && m_defaultTimer==timer.name)
				{
					return true;
				}
				i++;
			}
			return false;
		}

		public uint GetDefaultTimerID()
		{
			return m_defaultTimerID;
		}

		public SceneWeekTimer GetTimerWeekByName(string strUniqueName)
		{
			SceneWeekTimer result = null;
			if (m_timers.ContainsKey(strUniqueName))
			{
				result= m_timers[strUniqueName];
			}
			return result;
		}

		public SceneWeekTimer GetTimerWeekByIndex(int index)
		{
			SceneWeekTimer result = null;
			if (index >= 0 && index < m_timers.Count)
			{
				int i = 0;
				foreach (KeyValuePair<string, SceneWeekTimer> item in m_timers)
				{
					if (i == index)
					{
						return item.Value;
						
					}
					i++;
				}
			}
			return result;
		}
		public SceneWeekTimer GetTimerWeekByID(uint tid)
		{
			SceneWeekTimer result = null;
			foreach (KeyValuePair<string, SceneWeekTimer> item in m_timers)
			{
				// Returns the first timer with this id in enumeration order, or null if none
				// matches.
				if (item.Value.tid == tid)
				{
					return item.Value;
				}
			}
			return result;
		}

		public uint[] GetAllTimersWeekIDs()
		{
			uint[] ids = new uint[m_timers.Count];
			int i = 0;
			foreach (KeyValuePair<string, SceneWeekTimer> item in m_timers)
			{
				ids[i] = item.Value.tid ;
				i++;
			}
			return ids;
		}

		public string[] GetAllTimersWeekNames()
		{
			string[] ltTimerNames = new string[m_timers.Count];
			int i = 0;
			foreach (KeyValuePair<string, SceneWeekTimer> item in m_timers)
			{
				// Keys equal the timers' names, since every insertion path keys a timer by its
				// name.
				ltTimerNames[i] = item.Key ;
				i++;
			}
			return ltTimerNames;
		}
		public void RemoveTimerWeek(string strUniqueName)
		{
			if (m_timers.ContainsKey(strUniqueName))
			{
				m_timers[strUniqueName].DeleteAllEvents();
				m_timers.Remove(strUniqueName);
			}
		}
		public void DeleteAllTimersWeek()
		{
			foreach (KeyValuePair<string, SceneWeekTimer> item in m_timers)
			{
				item.Value.DeleteAllEvents();
			}
			m_timers.Clear();
		}
		public override string ToString()
		{
			string strJson = "{"+"\"" + "timers" + "\":" +"[";
			// This is the index of the last timer, the only one written without a trailing comma;
			// an empty collection gives -1 and yields an empty array.
			int itemIndex = m_timers.Count-1;
			int itemCurrentIndex = 0;
			foreach (KeyValuePair<string, SceneWeekTimer> item in m_timers)
			{
				SceneWeekTimer oTimer = item.Value;
				if (itemCurrentIndex == itemIndex)
				{
					strJson +=  oTimer;
				}
				else
				{
					strJson +=  oTimer + ",";
				}
				itemCurrentIndex++;
			}
			strJson +="]}";
			return strJson;
		}
	}
}
