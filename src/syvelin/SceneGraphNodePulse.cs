/*
 * Defines the pulse node, which keeps a byte value and a reversed flag. Init resets both. Clone
 * builds a new pulse on the same scene, resets it with Init and then copies the source into it
 * through CopyFrom.
 */
using syvelin;
using syvelin.Eden;

namespace syvelin
{
    namespace Eden
    {
        public partial class SceneGraph
        {

            // *************************************************************************
            // NODE : Pulse
            // *************************************************************************
            public partial class Pulse : Base
            {

                private byte m_value = 0;

                public bool reversed = false;

                public override EType eType
                {
                    get { return EType.Pulse; }
                }


                public Pulse(Scene scene) : base(scene)
                {
                }

                public override void Init()
                {
                    base.Init();
                    reversed = false;
                    m_value = 0;
                }

                /// <summary>
                /// Copies the base fields first. Only when the source is also a Pulse does it then
                /// copy the reversed flag and the value, so a source of another type gives only the
                /// base fields.
                /// </summary>
                public override void CopyFrom(Base node)
                {
                    base.CopyFrom(node);

					Pulse switchNode = node as Pulse;

                    if (switchNode != null)
                    {
                        this.reversed = switchNode.reversed;
                        this.SetValue(switchNode.value);
                    }
                }

                public override Base Clone()
                {
                    // The clone shares this node's scene. Init runs before CopyFrom so that the
                    // reset doesn't overwrite the copied fields.
                    Pulse clonedNode = new Pulse(this.scene);
                    clonedNode.Init();
                    clonedNode.CopyFrom(this);
                    return clonedNode;
                }
            }
        }
    }
}
