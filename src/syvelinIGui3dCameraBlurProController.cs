/*
 * Same blur contract with a Camera and an Update call added. It does not extend
 * syvelinIGui3dCameraBlurController.
 */
using UnityEngine;

public interface syvelinIGui3dCameraBlurProController
{
	// Properties
	RenderTexture texture { get; }
	Camera camera { get; }

	// public functions
	void Update();
	void ComputeTextureBounds(syvelinIGui3dItem item, out Vector2 offset, out Vector2 size);
}
