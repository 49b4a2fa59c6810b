/*
 * A Unity component that owns a zoomable-button controller, exposes it through its interface, and
 * passes Awake and OnDestroy on to the controller's onAwake and onDestroy.
 */
using UnityEngine;

namespace syvelin.Unity
{
    public class syvelinGui3dEveZoomableButtonPro : MonoBehaviour   
    {
        private syvelinGui3dEveZoomableButtonProController _controller = new syvelinGui3dEveZoomableButtonProController();

        public syvelinIGui3dEveZoomableButtonProController syvelinController
        {
            get { return _controller; }
        }

        void Awake()
        {
            useGUILayout = false;
            _controller.onAwake(this);
        }

        void OnDestroy()
        {
            _controller.onDestroy();
        }
    }
}
