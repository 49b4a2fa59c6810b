/*
 * Builds the JSON frame texts that the parser exchanges, drawing fid and mid from one shared
 * Random. The source name is static and is written into each frame when it is built, so it must be
 * set beforehand to appear in that frame.
 */
using System;

namespace syvelin.Eden
{
	public class EdenLogicProtocol
	{
		private static string m_srcName				= "";
		private static int m_rnd_add				= 0x00;
		private static System.Random m_rnd			= new Random((int)DateTime.Now.Ticks);

		// name
		public static string name	{ get{ return m_srcName; } set{ m_srcName = value; } }

		public static int GetRandomID()
		{
			// Random.Next yields a non-negative int below int.MaxValue, which is then offset by
			// m_rnd_add.
			return m_rnd.Next() + m_rnd_add;
		}
		//! ***********************************************************
		//! Keys
		//! ***********************************************************
		public static void BuildMessage(string strCmdName, string jsonArgs, out int fid, out int mid, out string frame)
		{
			// fid and mid are written as quoted decimal strings, which the parser reads back with
			// int.TryParse. jsonArgs is inserted verbatim, so it must itself be JSON text such as
			// {}.
			fid		= GetRandomID();
			mid		= GetRandomID();

				// build the message
			frame = "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\",\"msg\":{\"mid\":\"" + mid + "\",\"cmd\":\"" + strCmdName + "\",\"args\":" + jsonArgs + "}}"; 
		}

		public static void BuildMessageReturn(string strCmdName, string jsonArgs, int mid, out int fid, out string frame)
		{
			fid		= GetRandomID();

				// build the message
			frame = "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\",\"msg\":{\"mid\":\"" + mid + "\",\"cmd\":\"" + strCmdName + "\",\"args\":" + jsonArgs + "}}"; 
		}

		/// <summary>
		/// An ack has no msg key, which is how the parser tells it apart from commands and returns.
		/// </summary>
		public static string BuildMessageAck(int fid)
		{
				// build the message
			return "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\"}";
		}
	}
}
