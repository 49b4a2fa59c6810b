/*
 * Controller for a bar graph with a label. The base item's mesh is flagged empty, and a text mesh
 * and a bar graph mesh are placed in front of it. value is stored and mapped into the _min.._max
 * range (0..1 by default) before it sets the bar graph position. update_presentation runs from
 * onAwake, Update and size changes. It refits both meshes to the item size, picks the label layout
 * from the graph's visual mode and reapplies the value.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class syvelinGui3dBarGraphController : syvelinIGui3dBarGraphController {
    ////
    // Private member
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinGui3dMeshBarGraph _barGraphItem;
    private float _min;
    /// <summary>
    /// _min starts at 0, so the default range is 0..1.
    /// </summary>
    private float _max = 1.0f;
    private float _value;

    public syvelinIGui3dItem item {
        get { return _baseItem; }
    }
    public syvelinIGui3dMeshText text {
        get { return _textItem; }
    }
    public float zHeight {
        get { return 0.0f; }
    }
    public syvelinIGui3dMeshBarGraph meshBarGraph { 
        get { return _barGraphItem; } 
    }
    /// <summary>
    /// Setting min or max doesn't move the bar. The new range is used at the next value change or
    /// update_presentation.
    /// </summary>
    public float min {
        get { return _min; } 
        set { _min = value; }
    }
    public float max {
        get { return _max; }
        set { _max = value; }
    }
    public float value {
        get { return _value; }
        // Only a changed value reaches update_value; assigning the same value again does nothing.
        set { if (value != _value) { _value = value; update_value(); } }
    }

    public void Update() {
        update_presentation();
    }

    public void onAwake(GameObject oObj) {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.mesh.isEmpty = true;
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);

        _barGraphItem = new syvelinGui3dMeshBarGraph(0);
        _barGraphItem.Init();
        _barGraphItem.color = syvelinGui3dSystem.backgroundColor;
        _barGraphItem.gameObject.transform.parent = oObj.transform;
        // Bar graph at z -0.02, one step past the text at -0.01.
        _barGraphItem.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.02f);
        
        update_presentation();
    }

    public void onDestroy() {        
        _barGraphItem.Term();
        _baseItem.Term();
    }

    
    /// <summary>
    /// Screen changes only refit the text. The bar graph keeps its size until a size change or
    /// Update.
    /// </summary>
    private void onScreenChanged(float w, float h) {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }
   
    private void onLayerChanged(GameObject oObj, int previousLayer) {
        _textItem.gameObject.layer = _barGraphItem.gameObject.layer = oObj.layer;
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    private void update_value() {
        // Converts _value to a position relative to _min.._max through syvelinMathUtility and
        // hands it to the bar graph.
        _barGraphItem.SetPosition((float)syvelinMathUtility.NormalizedValueInRange(_value, _min, _max));
    }
    
    private void update_presentation() {
        _textItem.containerSize = _baseItem.size;
        EBarGraphVisual eBarGraphVisual = _barGraphItem.eMode;
        // Circle mode puts the label at bottom centre and scales the font size by the item width.
        // Example: width 0.5 gives fontSize * 1.0, width 1 gives fontSize * 2. Other modes set
        // only the MiddleLeft anchor and leave fontSize at its last value.
        if(eBarGraphVisual == EBarGraphVisual.Circle) {
            _textItem.anchor = TextAnchor.LowerCenter;
            _textItem.fontSize = syvelinGui3dSystem.fontSize *(_baseItem.size.x * 2.0f);
        } else {
            _textItem.anchor = TextAnchor.MiddleLeft;
        }
        _textItem.Update();

        _barGraphItem.size = _baseItem.size;
        _barGraphItem.Update();

        // The value is reapplied after the bar graph has been resized, so its position is
        // recomputed against the current range.
        update_value();
    }
}
