/*
 * Callback type that receives a transparency value as a float.
 */
using UnityEngine;

public delegate void                                syvelinOnTransparencyCallback                           (float transparency);
