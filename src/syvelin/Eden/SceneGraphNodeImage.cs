/*
 * Defines the image node of the scene graph. It holds a string field and a SourceImage, and it
 * takes its display color from its first icon.
 */
using System;

using UnityEngine;

using syvelin;
using syvelin.Eden;

namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class Image : Base
        {
            public string imageBase64 = "";

            public SourceImage image;
            public override EType eType
            {
                get { return EType.Image; }
            }

            public Image(Scene scene) : base(scene)
            {
            }

            public override void Init()
            {
                base.Init();
                this.imageBase64 = "";
            }

            public override string ToString()
            {
                return String.Format("[Image] type={0},reference={1},name={2}",
                this.eType, this.reference, this.name);
            }

            /// <summary>
            /// Starts from opaque white, with 255 on all four channels. Only when the node has at
            /// least one icon and icons[0].enableColors is set does it return that icon's color
            /// instead. For example, a node with no icons gets 255,255,255,255, and later icons are
            /// never looked at.
            /// </summary>
            public ColorByte GetColor()
            {
                ColorByte col = new ColorByte();

                col.r = col.g = col.b = 255;
                col.a = 255;

                if (this.icons.Count > 0 && this.icons[0].enableColors)
                {
                    col = this.icons[0].color;
                }

                return col;
            }
        }
    }
}
