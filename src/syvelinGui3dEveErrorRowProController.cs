/*
 * Controller and view for an error row. The view's Awake passes its GameObject to the controller,
 * which wraps it in a base item with its BoxCollider and adds text, a feedback bar, a submenu
 * arrow, an error icon and a line chart as children. Screen and size events run
 * update_presentation again, while layer and transparency changes are copied to the children.
 * RowStyle lays out the full row, IconStyle shows only the error icon, and other styles change
 * nothing. onClickedCallback fires only for clicks inside a left share of the row width.
 */
using UnityEngine;

//===============================================
// Controller
//===============================================

public class syvelinGui3dEveErrorRowProController : syvelinIGui3dEveErrorRowProController, syvelinIGui3dBaseController
{
    private MonoBehaviour _behaviour = null;

    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinGui3dMesh _feedbackBar = null;
    private syvelinGui3dMesh _arrowSubMenu = null;
    private syvelinGui3dMesh _errorIcon = null;
    private syvelinGui3dMeshChart _lines = null;

    /// <summary>
    /// Two points and two colours for the chart. onAwake sets the colours from the skin and
    /// update_presentation sets the points.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];
    private float _zHeight = 0;
    /// <summary>
    /// Percentage of the row width, counted from the left, that accepts clicks. Values outside (0,
    /// 100] block every click.
    /// </summary>
    private float _percentualAreaRegion = 50f;

    private syvelinGui3dEveErrorRowProEvent _onClickedCallback = null;

