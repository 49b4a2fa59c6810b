/*
 * Renders a camera into a small off-screen texture 128 wide with a height that follows the screen
 * aspect, and maps an item's bounds into main-camera viewport coordinates so the matching part of
 * that texture can be addressed. onAwake creates the texture and subscribes to screen changes.
 * Each screen change releases the texture and builds a new one. onDestroy unsubscribes, detaches
 * the texture and releases it.
 */
using UnityEngine;
using syvelin.Unity;

    public class syvelinGui3dCameraBlurController : syvelinIGui3dCameraBlurController {
        public RenderTexture texture {
            get {
                return m_renderTexture;
            }
        }

        /// <summary>
        /// Offset is the bounds' minimum corner and size is max minus min, both in 0..1 viewport
        /// units with z dropped. For example, bounds spanning viewport x 0.25 to 0.75 give offset
        /// 0.25 and size 0.5.
        /// </summary>
        public void ComputeTextureBounds(syvelinIGui3dItem item, out Vector2 offset, out Vector2 size) {
            offset = Vector2.zero;
            size = Vector2.one;            
            Bounds bounds =  item.bounds;
            Vector3 minpos = syvelin.Unity.Gui.System.mainCamera.camera.WorldToViewportPoint(bounds.min);
            Vector3 maxpos = syvelin.Unity.Gui.System.mainCamera.camera.WorldToViewportPoint(bounds.max);
            offset = minpos;
            size = (maxpos - minpos);
        }

        public void onAwake(Camera oObj) {
            m_camera = oObj;
            // Height follows the screen aspect so the small texture keeps screen proportions. At
            // aspect 2.0 it is 128 x 64. It has a depth buffer, like the one rebuilt on screen
            // change.
            m_renderTexture = new RenderTexture(m_size, (int)((float)m_size / syvelinSystem.aspect), 24);
            m_camera.targetTexture = m_renderTexture;
            syvelinSystem.onScreenChangedCallback += new syvelinSystem.PtrOnScreenChanged(on_screen_changed);
        }
        public void onDestroy() {
            // Removing a new delegate works because C# delegates compare equal by target and
            // method.
            syvelinSystem.onScreenChangedCallback -= new syvelinSystem.PtrOnScreenChanged(on_screen_changed);
            m_camera.targetTexture = null;
            if (m_renderTexture != null) {
                m_renderTexture.Release();
                m_renderTexture = null;
            }
        }        
        private void on_screen_changed() {
            if (m_renderTexture != null) {
                m_renderTexture.Release();
                m_renderTexture = null;
            }
            m_camera.enabled = false;
            m_renderTexture = new RenderTexture(m_size, (int)((float)m_size / syvelinSystem.aspect), 24);
            m_camera.targetTexture = m_renderTexture;
            m_camera.enabled = true;
        }
        private Camera m_camera;
        private RenderTexture m_renderTexture;
        private int m_size = 128;
    }
