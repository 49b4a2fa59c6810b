/*
 * Holds one protocol message: the text built by EdenLogicProtocol, its frame and message ids, a
 * set of progress flag bits, and an expiry measured from when it was constructed. The parser
 * queues these frames, sets flags as echoes and returns arrive, and drops a frame once isExpired
 * becomes true.
 */
using System;

namespace syvelin.Eden
{
	public class EdenLogicFrame : IEdenLogicFrame
	{
		#region EStatus
		/// <summary>
		/// Each status is a single bit combined in _statusFlags. Empty is zero, so HasStatus(Empty)
		/// is always true.
		/// </summary>
		public enum EStatus
		{
			Empty		= 0x00,
			Sent		= 0x01,
			Echo		= 0x02,
			Ack			= 0x04,
			End			= 0x08
		}
		#endregion

		private int _mid			= 0;
		private int _fid			= 0;
		private bool _wantsReturn	= false;
		private int _statusFlags	= (int)EStatus.Empty;

		private string _source		= "";
		private string _rawCommand	= "";
		private string _tag			= "";

		private int _msExpiringTime	= -1;
		private DateTime _start		= DateTime.Now;

		//! ***********************************************************
		//! constructor (just to calls)
		//! ***********************************************************
		public EdenLogicFrame(string strCommand, string jsonArgs, bool wantsReturn, string tag, int msExpiringTime)
		{
			_source			= EdenLogicProtocol.name;
			_tag			= tag;
			_wantsReturn	= wantsReturn;
			_msExpiringTime	= msExpiringTime;
			// Draws a fresh random fid and mid. A later return must carry this mid to match the
			// frame.
			EdenLogicProtocol.BuildMessage(strCommand,jsonArgs,out _fid, out _mid,out _rawCommand);
		}
		public EdenLogicFrame(int mid, string strCommand, string jsonArgs, string tag, int msExpiringTime)
		{
			_source			= EdenLogicProtocol.name;
			_tag			= tag;
			_mid			= mid;
			_wantsReturn	= false;
			_msExpiringTime	= msExpiringTime;
			// Reuses the given mid so that this frame answers that message; only a new fid is
			// drawn.
			EdenLogicProtocol.BuildMessageReturn(strCommand,jsonArgs,mid,out _fid,out _rawCommand);
		}

		//! ***********************************************************
		//! Getters
		//! ***********************************************************
		public string source		{ get { return _source; } }
		public string rawCommand	{ get { return _rawCommand; } }
		public string tag			{ get { return _tag; } }

		public int fid				{ get { return _fid; } }
		public int mid				{ get { return _mid; } }
		public int statusFlags		{ get { return _statusFlags; } }

		public bool wantsReturn		{ get { return _wantsReturn; } }

		public int msExpiringTime	{ get { return _msExpiringTime; } }

		public bool isExpired
		{
			get
			{
				// A limit of -1 disables expiry. Otherwise elapsed milliseconds are truncated to
				// int: with a limit of 25000, a frame 25000.9 ms old is still live and one 25001
				// ms old is expired. Any other negative limit makes the frame expired at once.
				if(_msExpiringTime == -1)
					return false;

				if(((int)(DateTime.Now - _start).TotalMilliseconds) <= _msExpiringTime)
					return false;

				return true;
			}
		}
		public bool isEnd
		{
			get
			{
				if((_statusFlags & (int)EStatus.End) != (int)EStatus.End)
					return false;

				return true;
			}
		}

		public DateTime startTime
		{
			get { return _start; }
		}

		public override string ToString()
		{
			// raw_command is inserted without quotes because it is already JSON text. start is
			// written as day, month and two-digit year, then hour without a leading zero, minutes
			// and seconds.
			string jsonFrame = 
				"{\"src\":\"" + _source +
				"\",\"mid\":\"" + _mid.ToString() +
				"\",\"fid\":\"" + _fid.ToString() +
				"\",\"tag\":\"" + _tag +
				"\",\"start\":\"" + _start.ToString("ddMMyyHmmss") +
				"\",\"ms_expiring_time\":\"" + _msExpiringTime.ToString() +
				"\",\"is_expired\":\"" + (isExpired ? "1" : "0") +
				"\",\"flags\":\"" + _statusFlags.ToString("X2") +
				"\",\"wants_return\":\"" + (_wantsReturn ? "1" : "0") +
				"\",\"raw_command\":" + _rawCommand +
			"}";

			return jsonFrame;
		}
		public void AddStatus(EStatus eStatus)
		{
			_statusFlags |= (int)eStatus;
		}
		public bool HasStatus(EStatus eStatus)
		{
			// True only when every bit of eStatus is set.
			return ((_statusFlags & (int)eStatus) == (int)eStatus);
		}
	}
}
