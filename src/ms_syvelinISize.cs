/*
 * Callback type that receives an item together with its new size and its previous size.
 */
using UnityEngine;

public delegate void				syvelinOnSizeChangedCallback					(syvelinIGui3dItem oObj, Vector3 newSize,Vector3 previousSize);
