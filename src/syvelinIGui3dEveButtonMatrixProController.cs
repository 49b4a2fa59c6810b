/*
 * Same grid contract as syvelinIGui3dButtonMatrixProController, but over
 * syvelinIGui3dEveButtonPresetProController buttons. The byte counts cap each side at 255.
 */
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveButtonMatrixProController : syvelinIGui3dBaseController
{
	// Properties
	int count { get; }
	byte xCount { get; }
	byte yCount { get; }
	byte maxCount { get; }

	// Public functions
	syvelinIGui3dEveButtonPresetProController GetButton(int id);
	int GetButtonID(syvelinIGui3dEveButtonPresetProController btn);
	void CreateMatrix(byte xCount, byte yCount);
	void BestFit(Vector3 maxSize);

	// Access
	List<syvelinIGui3dEveButtonPresetProController> buttons { get; }
}
