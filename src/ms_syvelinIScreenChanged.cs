/*
 * Callback type that receives the new screen width and height as floats.
 */
using UnityEngine;

public delegate void syvelinOnScreenChangedCallback				(float w, float h);
