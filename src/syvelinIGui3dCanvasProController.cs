/*
 * Exposes the concrete syvelinGui3dMeshCanvas class, not an interface.
 */
using UnityEngine;

public interface syvelinIGui3dCanvasProController : syvelinIGui3dBaseController
{
	// Properties
	syvelinGui3dMeshCanvas meshCanvas { get; }
}
