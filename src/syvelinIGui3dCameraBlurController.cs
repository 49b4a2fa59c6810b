/*
 * Exposes a blur RenderTexture and returns an item's offset and size within that texture through
 * out parameters.
 */
using UnityEngine;

public interface syvelinIGui3dCameraBlurController
{
	// public functions
	RenderTexture texture { get; }
	void ComputeTextureBounds(syvelinIGui3dItem item, out Vector2 offset, out Vector2 size);
}
