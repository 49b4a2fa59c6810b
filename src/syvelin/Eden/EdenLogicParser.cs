/*
 * Tracks outgoing frames in a queue and classifies each incoming frame text against that queue.
 * BuildMessage and BuildMessageReturn create a frame, pass its text to the send callback and queue
 * it. Parse first drops expired frames as zombies and ignores the echo of any queued frame's own
 * text. It then reads the JSON: a frame without msg is an ack matched by fid, a msg whose mid
 * matches a queued frame is a return, and any other msg with a mid is a new command that is
 * acknowledged and passed on. Control leaves the matching loops by throwing a syvelinException
 * with NoError, which the catch blocks treat as a normal exit.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace syvelin.Eden
{
	public class EdenLogicParser : IEdenLogicParser
	{
		#region Version
		private string m_strVersion					= "1.2.5";
		#endregion

		#region Delegates

		public delegate void PtrOnSendMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame);
		public delegate void PtrOnSendAckMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame);

		public delegate void PtrOnAckMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, int fid);
		public delegate void PtrOnCommandCallback(IEdenLogicParser sender, IEdenLogicFrame source, string cmdSender, uint parameterID, int mid, string strCommandType, Dictionary<string,Object> jsonArgs);

		public delegate void PtrOnZombieCallback(IEdenLogicParser sender, IEdenLogicFrame source);

		/// <summary>
		/// Every callback is optional and each call site checks for null, so a parser with no
		/// callbacks set still maintains its queue.
		/// </summary>
		private PtrOnSendMessageCallback m_onSendMessageCallback		= null;
		private PtrOnSendAckMessageCallback m_onSendAckMessageCallback	= null;

		private PtrOnAckMessageCallback m_onAckMessageCallback			= null;
		private PtrOnCommandCallback m_onCommandReturnCallback			= null;
		private PtrOnCommandCallback m_onCommandCallback				= null;

		private PtrOnZombieCallback m_onZombieCallback					= null;
		#endregion

	#region variables
		// message queue
		private List<EdenLogicFrame> m_queue				= new List<EdenLogicFrame>();		

		/// <summary>
		/// Expiry given to frames whose builder receives an expiry of 0, and to the response frames
		/// built for incoming commands.
		/// </summary>
		private int m_msExpiringFrameTime					= 25000;			// default value
	#endregion

	#region constructor
		public EdenLogicParser()
		{

		}
	#endregion

		#region callbacks
		// Send Message Callback
		public PtrOnSendMessageCallback onSendMessageCallback
		{
			get{ return m_onSendMessageCallback; }
			set{ m_onSendMessageCallback = value; }
		}

		// Send Ack Message Callback
		public PtrOnSendAckMessageCallback onSendAckMessageCallback
		{
			get{ return m_onSendAckMessageCallback; }
			set{ m_onSendAckMessageCallback = value; }
		}

		// Ack Callback
		public PtrOnAckMessageCallback onAckMessageCallback
		{
			get{ return m_onAckMessageCallback; }
			set{ m_onAckMessageCallback = value; }
		}

		// Command Return Callback
		public PtrOnCommandCallback onCommandReturnCallback
		{
			get{ return m_onCommandReturnCallback; }
			set{ m_onCommandReturnCallback = value; }
		}

		// Command Callback
		public PtrOnCommandCallback onCommandCallback
		{
			get{ return m_onCommandCallback; }
			set{ m_onCommandCallback = value; }
		}

		//! ***********************************************************
		//! Zombie
		//! ***********************************************************
		public PtrOnZombieCallback onZombieCallback
		{
			get{ return m_onZombieCallback; }
			set{ m_onZombieCallback = value; }
		}
		#endregion


	#region getters and setters
		//	version
		public string version
		{
			get { return m_strVersion; }
		}
		//	Queue
		public int framesCount
		{
			get { return m_queue.Count; }
		}

		//	Expiring
		public int msExpiringFrameTime
		{
			get { return m_msExpiringFrameTime; }
			set { m_msExpiringFrameTime = value; }
		}
	#endregion 
		public void ClearAllMessages()
		{
			m_queue.Clear();
		}
		//! ***********************************************************
		//! Build a frame
		//! ***********************************************************
		public IEdenLogicFrame BuildMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringTime = 0)
		{
			EdenLogicFrame eframe = null;
			
			try
			{
				// An expiry of 0 means m_msExpiringFrameTime is used, so with the default the
				// frame expires after 25000 ms.
				eframe = new EdenLogicFrame(strCmdName, jsonArgs, bWantsReturn, tag, (msExpiringTime == 0) ? m_msExpiringFrameTime : msExpiringTime);

				// The text goes to the send callback before the frame is queued. If the callback
				// throws, the exception is logged and the frame is returned without being queued.
				if(m_onSendMessageCallback != null)
					m_onSendMessageCallback(this,eframe,id,eframe.rawCommand);

				m_queue.Add(eframe);
			}
		    catch(System.Exception e)
            {
                Console.WriteLine(e);
            }

			return eframe;
		}

		public IEdenLogicFrame BuildMessageReturn(uint id, int mid, string strCmdName, string jsonArgs, string tag = "", int msExpiringTime = 0)
		{
			EdenLogicFrame eframe = null;
			
			try
			{
				// Return frames are queued as well, so an ack carrying their fid is matched like
				// any other.
				eframe = new EdenLogicFrame(mid, strCmdName, jsonArgs, tag, (msExpiringTime == 0) ? m_msExpiringFrameTime : msExpiringTime);

				if(m_onSendMessageCallback != null)
					m_onSendMessageCallback(this,eframe,id,eframe.rawCommand);

				m_queue.Add(eframe);
			}
		    catch(System.Exception e)
            {
                Console.WriteLine(e);
            }

			return eframe;
		}

		//! ***********************************************************
		//! Parse the whole thing
		//! ***********************************************************
		public void Parse(uint parameterID, string strFrame)
		{
			List<EdenLogicFrame> 		zombies		= new List<EdenLogicFrame>();

			try
			{
				// An empty frame is ignored: the NoError exception jumps straight to the finally
				// block.
				if(string.IsNullOrEmpty(strFrame))
					throw new syvelinException(EError.NoError,"");

				// Purge
				for(int i = 0; i < m_queue.Count; i++)
				{
					// Expired frames are only collected here and are removed after the loop, which
					// keeps the loop index valid. A live frame whose text equals the incoming text
					// is this side's own message echoed back. The first echo sets Echo and later
					// identical echoes are ignored, and both cases end the parse.
					EdenLogicFrame ef = m_queue[i];
					if(ef != null)
					{
						if(ef.isExpired)
						{
							zombies.Add(ef);
						}
						else
						{
							// see if this is just an echo return from the server
							// some command like "timer_get" return params that could
							// indeed be equal to the command itself
							if(!ef.HasStatus(EdenLogicFrame.EStatus.Echo))
							{
								if(ef.rawCommand == strFrame)
								{
									ef.AddStatus(EdenLogicFrame.EStatus.Echo);
									throw new syvelinException(EError.NoError,"");
								}
							}
							else
							{
								if(ef.rawCommand == strFrame)
									throw new syvelinException(EError.NoError,"");
							}
						}
					}
				}

				// remove unterminated messages
				for(int i = 0; i < zombies.Count; i++)
				{
					// Not reached when an echo ended the loop above; in that case the finally
					// block removes and reports the collected zombies.
					EdenLogicFrame ef = zombies[i];
					if(ef != null)
					{
						m_queue.Remove(ef);

						if(m_onZombieCallback != null)
							m_onZombieCallback(this,ef);
					}
				}

				// now check if the frame contains something
				Dictionary<string,Object> jsonDictionary = null;
				Dictionary<string,Object> mdsgDictionary = null;
				int fid										= 0;
				int mid										= 0;
				string cmdSender							= "";
				string strCommandType						= "";
				try
				{
					// it must be contain the necessary items
					try
					{
						// If parsing fails, jsonDictionary stays null and the frame is reported as
						// an invalid root. src is optional, fid is required and must parse as an
						// int, and msg is optional.
						jsonDictionary	= syvelinJson.Parse(strFrame);
					} catch {}
					if(jsonDictionary == null)
						throw new syvelinException(EError.Failed, @"Invalid json root " + strFrame);

					// the source
					if(jsonDictionary.ContainsKey("src"))
						cmdSender = jsonDictionary["src"].ToString();

					// the fid
					if(!jsonDictionary.ContainsKey("fid"))
						throw new syvelinException(EError.Failed, @"fid variable not found");

					if(!int.TryParse(jsonDictionary["fid"].ToString(), out fid))
						throw new syvelinException(EError.Failed, @"fid variable not valid");

					// the message
					if(jsonDictionary.ContainsKey("msg"))
						mdsgDictionary 	= syvelinJson.GetNode(jsonDictionary["msg"]);
				}
				catch(System.Exception ex) { throw new syvelinException(EError.Failed, ex.ToString()); }


				try
				{
					// is it just an Ack?
					if(mdsgDictionary == null)
					{
						// remove all zombies
						zombies.Clear();

						// Match if fits to anything
						for(int i = 0; i < m_queue.Count; i++)
						{
							// Ack matching: a frame that wants a return stays queued after its
							// ack, waiting for the reply that carries its mid, while a frame that
							// wants none is marked End and removed. The removal is followed by the
							// callback and a throw, so the loop never continues over the shortened
							// list.
							EdenLogicFrame ef = m_queue[i];
							if(ef != null)
							{
								if(ef.isExpired)
								{
									zombies.Add(ef);
								}
								else if(!ef.HasStatus(EdenLogicFrame.EStatus.Ack))
								{
									// found a match?
									if(fid == ef.fid)
									{
										//  just ack
										if(!ef.wantsReturn)
										{
											ef.AddStatus(EdenLogicFrame.EStatus.End);

											// remove frame from queue if all is done
											m_queue.Remove(ef);
										}


										if(m_onAckMessageCallback != null)
											m_onAckMessageCallback(this,ef,parameterID,fid);

										throw new syvelinException(EError.NoError,"");
									}
								}
								else
								{
									// found a match?
									if(fid == ef.fid)
										throw new syvelinException(EError.NoError,"");
								}
							}
						}

						// remove unterminated messages
						for(int i = 0; i < zombies.Count; i++)
						{
							// Reached only when no queued frame matched the fid.
							EdenLogicFrame ef = zombies[i];
							if(ef != null)
							{
								m_queue.Remove(ef);

								if(m_onZombieCallback != null)
									m_onZombieCallback(this,ef);
							}
						}
					}
					else
					{
						// it's a command inside the msg key
						// check the structure
						if(mdsgDictionary.ContainsKey("mid"))
						{
							// mid must parse as an int and cmd must be present. args is optional
							// and stays null when absent. A msg without mid produces no ack and no
							// callback.
							if(!int.TryParse(mdsgDictionary["mid"].ToString(), out mid))
								throw new syvelinException(EError.Failed, @"mid variable not valid");

							if(!mdsgDictionary.ContainsKey("cmd"))
								throw new syvelinException(EError.Failed, @"cmd variable not found");

							strCommandType = mdsgDictionary["cmd"].ToString();

							Dictionary<string,Object> jsonArgsDictionary = null;
							if(mdsgDictionary.ContainsKey("args"))
							{
								jsonArgsDictionary = syvelinJson.GetNode(mdsgDictionary["args"]);
							}

							// remove all zombies
							zombies.Clear();

							// Match if fits anything
							for(int i = 0; i < m_queue.Count; i++)
							{
								// A queued frame with the same mid means the incoming frame
								// replies to one of this side's messages. That frame is marked End
								// and removed, the incoming fid is acknowledged, and the return
								// callback receives the original frame.
								EdenLogicFrame ef = m_queue[i];
								if(ef != null)
								{
									if(ef.isExpired)
									{
										zombies.Add(ef);
									}
									else
									{
										// found a match?
										if(mid == ef.mid)
										{
											ef.AddStatus(EdenLogicFrame.EStatus.End);
											m_queue.Remove(ef);

											if(m_onSendAckMessageCallback != null)
											{
												// The ack carries the fid of the incoming frame, not
												// the fid of this side's own frame.
												string strAck = EdenLogicProtocol.BuildMessageAck(fid);
												m_onSendAckMessageCallback(this,ef,parameterID,strAck);
											}

											if(m_onCommandReturnCallback != null)
												m_onCommandReturnCallback(this,ef,cmdSender,parameterID,mid,strCommandType,jsonArgsDictionary);

											throw new syvelinException(EError.NoError,"");
										}
									}
								}
							}

							// remove unterminated messages
							for(int i = 0; i < zombies.Count; i++)
							{
								EdenLogicFrame ef = zombies[i];
								if(ef != null)
								{
									m_queue.Remove(ef);

									if(m_onZombieCallback != null)
										m_onZombieCallback(this,ef);
								}
							}


							// Command return here
							EdenLogicFrame efResponse = new EdenLogicFrame(mid,strCommandType,fastJSON.JSON.ToJSON(jsonArgsDictionary),"",m_msExpiringFrameTime);

							// No queued frame has this mid, so the frame is a new command from the
							// remote side. The response frame built above reuses its mid,
							// re-serialises args with fastJSON and is not queued. It is
							// acknowledged with the incoming fid and passed to the command
							// callback.
							if(m_onSendAckMessageCallback != null)
							{
								string strAck = EdenLogicProtocol.BuildMessageAck(fid);
								m_onSendAckMessageCallback(this,efResponse,parameterID,strAck);
							}

							if(m_onCommandCallback != null)
								m_onCommandCallback(this,efResponse,cmdSender,parameterID,mid,strCommandType,jsonArgsDictionary);
						}
					}
				}
				catch(syvelinException ex)
				{
					// NoError ends matching normally. Any other syvelinException is rewrapped as
					// Failed and logged by the outer catch.
					if(EError.NoError != ex.errorNumber)
						throw new syvelinException(EError.Failed, ex.ToString());
				}
				catch(System.Exception e)
                {
                    Console.WriteLine(e);
                }
				finally
				{
					jsonDictionary	= null;
					mdsgDictionary	= null;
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
			finally
			{
				// remove unterminated messages
				for(int i = 0; i < zombies.Count; i++)
				{
					// Removes and reports any zombies still in the list, such as those collected
					// by a loop that a NoError throw cut short. The list is local to this call, so
					// nothing carries over to the next parse.
					EdenLogicFrame ef = zombies[i];
					if(ef != null)
					{
						m_queue.Remove(ef);

						if(m_onZombieCallback != null)
							m_onZombieCallback(this,ef);
					}
				}
				zombies.Clear();
				zombies = null;
			}
		}

	    public void Parse(IFrame iFrame)
	    {
            try
            {
                // Only character-string frames are parsed, and other value types are logged as
                // invalid arguments. Frames with Invalid scope are dropped without logging.
                if(iFrame.typeValue != EValue.CharString)
                    throw new syvelinException(EError.InvalidArgument, "Invalid frame format");

                if(iFrame.scope == EProtocolDataFrameScope.Invalid)
                    throw new syvelinException(EError.NoError,"");

                this.Parse(iFrame.parameterID, iFrame.GetAsString());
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
		//! Top level
		//! ***********************************************************
		public static void Parse(string strFrame, out string strCmdSender, out int mid, out string strCommand, out Dictionary<string,Object> jsonArgs)
		{
			// Decodes a command frame without using any queue state. Unlike the instance Parse, it
			// requires msg and discards fid. On error the exception is logged, and values not yet
			// read keep the defaults set here. A msg without mid leaves every value except
			// strCmdSender at its default.
			mid				= 0;
			strCmdSender	= "";
			strCommand		= "";
			jsonArgs		= null;
			
			try
			{
				Dictionary<string,Object> jsonDictionary	= null;
				Dictionary<string,Object> mdsgDictionary	= null;
				int fid										= 0;

				// it must be contain the necessary items
				try
				{
					jsonDictionary	= syvelinJson.Parse(strFrame);
				} catch {}
				if(jsonDictionary == null)
					throw new syvelinException(EError.Failed, @"Invalid json root " + strFrame);

				// the source
				if(jsonDictionary.ContainsKey("src"))
					strCmdSender = jsonDictionary["src"].ToString();

				// the fid
				if(!jsonDictionary.ContainsKey("fid"))
					throw new syvelinException(EError.Failed, @"fid variable not found");

				if(!int.TryParse(jsonDictionary["fid"].ToString(),out fid))
					throw new syvelinException(EError.Failed, @"fid variable not valid");

				// the message
				if(jsonDictionary.ContainsKey("msg"))
					mdsgDictionary 	= syvelinJson.GetNode(jsonDictionary["msg"]);
				else
					throw new syvelinException(EError.Failed, @"message not found");


				// it must contain the message id
				if(mdsgDictionary.ContainsKey("mid"))
				{
					if(!int.TryParse(mdsgDictionary["mid"].ToString(), out mid))
						throw new syvelinException(EError.Failed, @"mid variable not valid");

					if(!mdsgDictionary.ContainsKey("cmd"))
						throw new syvelinException(EError.Failed, @"cmd variable not found");

					strCommand = mdsgDictionary["cmd"].ToString();

					// optional
					if(mdsgDictionary.ContainsKey("args"))
						jsonArgs = syvelinJson.GetNode(mdsgDictionary["args"]);
				}
			}
			catch(System.Exception e)
            {
                Console.WriteLine(e);
            }
		}
	}
}
