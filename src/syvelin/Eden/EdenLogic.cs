/*
 * Bridges an EdenLogicParser to an IEveCommands transport and to two consumer callbacks. Outgoing
 * messages go through SendMessage, which registers the parameter id and has the parser build and
 * queue a frame. The parser then passes the frame text back through the send callback, which
 * writes it to the transport. Incoming frames enter through Parse and reach the parser only for
 * parameter ids registered by AddReference or SendMessage. Parser results return through the
 * private onLogic handlers, which forward acks and commands to the consumer callbacks and print
 * expired frames. Methods here catch exceptions and log them to the console instead of letting
 * them escape, and they stay silent for NoError exceptions.
 */
using System.Collections.Generic;
using System;

namespace syvelin.Eden
{
	public class EdenLogic : IEdenLogic
	{
		/// <summary>
		/// Transport for outgoing frame text. Both send handlers skip the write when this is null,
		/// so with a null transport frames are still built and queued but nothing is sent.
		/// </summary>
		private IEveCommands m_eve;

		// message ids
		public const string CmdTimerGet							= "timer_get";
		public const string CmdTimerSet							= "timer_set";
		public const string CmdTimerGetAll						= "timer_getall";
		public const string CmdNavigatorChange					= "navigator_change";
		public const string CmdRemoteScenarioSet				= "remotescenario_set";
		public const string CmdRemoteScenarioGet				= "remotescenario_get";
		public const string CmdRemoteScenarioValueGet			= "remotescenario_value_get";
		public const string CmdRemoteScenarioValueSet			= "remotescenario_value_set";

		/// <summary>
		/// Owns the queue of outstanding frames, so all sending, matching and expiry go through it.
		/// Its callbacks are wired once, in the constructor.
		/// </summary>
		private EdenLogicParser			m_parser = new EdenLogicParser();

		// [sendparameter_id][sendparameter_variable][value]
		// stuff to send to specific sendparameter_ids
		private Dictionary<uint,Dictionary<uint,List<object>>> m_mapParameters	= new Dictionary<uint,Dictionary<uint,List<object>>>();

		/// <summary>
		/// Consumer callbacks, set through the public properties below. Either may stay null:
		/// incoming commands are then still acknowledged over the transport, but acks and commands
		/// are not delivered.
		/// </summary>
		private EdenLogicParser.PtrOnAckMessageCallback m_onAckCallback		= null;
		private EdenLogicParser.PtrOnCommandCallback	m_onCommandCallback	= null;

		//! ***********************************************************
		//! Constructor
		//! ***********************************************************
		public EdenLogic(IEveCommands eve)
		{
			try
			{
				m_eve = eve;

				// Expiry applied to frames built with an expiry of 0. Frames older than this are
				// reported as zombies the next time a frame is parsed.
				m_parser.msExpiringFrameTime = 25000;	// 25 segundos

				// Send and send-ack both end in the same transport write on the frame's parameter
				// id, so messages and acks reach the remote side in the same way.
				m_parser.onSendAckMessageCallback	= new EdenLogicParser.PtrOnSendAckMessageCallback(this.onLogicSendAckCallback);
				m_parser.onAckMessageCallback		= new EdenLogicParser.PtrOnAckMessageCallback(this.onLogicAckCallback);
				m_parser.onSendMessageCallback		= new EdenLogicParser.PtrOnSendMessageCallback(this.onLogicSendMessageCallback);
				// The command and command-return callbacks both lead to the single consumer
				// command callback.
				m_parser.onCommandCallback			= new EdenLogicParser.PtrOnCommandCallback(this.onLogicCommandCallback);
				m_parser.onCommandReturnCallback	= new EdenLogicParser.PtrOnCommandCallback(this.onLogicCommandReturnCallback);
				m_parser.onZombieCallback			= new EdenLogicParser.PtrOnZombieCallback(this.onLogicZombieCallback);
			}
			catch(syvelinException e)
			{
				// A syvelinException carrying NoError is used as an early exit rather than a
				// failure, so it is not logged.
				if(EError.NoError != e.errorNumber)
					Console.WriteLine(e);
			}
			catch(System.Exception e)
			{
				Console.WriteLine(e);
			}
		}

