/*
 * Defines the fallback node whose eType is Unknown. It adds nothing to Base beyond its type and
 * its text form.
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
            // NODE : Unknown
            // *************************************************************************
            public class Unknown : Base
            {
                public override EType eType
                {
                    get { return EType.Unknown; }
                }

		        // Methods.

				public Unknown(Scene scene) : base(scene)
                {
                }

                /// <summary>
                /// There is no Init override, so Init resets only what Base resets. ToString gives
                /// the type, reference and name.
                /// </summary>
                public override string ToString()
                {
                    return String.Format("[Unknown] type={0},reference={1},name={2}",
                        this.eType, this.reference, this.name);
                }
            }
        }
    }
}
