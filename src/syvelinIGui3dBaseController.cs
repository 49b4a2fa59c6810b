/*
 * The root contract that every Gui3d controller extends: an item, a text mesh, a zHeight and
 * Update.
 */
using UnityEngine;

public interface syvelinIGui3dBaseController
{
	// Properties
	syvelinIGui3dItem item { get; }
	syvelinIGui3dMeshText text { get; }
	float zHeight { get; }

	// Function
	void Update();
};
