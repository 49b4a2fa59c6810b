/*
 * Records a session as a flat list of value changes and serialises it to JSON. Start clears
 * earlier records, stamps the clock and raises the state callback. While recording is on, Add
 * appends each change as three consecutive strings: uid, value and elapsed milliseconds. Stop and
 * Abort end the session with different callback states, and both keep the records. ToLogicString
 * and ToString walk the list three entries at a time and append the play mode as a final array
 * element.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
	public enum ESceneRecorderInputMode
	{
		Unknown = 0,
		ColorDragBar,
		ColorWheel,
		VirtualKeyboard,
		NumericKeypad,
		FromScheduler,
	};

	public class SceneRecorder : ISceneRecorder
	{
		private bool m_isRecording = false;
		/// <summary>
		/// Every record occupies three consecutive slots (uid, value, then duration), so Count is
		/// always a multiple of three.
		/// </summary>
		private List<string> m_records = new List<string>();
		private string m_pid = "";
		/// <summary>
		/// Holds the time of the last Add or Start; the next record's duration is measured from
		/// here.
		/// </summary>
		private DateTime m_time = DateTime.Now;
		private ESceneRecorderPlayMode m_playMode = ESceneRecorderPlayMode.Unknown;
 
		private SceneRecorderEvent _onRecordingStateChange=null;
		public SceneRecorderEvent onRecordingStateChange
		{
			get
			{
				return _onRecordingStateChange;
			}
			set
			{
				_onRecordingStateChange=value;
			}
		}
		public bool isRecording
		{
			get
			{
				return m_isRecording;
			}
		}
		public string pid
		{
			get
			{
				return m_pid;
			}
		}
		public ESceneRecorderPlayMode playMode
		{
			get
			{
				return m_playMode;
			}
			set
			{
				m_playMode = value;
			}
		}
		#region public Methods

		public void Start(string pid)
		{
			// Stop runs first, so listeners see StopAndSave before Recording even when nothing was
			// being recorded.
			Stop();
			m_records.Clear();
			m_pid = pid;
			m_isRecording = true;
			m_time = DateTime.Now;
			if(_onRecordingStateChange!=null)
			{
				_onRecordingStateChange(ESceneRecorderState.Recording);
			}
		}
		public void Stop()
		{
			m_pid = "";
			m_isRecording = false;
			if(_onRecordingStateChange!=null)
			{
				_onRecordingStateChange(ESceneRecorderState.StopAndSave);
			}
		}
		public void Add(string uid, string strValue, bool bOverwriteLastValue = false,int duration=-1)
		{
			if (m_isRecording)
			{
				bool isNew = true;

				if (m_records.Count > 0)
				{
					if (bOverwriteLastValue)
					{
						// Count is at least three here, so Count-3 is the uid of the last record
						// and Count-2 is its value; that record's duration is left unchanged.
						if(uid==m_records[m_records.Count-3])
						{
							m_records[m_records.Count-2] = strValue;
							isNew = false;
						}
					}

				}
				if(isNew)
				{
					m_records.Add(uid);
					m_records.Add(strValue);
					if (duration<0)
					{
						// Elapsed time since the previous Add or Start is truncated to whole
						// milliseconds, e.g. 1500.7 ms is stored as "1500".
						m_records.Add(((uint)(DateTime.Now - m_time).TotalMilliseconds).ToString());
					}
					else
					{
						m_records.Add(duration.ToString());
					}
				}
				m_time = DateTime.Now;
			}
		}

		public string ToLogicString(bool withDuration=false)
		{
			string json = "{\"records\":[";

			for (int i = 0; i < m_records.Count; i+=3)
			{
				json += "{\"pid\":\"" + m_records[i] + "\",\"value\":\"" + m_records[i + 1] + "\",\"ms_duration\":\""+(withDuration?m_records[i + 2]:"0")+"\"}";

				if (i < m_records.Count-3)
				{
					json += ",";
				}
			}
			// The playMode object follows a comma only when records precede it.
			json += (m_records.Count > 0 ? "," : "") + "{\"playMode\":\"" + (int)m_playMode + "\"}";
			json += "]}";
			return json;
		}

		public void Clear()
		{
			m_records.Clear();
		}
		#endregion public Methods
		public override string ToString()
		{
			string json = "{\"pid\":\"" + m_pid + "\",\"records\":[";

			for (int i = 0; i < m_records.Count; i+=3)
			{
				json += "{\"pid\":\"" + m_records[i] + "\",\"value\":\"" + m_records[i + 1] + "\",\"ms_duration\":\""+ m_records[i + 2]+"\"}";

				if (i < m_records.Count-3)
				{
					json += ",";
				}
			}
			json+=(m_records.Count > 0 ? "," : "")+"{\"playMode\":\""+(int)m_playMode+"\"}";
			json += "]}";
			return json;
		}
		public void Abort()
		{
			m_pid = "";
			m_isRecording = false;
			if(_onRecordingStateChange!=null)
			{
				_onRecordingStateChange(ESceneRecorderState.Stop);
			}
		}
	}
}
