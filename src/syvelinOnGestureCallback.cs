/*
 * Callback type that receives the gesture source and the gesture value it reports.
 */
using UnityEngine;

public delegate void						    syvelinOnGestureCallback					(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture);