    /// <summary>
    /// The setter redraws the text at once.
    /// </summary>
    public Vector3 overflowScale { get { return _textItem.overflowScale; } set { _textItem.overflowScale = value; _textItem.Update(); } }
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }
    /// <summary>
    /// Only stores the text. RowStyle layout rewrites it to the fixed string on each pass, so a
    /// label set here lasts until the next Update, size change or screen change.
    /// </summary>
    public string label { get { return _textItem.text; } set { _textItem.text = value; } }
    /// <summary>
    /// Visibility is the GameObject's own active flag and does not account for its parents.
    /// </summary>
    public bool isFeedbackBarVisible { get { return _feedbackBar.gameObject.activeSelf; } set { _feedbackBar.gameObject.SetActive(value); } }
    public bool isArrowSubMenuVisible { get { return _arrowSubMenu.gameObject.activeSelf; } set { _arrowSubMenu.gameObject.SetActive(value); } }
    public float PercentualAreaRegion { get { return _percentualAreaRegion; } set { _percentualAreaRegion = value; } }
    public syvelinGui3dEveErrorRowProEvent onClickedCallback { get { return _onClickedCallback; } set { _onClickedCallback = value; } }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        //------------------
        GameObject oObj = _behaviour.gameObject;
        _baseItem = new syvelinGui3dItem();
        // The base item wraps the behaviour's own GameObject together with its BoxCollider.
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        //-------------------------
        item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
        //------------------------
        _baseItem.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(onClicked);
        //------------------------
        item.mesh.color = syvelinGui3dSystem.skin.backgroundColor;
        item.mesh.texture = syvelinGui3dSystem.skin.eveBackgroundTexture;
        //----------------
        Vector3 vect = new Vector3(0, 0, -0.007f);
        //------------------------
        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "ERROR LINE";
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.transform.parent = oObj.transform;
        _textItem.transform.localPosition = vect;
        _textItem.anchor = TextAnchor.MiddleLeft;
        _textItem.overflow = false;
        _textItem.overflowScale = new Vector3(0.5f, 1.0f);
        _textItem.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        //-----------------------
        GameObject oFeedbackBar = new GameObject("_feedbackBar");
        oFeedbackBar.transform.parent = item.transform;
        oFeedbackBar.transform.localPosition = vect;
        _feedbackBar = new syvelinGui3dMesh(0);
        _feedbackBar.Init(oFeedbackBar);
        _feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor;
        // The bar and arrow start at the item's size and hidden; update_presentation resizes them
        // later.
        _feedbackBar.size = item.size;
        _feedbackBar.gameObject.SetActive(false);
        _feedbackBar.Update();
        //-----------------
        GameObject oArrow = new GameObject("_arrowSubMenu");
        oArrow.transform.parent = item.transform;
        oArrow.transform.localPosition = vect;
        _arrowSubMenu = new syvelinGui3dMesh(0);
        _arrowSubMenu.Init(oArrow);
        _arrowSubMenu.color = Color.white;
        _arrowSubMenu.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        // The atlas entry packs the UV size in x and y and the UV offset in z and w.
        Vector4 vectUvs = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
        _arrowSubMenu.textureSize = new Vector2(vectUvs.x, vectUvs.y);
        _arrowSubMenu.textureOffset = new Vector2(vectUvs.z, vectUvs.w);
        _arrowSubMenu.size = item.size;
        _arrowSubMenu.gameObject.SetActive(false);
        _arrowSubMenu.Update();
        //---------------------
        GameObject oError = new GameObject("_error");
        oError.transform.parent = item.transform;
        _errorIcon = new syvelinGui3dMesh(0);
        _errorIcon.Init(oError);
        _errorIcon.color = Color.white;
        _errorIcon.texture = syvelin.Unity.Gui.System.skin.eveErrorTexture;
        _errorIcon.Update();
        //------------------------
        _lines = new syvelinGui3dMeshChart(0);
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = oObj.transform;
        _lines.gameObject.transform.localPosition = vect;
        // The chart is turned 90 degrees about z, so its point coordinates are in the rotated
        // axes.
        _lines.gameObject.transform.Rotate(0.0f, 0.0f, 90.0f);
        _lines.eType = EChartType.MixedLine;
        _lines.color = Color.white;
        for (int i = 0; i < _linesColors.Length; ++i) 
        {
            _linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPoints[i] = Vector3.zero;
        }
        //------------------
        _zHeight = vect.z;
    }

    /// <summary>
    /// Terminates the chart, arrow, feedback bar and text, and the base item last.
    /// </summary>
    public void onDestroy()
    {
        _lines.Term();
        _arrowSubMenu.Term();
        _feedbackBar.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h) { update_presentation(); }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // All children take the base item's layer so they render together with it.
        _lines.gameObject.layer = _errorIcon.gameObject.layer = _textItem.gameObject.layer = _arrowSubMenu.gameObject.layer = _feedbackBar.gameObject.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }
    private void onTransparencyChanged(float transparency)
    {
        _lines.transparency = _errorIcon.transparency = _textItem.transparency = _arrowSubMenu.transparency = _feedbackBar.transparency = transparency;
    }

    //=================================================
    //  calculations
    //=================================================

    private void update_presentation()
    {
        syvelinGui3dItem.EVisualStyle eVisualStyle = _baseItem.eVisualStyle;
        switch (eVisualStyle) 
        {
            // Styles other than RowStyle and IconStyle return without touching any part.
            default: { return; }
            //--------
            case syvelinGui3dItem.EVisualStyle.RowStyle: 
            {
                Vector3 size = _baseItem.size;
                //----------
                _textItem.containerSize = size;
                // Sizes come from the row height h: the font is 0.3h and the left text offset is
                // 0.4h. With h = 0.1 that gives 0.03 and 0.04.
                _textItem.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
                _textItem.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.4f, 0.0f, 0.0f);
                _textItem.text = "ERROR LINE";
                _textItem.Update();
                //----------
                _feedbackBar.size = new Vector3(0.005f, size.y, 0);
                // The feedback bar is a strip 0.005 wide that spans the full row height.
                _feedbackBar.Update();
                //----------
                _arrowSubMenu.size = new Vector3(_textItem.offset.x, _textItem.offset.x);
                // The arrow box is offset by offset and drawn at half scale. Its x, offset/4 -
                // size/4, is 0 because both equal the text offset. Its y is -H/2 + s/2, so H 0.1
                // and s 0.04 give -0.03.
                _arrowSubMenu.scale = new Vector3(0.5f, 0.5f);
                _arrowSubMenu.gameObject.transform.localPosition = new Vector3(_textItem.offset.x/4 - _arrowSubMenu.size.x/4, -size.y/2 + _arrowSubMenu.size.y/2, _zHeight);
                _arrowSubMenu.Update();
                //--------------
                size = _baseItem.size;
                // The error icon is a square half a row tall. Its x is width minus 1.5 icon
                // widths, so width 2 and h 0.1 give 2 - 0.075 = 1.925. Its z is 0.001 below the
                // base item's own local z.
                _errorIcon.size = new Vector3(msUtility.CalculateHeightRow(0) / 2, msUtility.CalculateHeightRow(0) / 2);
                _errorIcon.gameObject.transform.localPosition = new Vector3(size.x - _errorIcon.size.x - (_errorIcon.size.x*0.5f), -size.y/2 + _errorIcon.size.y/2, _baseItem.transform.localPosition.z-0.001f);
                _errorIcon.Update();
                //---------------
                if (!_lines.gameObject.activeSelf) { _lines.gameObject.SetActive(true); }
                //---------------
                _linesPoints[0].x = 0.0f;
                // A horizontal segment across the full width at y = -height, drawn in the rotated
                // chart's space.
                _linesPoints[1].x = _baseItem.size.x;
                _linesPoints[0].y = _linesPoints[1].y = -_baseItem.size.y;
                _lines.SetMixedLine(_linesPoints, _linesColors);
                _lines.Update();
                return;
            }
            //-------------
            case syvelinGui3dItem.EVisualStyle.SummaryStyle: { return; }
            //-------------
            case syvelinGui3dItem.EVisualStyle.IconStyle: 
            {
                Vector3 size = _baseItem.size;
                _textItem.text = "";
                _textItem.Update();
                // IconStyle switches the base mesh to the item background texture and colour B.
                // RowStyle does not set these back, so they remain after a later style change.
                _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                _baseItem.mesh.Update();
                //--------------
                _errorIcon.size = new Vector3(size.x, size.y);
                // The error icon fills the whole item, so both centring terms are 0.
                _errorIcon.gameObject.transform.localPosition = new Vector3((size.x - _errorIcon.size.x)/2, -(size.y - _errorIcon.size.y)/2, _baseItem.transform.localPosition.z-0.001f);
                _errorIcon.Update();
                //----------------
                if (_lines.gameObject.activeSelf) { _lines.gameObject.SetActive(false); }
                return;
            }
        }
    }

    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_onClickedCallback != null) 
        {
            // A click counts only when the region is in (0, 100] and the hit's local x lies in [0,
            // region% of width). With 50 and width 2, that is x from 0 up to but not including 1.
            if(_percentualAreaRegion > 0 && _percentualAreaRegion <= 100)
            {
                // Converts the hit point into the local space of the transform that was hit.
                Vector3 clickedPoint = oData.selectionManager.syvelinHitInfo.transform.InverseTransformPoint(oData.selectionManager.syvelinHitInfo.point);
                if(clickedPoint.x < (_percentualAreaRegion / 100.0f) * _baseItem.size.x && clickedPoint.x >= 0)
                    _onClickedCallback(this);
            }
        }
    }
}

//===============================================
// View
//===============================================

public class syvelinGui3dEveErrorRowPro : MonoBehaviour
{
    public syvelinIGui3dEveErrorRowProController syvelinController
    {
        get { return _controller; }
    }

    //=======================
    //      private
    //=======================

    #region private

    private syvelinGui3dEveErrorRowProController _controller = new syvelinGui3dEveErrorRowProController();

    #endregion

    #region unity callback

    /// <summary>
    /// The controller builds its parts in Awake, so syvelinController is usable only after Awake
    /// has run.
    /// </summary>
    private void Awake()
    {
        // Turns off Unity's GUILayout pass for this component.
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

    #endregion
}
