/*
 * Declares a message box contract with a message and a selection area that has a color, a mesh, a
 * nullable size and a nullable alignment. Buttons are fetched by int id, and it adds fitting
 * calls, a border flag and two callback slots.
 */
using UnityEngine;
using syvelin.Unity;

public interface syvelinIGui3dMessageBoxProController : syvelinIGui3dBaseController
{
    string message { get; set; }
    Color selectionAreaColor {  get; set; }

    int lastButtonID { get; }
    syvelinIGui3dButtonProController GetButton(int id);

    syvelinIGui3dMesh selectionAreaMesh { get; }

    /// <summary>
    /// SetButtons takes four enable and name pairs; each enable flag defaults to false, and each
    /// name defaults to the digit of its own slot.
    /// </summary>
    void SetButtons(bool enable0 = false, string name0 = "0",bool enable1 = false, string name1 = "1",bool enable2 = false, string name2 = "2", bool enable3 = false, string name3 = "3");
    void ExpandFromText();
    void FitToText();

    syvelinGui3dMessageBoxProControllerEvent onSelectionAreaCallback { get; set; }
    syvelinGui3dMessageBoxProControllerEvent onButtonCallback { get; set; }
    bool enableBorder { get; set; }

    //----
    Vector3? selectionAreaSize { get; set; }
    syvelinAlignUtility.EMode? selectionAreaAlignment { get; set; }

}
