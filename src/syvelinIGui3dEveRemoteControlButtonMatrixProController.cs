/*
 * Declares a controller for a grid of image-button controllers. CreateMatrix takes the x and y
 * counts as bytes. Buttons are looked up by int id, or mapped back from a controller to its id.
 * BestFit takes a Vector3 size bound.
 */
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveRemoteControlButtonMatrixProController : syvelinIGui3dBaseController
    {

    #region PROPERTIES

    List<syvelinIGui3dEveImageProController> buttons { get; }

    int count { get; }
    byte xCount { get; }
    byte yCount { get; }
    byte maxCount { get; }

    #endregion

    #region METHODS

    syvelinIGui3dEveImageProController GetButton(int id);
    int GetButtonID(syvelinIGui3dEveImageProController btn);

    void CreateMatrix(byte xCount, byte yCount);
    void BestFit(Vector3 maxSize);

    #endregion
}
