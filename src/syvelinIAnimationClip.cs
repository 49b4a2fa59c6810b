/*
 * Describes one tween clip on a GameObject. start and end are typed as object, so the clip's code
 * decides which value types it can interpolate. Three callbacks of one delegate type cover start,
 * update and end.
 */
using UnityEngine;

public interface syvelinIAnimationClip
{
    // Properties
    bool isRunning { get; }
    GameObject gameObject { get; }
    object userData { get; set; }
    syvelinAnimatorEase.EType easeType { get; set; }
    float duration { get; set; }
    float delta { get; set; }

    object start { get; set; }
    object end { get; set; }

    // Public functions
    void Start(float delay = 0.0F);
    void Stop();
    void Destroy();

    // Callbacks
    syvelinOnAnimationClipCallback onStartCallback { get; set; }
    syvelinOnAnimationClipCallback onUpdateCallback { get; set; }
    syvelinOnAnimationClipCallback onEndCallback { get; set; }
}
