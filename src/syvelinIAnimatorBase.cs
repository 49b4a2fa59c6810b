/*
 * Describes an animator that works on a Transform, with ease type, duration and start, update and
 * end callbacks. A position variant adds Vector3 start and end values.
 */
using UnityEngine;

public interface syvelinIAnimatorBase
{
    // Properties
	syvelinIAnimatorPosition syvelinIAnimatorPosition { get;}
    syvelinOnAnimatorStart onStartCallback { get; set; }
    syvelinOnAnimatorUpdate onUpdateCallback { get; set; }
    syvelinOnAnimatorEnd onEndCallback { get; set; }
    syvelinAnimatorEase.EType easeType { get; set; }
    Transform transform { get; set; }
	float duration { get; set; }
    /// <summary>
    /// Here delta has only a getter, unlike syvelinIAnimationClip, where it can also be set.
    /// </summary>
    float delta { get; }

    // Public functions
    void Start();
    void Stop();
}

public interface syvelinIAnimatorPosition : syvelinIAnimatorBase
{
    // Properties
    Vector3 start { get; set; }
    Vector3 end { get; set; }
}
