/*
 * Defines the group node, a Base with eType Group that adds no state of its own.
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
            /// NODE : Group
            /// </summary>
            public class Group : Base
            {
                public override EType eType
                {
                    get { return EType.Group; }
                }

				// Methods.

				public Group(Scene scene) : base(scene)
                {
                }

                public override void Init()
                {
                    base.Init();
                }

                public override string ToString()
                {
                    // Includes eGfxStyle in its text, as MainBar and TabBar do, while nodes such
                    // as Label and Switch leave it out.
                    return String.Format("[Group] type={0},reference={1},name={2},gfxStyle{3}",
                        this.eType, this.reference, this.name, this.eGfxStyle);
                }

            }
        }
    }
}
