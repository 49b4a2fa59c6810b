/*
 * Describes a grid of pro buttons. It maps between a button and its int id, creates the grid from
 * x and y counts, and fits it into a maximum size.
 */
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dButtonMatrixProController : syvelinIGui3dBaseController
{
	// Properties
	int count { get; }
	byte xCount { get; }
	byte yCount { get; }
	byte maxCount { get; }

	// Public functions
	syvelinIGui3dButtonProController GetButton(int id);
	int GetButtonID(syvelinIGui3dButtonProController btn);
	/// <summary>
	/// xCount and yCount are bytes, so each side of the grid is capped at 255 buttons.
	/// </summary>
	void CreateMatrix(byte xCount, byte yCount);
	void BestFit(Vector3 maxSize);

	// Access
	List<syvelinIGui3dButtonProController> buttons { get; }
}
