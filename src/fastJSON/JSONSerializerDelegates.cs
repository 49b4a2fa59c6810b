/*
 * Delegate shapes for turning an object into a string and back.
 */
namespace fastJSON
{
    public delegate string Serialize(object data);
    public delegate object Deserialize(string data);
}
