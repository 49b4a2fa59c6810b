/*
 * Controller for a bar: a dark translucent base mesh with centered, non-editable text, plus three
 * square child buttons (left, center, right). onAwake has to run before anything else, since it
 * builds every part and subscribes to the base item's screen, layer and size changes. Each of
 * those changes, and every Update call, reruns update_presentation. That method sizes the buttons
 * to the bar height and spreads them along the bar.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dBarController : syvelinIGui3dBarController {
    ////
    // Private member
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    
    private syvelinIGui3dButtonController _leftButton;
    private syvelinIGui3dButtonController _centerButton;
    private syvelinIGui3dButtonController _rightButton;
    

    public syvelinIGui3dItem item { 
        get { return _baseItem; }
    }
    public syvelinIGui3dMeshText text {
        get { return _textItem; }
    }
    public float zHeight { 
        get { return 0.0f; }
    }

    public void Update() { 
        update_presentation();
    }

    public syvelinIGui3dButtonController left { get { return _leftButton; } }
    public syvelinIGui3dButtonController center { get { return _centerButton; } }
    public syvelinIGui3dButtonController right { get { return _rightButton; } }

    ////
    // syvelinIGui3dBaseController Interface
    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;

        GameObject oObj = _behaviour.gameObject;
        // Shared local position: the text goes at z -0.01, then z drops to -0.02 for all three
        // buttons, one step further along negative z than the text.
        Vector3 vLocalPos = new Vector3(0.0f, 0.0f, -0.01f);	
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;

        // Black at 0.9 alpha.
        _baseItem.mesh.color = new Color(0f, 0f, 0f, 0.9f);
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.editable = false;
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = vLocalPos;
        vLocalPos.z -= 0.01f;

        // left
        _leftButton = syvelinGui3dSystem.Create3dButton().syvelinController;
        // Mesh scales: left and right are halved, center is scaled by 1.5. update_presentation
        // still gives all three items the same square size.
        _leftButton.item.mesh.scale *= 0.5f;
        _leftButton.item.transform.parent = oObj.transform;
        _leftButton.item.transform.localPosition = vLocalPos;

        // center
        _centerButton = syvelinGui3dSystem.Create3dButton().syvelinController;
        _centerButton.item.mesh.scale *= 1.5f;
        _centerButton.item.transform.parent = oObj.transform;
        _centerButton.item.transform.localPosition = vLocalPos;

        // right
        _rightButton = syvelinGui3dSystem.Create3dButton().syvelinController;
        _rightButton.item.mesh.scale *= 0.5f;
        _rightButton.item.transform.parent = oObj.transform;
        _rightButton.item.transform.localPosition = vLocalPos;
    }

    public void onDestroy() {
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
        // Passes the bar's new layer to the text and to all three buttons in one chained
        // assignment.
        _textItem.gameObject.layer = _leftButton.item.layer = _centerButton.item.layer = _rightButton.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    private void update_presentation() {
        // The text box fills the whole bar.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        float fBarHeight = _baseItem.size.y;
        // Starting from the left button's current local position keeps its z (-0.02 from onAwake)
        // for all three buttons.
        Vector3 localPos = _leftButton.item.transform.localPosition;

        // Each button is a square as tall as the bar. Example: a 4 x 0.5 bar gives 0.5 x 0.5
        // buttons at x 0 (left), 4*0.5 - 0.25 = 1.75 (center) and 4 - 0.5 = 3.5 (right), all at y
        // 0.
        _leftButton.item.size = new Vector3(fBarHeight, fBarHeight, 0.0f);
        localPos.x = 0.0f;
        localPos.y = 0.0f;
        _leftButton.item.transform.localPosition = localPos;
        
        _centerButton.item.size = new Vector3(fBarHeight, fBarHeight, 0.0f);
        localPos.x = _baseItem.size.x * 0.5f - fBarHeight * 0.5f;
        _centerButton.item.transform.localPosition = localPos;
        
        _rightButton.item.size = new Vector3(fBarHeight, fBarHeight, 0.0f);
        localPos.x = _baseItem.size.x - fBarHeight;
        _rightButton.item.transform.localPosition = localPos;
    }
    
}
