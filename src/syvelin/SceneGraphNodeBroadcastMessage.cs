/*
 * Defines a node that receives a priority level and a message text as an XML string inside a data
 * frame. It stores both behind read-only properties and notifies its value-change listener once
 * both are read.
 */
using System;
using System.Xml;

using syvelin;
using syvelin.Eden;

namespace syvelin
{
    namespace Eden
    {
        public partial class SceneGraph
        {
            public class BroadcastMessage : Base
            {
                public override EType eType
                {
                    get { return EType.BroadcastMessage; }
                }

                /// <summary>
                /// Starts at Level_Info, and Init returns it there. Only SetValue changes it
                /// afterwards.
                /// </summary>
                private EPriorityLevel m_ePriority = EPriorityLevel.Level_Info;
                public EPriorityLevel ePriority { get { return m_ePriority; } }

                private string m_message = "";
                public string message { get { return m_message; } }

				public BroadcastMessage(Scene scene) : base(scene)
                {

                }

                public override void Init()
                {
                    base.Init();
                    m_ePriority = EPriorityLevel.Level_Info;
                    m_message = "";
                }

                public override string ToString()
                {
                    return String.Format("[BroadcastMessage] type={0},reference={1},name={2}",
                        this.eType, this.reference, this.name);
                }

                /// <summary>
                /// Reads the priority level and the message text from the frame's XML content.
                /// </summary>
                /// <param name="frame"></param>
                public override void SetValue(IFrame frame)
                {
                    // Physical and Response frames clear the pending-response flag. Frames of
                    // other scopes leave it as it is.
                    if (frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
                    {
                        m_isWaitingResponse = false;
                    }

                    // Only character-string frames are parsed. A frame of any other value type
                    // changes nothing beyond the flag above.
                    if (frame.typeValue == EValue.CharString)
                    {
                        XmlDocument doc = syvelinXml.Parse(frame.GetAsString());

                        try
                        {
                            if (doc != null)
                            {
                                XmlNode node = doc.FirstChild;

                                if (node != null)
                                {
                                    // The first node's "level" attribute is parsed as an integer
                                    // and cast to EPriorityLevel, so level="2" gives
                                    // (EPriorityLevel)2. A value that isn't a number throws and is
                                    // caught below, and then nothing is stored and no listener
                                    // runs. The priority is stored before the text is read, so a
                                    // failure while reading the text keeps the new priority with
                                    // the old message.
                                    m_ePriority = (EPriorityLevel)int.Parse(syvelinXml.GetAttributeValue(node, "level"));
                                    m_message = syvelinXml.GetNodeValue(node.FirstChild);

                                    // Runs only after both fields are set, so listeners never see
                                    // a half-updated message.
                                    if (this.m_onValueChangeCallback != null)
                                    {
                                        this.m_onValueChangeCallback(this, EChanger.Eve);
                                    }
                                }
                            }
                        }
                        catch(System.Exception)
                        {
						}
                        
						doc = null;
    				}
                }
            }
        }
    }
}
