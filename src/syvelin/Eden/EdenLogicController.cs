/*
 * Connects a parser for logic frames to an outgoing sender and to callback objects registered by
 * parameter and reference ID. For outgoing traffic, SendMessage asks the parser to build a frame,
 * and the parser hands the text back through onSendLogicMessage, which writes it with m_eve. For
 * incoming traffic, Parse passes frames to the parser, which calls onAckLogic, onCommandLogic or
 * onCommandReturnLogic; these look up m_mapParameters and call the callbacks whose typeName
 * matches the command family. A parameter must first be registered through AddParameter or
 * AddReference, or its frames are dropped silently. Errors are logged to the console and not
 * rethrown.
 */
using fastJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Eden
{

    public class EdenLogicController : IEdenLogicController
    {


        public delegate void PtrOnLogicTimerCallback(IEdenLogicController sender, IEdenLogicFrame source, uint parameterID, uint referenceID, object referenceModel, Dictionary<string, object> jsonArgs);

        // Eden parser

        private IEveCommands m_eve;
        /// <summary>
        /// Frames are counted and cleared through this parser via framesCount and ClearAllMessages.
        /// </summary>
        private EdenLogicParser m_parser = new EdenLogicParser();

        // Mapa dictionary {ParameterID : {ReferenceID : CallbackIds}}
        private Dictionary<uint, Dictionary<uint, List<object>>> m_mapParameters = new Dictionary<uint, Dictionary<uint, List<object>>>();

        // PUBLIC

        public EdenLogicController(IEveCommands eve)
        {
            // eve may be null; the send handlers then write nothing.
            m_eve = eve;
            // Initialize parser 
            m_parser.msExpiringFrameTime = 25000;
            // The parser reports sends, acks, commands, returns and zombie frames through these
            // handlers.
            m_parser.onSendMessageCallback = onSendLogicMessage;
            m_parser.onSendAckMessageCallback = onSendAckLogic;
            m_parser.onAckMessageCallback = onAckLogic;
            m_parser.onCommandCallback = onCommandLogic;
            m_parser.onCommandReturnCallback = onCommandReturnLogic;
            m_parser.onZombieCallback = onZombie;

        }

        public void Read()
        {
            // A parameter added with AddParameter, or one whose last reference was removed, maps
            // to null and is skipped.
            foreach (var pitem in m_mapParameters)
            {
                if (pitem.Value != null)
                {
                    foreach (var ritem in pitem.Value)
                    {
                        if (ritem.Value != null)
                        {
                            foreach (var v in ritem.Value)
                            {
                                // Every callback type gets CallbackRead here, and the shell type
                                // ignores it.
                                IEdenLogicCommandsCallback callbacks = v as IEdenLogicCommandsCallback;
                                if (callbacks != null)
                                {
                                    callbacks.CallbackRead(pitem.Key, ritem.Key);
                                }
                            }
                        }
                    }

                }
            }
        }
        public void ReadTimers(uint paramterID)
        {
            // Goes through SendMessage, so nothing is sent for an unregistered parameterID; the
            // empty object is the argument payload.
            SendMessage(paramterID, EdenLogicCommands.TimerGetAll, "{}");
        }

        public void ReadGeneral()
        {
            foreach (var pitem in m_mapParameters)
            {
                if (pitem.Value != null)
                {
                    foreach (var ritem in pitem.Value)
                    {
                        if (ritem.Value != null)
                        {
                            List<object> callbacks = ritem.Value;
                            for (int i = 0; i < callbacks.Count; i++)
                            {
                                IEdenLogicCommandsCallback callback = callbacks[i] as IEdenLogicCommandsCallback;
                                if (callback != null)
                                {
                                    // Only general callbacks are read here; timers and shell
                                    // callbacks are skipped.
                                    if (callback.typeName == "EdenLogicGeneralCallback")
                                    {
                                        callback.CallbackRead(pitem.Key, ritem.Key);
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        public int framesCount
        {
            get
            {
                return m_parser.framesCount;
            }
        }

        public void AddParameter(uint paramterID)
        {
            // Registering with a null reference map marks the ID as known, which is all that
            // SendMessage and Parse check; adding an existing ID keeps its references.
            if (!m_mapParameters.ContainsKey(paramterID))
            {
                m_mapParameters.Add(paramterID, null);
            }
        }

        public void RemoveParameter(uint paramterID)
        {
            // Drops the ID together with all its references, so later frames for it are ignored.
            if (m_mapParameters.ContainsKey(paramterID))
            {
                m_mapParameters[paramterID] = null;
                m_mapParameters.Remove(paramterID);
            }
        }
        public void AddReference(uint paramterID, uint referenceID, IEdenLogicCommandsCallback callbacks)
        {
            Dictionary<uint, List<object>> dict_refs = null;
            if (m_mapParameters.ContainsKey(paramterID))
            {
                dict_refs = m_mapParameters[paramterID];
                if (dict_refs == null)
                {
                    dict_refs = new Dictionary<uint, List<object>>();
                    m_mapParameters[paramterID] = dict_refs;
                }
            }
            else
            {
                dict_refs = new Dictionary<uint, List<object>>();
                m_mapParameters.Add(paramterID, dict_refs);
            }
            // A second callback for the same pair is appended, and a callback added twice is
            // called twice: calling AddReference(5, 9, cb) twice gives the list [cb, cb].
            if (!dict_refs.ContainsKey(referenceID))
            {
                List<object> obj_callbacks = new List<object>();
                obj_callbacks.Add(callbacks);
                dict_refs.Add(referenceID, obj_callbacks);
            }
            else
            {
                dict_refs[referenceID].Add(callbacks);
            }
        }


        public void RemoveReference(uint paramterID, uint referenceID)
        {
            Dictionary<uint, List<object>> dict_refs = null;
            if (m_mapParameters.ContainsKey(paramterID))
            {
                dict_refs = m_mapParameters[paramterID];
                if (dict_refs != null)
                {
                    // Removes every callback under that reference at once; there is no removal of
                    // a single callback.
                    if (dict_refs.ContainsKey(referenceID))
                    {
                        dict_refs.Remove(referenceID);
                    }
                }
                // When the last reference goes, the entry turns null but the ID stays registered,
                // so sends and parses for it still go through.
                if (dict_refs != null && dict_refs.Count == 0)
                {
                    m_mapParameters[paramterID] = null;
                }
            }
        }

        public void ClearAllMessages()
        {
            // Clears only the parser's messages; registrations are kept.
            m_parser.ClearAllMessages();
        }
        public void ClearAllParameters()
        {
            foreach (var pitem in m_mapParameters)
            {
                if (pitem.Value != null)
                {
                    pitem.Value.Clear();
                }
            }
            // After this, every SendMessage and Parse is ignored until IDs are registered again.
            m_mapParameters.Clear();

        }

        public void SendMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringFrameTime = 0)
        {
            try
            {
                // Unregistered IDs are dropped with no log; bWantsReturn, tag and
                // msExpiringFrameTime pass to the parser unchanged.
                if (m_mapParameters.ContainsKey(id))
                {
                    m_parser.BuildMessage(id, strCmdName, jsonArgs, bWantsReturn, tag, msExpiringFrameTime);
                }
            }
            catch (System.Exception E)
            {
				// The error is logged and swallowed, so the caller cannot tell a failed send from
				// a successful one.
				Console.WriteLine(E);
			}
        }



        /// <summary>
        /// Frames for unregistered parameters are ignored. A syvelinException carrying NoError
        /// serves as a silent abort and is not logged.
        /// </summary>
        public void Parse(IFrame iFrame)
        {
            try
            {
                // parameterID comes from the frame itself, so a frame for an unregistered ID is
                // ignored before parsing.
                if (m_mapParameters.ContainsKey(iFrame.parameterID))
                {
                    m_parser.Parse(iFrame);
                }
            }
            catch (syvelinException E)
            {
                if (E.errorNumber != EError.NoError)
                {
					Console.WriteLine(E);
                    return;
                }
            }
            catch (System.Exception E)
            {
				Console.WriteLine(E);
			}
        }


        // PRIVATE
        private void onSendAckLogic(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, String strFrame)
        {
            // Acks and ordinary messages take the same path: m_eve writes the frame string as the
            // parameter's value.
            if (m_eve != null)
            {
                m_eve.SendParameterValueAsString(parameterID, strFrame, false);
            }
        }

        private void onSendLogicMessage(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, String strFrame)
        {
            if (m_eve != null)
            {
                m_eve.SendParameterValueAsString(parameterID, strFrame, false);
            }
        }


        private void onAckLogic(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, int fid)
        {
            // mid defaults to 0, so a pid that does not parse as uint routes to reference 0.
            uint mid = 0;
            string cmd = "";
            Dictionary<string, object> args = null;
            try
            {
                // Command and args are read from the frame's raw JSON, shaped like
                // {"msg":{"cmd":"timer_set","args":{"pid":"7"}}}; cmd stays "" and args stays null
                // when they are absent, and then no case matches.
                Dictionary<string, object> msg = JSON.Parse(source.rawCommand) as Dictionary<string, object>;
                if (msg != null && msg.ContainsKey("msg"))
                {
                    Dictionary<string, object> msgTag = msg["msg"] as Dictionary<string, object>;
                    // If "msg" is not a JSON object, msgTag is null and this throws; the general
                    // catch logs the error with the raw command.
                    if (msgTag.ContainsKey("cmd"))
                    {
                        cmd = msgTag["cmd"].ToString();
                    }
                    if (msgTag.ContainsKey("args"))
                    {
                        args = msgTag["args"] as Dictionary<string, object>;
                    }
                }
                // Command names not listed here, such as timer_getall and navigator_change, are
                // ignored.
                switch (cmd)
                {
                    case EdenLogicCommands.TimerGet:
                    case EdenLogicCommands.TimerSet:
                        {

                            if (args != null && args.ContainsKey("pid"))
                            {
                                // The reference ID is the pid argument, so pid "7" selects
                                // reference 7 under parameterID.
                                uint.TryParse(args["pid"].ToString(), out mid);
                                // The indexer throws if parameterID is no longer registered, and
                                // dict_refs[mid] throws if no such reference exists; both reach
                                // the general catch and are logged.
                                Dictionary<uint, List<object>> dict_refs = m_mapParameters[parameterID];
                                if (dict_refs != null)
                                {
                                    List<object> _callbacks = dict_refs[mid];
                                    for (int i = 0; i < _callbacks.Count; i++)
                                    {
                                        IEdenLogicCommandsCallback callback = _callbacks[i] as IEdenLogicCommandsCallback;
                                        if (callback != null)
                                        {
                                            // Only timers callbacks receive timer acks.
                                            if (callback.typeName == "EdenLogicTimersCallback")
                                            {
                                                callback.CallbackAck(source, parameterID, mid, cmd, args);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
					case EdenLogicCommands.RemoteScenarioSet:
					case EdenLogicCommands.RemoteScenarioValueSet:
					case EdenLogicCommands.RemoteScenarioValueGet:
					{
						// Remote scenario traffic uses parameterID as the reference ID too, so its
						// callbacks must be added with AddReference(id, id, callback).
						Dictionary<uint, List<object>> dict_refs = m_mapParameters[parameterID];
						if (dict_refs != null)
						{
							List<object> _callbacks = dict_refs[parameterID];
							for (int i = 0; i < _callbacks.Count; i++)
							{
								IEdenLogicCommandsCallback callback = _callbacks[i] as IEdenLogicCommandsCallback;
								if (callback != null)
								{
									if (callback.typeName == "EdenLogicGeneralCallback")
									{
										callback.CallbackAck(source, parameterID, parameterID, cmd, args);
									}
								}
							}
						}
					}
					break;
                }
            }
            catch (syvelinException E)
            {
                // NoError marks a silent abort and is not logged; any other code is logged.
                if (E.errorNumber != EError.NoError)
                {
					Console.WriteLine(E);
					return;
                }
            }
            catch (System.Exception E)
            {
				// The raw command is logged with the error to show which frame failed.
				Console.WriteLine(E + "\n" + source.rawCommand);
			}
        }
        private void onCommandLogic(IEdenLogicParser sender, IEdenLogicFrame source, string senderCommend, uint parameterID, int fid, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            try
            {
                // strCommandType comes from the parser; remotescenario_set commands are not
                // dispatched here, only their acks are.
                switch (strCommandType)
                {
                    case EdenLogicCommands.TimerSet:
                    case EdenLogicCommands.TimerGet:
                        {


                            // A missing or non-numeric pid throws NoError, so the command is
                            // dropped without a log; a null jsonArgs throws here and is logged by
                            // the general catch.
                            if (!jsonArgs.ContainsKey("pid"))
                            {
                                throw new syvelinException(EError.NoError, "");
                            }
                            uint mid = 0;
                            if (!uint.TryParse(jsonArgs["pid"].ToString(), out mid))
                            {
                                throw new syvelinException(EError.NoError, "");
                            }
                            // An unknown parameter or reference throws Failed, which is logged
                            // together with the ID.
                            if (!m_mapParameters.ContainsKey(parameterID))
                            {
                                throw new syvelinException(EError.Failed, "TimerID " + parameterID + " not found");
                            }
                            Dictionary<uint, List<object>> dict_refs = m_mapParameters[parameterID];
                            if (dict_refs == null)
                            {
                                throw new syvelinException(EError.Failed, "References not found");
                            }
                            if (!dict_refs.ContainsKey(mid))
                            {
                                throw new syvelinException(EError.Failed, "ReferenceID " + mid + " not found");
                            }
                            List<object> _callbacks = dict_refs[mid];
                            for (int i = 0; i < _callbacks.Count; i++)
                            {

                                IEdenLogicCommandsCallback callback = _callbacks[i] as IEdenLogicCommandsCallback;
                                if (callback != null)
                                {
                                    if (callback.typeName == "EdenLogicTimersCallback")
                                    {
                                        // The timer callback gets mid as its reference ID, which
                                        // is the same pid value used for the lookup.
                                        callback.CallbackCommand(source, senderCommend, parameterID, mid, strCommandType, jsonArgs);
                                    }
                                }
                            }
                        }
                        break;
					case EdenLogicCommands.RemoteScenarioValueSet:
					case EdenLogicCommands.RemoteScenarioValueGet:
					{
						// Unlike the timer branch, this branch checks for a null jsonArgs and
						// skips it; dict_refs[parameterID] still throws if no reference equals the
						// parameter ID.
						if (jsonArgs != null)
						{
							Dictionary<uint, List<object>> dict_refs = m_mapParameters[parameterID];
							if (dict_refs != null)
							{
								List<object> _callbacks = dict_refs[parameterID];
								for (int i = 0; i < _callbacks.Count; i++)
								{
									IEdenLogicCommandsCallback callback = _callbacks[i] as IEdenLogicCommandsCallback;
									if (callback != null)
									{
										if (callback.typeName == "EdenLogicGeneralCallback")
										{
											callback.CallbackCommand(source, senderCommend, parameterID, parameterID, strCommandType, jsonArgs);
										}
									}
								}
							}
						}
					}
					break;
                }
            }
            catch (syvelinException E)
            {
                if (E.errorNumber != EError.NoError)
                {
					Console.WriteLine(E);
					return;
                }
            }
            catch (System.Exception E)
            {
				Console.WriteLine(E);
			}
        }
        private void onCommandReturnLogic(IEdenLogicParser sender, IEdenLogicFrame source, string senderCommend, uint parameterID, int fid, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            try
            {
                // Returns follow the command path but reach callbacks through CallbackCommand, so
                // a callback cannot tell a return from an incoming command by the call alone;
                // among timer commands, only timer_get returns are dispatched.
                switch (strCommandType)
                {
                    case EdenLogicCommands.TimerGet:
                        {
                            uint mid = 0;

                            if (!jsonArgs.ContainsKey("pid"))
                            {
                                throw new syvelinException(EError.NoError, "");
                            }
                            if (!uint.TryParse(jsonArgs["pid"].ToString(), out mid))
                            {
                                throw new syvelinException(EError.NoError, "");
                            }
                            if (!m_mapParameters.ContainsKey(parameterID))
                            {
                                throw new syvelinException(EError.Failed, "TimerID " + parameterID + " not found");
                            }
                            Dictionary<uint, List<object>> dict_refs = m_mapParameters[parameterID];
                            if (dict_refs == null)
                            {
                                throw new syvelinException(EError.Failed, "References not found");
                            }
                            if (!dict_refs.ContainsKey(mid))
                            {
                                throw new syvelinException(EError.Failed, "ReferenceID " + mid + " not found");
                            }
                            List<object> _callbacks = dict_refs[mid];
                            for (int i = 0; i < _callbacks.Count; i++)
                            {

                                IEdenLogicCommandsCallback callback = _callbacks[i] as IEdenLogicCommandsCallback;
                                if (callback != null)
                                {
                                    if (callback.typeName == "EdenLogicTimersCallback")
                                    {
                                        callback.CallbackCommand(source, senderCommend, parameterID, mid, strCommandType, jsonArgs);
                                    }
                                }
                            }
                        }
                        break;
					case EdenLogicCommands.RemoteScenarioValueSet:
					case EdenLogicCommands.RemoteScenarioValueGet:
					{
						// The same lookup as in onCommandLogic: the reference ID must equal
						// parameterID.
						if (jsonArgs != null)
						{
							Dictionary<uint, List<object>> dict_refs = m_mapParameters[parameterID];
							if (dict_refs != null)
							{
								List<object> _callbacks = dict_refs[parameterID];
								for (int i = 0; i < _callbacks.Count; i++)
								{
									IEdenLogicCommandsCallback callback = _callbacks[i] as IEdenLogicCommandsCallback;
									if (callback != null)
									{
										if (callback.typeName == "EdenLogicGeneralCallback")
										{
											callback.CallbackCommand(source, senderCommend, parameterID, parameterID, strCommandType, jsonArgs);
										}
									}
								}
							}
						}
					}
					break;
                }
            }
            catch (syvelinException E)
            {
                if (E.errorNumber != EError.NoError)
                {
					Console.WriteLine(E);
					return;
                }
            }
            catch (System.Exception E)
            {
				Console.WriteLine(E);
			}
        }

        private void onZombie(IEdenLogicParser sender, IEdenLogicFrame source)
        {
			// Zombie frames are only logged, with source written through its ToString.
			Console.WriteLine("[Zombie]" + source);
		}
    }
}
