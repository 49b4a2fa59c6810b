/*
 * Creates a float menu from a base button, a draggable pad and a 2x2 button matrix, both parented
 * under the base item. Screen and size changes rerun update_presentation, which places the pad and
 * the matrix on the same corner offset of the base. Layer and transparency changes are copied to
 * both children. Dragging the pad writes the drag direction as an angle from 0 to 360 to the
 * console and highlights the matrix button whose quarter of the circle holds that angle.
 */
using UnityEngine;

public class syvelinGui3dFloatMenuProController : syvelinIGui3dFloatMenuProController{

    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    
    private syvelinIGui3dButtonProController _pad = null;
    private syvelinIGui3dButtonMatrixProController _test = null;

    private float _zHeight = 0;
    /// <summary>
    /// Sets the number of angle sectors, which matches the four buttons of the 2x2 matrix.
    /// </summary>
    int nOfItems = 4;

    public syvelinIGui3dItem item {
        get {
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text {
        get {
            return _base.text;
        }
    }

    public float zHeight {
        get {
            return _base.zHeight + _zHeight;
        }
    }

    public void Update() {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour) {
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        text.anchor = TextAnchor.MiddleLeft;
        text.Update();
        _pad = syvelin.Unity.Gui.System.CreateButton();
        _pad.item.name = "_bar";
        _pad.item.transform.parent = _base.item.transform;
        _pad.onGfxStateCallback += onGfxState;
        // Dragging the pad triggers onMove for each move.
        _pad.item.isDraggable = true;
        _pad.item.selectionCallbacks.onMoveCallback += onMove;

        _test = syvelin.Unity.Gui.System.CreateButtonMatrix();
        _test.CreateMatrix(2, 2);
        _test.item.name = "_test";
        _test.item.transform.parent = _base.item.transform;

        Vector3 oPosition = Vector3.zero;
        oPosition.z = -0.001f;
        _zHeight = oPosition.z;

        
    }

    public void onDestroy() {
        _base.onDestroy();
    }

    #region event observers

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
        _test.item.layer = _pad.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        
            update_presentation();
    }

    private void onTransparencyChanged(float transparency) {
        _test.item.transparency = _pad.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
    }

    #endregion

    private void update_presentation() {
        // With a row height of 40 and a 200x200 base, the pad is 40x40 at (80,-80) and the matrix
        // is 80x80 at (60,-60). The pad's z of -0.006 keeps it at a different depth from the
        // matrix's -0.001.
        _pad.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));
        _pad.item.transform.localPosition = new Vector3((_base.item.size.x - _pad.item.size.x) / 2,  -(_base.item.size.y - _pad.item.size.y) / 2, -0.006f);
        _test.item.size = new Vector3(msUtility.CalculateHeightRow(0) * 2, msUtility.CalculateHeightRow(0) * 2);
        _test.item.transform.localPosition = new Vector3((_base.item.size.x - _test.item.size.x) / 2, -(_base.item.size.y - _test.item.size.y) / 2, -0.001f);
    }


    private void onMove(syvelinSelectionManager.SelectionData oData) {
        // A zero delta normalizes to zero, and Atan2(0,0) gives 0, so the first button is
        // highlighted.
        syvelin.Console.WriteLine(Angle(syvelinHIDManager.deltaPosition.normalized));
    }
    //Angle of movement is between deltaPos
    float Angle(Vector3 rotationVector) {
        // Calculate the angle in radians using Mathf.Atan2
        // Atan2 returns the angle in radians whose Tan is y/x
        float radAngle = Mathf.Atan2(rotationVector.y, rotationVector.x);
        
        // Convert from radian to degree
        float angle = radAngle * Mathf.Rad2Deg;

        //// Angle is a value between -180 and 180
        // If you want a value between 0 and 360, just do the following
        
        if (angle < 0)
        {
            angle += 360;
        }
        // Computing the angle also recolours the matrix buttons as a side effect.
        itemSelected(angle);
        return angle;
    }
    float itemSelected(float angle)
    {
        if(angle > 360)
        {
            return -1;

        }
        // For example, 100 / 360 * 4 = 1.11, which truncates to 1, so the second button turns
        // white. An angle of exactly 360 gives 4, which matches no button, so all of them turn
        // black.
        int i = (int)((angle / 360) * nOfItems);

        int j = 0;
        // The enumeration order of buttons decides which button belongs to each sector.
        foreach (syvelinIGui3dButtonProController button in _test.buttons)
        {
            if(j == i )
            {
                button.item.mesh.color = Color.white;
            }else
            {
                button.item.mesh.color = Color.black;
            }
            button.item.mesh.Update();

            j++;
        }
         
        return -1;

    }
    
    
    
    
}
