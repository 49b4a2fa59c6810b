/*
 * Callback type that receives an animation clip and a float eased delta.
 */
using UnityEngine;

public delegate void						syvelinOnAnimationClipCallback				(syvelinIAnimationClip sender, float easeDelta);