		//! ***********************************************************
		//! References
		//! ***********************************************************
	public void 	AddReference(uint reference)
		{
			try
			{
				// Registration records only the key and stores a null value. An id that is already
				// registered is left untouched, so registering twice has no effect.
				if(!m_mapParameters.ContainsKey(reference))
					m_mapParameters.Add(reference,null);
			}
			catch(syvelinException e)
			{
				if(EError.NoError != e.errorNumber)
					Console.WriteLine(e);
			}
		    catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
		}

		public void	RemoveReference(uint reference)
		{
			try
			{
				// Once an id is removed, Parse drops frames arriving on it, including late replies
				// to messages already sent on that id.
				if(m_mapParameters.ContainsKey(reference))
				{
				    m_mapParameters[reference] = null;
					m_mapParameters.Remove(reference);
				}
			}
			catch(syvelinException e)
			{
				if(EError.NoError != e.errorNumber)
					Console.WriteLine(e);
			}
		    catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
		}

		//! ***********************************************************
		//! Clear All Messages
		//! ***********************************************************
		public void 	ClearAllMessages()
		{
			// Pending frames dropped here can no longer be matched to acks or returns, and they
			// are not reported as zombies.
			try			{ m_parser.ClearAllMessages(); }
			catch(syvelinException e)
			{
				if(EError.NoError != e.errorNumber)
					Console.WriteLine(e);
			}
		    catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
		}

		//! ***********************************************************
		//! Clear All Parameters
		//! ***********************************************************
		public void ClearAllParameters()
		{
			try
			{
				// Inner dictionaries are cleared before the outer map is cleared; entries added by
				// AddReference and SendMessage hold null and are skipped. Afterwards Parse drops
				// every frame until ids are registered again.
				foreach(KeyValuePair<uint,Dictionary<uint,List<object>>> kvp in m_mapParameters)
				{
                    if(kvp.Value != null)
					    kvp.Value.Clear();
				}

				m_mapParameters.Clear();
			}
			catch(syvelinException e)
			{
				if(EError.NoError != e.errorNumber)
					Console.WriteLine(e);
			}
		    catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
		}

		//! ***********************************************************
		//! Send
		//! ***********************************************************
		public int framesCount
		{
			get { return m_parser.framesCount; }
		}

		/// <summary>
		/// Returns the parser's frame, or null if building failed. Example: SendMessage(7,
		/// "timer_get", "{}") registers id 7, builds a frame with the 25000 ms default expiry,
		/// writes its text to parameter 7 through the transport, and queues the frame for ack
		/// matching.
		/// </summary>
		public IEdenLogicFrame SendMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringFrameTime = 0)
		{
			IEdenLogicFrame eframe = null;

			try
			{
				// Registering the id first lets the replies on this id pass the filter in Parse.
				if(!m_mapParameters.ContainsKey(id))
					m_mapParameters.Add(id,null);

				// The transport write happens inside this call, through
				// onLogicSendMessageCallback, before the parser queues the frame.
				eframe = m_parser.BuildMessage(id,strCmdName, jsonArgs, bWantsReturn, tag, msExpiringFrameTime);
			}
			catch(syvelinException e)
			{
				if(EError.NoError != e.errorNumber)
					Console.WriteLine(e);
			}
		    catch(System.Exception e)
            {
                Console.WriteLine(e);
            }

			return eframe;
		}

		//! ***********************************************************
		//! Callbacks
		//! ***********************************************************
		// Ack Callback
		public EdenLogicParser.PtrOnAckMessageCallback onAckCallback
		{
			get { return m_onAckCallback; }
			set { m_onAckCallback = value; }
		}
		// Command Callback
		public EdenLogicParser.PtrOnCommandCallback onCommandCallback
		{
			get { return m_onCommandCallback; }
			set { m_onCommandCallback = value; }
		}

