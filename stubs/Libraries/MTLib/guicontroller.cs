// Stand-in for MTLib.Scene.guicontroller (outside scene library, not on NuGet): the GUI object
// whose parent is the tab bar's container. msSceneController destroys that container on a main-bar
// click and reactivates it on a tab-bar click, so base_Gfx is made again, in a new container, when
// the old one is gone.
using UnityEngine;

namespace MTLib.Scene
{
    public static class guicontroller
    {
        static GameObject _gfx;

        public static GameObject base_Gfx
        {
            get
            {
                if (_gfx == null || _gfx.transform.parent == null)
                {
                    GameObject container = new GameObject("guicontroller");
                    _gfx = new GameObject("base_Gfx");
                    _gfx.transform.parent = container.transform;
                }
                return _gfx;
            }
        }
    }
}
