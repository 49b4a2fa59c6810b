/*
 * Defines the tab bar node, which holds flags for background visibility, transparency and
 * gestures, plus a color and a background image.
 */
using System;

using syvelin;

namespace syvelin
{
    namespace Eden
    {
        public partial class SceneGraph
        {
            /// <summary>
            /// NODE : TabBar
            /// </summary>
            public class TabBar : Base
            {
                public override EType eType
                {
                    get { return EType.TabBar; }
                }

                public bool isBackgroundVisible = true;
                public bool isTransparent = true;
                public bool isGesturable = true;

                public ColorByte color = new ColorByte();
                public SourceImage background = new SourceImage();

				public TabBar(Scene scene) : base(scene)
                {
                }

                public override void Init()
                {
                    base.Init();
                    // Init turns all three flags back on, matching their field defaults. It resets
                    // the color and background objects in place rather than replacing them.
                    this.isBackgroundVisible = this.isTransparent = this.isGesturable = true;
                    this.color.Init();
                    this.background.Init();
                }

                public override string ToString()
                {
                    return String.Format("[TabBar] type={0},reference={1},name={2},gfxStyle{3}",
                        this.eType, this.reference, this.name, this.eGfxStyle);
                }
            }
        }
    }
}
