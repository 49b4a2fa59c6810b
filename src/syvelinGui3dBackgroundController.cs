/*
 * Controller for a plain background widget. onAwake builds the item from the object's BoxCollider
 * and adds a text mesh child in font color at z -0.01, and onDestroy terminates the item. zHeight
 * is always 0 and Update does nothing.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dBackgroundController : syvelinIGui3dBackgroundController {
    ////
    // Private member
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;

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
    }
    
    public void onAwake(GameObject oObj) {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
    }

    public void onDestroy() {		
        _baseItem.Term();
    }
   
}
