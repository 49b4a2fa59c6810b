/*
 * Assigns calendar dates to week timers, with each date belonging to at most one timer. Timers are
 * registered by id and name, either one by one or from a SceneWeekTimerCollection with its default
 * timer skipped. m_days maps each yyyyMMdd date string to its timer, m_daysID holds the reverse
 * list per timer, and SetTimerDay keeps the two in step. BuildDaysFromJsonData fills dates only
 * for timers already registered, and ToString writes a "timers" array of ids with their day lists.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
	public class SceneWeekTimerCollectionCalendar
	{
		/// <summary>
		/// Maps timer id to name; only ids present here accept days.
		/// </summary>
		Dictionary<uint, string> m_timers = new Dictionary<uint, string>();
		/// <summary>
		/// Holds ids in registration order; the index-based methods address timers through this
		/// list.
		/// </summary>
		List<uint> m_timersIndex = new List<uint>();
		/// <summary>
		/// Maps a date string (yyyyMMdd) to the one timer id that owns it.
		/// </summary>
		Dictionary<string, uint> m_days = new Dictionary<string, uint>();
		/// <summary>
		/// Maps a timer id to its dates in the order they were assigned; this is the reverse of
		/// m_days.
		/// </summary>
		Dictionary<uint, List<string>> m_daysID = new Dictionary<uint, List<string>>();
		public SceneWeekTimerCollectionCalendar()
		{
		}
		public SceneWeekTimerCollectionCalendar(SceneWeekTimerCollectionCalendar source)
		{
			if(source!=null)
			{
				m_timers = new Dictionary<uint, string>();
				m_timersIndex = new List<uint>();
				m_days = new Dictionary<string, uint>();
				m_daysID = new Dictionary<uint, List<string>>();

				foreach(KeyValuePair<uint,string> item in source.m_timers)
				{
					m_timers.Add(item.Key,item.Value);
				}
				foreach(uint item in source.m_timersIndex)
				{
					m_timersIndex.Add(item);
				}
				foreach(KeyValuePair<string,uint> item in source.m_days)
				{
					m_days.Add(item.Key,item.Value);
				}
				foreach(KeyValuePair<uint,List<string>> item in source.m_daysID)
				{
					List<string > lt=new List<string>();
					foreach(string value in item.Value)
					{
						lt.Add(value);
					}
					m_daysID.Add(item.Key,lt);
				}
			}
		}
		public SceneWeekTimerCollectionCalendar(SceneWeekTimerCollection collectionTimers)
		{
			for (int i = 0; i < collectionTimers.timerWeekCount; i++)
			{
				SceneWeekTimer oWeekTimer = collectionTimers.GetTimerWeekByIndex(i);
				if (oWeekTimer != null )
				{
					// The default timer is left out, so calendar indexes count only the other
					// timers.
					if(!collectionTimers.IsDefaultTimerWeek(oWeekTimer))
					{
						AddTimer(oWeekTimer.tid, oWeekTimer.name);
					}					
				}
			}
		}
		~SceneWeekTimerCollectionCalendar()
		{
			RemoveAllTimers();
		}

		public void BuildDaysFromJsonData(string strJsonData)
		{
			try
			{
				Dictionary<string, object> jsonRoot=null;
				// An empty string leaves existing days untouched; otherwise days are cleared
				// before the parse.
				if (!string.IsNullOrEmpty(strJsonData))
				{
					RemoveAllDays();
					jsonRoot = syvelinJson.Parse(strJsonData);
				}

				if (jsonRoot != null)
				{
					List<object> items = syvelinJson.GetArray(jsonRoot["timers"]);

					for (int j = 0; j < items.Count; j++)
					{
						Dictionary<string, object> jsonNodes = syvelinJson.GetNodeAt(items, j);
						if (jsonNodes != null)
						{
							if (!jsonNodes.ContainsKey("tid"))
							{
								throw new syvelinException(EError.Failed, "tid not found");
							}
							// Every node must carry a tid; a missing one throws, and the catch
							// clears all days.
							uint tid = uint.Parse(jsonNodes["tid"].ToString());
							if(jsonNodes.ContainsKey("days"))
							{
								List<object> eDays = syvelinJson.GetArray(jsonNodes["days"]);

								for (int i = 0; i < eDays.Count; i++)
								{
									string date=eDays[i].ToString();
									if(!string.IsNullOrEmpty(date))
									{
										// Each day entry is read as yyyyMMdd; SetTimerDay ignores
										// days for a tid that was never passed to AddTimer.
										SetTimerDay(tid,ushort.Parse(date.Substring(0,4)),byte.Parse(date.Substring(4,2)),byte.Parse(date.Substring(6,2)));
									}
								}
							}
						}
					}
				}

			}
			catch (Exception e)
			{
				// A failure part-way leaves no partial days behind, but registered timers stay.
				RemoveAllDays();
				Console.WriteLine(e);
			}

		}
		public int timerWeekCount
		{
			get { return m_timers.Count; }
		}
		public void RemoveAllTimers()
		{
			m_timers.Clear();
			m_timersIndex.Clear();
			m_days.Clear();
			m_daysID.Clear();
		}
		/// <summary>
		/// Timers and their index order stay registered; each timer's day list is removed with the
		/// rest and recreated by SetTimerDay when needed.
		/// </summary>
		public void RemoveAllDays()
		{
			m_days.Clear();
			m_daysID.Clear();
		}
		public void AddTimer(uint tid, string name)
		{
			if (!m_timers.ContainsKey(tid))
			{
				m_timers.Add(tid, name);
				m_timersIndex.Add(tid);
				m_daysID.Add(tid, new List<string>());
			}
			else
			{
				// Re-adding a known id only renames it; its index position and days stay.
				m_timers[tid]= name;
			}
		}

		public Dictionary<uint, string> GetTimers()
		{
			Dictionary<uint, string> lt = new Dictionary<uint, string>();
			foreach(KeyValuePair<uint,string> item in m_timers)
			{
				lt.Add(item.Key,item.Value);
			}
			return lt;
		}

		public List<string> GetTimerDays(uint tid)
		{
			List<string> lt = new List<string>();
			if (m_daysID.ContainsKey(tid))
			{
				List<string> roomdays = m_daysID[tid];
				for (int i = 0; i <roomdays.Count; i++)
				{
					lt.Add(roomdays[i]);
				}
			}
			return lt;
		}
		public List<DateTime> GetTimerDaysByIndex(int index)
		{
			List<DateTime> lt = new List<DateTime>();
			if (index >= 0 && index < m_timersIndex.Count)
			{
				uint tid = m_timersIndex[index];

				if (m_daysID.ContainsKey(tid))
				{
					List<string> lday = m_daysID[tid];
					for (int i = 0; i < lday.Count; i++)
					{
						// Each stored string is split back into year, month and day at offsets 0,
						// 4 and 6.
						DateTime dt = new DateTime(int.Parse(lday[i].Substring(0, 4)), int.Parse(lday[i].Substring(4, 2)), int.Parse(lday[i].Substring(6, 2)));
						lt.Add(dt);
					}
				}
			}
			return lt;
		}
		/// <summary>
		/// A date maps to one tid; assigning it to a second timer removes it from the first
		/// timer's m_daysID list.
		/// </summary>
		public void SetTimerDay(uint tid,ushort year,byte month, byte day)
		{
			if (m_timers.ContainsKey(tid))
			{
				// The date is zero-padded to eight characters, matching the keys that
				// BuildDaysFromJsonData reads and ToString writes.
				string strDate=year.ToString("D4")+month.ToString("D2")+day.ToString("D2");
				if (!m_days.ContainsKey(strDate))
				{

					m_days.Add(strDate, tid);
				}
				else
				{
					uint oldTid = m_days[strDate];
					if (oldTid != tid && m_daysID.ContainsKey(oldTid))
					{
						m_daysID[oldTid].Remove(strDate);
					}
					m_days[strDate]= tid;
				}
				List<string> ldays;
				// The list is absent after RemoveAllDays, so it is recreated here.
				if(!m_daysID.ContainsKey(tid))
				{
					ldays = new List<string>();
					ldays.Add(strDate);
					m_daysID.Add(tid,ldays);
				}
				else
				{
					ldays = m_daysID[tid];
					if(!ldays.Contains(strDate))
					{
						ldays.Add(strDate);
					}
				}
			}
		}
		public void SetTimerDayByIndex(int index, DateTime date)
		{
			if (index >= 0 && index < m_timersIndex.Count)
			{
				uint tid = m_timersIndex[index];
				SetTimerDay(tid, (ushort)date.Year, (byte)date.Month, (byte)date.Day);				
			}
		}

		public string[] GetAllWeekTimersNames()
		{
			string[] ltTimerIndex = new string[m_timers.Count];
			int i = 0;
			foreach (KeyValuePair<uint, string> item in m_timers)
			{
				// Order follows the dictionary's enumeration, not m_timersIndex.
				ltTimerIndex[i] = item.Value;
				i++;
			}
			return ltTimerIndex;
		}
		public string GetWeekTimerNameByIndex(int index)
		{
			if (index >= 0 && index < m_timersIndex.Count)
			{
				return m_timers[m_timersIndex[index]];
			}
			// An out-of-range index returns an empty name instead of throwing.
			return "";
		}

		public override string ToString()
		{
			string strJson = "{"+"\"" + "timers" + "\":" +"[";
			int itemIndex = m_timers.Count-1;
			int itemCurrentIndex = 0;
			foreach (KeyValuePair<uint, string> item in m_timers)
			{
				strJson += "{" + "\"" + "tid" + "\":" + "\"" + item.Key + "\"" + "," + "\"" + "days" + "\":" + "[";
				List<string> days =null;
				if(m_daysID.ContainsKey(item.Key))
				{
					days=m_daysID[item.Key];
				}
				if (days!=null && days.Count>0)
				{
					int lastdayIndex = days.Count - 1;

					for (int j=0;j< days.Count;j++ )
					{
						// Dates are written unquoted, as bare eight-digit numbers inside the days
						// array.
						strJson +=  days[j];
						if (j!=lastdayIndex)
						{
							strJson += ",";
						}
					}
				}
				if (itemCurrentIndex == itemIndex)
				{
					strJson +=  "]}";
				}
				else
				{
					strJson +=  "]},"; 
				}
				itemCurrentIndex++;
			}
			strJson +="]}";
			return strJson;
		}

	}
}
