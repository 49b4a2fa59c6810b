/*
 * Bundles a member's three name strings with a Reflection getter delegate.
 */
namespace fastJSON
{
    internal struct Getters
    {
        public string Name;
        public string lcName;
        public string memberName;
        public Reflection.GenericGetter Getter;
    }
}
