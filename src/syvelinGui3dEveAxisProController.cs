/*
 * Draws a chart axis inside a 3D GUI item. A button controller serves as the base item, and the
 * controller builds two line meshes (one for grid lines, one for axis lines) plus a set of text
 * meshes as children of that item. SetData and SetMinMax store the range and call
 * update_presentation, which sizes the line meshes and calls DrawLines. DrawLines asks the axis
 * model for lines and labels, splits the lines between the two meshes by their axis flag, and
 * recreates every label. onAwake must run first, because it creates the line meshes that every
 * later call uses; layer and transparency changes are pushed to all child meshes.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Assets.ms.Extension;
using Extension = Assets.ms.Extension;

public class syvelinGui3dEveAxisProController : syvelinIGui3dEveAxisProController, syvelinIGui3dBaseController {
    #region Data Members

    /// <summary>
    /// The base item supplies the parent transform, size, layer and transparency that every child
    /// mesh is attached to or copies.
    /// </summary>
    syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
    /// <summary>
    /// Points and colors are stored in pairs, two entries per line, and DrawLines replaces them
    /// with empty arrays on every redraw.
    /// </summary>
    Vector3[] _linesPointsGrid = new Vector3[0];
    Color[] _linesColorsGrid = new Color[0];
    Vector3[] _linesPointsAxis = new Vector3[0];
    Color[] _linesColorsAxis = new Color[0];
    syvelinGui3dMeshChart _linesGrid;
    syvelinGui3dMeshChart _linesAxis;
    List<syvelinGui3dMeshText> _textsChart = new List<syvelinGui3dMeshText>(0);

    /// <summary>
    /// Last zoom range given to DrawLines; update_presentation redraws with these, so a resize or
    /// screen change keeps the current zoom.
    /// </summary>
    float _zoomMin = 0;
    float _zoomMax = 1;
    /// <summary>
    /// Fraction of the item's width and height used as the drawing area; the rest becomes the
    /// offset the meshes are shifted by. A 10-wide item gets an 8-wide area shifted 2 to the right.
    /// </summary>
    float _scaleX = 0.8f;
    float _scaleY = 0.9f;
    string _name;
    string _charttype;
    double _min;
    double _max;
    /// <summary>
    /// Hex color strings handed unchanged to the axis model.
    /// </summary>
    string _bg_rgba = "FFFFFFFF";
    string _text_rgba = "FFFFFFFF";
    string _grid_rgba = "FFFFFFFF";
    string _axis_rgba = "FFFFFFFF";
    Extension.EAxisXType axisType = Extension.EAxisXType.Unknown;
    bool _isMapStyle = false;

    /// <summary>
    /// Depth of the children relative to the base item, added to the base item's depth by zHeight;
    /// _zHeightAxis comes from SetData and sets the depth of the axis mesh and of the labels.
    /// </summary>
    float _zHeight;
    float _zHeightAxis = -0.001f;
    #endregion

    public Vector2 scaleAxis {
        get { return new Vector2(_scaleX, _scaleY); }
    }

    #region Properties

    public bool IsMapStyle {
        get {
            return _isMapStyle;
        }
        set {
            _isMapStyle = value;
        }
    }

    public syvelinIGui3dItem item {
        get {
            return _baseItem.item;
        }
    }

    public syvelinIGui3dMeshText text {
        get {
            return _baseItem.text;
        }
    }

    public float zHeight {
        get {
            return _baseItem.zHeight + _zHeight;
        }
    }

    public string label {
        get {
            return _baseItem.text.text;
        }
        set {
            _baseItem.text.text = value;
        }
    }

    public void Update() {
        _baseItem.Update();
        update_presentation();
    }

    /// <summary>
    /// The range is kept as double and narrowed to float only here.
    /// </summary>
    public float Min {
        get {
            return (float)_min;
        }
    }
    public float Max {
        get {
            return (float)_max;
        }
    }

    public Extension.EAxisXType AxisType {
        get { return axisType; }
        set { axisType = value; }
    }

    /// <summary>
    /// Starts at construction time; DrawLines overwrites it, and update_presentation passes it back
    /// on each redraw.
    /// </summary>
    DateTime _date = DateTime.Now;
    public DateTime Date {
        get { return _date; }
        set { _date = value; }
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Creates the grid and axis meshes that update_presentation and DrawLines use without checks,
    /// so it must run before them. The base item's own mesh is made fully transparent with no
    /// texture, so only the chart children show.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour) {
        _baseItem.onAwake(behaviour);
        _baseItem.onGfxStateCallback += onGfxState;

        _baseItem.text.text = "";
        _baseItem.text.Update();
        _baseItem.item.mesh.texture = null;
        _baseItem.item.mesh.color = new Color(0, 0, 0, 0);

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        Vector3 localPos = Vector3.zero;
        // Children start 0.001 toward negative z from the base item's depth.
        localPos.z = _baseItem.zHeight + -0.001f;

        _linesGrid = new syvelinGui3dMeshChart(0);
        _linesGrid.Init();
        _linesGrid.gameObject.name = "_linesGrid";
        _linesGrid.gameObject.transform.parent = _baseItem.item.transform;
        _linesGrid.gameObject.transform.localPosition = localPos;
        // Both line meshes are turned 90 degrees about z, so line points are drawn in that rotated
        // frame.
        _linesGrid.gameObject.transform.Rotate(0, 0, 90);
        _linesGrid.eType = EChartType.MixedLine;
        _linesGrid.color = Color.white;

        for (int i = 0; i < _linesColorsGrid.Length; i++) {
            _linesColorsGrid[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPointsGrid[i] = Vector3.zero;
        }

        _linesAxis = new syvelinGui3dMeshChart(0);
        _linesAxis.Init();
        _linesAxis.gameObject.name = "_linesAxis";
        _linesAxis.gameObject.transform.parent = _baseItem.item.transform;
        _linesAxis.gameObject.transform.localPosition = localPos;
        _linesAxis.gameObject.transform.Rotate(0, 0, 90);
        _linesAxis.eType = EChartType.MixedLine;
        _linesAxis.color = Color.white;

        for (int i = 0; i < _linesColorsAxis.Length; i++) {
            _linesColorsAxis[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _linesPointsAxis[i] = Vector3.zero;
        }

        // Leaves _zHeight at -0.001, the children's offset from the base item's depth.
        _zHeight = localPos.z - _baseItem.zHeight;
    }

    public void onDestroy() {
        foreach (syvelinGui3dMeshText textItem in _textsChart) {
            textItem.Term();
        }

        // Releases the grid mesh after the labels and before the base item.
        _linesGrid.Term();

        _baseItem.onDestroy();
    }

    void onScreenChanged(float w, float h) {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer) {
        foreach (syvelinGui3dMeshText textItem in _textsChart) {
            textItem.gameObject.layer = oObj.layer;
        }

        // The chained assignment sets the grid mesh and the base item to the same layer.
        _linesGrid.gameObject.layer = _baseItem.item.layer = oObj.layer;
        _linesAxis.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    void onTransparencyChanged(float transparency) {
        foreach (syvelinGui3dMeshText textItem in _textsChart) {
            textItem.transparency = transparency;
        }

        _linesGrid.transparency = _baseItem.item.transparency = transparency;
        _linesAxis.transparency = transparency;
    }

    #endregion

    #region Event Handlers

    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
    }

    #endregion

    /// <summary>
    /// Sizes both line meshes to the item and drops them by its height. DrawLines then moves them
    /// inside the drawing area, so this first placement stays only when DrawLines returns early.
    /// The grid mesh sits 0.001 below the item's z, and the axis mesh at the item's z plus
    /// _zHeightAxis.
    /// </summary>
    void update_presentation() {
        _linesGrid.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
        _linesGrid.transform.localPosition = new Vector3(0, -_baseItem.item.size.y, _baseItem.item.transform.localPosition.z - 0.001f);

        _linesAxis.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
        _linesAxis.transform.localPosition = new Vector3(0, -_baseItem.item.size.y, _baseItem.item.transform.localPosition.z + _zHeightAxis);

        DrawLines(_zoomMin, _zoomMax, Date);


        // Also reaches labels left from an earlier draw when DrawLines skipped this one.
        foreach (syvelinGui3dMeshText textItem in _textsChart) {
            textItem.gameObject.layer = _baseItem.item.layer;
            textItem.transparency = _baseItem.item.transparency;
            textItem.fontSize = fontSizeText();
        }

        // Keeps zHeight in step with the item's current depth and the axis offset.
        _zHeight = _baseItem.item.transform.localPosition.z + _zHeightAxis;        
    }

    /// <summary>
    /// Stores the range and redraws at once; equal values leave the chart as it was.
    /// </summary>
    public void SetMinMax(double min, double max) {
        _min = min;
        _max = max;

        update_presentation();
    }

    /// <summary>
    /// Date is stored before the range check, so a skipped draw still updates it. When _min equals
    /// _max, which is also true of the initial 0 and 0, nothing is rebuilt and the previous meshes
    /// and labels stay.
    /// </summary>
    public void DrawLines(float zoomMin, float zoomMax, DateTime date) {
        this.Date = date;

        if (_min == _max)
            return;

        _zoomMin = zoomMin;
        _zoomMax = zoomMax;

        // Example: a 10 by 5 item gives an 8 by 4.5 area, and the meshes move to (2, -4.5).
        float new_size_x = _baseItem.item.size.x * _scaleX;
        float new_size_y = _baseItem.item.size.y * _scaleY;

        _linesGrid.transform.localPosition = new Vector3(_baseItem.item.size.x - new_size_x, -_baseItem.item.size.y + (_baseItem.item.size.y - new_size_y), _linesGrid.transform.localPosition.z);
        _linesAxis.transform.localPosition = new Vector3(_baseItem.item.size.x - new_size_x, -_baseItem.item.size.y + (_baseItem.item.size.y - new_size_y), _linesAxis.transform.localPosition.z);

        // The zoom fractions are scaled by the factor the axis type supplies before they reach the
        // model.
        Assets.ms.Models.Chart.ChartModel.ChartAxisModel zoomAxisData = new Assets.ms.Models.Chart.ChartModel.ChartAxisModel(_min, _max, this._name,
            _axis_rgba, _grid_rgba, _text_rgba,
            this.AxisType,
            _zoomMin * this.AxisType.GetMultiplyingFactor(), _zoomMax * this.AxisType.GetMultiplyingFactor(),
            fontSizeText(), date);

        Assets.ms.Models.Chart.ChartModel.AxisProperty zoomAxis = zoomAxisData.Property;
        List<Assets.ms.Models.Chart.ChartModel.LineModel> l1 = zoomAxis.Lines;

        _linesPointsGrid = new Vector3[0];
        _linesColorsGrid = new Color[0];
        _linesPointsAxis = new Vector3[0];
        _linesColorsAxis = new Color[0];

        // Each grid line grows both arrays by two, with Start in the first slot and End in the
        // second. A Start of (0.5, 1) in an 8 by 4.5 area becomes (4, 4.5).
        foreach (Assets.ms.Models.Chart.ChartModel.LineModel l in l1) {
            if (!l.IsAxis) {
                Array.Resize<Vector3>(ref _linesPointsGrid, _linesPointsGrid.Length + 2);
                Array.Resize<Color>(ref _linesColorsGrid, _linesColorsGrid.Length + 2);

                _linesPointsGrid[_linesPointsGrid.Length - 2].x = (float)(l.Start.x * new_size_x);
                _linesPointsGrid[_linesPointsGrid.Length - 2].y = (float)(l.Start.y * new_size_y);
                _linesPointsGrid[_linesPointsGrid.Length - 1].x = (float)(l.End.x * new_size_x);
                _linesPointsGrid[_linesPointsGrid.Length - 1].y = (float)(l.End.y * new_size_y);
                _linesColorsGrid[_linesColorsGrid.Length - 2] = l.ColorStart;
                _linesColorsGrid[_linesColorsGrid.Length - 1] = l.ColorEnd;
            }
        }

        // Points and colors have equal length, two per line; Update applies them to the mesh.
        _linesGrid.SetMixedLine(_linesPointsGrid, _linesColorsGrid);
        _linesGrid.Update();

        // Second pass over the same list, keeping only lines flagged as axis.
        foreach (Assets.ms.Models.Chart.ChartModel.LineModel l in l1) {
            if (l.IsAxis) {
                Array.Resize<Vector3>(ref _linesPointsAxis, _linesPointsAxis.Length + 2);
                Array.Resize<Color>(ref _linesColorsAxis, _linesColorsAxis.Length + 2);

                _linesPointsAxis[_linesPointsAxis.Length - 2].x = (float)(l.Start.x * new_size_x);
                _linesPointsAxis[_linesPointsAxis.Length - 2].y = (float)(l.Start.y * new_size_y);
                _linesPointsAxis[_linesPointsAxis.Length - 1].x = (float)(l.End.x * new_size_x);
                _linesPointsAxis[_linesPointsAxis.Length - 1].y = (float)(l.End.y * new_size_y);
                _linesColorsAxis[_linesColorsAxis.Length - 2] = l.ColorStart;
                _linesColorsAxis[_linesColorsAxis.Length - 1] = l.ColorEnd;
            }
        }

        _linesAxis.SetMixedLine(_linesPointsAxis, _linesColorsAxis);
        _linesAxis.Update();


        List<Assets.ms.Models.Chart.ChartModel.TextModel> l2 = zoomAxis.Texts;

        // Every old label is destroyed before new ones are made, so labels never pile up across
        // redraws.
        foreach (syvelinGui3dMeshText mesh in _textsChart) {
            GameObject.Destroy(mesh.gameObject);
            mesh.Term();
        }

        _textsChart = new List<syvelinGui3dMeshText>(0);

        foreach (Assets.ms.Models.Chart.ChartModel.TextModel t in l2) {
            syvelinGui3dMeshText textmesh;

            textmesh = new syvelinGui3dMeshText(0);
            textmesh.Init();
            textmesh.gameObject.name = "_textMesh_" + t.TextValue;

            textmesh.transform.parent = _baseItem.item.transform;

            textmesh.text = t.TextValue;
            textmesh.containerSize = _baseItem.item.size;
            textmesh.anchor = TextAnchor.UpperLeft;
            textmesh.color = syvelinGui3dSystem.skin.textColor;
            // Labels sit 0.002 in front of the axis depth.
            textmesh.transform.localPosition = new Vector3(textmesh.transform.localPosition.x, textmesh.transform.localPosition.y, _zHeightAxis - 0.002f);
            textmesh.fontSize = fontSizeText();
            textmesh.Update();

            // Model x is scaled to the area and shifted by the left margin. A position of 0.5 in
            // an 8-wide area on a 10-wide item gives 4 + 2 = 6.
            float xPos = (float)(t.Transform.Position.x * new_size_x + (_baseItem.item.size.x * (1 - _scaleX)));

            // Update runs before textBounds is read so the width matches the new text and font
            // size; y-axis labels are then centred on xPos by moving left half their width.
            textmesh.Update();
            if (t.IsYText) {
                xPos -= textmesh.textBounds.size.x / 2;
            }

            // Vertical offset is measured down from the top of the drawing area, minus four times
            // the camera's pixel height.
            textmesh.offset = new Vector3(xPos, -(float)(_baseItem.item.size.y * _scaleY - (t.Transform.Position.y * new_size_y - (syvelin.Unity.Gui.System.mainCamera.pixelSize.y * 4))));
            textmesh.gameObject.layer = _baseItem.item.layer;
            textmesh.transparency = _baseItem.item.transparency;
            // The model's hex color replaces the skin text color set above.
            textmesh.color = t.TextColor.ColorFromHex();
            textmesh.Update();

            _textsChart.Add(textmesh);
        }
    }

    /// <summary>
    /// Stores the range, colors and axis depth, then redraws.
    /// </summary>
    public void SetData(string name, string charttype, double min, double max, string text_rgba, string grid_rgba, string axis_rgba, float zHeightAxis) {
        this._name = name;
        this._min = min;
        this._max = max;
        this._text_rgba = text_rgba;
        this._grid_rgba = grid_rgba;
        this._axis_rgba = axis_rgba;
        this._zHeightAxis = zHeightAxis;

        // Any other charttype, null included, leaves AxisType unchanged.
        switch (charttype) {
            case "":
                AxisType = Extension.EAxisXType.Unknown;
                break;
            case "day":
                AxisType = Extension.EAxisXType.Daily;
                break;
            case "week":
                AxisType = Extension.EAxisXType.Weekly;
                break;
            case "month":
                AxisType = Extension.EAxisXType.Monthly;
                break;
            case "year":
                AxisType = Extension.EAxisXType.Annual;
                break;
        }

        update_presentation();
    }

    /// <summary>
    /// Font size comes from the item width divided by a count set by the axis type, and the map
    /// style and the normal style use different counts. An unknown type uses 1, so in normal style
    /// the size is half the width. Normal style example: a 36-wide item on an Annual axis gives 36
    /// / 36 / 2 = 0.5.
    /// </summary>
    float fontSizeText() {
        if (_isMapStyle) {
            int divider = 1;
            switch (AxisType) {
                case Extension.EAxisXType.Annual:
                    divider = 12;
                    break;
                case Extension.EAxisXType.Daily:
                    divider = 24;
                    break;
                case Extension.EAxisXType.Monthly:
                    divider = 31;
                    break;
                case Extension.EAxisXType.Weekly:
                    divider = 7;
                    break;
                default:
                    break;
            }
            // Map style example: a 12-wide item on an Annual axis gives 12 / 12 * 0.5 = 0.5 before
            // the cap.
            float size = _baseItem.item.size.x / (float)divider * 0.5f;
            // Capped at a tenth of the row height from msUtility.
            if (size > msUtility.CalculateHeightRow(0) * 0.1f) {
                size = (float)msUtility.CalculateHeightRow(0) * 0.1f;
            }

            // Only map style multiplies by the item's world x scale.
            return size * _baseItem.item.transform.lossyScale.x;
        } else {
            int divider = 1;
            switch (AxisType) {
                case Extension.EAxisXType.Annual:
                    divider = 36;
                    break;
                case Extension.EAxisXType.Daily:
                    divider = 24;
                    break;
                case Extension.EAxisXType.Monthly:
                    divider = 31;
                    break;
                case Extension.EAxisXType.Weekly:
                    divider = 21;
                    break;
                default:
                    break;
            }

            return (_baseItem.item.size.x / (float)divider) / 2.0f;
        }
    }

}
