/*
 * Holds a drag's previous and current position, its offset and its delta from the origin, all as
 * Vector3.
 */
using UnityEngine;

public interface syvelinIDraggableCallbacksInfo
{
    // Properties
	Vector3 prevPosition { get;}
    Vector3 position { get;}
    Vector3 offset { get;}
    Vector3 deltaFromOrigin { get;}

    // Public functions
	Vector3 GetDeltaPosition();
}
