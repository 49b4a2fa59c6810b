/*
 * Wraps a secondary Camera whose viewport rectangle tracks a world-space region seen by the main
 * GUI camera. syvelinUpdateViewport projects the region's min and max corners into main camera
 * viewport space and clips each axis to the 0..1 range. It then moves this camera to the centre of
 * the clipped area at a chosen z and sets its orthographic size. Awake must run first, since it
 * caches the Camera and resets the rectangle to the full screen. Two static helpers rebuild an
 * off-centre perspective projection.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGuiViewport : MonoBehaviour {
   /// <summary>
   /// Enabled state is the GameObject's own active flag, so setting it false deactivates the whole
   /// object.
   /// </summary>
   public bool syvelinIsEnable {
      get { return gameObject.activeSelf; }
      set { gameObject.SetActive(value); }
   }

   private Camera _camera;
   private Rect _rect;

   public float syvelinDepth {
      get { return _camera.depth; }
      set { _camera.depth = value; }
   }

   public Camera syvelinCamera {
      get { return _camera; }
   }

   public void syvelinSetLayer(int layerID) {
      // Negative layer IDs are ignored; otherwise the camera renders only that layer. Example:
      // layer 8 gives cullingMask 1 << 8 = 256.
      if (layerID > -1) {
         gameObject.layer = layerID;
         _camera.cullingMask = (1 << layerID);
      }
   }
   public void syvelinSetRect(Rect oRect) {
      // Sets the camera rect directly without touching _rect, so the next syvelinUpdateViewport
      // overwrites it.
      _camera.rect = oRect;
   }
   public void syvelinUpdateViewport(Vector3 min, Vector3 max, float worldZ = 0.0f) {
      Vector3 center = Vector3.zero;
      Vector3 viewportMin = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().WorldToViewportPoint(min);
      Vector3 viewportMax = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().WorldToViewportPoint(max);

      // Bits 0x1 and 0x2 mean the max and min corner's y lies within 0..1; 0x4 and 0x8 mean the
      // same for x. The two BAD flags start set and are cleared together as soon as any coordinate
      // is inside.
      const int BAD_CORNER = 0x2000;
      const int BAD_EDGE = 0x4000;
      int status = BAD_CORNER | BAD_EDGE;
      if (viewportMax.y >= 0.0f && viewportMax.y <= 1.0f) {
         status |= 0x1;
         status &= ~(BAD_CORNER | BAD_EDGE);
      }
      if (viewportMin.y >= 0.0f && viewportMin.y <= 1.0f) {
         status |= 0x2;
         status &= ~(BAD_CORNER | BAD_EDGE);
      }
      if (viewportMax.x >= 0.0f && viewportMax.x <= 1.0f) {
         status |= 0x4;
         status &= ~(BAD_CORNER | BAD_EDGE);
      }
      if (viewportMin.x >= 0.0f && viewportMin.x <= 1.0f) {
         status |= 0x8;
         status &= ~(BAD_CORNER | BAD_EDGE);
      }

      // Per axis: both ends inside gives the exact span, only max gives 0..max, only min gives
      // min..1, and neither gives the full 0..1. Example: min.y 0.2 and max.y 1.3 give y 0.2 and
      // height 0.8.
      if ((status & (0x1 | 0x2)) == (0x1 | 0x2)) {
         _rect.height = viewportMax.y - viewportMin.y;
         _rect.y = viewportMin.y;
      } else if ((status & 0x1) == 0x1) {
         _rect.y = 0.0f;
         _rect.height = viewportMax.y;
      } else if ((status & 0x2) == 0x2) {
         _rect.y = viewportMin.y;
         _rect.height = 1.0f - viewportMin.y;
      } else {
         _rect.y = 0.0f;
         _rect.height = 1.0f;
      }
      if ((status & (0x4 | 0x8)) == (0x4 | 0x8)) {
         _rect.width = viewportMax.x - viewportMin.x;
         _rect.x = viewportMin.x;
      } else if ((status & 0x4) == 0x4) {
         _rect.x = 0.0f;
         _rect.width = viewportMax.x;
      } else if ((status & 0x8) == 0x8) {
         _rect.x = viewportMin.x;
         _rect.width = 1.0f - viewportMin.x;
      } else {
         _rect.x = 0.0f;
         _rect.width = 1.0f;
      }

      // The BAD flags survive only when no coordinate was inside. The rect then collapses to zero
      // and the camera is placed at the still-zero center.
      if ((status & (BAD_CORNER | BAD_EDGE)) == (BAD_CORNER | BAD_EDGE)) {
         _rect.x = _rect.y = _rect.width = _rect.height = 0.0f;
      } else {
         // The centre of the clipped rect is converted back to world space, with z replaced by
         // worldZ.
         center = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(_rect.x + (_rect.width * 0.5f), _rect.y + (_rect.height * 0.5f), 0.0f));
         center.z = worldZ;
      }

      _camera.rect = _rect;
      _camera.transform.position = center;
      _camera.orthographicSize = computerSize();
   }

   void Awake() {
      _camera = GetComponent<Camera>();
      _rect.x = 0.0f;
      _rect.y = 0.0f;
      _rect.width = 1.0f;
      _rect.height = 1.0f;
   }

   /// <summary>
   /// Returns the rect height. When the rect runs below 0 or above 1, the height shrinks linearly
   /// towards 0 by the fraction outside. Example: y -0.25 and height 0.5 give t 0.5 and size 0.25;
   /// y 0.3 and height 0.5 give 0.5.
   /// </summary>
   float computerSize() {
      float fSize = 1.0f;
      if (_rect.y < 0.0f) {
         fSize = Mathf.Lerp(_rect.height, 0.0f, -_rect.y / _rect.height);
      } else if ((_rect.y + _rect.height) > 1.0f) {
         fSize = Mathf.Lerp(_rect.height, 0.0f, (_rect.y - (1.0f - _rect.height)) / _rect.height);
      } else {
         fSize = _rect.height;
      }
      return fSize;
   }

   /// <summary>
   /// Recovers the frustum width and height at the near plane from the current projection (m00 = 2n
   /// / width, m11 = 2n / height). It shifts the frustum by perspectiveOffset and installs the
   /// rebuilt matrix. Example: near 0.3 and m00 1.5 give width 0.4, so left = -0.2 - offset.x and
   /// right = left + 0.4.
   /// </summary>
   static void SetVanishingPoint(Camera oCam, Vector2 perspectiveOffset) {
      Matrix4x4 m = oCam.projectionMatrix;
      float x = 2f * oCam.nearClipPlane / m.m00;
      float y = 2f * oCam.nearClipPlane / m.m11;
      var left = -x / 2 - perspectiveOffset.x;
      var right = left + x;
      var bottom = -y / 2 - perspectiveOffset.y;
      var top = bottom + y;

      oCam.projectionMatrix = PerspectiveOffCenter(left, right, bottom, top, oCam.nearClipPlane, oCam.farClipPlane);
   }

   /// <summary>
   /// Builds the standard off-centre perspective matrix, as used by glFrustum. Right must differ
   /// from left, top from bottom and far from near, or the divisions yield infinities.
   /// </summary>
   static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far) {
      float x = 2.0f * near / (right - left);
      float y = 2.0f * near / (top - bottom);
      float a = (right + left) / (right - left);
      float b = (top + bottom) / (top - bottom);
      float c = -(far + near) / (far - near);
      float d = -(2.0f * far * near) / (far - near);
      float e = -1.0f;

      Matrix4x4 m = new Matrix4x4();
      m[0, 0] = x;
      m[0, 1] = 0;
      m[0, 2] = a;
      m[0, 3] = 0;
      m[1, 0] = 0;
      m[1, 1] = y;
      m[1, 2] = b;
      m[1, 3] = 0;
      m[2, 0] = 0;
      m[2, 1] = 0;
      m[2, 2] = c;
      m[2, 3] = d;
      m[3, 0] = 0;
      m[3, 1] = 0;
      // The -1 in row 3, column 2 makes w equal -z, which gives the perspective divide.
      m[3, 2] = e;
      m[3, 3] = 0;

      return m;
   }
 
}
