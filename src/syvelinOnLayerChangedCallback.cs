/*
 * Callback type that receives a GameObject and the layer it was on before.
 */
using UnityEngine;

public delegate void						syvelinOnLayerChangedCallback		(GameObject oObj, int previousLayer);
