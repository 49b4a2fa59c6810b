/*
 * Callback type that receives a single 3D GUI item.
 */
using UnityEngine;

public delegate void						syvelinOnObjectCallback							(syvelinIGui3dItem oObj);
