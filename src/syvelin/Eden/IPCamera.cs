/*
 * Reads camera connection settings out of a text payload that holds a sequence of XML elements.
 * Each character-string frame stores the raw text and parses it for url, url_image and format. It
 * then raises the value change callback with EChanger.Eve. useTCP and buffer are plain settings
 * that frames never touch. Init clears only the raw text, so the parsed URLs and format keep their
 * last values.
 */
using System;
using System.Xml;

namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class IPCamera : SceneGraph.Base
        {
            public override EType eType { get { return EType.IPCamera; } }
            private string m_value = "";
            private string m_url = "";
            private string m_url_image = "";
            /// <summary>
            /// Set only from the format element, and stays Unknown until a payload carries one.
            /// </summary>
            private EIPCameraFormat m_format = EIPCameraFormat.Unknown;
            private bool _useTCP = true;
            private int _buffer = 500;



            public IPCamera(Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();

                m_value = "";
            }

            public override string ToString()
            {
                return string.Format("[IPCamera] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value { get { return m_value; } }
            public string url { get { return m_url; } }
            public string image_url { get { return m_url_image; } }
            public EIPCameraFormat format { get { return m_format; } }
            public bool useTCP { get { return _useTCP; } set { _useTCP = value; } }
            public int buffer { get { return _buffer; } set { _buffer = value; } }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }

                if (frame.typeValue == EValue.CharString)
                {
                    m_value = frame.GetAsString();

                    // The payload is wrapped in an m root element. This lets several sibling
                    // elements, which alone would not form one XML document, parse together.
                    string xmlContent = "<m>" + m_value + "</m>";
                    try
                    {
                        XmlDocument xml = syvelinXml.Parse(xmlContent);
                        if (xml != null)
                        {
                            // Unrecognised element names are ignored. An element with no child
                            // node leaves its field as it was, so a payload that omits url keeps
                            // the previous url.
                            foreach (XmlNode node in xml.DocumentElement.ChildNodes)
                            {
                                string strName = syvelinXml.GetNodeName(node);
                                if (strName == "url")
                                {
                                    if (node.FirstChild != null)
                                    {
                                        m_url = syvelinXml.GetNodeValue(node.FirstChild);
                                    }
                                }
                                else if (strName == "url_image")
                                {
                                    if (node.FirstChild != null)
                                    {
                                        m_url_image = syvelinXml.GetNodeValue(node.FirstChild);
                                    }
                                }
                                else if (strName == "format")
                                {
                                    if (node.FirstChild != null)
                                    {
                                        string strFormat = syvelinXml.GetNodeValue(node.FirstChild);
                                        // Matching is exact and case sensitive. mjpeg, jpeg, mpeg4
                                        // and auto map to their members, and any other text, such
                                        // as MJPEG, resets the format to Unknown.
                                        if (strFormat == "mjpeg")
                                        {
                                            m_format = EIPCameraFormat.Mjpeg;
                                        }
                                        else if (strFormat == "jpeg")
                                        {
                                            m_format = EIPCameraFormat.Jpeg;
                                        }
                                        else if (strFormat == "mpeg4")
                                        {
                                            m_format = EIPCameraFormat.Mpeg4;
                                        }
                                        else if (strFormat == "auto")
                                        {
                                            m_format = EIPCameraFormat.Auto;
                                        }
                                        else
                                        {
                                            m_format = EIPCameraFormat.Unknown;
                                        }
                                        
                                    }
                                }
                            }
                        }
                        xml = null;
                    }
                    catch (Exception ex)
                    {
                        // A failure is only written to the console. Fields set before the
                        // exception keep their new values, and the callback below still fires.
                        Console.WriteLine(ex);
                    }

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
                // Runs for every frame, including frames of other types that leave the camera
                // fields untouched.
                base.SetValue(frame);

            }

            public override string ValueToString()
            {
                return m_value.ToString();
            }

        }
    }
}
