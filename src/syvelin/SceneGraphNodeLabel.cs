/*
 * Defines the label node. It keeps a replaceable list of TextFormat entries and takes its display
 * color from its first icon.
 */
using System;
using System.Collections.Generic;


using syvelin;
using syvelin.Eden;

namespace syvelin
{
    namespace Eden
    {
        public partial class SceneGraph
        {
            public class Label : Base
            {
                public override EType eType
                {
                    get { return EType.Label; }
                }

                /// <summary>
                /// The setter swaps in a whole new list. Init leaves the list alone, so the formats
                /// survive a reset.
                /// </summary>
                private List<TextFormat> _textFormat = new List<TextFormat>(); 
                public List<TextFormat> TextFormat
                {
                    set { _textFormat = value; }
                    get { return _textFormat; }
                }

                public Label(Scene scene) : base(scene)
                {
                }

                public override void Init()
                {
                    base.Init();
                }

                public override string ToString()
                {
                    return String.Format("[Label] type={0},reference={1},name={2}",
                    this.eType, this.reference, this.name);
                }

                /// <summary>
                /// Returns opaque white (255 on every channel) unless a first icon exists and has
                /// enableColors set. In that case it returns that icon's color as it is, and later
                /// icons are never looked at.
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
}
