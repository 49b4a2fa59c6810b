/*
 * Holds a single image URL for a camera image node. The URL is set directly through url, cleared
 * to an empty string by Init, and returned by ValueToString.
 */
namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class IPCameraImage : SceneGraph.Base
        {
            public override EType eType { get { return EType.IPCameraImage; } }
            
            private string m_url = "";
            
            public IPCameraImage(Scene scene)
                : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();

                m_url = "";
            }

            public override string ToString()
            {
                return string.Format("[IPCameraImage] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// The setter raises no callback and does not mark the node as waiting for a response.
            /// </summary>
            public string url { get { return m_url; } set { m_url = value; } }

            public override string ValueToString()
            {
                return m_url.ToString();
            }

        }
    }
}
