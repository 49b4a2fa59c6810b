/*
 * Base contract for a 3D GUI item, tying a Unity GameObject and Transform to its mesh, controller,
 * selection, drag and animator parts. It groups read-only and interactive flags, dragging on
 * chosen axes, gestures, screen alignment, timed transforms, activity, layer, transparency and
 * size. Several of these have a matching change callback: layer, size, gesture, transparency,
 * interactivity and activity. Show handles showing and hiding, with start and end callbacks.
 */
using syvelin;
using syvelin.Unity;
using UnityEngine;

public interface syvelinIGui3dItem {
    GameObject gameObject { get; }
	string name { get; set; }
	Transform transform { get; }

    syvelinIGui3dMesh mesh { get; }
    syvelinIGui3dBaseController controller { get; }
    syvelinSelectable selectable { get; }
    syvelinSelectionCallbacks selectionCallbacks { get; }
    syvelinAnimator animator { get; }

    bool readOnly { get; set; }
    bool isInteractive { get; set; }

    void SetDragAxes(bool x, bool y, bool z);
    bool isDraggable { get; set; }
    syvelinIDraggableCallbacksInfo dragInfo { get; }

    void InvalidateGesture();
    bool isGesturable { get; set; }

    void AlignToScreen(syvelinAlignUtility.EMode eMode);
    void MoveInsideScreen();

    /// <summary>
    /// Every timed method defaults to one second, and TransformInTime takes scale, rotation and
    /// position in one call.
    /// </summary>
    void TransformInTime(Vector3 scale, Quaternion rotation, Vector3 position, float seconds = 1.0f);
    void ScaleInTime(Vector3 scale, float seconds = 1.0f);
    void RotateInTime(Quaternion rotation, float seconds = 1.0f);
    void TranslateInTime(Vector3 position, float seconds = 1.0f);

    bool isActive { get; set; }
    bool isActiveInHierarchy { get; }
    int layer { get; set; }

    float transparency { get; set; }
    float zHeight { get; }

    Vector3 size { get; set; }
    Bounds bounds { get; }

    syvelinOnLayerChangedCallback onLayerChangedCallback { get; set;}
    syvelinOnSizeChangedCallback onSizeChangedCallback { get; set;}
    syvelinOnObjectCallback onWillbeDeactivatedCallback { get; set;}
    syvelinOnObjectCallback onActiveCallback { get; set;}
    syvelinOnScreenChangedCallback onScreenChangedCallback { get; set; }
    syvelinOnGestureCallback onGestureCallback { get; set; }
    syvelinOnTransparencyCallback onTransparencyCallback { get; set; }

    /// <summary>
    /// With no arguments this shows, animated, with no delay, and with bDisableOnEnd set to true.
    /// </summary>
    void Show(bool bShow = true, bool bAnimated = true, float delay = 0.0f, bool bDisableOnEnd = true);
    syvelinOnShowCallback onShowStartCallback { get; set; }
    syvelinOnShowCallback onShowEndCallback { get; set; }

    syvelinOnInteractiveCallback onInteractiveCallback { get; set; }

    void StopAllAnimations();

	syvelinGui3dItem.EVisualStyle eVisualStyle{ get; set; }
}
