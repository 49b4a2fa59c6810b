namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        /// <summary>
        /// Values of Base.uiLevel: main-bar entries are level 0, tab-bar icons level 1, rows from
        /// level 2 on, as the scene parser sets them.
        /// </summary>
        public static class UILevel
        {
            public const int MainBar = 0;
            public const int TabBar = 1;
        }
    }
}
