/*
 * Keeps a web view's URL and format, parsed from a text payload made of sibling XML elements. Each
 * character-string frame stores the raw text, reads url and format from it, and raises the
 * callback with EChanger.Eve. ValueToString reports the URL rather than the raw text.
 */
using System;
using System.Xml;

namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class Web : SceneGraph.Base
        {
            public override EType eType { get { return EType.Web; } }
            private string m_value = "";
            private string m_url = "";
            /// <summary>
            /// Kept as the raw text of the format element, with no mapping to an enum.
            /// </summary>
            private string m_format = "";

            public Web(Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();

                // Only the raw text is reset; url and format keep their last parsed values.
                m_value = "";
            }

            public override string ToString()
            {
                return string.Format("[Web] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value { get { return m_value; } }
            public string url { get { return m_url; } }
            public string format { get { return m_format; } }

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

                    // Wrapping the payload in an m root lets several top-level elements parse as
                    // one document. Other element names are ignored, and an element with no child
                    // leaves its field unchanged.
                    string xmlContent = "<m>" + m_value + "</m>";
                    try
                    {
                        XmlDocument xml = syvelinXml.Parse(xmlContent);
                        if (xml != null)
                        {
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
                                else if (strName == "format")
                                {
                                    if (node.FirstChild != null)
                                    {
                                        m_format = syvelinXml.GetNodeValue(node.FirstChild);
                                    }
                                }
                            }
                        }
                        xml = null;
                    }
                    catch (Exception ex)
                    {
                        // A parse error is only logged to the console, and the callback below
                        // still runs.
                        Console.WriteLine(ex);
                    }

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
                base.SetValue(frame);

            }

            public override string ValueToString()
            {
                // Returns an empty string until a payload with a url element that has content has
                // been handled.
                return m_url.ToString();
            }

        }
    }
}
