/*
 * Defines the browser node, a Base with eType Browser that carries a url string.
 */
using System;


using syvelin;
using syvelin.Eden;

namespace syvelin
{
    namespace Eden
    {
        public partial class SceneGraph
        {
            // *************************************************************************
            // NODE : Browser
            // *************************************************************************
            public class Browser : Base
            {
                public override EType eType
                {
                    get { return EType.Browser; }
                }

                /// <summary>
                /// Starts empty, and Init empties it again after the base reset has run.
                /// </summary>
                public string url = "";

                public Browser(Scene scene) : base(scene)
                {
                }

                public override void Init()
                {
                    base.Init();
                    this.url = "";
                }

                public override string ToString()
                {
                    return String.Format("[Browser] type={0},reference={1},name={2}",
                        this.eType, this.reference, this.name);
                }

            }
        }
    }
}
