/*
 * Signature for a void event with no parameters, named for the overlay layer.
 */
using UnityEngine;

public delegate void OverlayLayerEvent();
