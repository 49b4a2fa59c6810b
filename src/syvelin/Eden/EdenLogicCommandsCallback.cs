/*
 * Three adapters implement IEdenLogicCommandsCallback by forwarding each call to a delegate the
 * owner assigns, and they do nothing while that delegate is null. Each reports a fixed typeName
 * string. EdenLogicController compares that string to choose which registered objects receive
 * timer traffic or general traffic, so each string must stay in step with the literal the
 * controller tests. The shell variant also carries a uid from its constructor and ignores reads.
 */
using System.Collections.Generic;


namespace syvelin.Eden
{
    public class EdenLogicShellCallback : IEdenLogicCommandsCallback
    {		
		/// <summary>
		/// Set only by the constructor and exposed through uid.
		/// </summary>
		private uint m_uid;
		private PtrOnCommandCallback m_onCommandCallback = null;
		private PtrOnAckCallback m_onAckCallback = null;

		public EdenLogicShellCallback(uint parameterID)
		{
			m_uid = parameterID;
		}

        public uint uid { get { return m_uid; } }
        /// <summary>
        /// EdenLogicController's routing compares typeName only with the timers and general
        /// strings, so its dispatch branches do not pick this name; only Read, which calls every
        /// callback, reaches it.
        /// </summary>
        public string typeName { get { return "EdenLogicShellCallback"; } }

		/// <summary>
		/// Read calls from the controller land here and are dropped.
		/// </summary>
		public void CallbackRead(uint parameterID, uint referenceID)
		{
			// do nothing
		}

		/// <summary>
		/// The command delegate carries senderCommand, which the ack delegate below does not.
		/// </summary>
		public delegate void PtrOnCommandCallback(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
		public PtrOnCommandCallback onCommandCallback
		{
			get { return m_onCommandCallback; }
			// Assigning replaces any handler set before, so combine delegates first if several
			// should receive calls.
			set { m_onCommandCallback = value; }
		}
			

		public void CallbackCommand(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
		{
			// The handler runs synchronously on the caller's thread, and an exception from it goes
			// back to the caller, where the controller's try blocks log it.
			if(m_onCommandCallback!=null)
			{
				m_onCommandCallback(source, senderCommand, parameterID, referenceID, strCommandType, jsonArgs);
			}
		}

		public delegate void PtrOnAckCallback(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
		public PtrOnAckCallback onAckCallback
		{
			get { return m_onAckCallback; }
			set { m_onAckCallback = value; }
		}

		public void CallbackAck(IEdenLogicFrame source,uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
		{
			if (m_onAckCallback != null)
			{
				m_onAckCallback(source, parameterID, referenceID, strCommandType, jsonArgs);
			}
		}
    }

	/// <summary>
	/// Receives remote scenario commands and acks, which the controller delivers with referenceID
	/// equal to parameterID, and receives reads from both Read and ReadGeneral.
	/// </summary>
	public class EdenLogicGeneralCallback : IEdenLogicCommandsCallback
	{
		private PtrOnReadCallback m_onReadCallback = null;
		private PtrOnCommandCallback m_onCommandCallback = null;
		private PtrOnAckCallback m_onAckCallback = null;
		
		/// <summary>
		/// Must equal the literal that the controller tests before it dispatches general traffic.
		/// </summary>
		public string typeName { get { return "EdenLogicGeneralCallback"; } }
		
		public delegate void PtrOnReadCallback(uint parameterID, uint referenceID);
		public PtrOnReadCallback onReadCallback
		{
			get { return m_onReadCallback; }
			set { m_onReadCallback = value; }
		}

        public void CallbackRead(uint parameterID, uint referenceID)
		{
			if(m_onReadCallback!=null)
			{
				m_onReadCallback(parameterID, referenceID);
			}
		}

		public delegate void PtrOnCommandCallback (IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
		public PtrOnCommandCallback onCommandCallback
		{
			get { return m_onCommandCallback; }
			set { m_onCommandCallback = value; }
		}
		
		public void CallbackCommand(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
		{
			if(m_onCommandCallback!=null)
			{
				m_onCommandCallback(source, senderCommand, parameterID, referenceID, strCommandType, jsonArgs);
			}
		}
		
		public delegate void PtrOnAckCallback(IEdenLogicFrame source,uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
		public PtrOnAckCallback onAckCallback
		{
			get { return m_onAckCallback; }
			set { m_onAckCallback = value; }
		}
		
		public void CallbackAck(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
		{
			if (m_onAckCallback != null)
			{
				m_onAckCallback(source, parameterID, referenceID, strCommandType, jsonArgs);
			}
		}

	}

	/// <summary>
	/// Receives timer_get and timer_set commands, acks and returns, with referenceID taken from the
	/// pid argument of the message.
	/// </summary>
	public class EdenLogicTimersCallback : IEdenLogicCommandsCallback
	{
		private PtrOnReadCallback m_onReadCallback = null;
		private PtrOnCommandCallback m_onCommandCallback = null;
		private PtrOnAckCallback m_onAckCallback = null;
		
		/// <summary>
		/// Matched literally by the controller's timer branches.
		/// </summary>
		public string typeName { get { return "EdenLogicTimersCallback"; } }
		
		public delegate void PtrOnReadCallback(uint parameterID, uint referenceID);
		public PtrOnReadCallback onReadCallback
		{
			get { return m_onReadCallback; }
			set { m_onReadCallback = value; }
		}
		
		/// <summary>
		/// Only Read reaches this; ReadGeneral skips timers callbacks.
		/// </summary>
		public void CallbackRead(uint parameterID, uint referenceID)
		{
			if(m_onReadCallback!=null)
			{
				m_onReadCallback(parameterID, referenceID);
			}
		}
		
		public delegate void PtrOnCommandCallback (IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
		public PtrOnCommandCallback onCommandCallback
		{
			get { return m_onCommandCallback; }
			set { m_onCommandCallback = value; }
		}
		
		public void CallbackCommand(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
		{
			if(m_onCommandCallback!=null)
			{
				m_onCommandCallback(source, senderCommand, parameterID, referenceID, strCommandType, jsonArgs);
			}
		}
		
		public delegate void PtrOnAckCallback(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs);
		public PtrOnAckCallback onAckCallback
		{
			get { return m_onAckCallback; }
			set { m_onAckCallback = value; }
		}
		
		public void CallbackAck(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
		{
			if (m_onAckCallback != null)
			{
				m_onAckCallback(source, parameterID, referenceID, strCommandType, jsonArgs);
			}
		}
		
	}
}
