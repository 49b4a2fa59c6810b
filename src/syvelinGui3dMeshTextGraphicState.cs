/*
 * Holds a text and its color; the color starts clear and the text empty.
 */
using UnityEngine;

public class syvelinGui3dMeshTextGraphicState {
	public Color					color						= Color.clear;
	public string					text						= "";
}
