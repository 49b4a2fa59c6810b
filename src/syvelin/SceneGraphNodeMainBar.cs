/*
 * Defines the main bar node, a Base with eType MainBar and no state of its own. The Scene creates
 * two of these as its logout and home icons.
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
            /// <summary>
            /// NODE : MainBar
            /// </summary>
            public class MainBar : Base
            {
                public override EType eType
                {
                    get { return EType.MainBar; }
                }

				// Methods.

				public MainBar(Scene scene) : base(scene)
				{

				}

                public override void Init()
                {
                    base.Init();
                }

                public override string ToString()
                {
                    // Init only calls base.Init, and ToString adds eGfxStyle after the name.
                    return String.Format("[MainBar] type={0},reference={1},name={2},gfxStyle{3}",
                        this.eType, this.reference, this.name, this.eGfxStyle);
                }
            }
        }
    }
}
