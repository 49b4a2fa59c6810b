// The engine's stand-in (see README): not Unity, only what src/ uses of it.
namespace UnityEngine
{
    public class Object { }
}
