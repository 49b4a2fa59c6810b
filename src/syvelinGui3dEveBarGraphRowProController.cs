using UnityEngine;

/// <summary>
/// Row showing a bar graph: in row style the name (left) and the value text (right) sit at the top and the
/// bar graph fills the lower half; in icon and summary style the graph fills the item. The graph
/// only shows the value; in timer mode a click on it raises onClickComponentCallback.
/// </summary>
public class syvelinGui3dEveBarGraphRowProController : syvelinIGui3dEveRowBarGraphProController, syvelinIGui3dBaseController
{
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dBarGraphProController _barGraph;
    private syvelinGui3dMeshText _valueText;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    private bool _isTimerMode;
    private bool _isDisable;
    private bool _isHide;
    private bool _hideText;
    private float _zHeight;

    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public float zHeight { get { return _zHeight; } }

    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }
    public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }
    public bool isTimerMode { get { return _isTimerMode; } set { _isTimerMode = value; } }
    public bool isDisable { get { return _isDisable; } set { _isDisable = value; _baseItem.IsDisable = value; update_presentation(); } }
    public bool isHide { get { return _isHide; } set { _isHide = value; _baseItem.IsHide = value; update_presentation(); } }
    public bool hideText { get { return _hideText; } set { _hideText = value; _valueText.gameObject.SetActive(!value); } }

    public float min { get { return _barGraph.min; } set { _barGraph.min = value; } }
    public float max { get { return _barGraph.max; } set { _barGraph.max = value; } }
    public float value { get { return _barGraph.value; } set { _barGraph.value = value; } }

    public void SetMeshBarGraph(EBarGraphVisual eGfxType, EBarGraphOrientation eOrientationType, int nBar, Color32 a, Color32 b, Color32 c, Color32 d)
    {
        _barGraph.meshBarGraph.Rebuild(nBar, eGfxType, eOrientationType);
        _barGraph.meshBarGraph.SetColors(new Color[] { a, b, c, d }, new float[] { 0.0f, 1.0f / 3.0f, 2.0f / 3.0f, 1.0f });
        _barGraph.Update();
    }

    public void SetTextValue(string value)
    {
        _valueText.text = value;
        _valueText.Update();
    }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);
        item.onScreenChangedCallback += (w, h) => update_presentation();
        item.onSizeChangedCallback += (oObj, newSize, previousSize) => update_presentation();
        item.onLayerChangedCallback += (oObj, previousLayer) => { _barGraph.item.layer = _valueText.gameObject.layer = oObj.layer; };
        item.onTransparencyCallback += transparency => { _barGraph.item.transparency = _valueText.transparency = transparency; };
        text.anchor = TextAnchor.UpperLeft;

        _barGraph = syvelin.Unity.Gui.System.CreateBarGraph();
        _barGraph.item.name = "_barGraph";
        _barGraph.item.transform.parent = item.transform;
        _barGraph.text.text = "";
        _barGraph.item.selectionCallbacks.onClickedCallback += oData =>
        {
            if (_isTimerMode && _onClickComponentCallback != null) _onClickComponentCallback();
        };

        _valueText = new syvelinGui3dMeshText(0);
        _valueText.Init();
        _valueText.gameObject.name = "_valueText";
        _valueText.gameObject.transform.parent = item.transform;
        _valueText.anchor = TextAnchor.UpperRight;
        _valueText.color = syvelin.Unity.Gui.System.skin.textColor;
        _valueText.text = "";

        _zHeight = _baseItem.zHeight - 0.002f;
    }

    public void onDestroy()
    {
        _valueText.Term();
        _baseItem.onDestroy();
    }

    private void update_presentation()
    {
        if (_barGraph == null) return;
        Vector3 size = item.size;
        if (item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
        {
            float margin = _baseItem.text.offset.x;
            _barGraph.item.size = new Vector3(size.x - margin * 2, size.y / 2 * 0.6f, 0);
            _barGraph.item.transform.localPosition = new Vector3(margin, -size.y / 2 - size.y / 2 * 0.2f, _baseItem.zHeight - 0.001f);
            _valueText.containerSize = new Vector3(size.x - margin * 2, size.y, 0);
            _valueText.fontSize = _baseItem.text.fontSize;
            _valueText.gameObject.transform.localPosition = new Vector3(margin, 0, _baseItem.zHeight - 0.001f);
        }
        else
        {
            _barGraph.item.size = size;
            _barGraph.item.transform.localPosition = new Vector3(0, 0, _baseItem.zHeight - 0.001f);
            _valueText.containerSize = size;
            _valueText.gameObject.transform.localPosition = new Vector3(0, 0, _baseItem.zHeight - 0.002f);
        }
        _valueText.Update();
        _barGraph.item.mesh.isTrasparent = _isHide;
        _barGraph.item.isInteractive = !_isDisable;
        _barGraph.Update();
        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();
    }
}