		//! ***********************************************************
		//! Parsing the iframe
		//! ***********************************************************
		// Parse the input frame
	    public void Parse(IFrame iFrame)
	    {
            try
            {
		        // Frames on ids that are not registered are ignored without logging.
		        if(m_mapParameters.ContainsKey(iFrame.parameterID))
			        m_parser.Parse(iFrame);
            }
            catch(syvelinException e)
            {
                if(EError.NoError != e.errorNumber)
                {
                    Console.WriteLine(e);
                }
            }
            catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
	    }

		//! ***********************************************************
		//! Callbacks
		//! ***********************************************************
        // Callbacks
        void onLogicSendAckCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame)
        {
            try
            {
                // Sends the ack text for an incoming command or return on the same parameter id
                // the incoming frame arrived on.
                if(m_eve != null)
                { m_eve.SendParameterValueAsString(parameterID, strFrame, false); }
            }
            catch(syvelinException e)
            {
                if(EError.NoError != e.errorNumber)
                {
                    Console.WriteLine(e);
                }
            }
            catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
        }

        void onLogicAckCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, int fid)
        {
            try
            {
                // Runs when an incoming ack matches a queued frame by fid. If that frame wants no
                // return, the parser has already marked it End and removed it from the queue.
                if(m_onAckCallback != null)
			        m_onAckCallback(sender,source,parameterID,fid);
            }
            catch(syvelinException e)
            {
                if(EError.NoError != e.errorNumber)
                {
                    Console.WriteLine(e);
                }
            }
            catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
        }

        void onLogicSendMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame)
        {
            try
            {
                if(m_eve != null)
                    m_eve.SendParameterValueAsString(parameterID,strFrame,false);
            }
            catch(syvelinException e)
            {
                if(EError.NoError != e.errorNumber)
                {
                    Console.WriteLine(e);
                }
            }
            catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Runs for a new command from the remote side. Here source is a freshly built response
        /// frame that carries the incoming mid and has already been acknowledged.
        /// </summary>
        void onLogicCommandCallback(IEdenLogicParser sender, IEdenLogicFrame source, string senderCommand, uint parameterID, int mid, string strCommandType, Dictionary<string,Object> jsonArgs)
        {
            try
            {
                if(m_onCommandCallback != null)
                    m_onCommandCallback(sender,source,senderCommand,parameterID,mid,strCommandType,jsonArgs);
            }
            catch(syvelinException e)
            {
                if(EError.NoError != e.errorNumber)
                {
                    Console.WriteLine(e);
                }
            }
            catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
        }
        /// <summary>
        /// Replies to this side's own messages reach the same consumer callback as new commands.
        /// Here source is the frame this side sent, now marked End; for new commands it is a newly
        /// built response frame.
        /// </summary>
        void onLogicCommandReturnCallback(IEdenLogicParser sender, IEdenLogicFrame source, string senderCommand, uint parameterID, int mid, string strCommandType, Dictionary<string,Object> jsonArgs)
        {
            try
            {
                if(m_onCommandCallback != null)
			        m_onCommandCallback(sender,source,senderCommand,parameterID,mid,strCommandType,jsonArgs);
            }
            catch(syvelinException e)
            {
                if(EError.NoError != e.errorNumber)
                {
                    Console.WriteLine(e);
                }
            }
            catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
        }
		
		/// <summary>
		/// Prints the expired frame in its JSON ToString form. The parser has already removed the
		/// frame from its queue, and nothing else is done.
		/// </summary>
		void onLogicZombieCallback(IEdenLogicParser sender, IEdenLogicFrame source)
		{
            try
            {
                Console.WriteLine("[Zombie]" + source);
            }
            catch(syvelinException e)
            {
                if(EError.NoError != e.errorNumber)
                {
                    Console.WriteLine(e);
                }
            }
            catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
		}
	}
}
