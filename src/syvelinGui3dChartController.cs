/*
 * Drives a 3D GUI chart widget. A base item supplies the background, the collider and the size,
 * and under it sit a full-size text mesh, a stack of chart meshes (one per layer) and a set of
 * free labels. Callers pick a layer with SetCurrentChart and then use meshChart, min, max, scale
 * and eOrientation, which all act on that layer, while backgroundColor is shared by every layer.
 * update_presentation lays everything out from the base item's size and runs from Update and from
 * the base item's screen and size callbacks. BuildFromJsonData turns a JSON document with "text"
 * and "data" arrays into labels and chart layers, and on any failure falls back to one empty
 * chart; BuildDemoJson produces a sample of that format. onAwake has to run first, since every
 * other member uses the base item it creates.
 */
using UnityEngine;
using syvelin.Unity;
using System.Collections.Generic;
using fastJSON;

public class syvelinGui3dChartController : syvelinIGui3dChartController, syvelinIGui3dBaseController
{
    /// <summary>
    /// The base item owns the widget's collider and background mesh. Its game object is the parent
    /// of every chart mesh and label, and its size drives all layout in update_presentation.
    /// </summary>
    private syvelinGui3dItem _baseItem;
    /// <summary>
    /// A single text mesh covering the whole widget; update_presentation sizes its container to the
    /// base item on each layout.
    /// </summary>
    private syvelinGui3dMeshText _textItem;

    /// <summary>
    /// One entry per stacked chart layer. SetChartsCount never leaves fewer than one, so after
    /// onAwake the current-chart properties can index it.
    /// </summary>
    private List<ChartData> _charts = new List<ChartData>();
    /// <summary>
    /// Labels added by AddText. Each stored position is a fraction of the widget size, turned into
    /// local coordinates only by update_presentation.
    /// </summary>
    private List<ChartTextData> _texts = new List<ChartTextData>();

    public syvelinIGui3dItem item { get { return _baseItem; } }

    public syvelinIGui3dMeshText text { get { return _textItem; } }

    public float zHeight { get { return 0; } }

    /// <summary>
    /// Grows or shrinks the chart list to count, creating or destroying meshes as needed, and
    /// always resets the current chart to 0 afterwards.
    /// </summary>
    public void SetChartsCount(int count)
    {
        // Zero and negative counts clamp to one, so this method never empties the list.
        if (count < 2)
            count = 1;

        if (_charts.Count != count)
        {
            if (count > _charts.Count)
            {
                // New charts are only appended after the existing ones, so layers that are already
                // built keep their index and content.
                for (int i = _charts.Count; i < count; ++i)
                {
                    // Each layer sits a little further along negative z than the one before: index
                    // 0 at -0.02, index 1 at -0.021, index 2 at -0.022. update_presentation reads
                    // this z back and keeps it when it repositions the mesh.
                    ChartData oChart = new ChartData(_baseItem.gameObject, new Vector3(0, 0, -(0.02f + i * 0.001f)));
                    // Appending the index gives each layer's game object a distinct name, ending
                    // in 0, 1, 2 and so on.
                    oChart.mesh.gameObject.name = oChart.mesh.gameObject.name + i;
                    // The layer is copied so the new mesh renders with the widget; later layer
                    // changes arrive through onLayerChanged.
                    oChart.mesh.gameObject.layer = _baseItem.layer;
                    _charts.Add(oChart);
                }
            }
            else
            {
                // Trims from the tail. Going from 5 charts to 2 gives remove = 3, terminates
                // indices 4, 3 and 2, then RemoveRange(2, 3) drops those slots.
                int remove = _charts.Count - count;
                int id = _charts.Count - 1;
                for (int i = 0; i < remove; ++i)
                {
                    // Term destroys the layer's mesh game object before its slot is removed from
                    // the list.
                    _charts[id].Term();
                    _charts[id] = null;
                    id--;
                }

                _charts.RemoveRange(count, remove);
            }
        }

        // The list may have shrunk below the previous current index, so the selection is reset to
        // keep the property accessors in range.
        SetCurrentChart(0);
    }

    /// <summary>
    /// Creates one label parented to the widget. Its position is stored as fractions of the widget
    /// width and height, and it only takes effect at the next update_presentation.
    /// </summary>
    public void AddText(string strText, Vector3 position, Color color, Vector3 rotation, TextAnchor eAnchor, FontStyle eStyle, int fontSize = -1)
    {
        ChartTextData oChartText = new ChartTextData(_baseItem.gameObject, position, rotation);
        oChartText.text.editable = false;
        oChartText.text.color = color;
        oChartText.text.fontStyle = eStyle;
        oChartText.text.anchor = eAnchor;
        oChartText.text.text = strText;
        // Raises the font resolution by half over the text mesh's initial value.
        oChartText.text.fontResolution *= 1.5f;

        // Scales the font size against 17 as the reference: pt 34 doubles the initial size, pt 17
        // leaves it unchanged, and 0 or negative (the default -1) skips scaling.
        if (fontSize > 0)
        {
            oChartText.text.fontSize *= (fontSize / 17.0f);
        }

        // The text mesh is updated before its bounds are read, so the container set next fits the
        // text and size just assigned.
        oChartText.text.Update();
        oChartText.text.containerSize = oChartText.text.textBounds.size;
        // Copies the layer from the widget; onLayerChanged keeps it in step afterwards.
        oChartText.text.gameObject.layer = _baseItem.layer;
        _texts.Add(oChartText);
    }

    /// <summary>
    /// Destroys every label's game object and empties the list. BuildFromJsonData calls this first,
    /// so a new document replaces the labels instead of adding to them.
    /// </summary>
    public void ClearText()
    {
        for (int i = 0; i < _texts.Count; ++i)
        {
            _texts[i].Term();
            _texts[i] = null;
        }

        // The list is emptied only after every entry is terminated, so no label object is left
        // without a reference.
        _texts.Clear();
    }

    /// <summary>
    /// Index of the chart layer that meshChart, eOrientation, scale, min and max read and write.
    /// </summary>
    private int _currentChart = 0;
    /// <summary>
    /// Selects which chart layer the per-chart properties act on.
    /// </summary>
    public void SetCurrentChart(int id)
    {
        // Index 0 is accepted as it is. Because SetChartsCount keeps at least one chart, that
        // index is valid once onAwake has run.
        if (id == 0)
            _currentChart = id;
        else
        {
            // An index past the end clamps to the last chart: with 3 charts, id 7 selects 2.
            if (id >= _charts.Count)
            {
                _currentChart = _charts.Count - 1;
                return;
            }

            _currentChart = id;
        }
    }

    /// <summary>
    /// Every per-chart property acts on the layer chosen by SetCurrentChart. A caller configuring
    /// several layers must select each one first, as BuildFromJsonData does.
    /// </summary>
    public syvelinIGui3dMeshChart meshChart { get { return _charts[_currentChart].mesh; } }

    public EChartOrientation eOrientation
    {
        get { return _charts[_currentChart].eOrientation; }
        set { _charts[_currentChart].eOrientation = value; }
    }

    /// <summary>
    /// The background belongs to the base item, not to a chart, so all chart layers share one
    /// background color and the last write wins.
    /// </summary>
    public Color backgroundColor { get { return _baseItem.mesh.color; } set { _baseItem.mesh.color = value; } }

    public float scale
    {
        get { return _charts[_currentChart].scale; }
        // The value is stored, then clamped to 0..1: 1.5 becomes 1 and -0.2 becomes 0.
        set
        {
            _charts[_currentChart].scale = value;
            if (_charts[_currentChart].scale > 1.0f) _charts[_currentChart].scale = 1.0f;
            if (_charts[_currentChart].scale < 0.0f) _charts[_currentChart].scale = 0.0f;
        }
    }

    /// <summary>
    /// update_presentation divides by max - min, so BuildFromJsonData replaces equal values with 0
    /// and 1 before assigning them here.
    /// </summary>
    public float min
    {
        get { return _charts[_currentChart].min; }
        set { _charts[_currentChart].min = value; }
    }

    public float max
    {
        get { return _charts[_currentChart].max; }
        set { _charts[_currentChart].max = value; }
    }

    /// <summary>
    /// Hands all layout work to update_presentation, the same path the screen and size callbacks
    /// take.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Must run before any other member. The base item it creates is the parent and layer source
    /// for every mesh, and SetChartsCount reads it.
    /// </summary>
    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();
        // Wires the base item to this object's BoxCollider and to this controller.
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        // The background stays transparent until a document sets bg_rgba.
        _baseItem.mesh.color = Color.clear;
        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update(); // Need to force this update here so that items can fetch the border size during awake
        // Screen and size changes re-run layout; layer changes are copied down to the child
        // meshes.
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        // At z -0.01 the text mesh lies between the base item at 0 and the first chart layer at
        // -0.02.
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);

        // Needs _baseItem assigned above, since each ChartData is parented to its game object and
        // takes its layer.
        SetChartsCount(1);

        SetCurrentChart(0);

        // Clicks go to onClicked, whose body is empty.
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
    }

    /// <summary>
    /// Terminates every chart mesh, then the base item, then the labels.
    /// </summary>
    public void onDestroy()
    {
        for (int a = 0; a < _charts.Count; ++a)
        {
            _charts[a].Term();
            _charts[a] = null;
        }

        _charts.Clear();

        // The base item is terminated after the chart meshes that were parented to it have already
        // been destroyed.
        _baseItem.Term();
        ClearText();
    }

    private void onScreenChanged(float w, float h)
    {
        // A screen change re-runs the full layout from the base item's current size.
        update_presentation();
    }

    /// <summary>
    /// Copies the widget's new layer to the text mesh, every chart mesh and every label so they
    /// keep rendering with it.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = oObj.layer;

        for (int i = 0; i < _charts.Count; ++i)
        {
            _charts[i].mesh.gameObject.layer = oObj.layer;
        }

        for (int i = 0; i < _texts.Count; ++i)
        {
            _texts[i].text.gameObject.layer = oObj.layer;
        }
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        // A resize re-runs layout, so chart canvases and label positions follow the new base item
        // size.
        update_presentation();
    }

    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
    }

    /// <summary>
    /// Lays everything out from the base item's current size. It sizes the text mesh, then scales,
    /// rotates and positions each chart, then places the labels just beyond the last chart.
    /// </summary>
    private void update_presentation()
    {
        // The text mesh always spans the whole widget.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // Tracks the z of the last chart processed, so the labels can be placed just beyond it.
        float last_zPos = 0;
        for (int i = 0; i < _charts.Count; ++i)
        {
            ChartData oChart = _charts[i];

            // Reads back the z assigned in SetChartsCount and reuses it, because the position is
            // rewritten below.
            float zPos = oChart.mesh.gameObject.transform.localPosition.z;
            float offset = (oChart.min);
            float max = oChart.max;
            // This ratio, min/(max - min), is used to place the zero line: min -1 and max 2 give
            // -1/3, while min 0 and max 1 give 0.
            float min_max_ratio = (oChart.min/(oChart.max - oChart.min));
            // range is max - min. With min -1 and max 2 it is 3, so one value unit spans a third
            // of the widget's extent.
            float range = max - offset;
            EChartOrientation orientation = oChart.eOrientation;
            switch(orientation)
            {
                case EChartOrientation.Horizontal:
                {
                    // Rotation is reset before turning 90 degrees about z, so repeated layouts do
                    // not accumulate turns.
                    oChart.mesh.transform.localRotation = Quaternion.identity;
                    oChart.mesh.transform.Rotate(0,0,90);

                    // After the 90-degree turn the canvas width runs along the widget's height, so
                    // it gets size.y/range and the canvas height gets size.x.
                    oChart.mesh.canvasSize = new Vector3(_baseItem.size.y/range, _baseItem.size.x, 0);
                    oChart.mesh.Update();
                    
                    // mesh.Update causes the mesh localPosition to reset, so set it AFTER updating else you'll mess up 0,0
                    float x = _baseItem.size.x*0;
                    // Mathf.Lerp clamps t to 0..1 and only the magnitude of the ratio is used.
                    // With ratio 0 the mesh sits at -size.y; with min -1 and max 2 (|ratio| 1/3)
                    // it sits at -2/3 of size.y.
                    float y = Mathf.Lerp(-_baseItem.size.y, 0.0f, Mathf.Abs(min_max_ratio));
                    oChart.mesh.transform.localPosition = new Vector3(x, y, zPos);
                    break;
                }
                case EChartOrientation.Vertical:
                {
                    oChart.mesh.transform.localRotation = Quaternion.identity;

                    // The mesh is unrotated here, so the canvas keeps the widget width and its
                    // height is size.y/range.
                    oChart.mesh.canvasSize = new Vector3(_baseItem.size.x, _baseItem.size.y/range, 0);
                    oChart.mesh.Update();
                    
                    // mesh.Update causes the mesh localPosition to reset, so set it AFTER updating else you'll mess up 0,0
                    float x = _baseItem.size.x*0.0f;
                    // Despite its name, this Lerp result becomes the x coordinate below and the
                    // zero becomes y. With |ratio| 1/3 and a width of 3, the mesh moves 1 unit
                    // along x.
                    float y = Mathf.Lerp(0.0f, _baseItem.size.x, Mathf.Abs(min_max_ratio));
                    oChart.mesh.transform.localPosition = new Vector3(y, x, zPos);
                    break;
                }
            }

            // After the loop this holds the z of the last chart in the list.
            last_zPos = zPos;
        }

        // Labels go 0.001 beyond the last chart: with three charts at -0.02, -0.021 and -0.022
        // they land at -0.023.
        last_zPos += (-0.001f);

        // Move text items into place
        Vector3 vSize = _baseItem.size;
        for (int i = 0; i < _texts.Count; ++i)
        {
            ChartTextData oText = _texts[i];
            oText.text.transform.localRotation = Quaternion.identity;
            // Each label's container is refitted to its own text bounds on every layout.
            oText.text.containerSize = oText.text.textBounds.size;
            // Stored fractions map onto the widget with y measured up from -height. For a 4 by 2
            // widget, fractions (0.5, 0.1) give (2, -1.8), and y = 1 gives 0.
            oText.text.transform.localPosition = new Vector3(oText.position.x*vSize.x, oText.position.y*vSize.y-vSize.y, last_zPos);
            // Rotation was reset to identity just above before the stored Euler angles are
            // applied, so every layout produces the same orientation.
            oText.text.transform.Rotate(oText.rotation);
        }
    }

    /// <summary>
    /// One chart layer: its mesh plus the orientation, range and scale that update_presentation and
    /// the public properties read.
    /// </summary>
    private class ChartData
    {
        public syvelinGui3dMeshChart mesh;
        public EChartOrientation eOrientation;
        public float min;
        /// <summary>
        /// The defaults give a 0..1 range at full scale, so a fresh layer has a nonzero range.
        /// </summary>
        public float scale = 1;
        public float max = 1;

        /// <summary>
        /// Creates and initialises a white chart mesh, parents it under oParent and places it at
        /// the given local position.
        /// </summary>
        public ChartData(GameObject oParent, Vector3 position)
        {
            mesh = new syvelinGui3dMeshChart(0);
            mesh.Init();
            mesh.color = Color.white;
            mesh.gameObject.transform.parent = oParent.transform;
            mesh.gameObject.transform.localPosition = position;
        }

        /// <summary>
        /// Tears down the mesh and destroys its game object; the instance holds no mesh afterwards.
        /// </summary>
        public void Term()
        {
            mesh.Term();
            GameObject.Destroy(mesh.gameObject);
            mesh = null;
        }
    }

    /// <summary>
    /// One label: its text mesh plus the fractional position and the Euler rotation that
    /// update_presentation applies.
    /// </summary>
    private class ChartTextData
    {
        public syvelinGui3dMeshText text;
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;

        public ChartTextData(GameObject oParent, Vector3 vPosition, Vector3 vRotation)
        {
            position = vPosition;
            rotation = vRotation;
            text = new syvelinGui3dMeshText(0);
            text.Init();
            text.transform.parent = oParent.transform;
            text.containerSize = text.textBounds.size;
        }

        /// <summary>
        /// Destroys the label's game object and drops the reference to its text mesh.
        /// </summary>
        public void Term()
        {
            GameObject.Destroy(text.gameObject);
            text = null;
        }
    }

    /// <summary>
    /// Builds a sample document in the format BuildFromJsonData reads: a "text" array of labels and
    /// a "data" array of five chart entries, one of each type plus a second line entry with
    /// per-point colors.
    /// </summary>
    public static string BuildDemoJson()
    {
        // Label fields: name is the shown text, x and y are fractions of the widget size, r is the
        // z rotation in degrees, s is the style code, a is the anchor code, pt is the size
        // measured against 17, and rgba is the color.
        string strText = "\"text\":[\t"+
                           "{ \"name\":\"Origin 0\t\",\"x\":\"0\",\"y\":\"0\",\"r\":\"45\",\"s\":\"b\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFFFF\" },\t"+
                           "{ \"name\":\"Threshold (10)\t\",\"x\":\"0\",\"y\":\"0.1\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFF44\" },\t"+
                           "{ \"name\":\"Average   (50)\t\",\"x\":\"0\",\"y\":\"0.5\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFFAA\" },\t"+
                           "{ \"name\":\"Max      (100)\t\",\"x\":\"0\",\"y\":\"1\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FF000099\" },\t"+
                           "{ \"name\":\"Bar 1\",\"x\":\"0\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" },\t"+
                           "{ \"name\":\"Bar 2\",\"x\":\"0.3\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" },\t"+
                           "{ \"name\":\"Bar 3\",\"x\":\"0.5\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" },\t"+
                           "{ \"name\":\"Bar 4\",\"x\":\"0.8\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" },\t"+
                           "{ \"name\":\"Bar 5\",\"x\":\"0.9\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" },\t"+
                           "{ \"name\":\"Bar 6\",\"x\":\"1\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }"+
                           "]";

        // Column entry: each bar has a width w, a position x, and parallel steps and rgba arrays
        // holding one color per step.
        string strColumnData = "{\t"+
                                "\"name\":\"Random Column\",\t" +
                                "\"type\":\"column\",\t" +
                                "\"min\":\"-1\",\t" +
                                "\"max\":\"2\",\t" +
                                "\"bg_rgba\":\"FF00FF22\",\t" +
                                "\"bars\":[\t"+
                                  "  { \"w\":\"0.1\", \"x\":\"0.\" , \"steps\":[ \"0.1\",\"0.4\",\"0.5\" ], \"rgba\":[ \"FF0000FF\",\"00FF00FF\",\"0000FFFF\" ] },\t"+
                                  "  { \"w\":\"0.1\", \"x\":\"0.3\" , \"steps\":[ \"-0.1\",\"-0.4\",\"-0.5\" ], \"rgba\":[ \"FF0000EE\",\"00FF00EE\",\"0000FFEE\" ] },\t"+
                                  "  { \"w\":\"0.1\", \"x\":\"0.5\" , \"steps\":[ \"0.1\",\"0.03\",\"0.3\" ], \"rgba\":[ \"FF0000DD\",\"00FF00DD\",\"0000FFDD\" ] },\t"+
                                  "  { \"w\":\"0.1\", \"x\":\"0.8\" , \"steps\":[ \"0.1\",\"0.04\",\"0.4\" ], \"rgba\":[ \"FF0000CC\",\"00FF00CC\",\"0000FFCC\" ] },\t"+
                                  "  { \"w\":\"0.1\", \"x\":\"0.9\" , \"steps\":[ \"0.1\",\"0.05\",\"0.5\" ], \"rgba\":[ \"FF0000BB\",\"00FF00BB\",\"0000FFBB\" ] },\t"+
                                  "  { \"w\":\"0.1\", \"x\":\"1\" , \"steps\":[ \"0.1\",\"0.06\",\"0.6\" ], \"rgba\":[ \"FF0000AA\",\"00FF00AA\",\"0000FFAA\" ] }\t"+
                                "]}";

        // Area line entry: one fill color in rgba and a list of x, y points.
        string strAreaLineData = "{\t"+
                                  "\"name\":\"Random AreaLine\",\t" +
                                  "\"type\":\"arealine\",\t" +
                                  "\"min\":\"0\",\t"+
                                  "\"max\":\"1\",\t" +
                                  "\"bg_rgba\":\"FF000022\",\t" +
                                  "\"rgba\":\"FFFFFF22\",\t" +
                                  "\"points\":[\t"+
                                    "  { \"x\":\"0.\", \"y\":\"0\" },\t"+
                                    "  { \"x\":\"1\", \"y\":\"1\" }\t"+
                                  "]}";

        string strLineData = "{\t"+
                                  "\"name\":\"Random Line\",\t" +
                                  "\"type\":\"line\",\t" +
                                  "\"min\":\"0\",\t"+
                                  "\"max\":\"1\",\t" +
                                  "\"bg_rgba\":\"FF000022\",\t" +
                                  "\"rgba\":\"00FF00BB\",\t" +
                                  "\"points\":[\t"+
                                    "  { \"x\":\"0\", \"y\":\"0.1\" },\t"+
                                    "  { \"x\":\"0.5\", \"y\":\"0.8\" },\t"+
                                    "  { \"x\":\"0.75\", \"y\":\"0\" },\t"+
                                    "  { \"x\":\"1\", \"y\":\"1\" }\t"+
                                  "]}";

        // A line entry with a "colors" array holding one color per point, which BuildFromJsonData
        // uses instead of the single rgba.
        string strMultiLineData = "{\t"+
                                  "\"name\":\"Random Line\",\t" +
                                  "\"type\":\"line\",\t" +
                                  "\"min\":\"0\",\t"+
                                  "\"max\":\"1\",\t" +
                                  "\"bg_rgba\":\"FF000022\",\t" +
                                  "\"rgba\":\"00FF00BB\",\t" +
                                  "\"points\":[\t"+
                                    "  { \"x\":\"0\", \"y\":\"0.9\" },\t"+
                                    "  { \"x\":\"0.1\", \"y\":\"0.8\" },\t"+
                                    "  { \"x\":\"0.3\", \"y\":\"0.7\" },\t"+
                                    "  { \"x\":\"1\", \"y\":\"0\" }\t"+
                                  "],\t"+
                                  "\"colors\":[\t"+
                                  " \"FF0000FF\",   " +
                                  " \"FF000066\",\t" +
                                  " \"110000AA\",\t" +
                                  " \"0F00F0FF\"\t"+
                                 "]}";

        // Mixed line entry: each point object holds the two ends of a segment, x0, y0 and x1, y1,
        // with one color per segment in "colors".
        string strMixedLineData = "{\t"+
                                  "\"name\":\"Mixed Line\",\t" +
                                  "\"type\":\"mixedline\",\t" +
                                  "\"min\":\"0\",\t"+
                                  "\"max\":\"1\",\t" +
                                  "\"bg_rgba\":\"0000FF11\",\t" +
                                  "\"rgba\":\"FFFFFFAA\",\t" +
                                  "\"points\":[\t"+
                                    "  { \"x0\":\"0\", \"y0\":\"0\",\"x1\":\"1\", \"y1\":\"0\" },\t"+
                                    "  { \"x0\":\"0\", \"y0\":\"0.5\",\"x1\":\"1\", \"y1\":\"0.5\" },\t"+
                                    "  { \"x0\":\"0\", \"y0\":\"1\",\"x1\":\"1\", \"y1\":\"1\" }\t"+
                                  "],\t"+
                                  "\"colors\":[\t"+
                                  " \"FFFF00FF\",   " +
                                  " \"FFFFFFFF\",\t" +
                                  " \"FF0000FF\"\t"+
                                 "]}";

            // Wraps the labels and the five chart objects into one object of the form
            // {"text":[...],"data":[...]}.
            string strJsonData = "{"+strText+",\"data\":["+
                                    strColumnData+","+
                                    strAreaLineData+","+
                                    strLineData +","+
                                    strMultiLineData +","+
                                    strMixedLineData +"]}";

        return strJsonData;
    }

    /// <summary>
    /// Replaces the labels and charts from a document like the one BuildDemoJson produces. Any
    /// exception, such as a missing required key or an unparsable number, is logged and the widget
    /// falls back to one cleared chart with a clear background; labels added before the failure
    /// remain.
    /// </summary>
    public void BuildFromJsonData(string strJsonData)
    {
        try
        {
            ClearText();

            // fastJSON returns objects as Dictionary<string, object> and arrays as List<object>,
            // which the casts below rely on.
            Dictionary<string, System.Object> oUnifiedData = JSON.Parse(strJsonData) as Dictionary<string, System.Object>;
            if (oUnifiedData != null)
            {

                if (oUnifiedData.ContainsKey("text"))
                {
                    List<System.Object> oArrayText = oUnifiedData["text"] as List<System.Object>;
                    
                    // Each label requires the keys x, y, r, s, a, pt and name; rgba is optional.
                    for (int i = 0; i < oArrayText.Count; ++i)
                    {
                        Dictionary<string, System.Object> oTextData = oArrayText[i] as Dictionary<string, System.Object>;
                        FontStyle eStyle = FontStyle.Normal;
                        TextAnchor eAnchor = TextAnchor.MiddleCenter; 
                        int fontSize = -1;
                        Vector3 position = Vector3.zero;
                        Vector3 rotation = Vector3.zero;
                        Color color = syvelinGui3dSystem.cursorColor;
                        string strText = "";


                        // x and y are parsed leniently: a value that fails to parse, or parses to
                        // NaN, becomes 0.
                        if (!float.TryParse(oTextData["x"].ToString(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out position.x))
                            position.x = 0;
                        if (!float.TryParse(oTextData["y"].ToString(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out position.y))
                            position.y = 0;
                        if (float.IsNaN(position.x))
                            position.x = 0;
                        if (float.IsNaN(position.y))
                            position.y = 0;

                        // r and pt use throwing parses, so a bad value aborts the whole build
                        // through the catch below.
                        rotation.z = float.Parse(oTextData["r"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        fontSize = int.Parse(oTextData["pt"].ToString());

                        // Without rgba the label keeps the cursor color set above.
                        if (oTextData.ContainsKey("rgba"))
                            color = syvelinMathUtility.ColorFromHex(oTextData["rgba"].ToString());

                            // An unknown style code leaves FontStyle.Normal.
                            switch(oTextData["s"].ToString())
                            {
                                case "n":
                                    eStyle = FontStyle.Normal;
                                    break;
                                case "b":
                                    eStyle = FontStyle.Bold;
                                    break;
                                case "i":
                                    eStyle = FontStyle.Italic;
                                    break;
                                case "bi":
                                    eStyle = FontStyle.BoldAndItalic;
                                    break;
                            }

                            // An unknown anchor code leaves MiddleCenter.
                            switch(oTextData["a"].ToString())
                            {
                                case "ul":
                                    eAnchor = TextAnchor.UpperLeft;
                                    break;
                                case "uc":
                                    eAnchor = TextAnchor.UpperCenter;
                                    break;
                                case "ur":
                                    eAnchor = TextAnchor.UpperRight;
                                    break;
                                case "ml":
                                    eAnchor = TextAnchor.MiddleLeft;
                                    break;
                                case "mc":
                                    eAnchor = TextAnchor.MiddleCenter;
                                    break;
                                case "mr":
                                    eAnchor = TextAnchor.MiddleRight;
                                    break;
                                case "ll":
                                    eAnchor = TextAnchor.LowerLeft;
                                    break;
                                case "lc":
                                    eAnchor = TextAnchor.LowerCenter;
                                    break;
                                case "lr":
                                    eAnchor = TextAnchor.LowerRight;
                                    break;
                            }
                        strText = oTextData["name"].ToString();
                        AddText(strText, position, color, rotation, eAnchor, eStyle, fontSize );
                    }
                }

                List<System.Object> oDataArray = null;

                if (oUnifiedData.ContainsKey("data"))
                {
                    oDataArray = oUnifiedData["data"] as List<System.Object>;
                }

                if (oDataArray != null)
                {
                    // Creates one chart per data entry. An empty array still leaves one chart, and
                    // the loop then sets nothing on it.
                    SetChartsCount(oDataArray.Count);

                    for (int i = 0; i < oDataArray.Count; ++i)
                    {
                        // Selects layer i so that the min, max and meshChart writes below land on
                        // it.
                        SetCurrentChart(i);

                        Dictionary<string, System.Object> oData = oDataArray[i] as Dictionary<string, System.Object>;


                        // An unrecognised type string falls back to Column.
                        EChartType eType = EChartType.Column;
                        string strType = oData["type"].ToString();
                        if(strType.Equals("column"))
                            eType = EChartType.Column;
                        else if(strType.Equals("arealine"))
                            eType = EChartType.AreaLine;
                        else if(strType.Equals("line"))
                            eType = EChartType.Line;
                        else if(strType.Equals("mixedline"))
                            eType = EChartType.MixedLine;

                        min = float.Parse(oData["min"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        max = float.Parse(oData["max"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                        
                        // Equal min and max become 0 and 1, which keeps max - min nonzero for
                        // update_presentation.
                        if(Mathf.Abs(max-min) == 0)
                        {
                            min = 0;
                            max = 1;
                        }
                        // backgroundColor is shared by all layers, so the last data entry's
                        // bg_rgba is the one that shows.
                        backgroundColor = syvelinMathUtility.ColorFromHex(oData["bg_rgba"].ToString());

                        // The chart type is set before the type-specific data is loaded into the
                        // mesh.
                        meshChart.eType = eType;

                        switch (eType)
                        {
                            case EChartType.Column:
                            {
                                // For columns the bars key is optional; without it no bars are
                                // set.
                                if (oData.ContainsKey("bars"))
                                {
                                    List<System.Object> oArray = oData["bars"] as List<System.Object>;
                                    // Bars are allocated before SetBarProperties and
                                    // SetBarStepProperties index them.
                                    meshChart.SetBars(oArray.Count);

                                    for (int j = 0; j < oArray.Count; ++j)
                                    {
                                        Dictionary<string, System.Object> oDataBars = oArray[j] as Dictionary<string, System.Object>;
                                        List<System.Object> oSteps = oDataBars["steps"] as List<System.Object>;
                                        List<System.Object> oColors = oDataBars["rgba"] as List<System.Object>;
                                        // rgba must hold at least as many entries as steps, since
                                        // oColors[k] is read for every step.
                                        int numSteps = oSteps.Count;

                                        // Bar j gets its width, x position and step count before
                                        // its steps are filled.
                                        meshChart.SetBarProperties(j, float.Parse(oDataBars["w"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(oDataBars["x"].ToString(), System.Globalization.CultureInfo.InvariantCulture), numSteps);
                                        for (int k = 0; k < numSteps; ++k)
                                        {
                                            meshChart.SetBarStepProperties(j, k, float.Parse(oSteps[k].ToString(), System.Globalization.CultureInfo.InvariantCulture), syvelinMathUtility.ColorFromHex(oColors[k].ToString()));
                                        }
                                    }
                                }

                                break;
                            }
                            case EChartType.AreaLine:
                            {
                                // points and rgba are required keys here; an empty rgba string
                                // keeps the color white.
                                List<System.Object> oPoints = oData["points"] as List<System.Object>;

                                string strColor = oData["rgba"].ToString();
                                Color c = Color.white;
                                if (!string.IsNullOrEmpty(strColor))
                                {
                                    c = syvelinMathUtility.ColorFromHex(oData["rgba"].ToString());
                                }

                                Vector3[] vPoints = new Vector3[oPoints.Count];

                                for (int j = 0; j < oPoints.Count; ++j)
                                {
                                    Dictionary<string, System.Object> oCurrentPoint = oPoints[j] as Dictionary<string, System.Object>;
                                    vPoints[j] = new Vector3(float.Parse(oCurrentPoint["x"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(oCurrentPoint["y"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 0);
                                }

                                // Points carry z 0, and the mesh receives them with the single
                                // fill color.
                                meshChart.SetAreaLine(vPoints, c);

                                break;
                            }
                            case EChartType.Line:
                            {
                                List<System.Object> oPoints = oData["points"] as List<System.Object>;

                                // rgba is a required key even when a colors array is present,
                                // because it is read before that array is checked.
                                string strColor = oData["rgba"].ToString();
                                Color c = Color.white;
                                if (!string.IsNullOrEmpty(strColor))
                                {
                                    c = syvelinMathUtility.ColorFromHex(oData["rgba"].ToString());
                                }

                                Color[] colors = new Color[oPoints.Count];
                                Vector3[] vPoints = new Vector3[oPoints.Count];

                                // With a colors array, each point takes the color at its own
                                // index, so the array needs at least one entry per point;
                                // otherwise every point gets c.
                                if (oData.ContainsKey("colors"))
                                {
                                    List<System.Object> oColors = oData["colors"] as List<System.Object>;

                                    for (int j = 0; j < oPoints.Count; ++j)
                                    {
                                        Dictionary<string, System.Object> oCurrentPoint = oPoints[j] as Dictionary<string, System.Object>;
                                        vPoints[j] = new Vector3(float.Parse(oCurrentPoint["x"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(oCurrentPoint["y"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 0);
                                        colors[j] = syvelinMathUtility.ColorFromHex(oColors[j].ToString());
                                    }
                                }
                                else
                                {
                                    for (int j = 0; j < oPoints.Count; ++j)
                                    {
                                        Dictionary<string, System.Object> oCurrentPoint = oPoints[j] as Dictionary<string, System.Object>;
                                        vPoints[j] = new Vector3(float.Parse(oCurrentPoint["x"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(oCurrentPoint["y"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 0);
                                        colors[j] = c;
                                    }
                                }

                                meshChart.SetLine(vPoints, colors);

                                break;
                            }
                            case EChartType.MixedLine:
                            {
                                List<System.Object> oPoints = oData["points"] as List<System.Object>;

                                string strColor = oData["rgba"].ToString();
                                Color c = Color.white;
                                if (!string.IsNullOrEmpty(strColor))
                                {
                                    c = syvelinMathUtility.ColorFromHex(oData["rgba"].ToString());
                                }

                                // Each segment entry yields two vertices, so both arrays are twice
                                // the entry count: 3 segments give 6 vertices at indices 0/1, 2/3
                                // and 4/5.
                                Color[] colors = new Color[oPoints.Count*2];
                                Vector3[] vPoints = new Vector3[oPoints.Count*2];

                                int index = 0;
                                if (oData.ContainsKey("colors"))
                                {
                                    List<System.Object> oColors = oData["colors"] as List<System.Object>;

                                    for (int j = 0; j < oPoints.Count; ++j, index+=2)
                                    {
                                        Dictionary<string, System.Object> oCurrentPoint = oPoints[j] as Dictionary<string, System.Object>;
                                        vPoints[index] = new Vector3(float.Parse(oCurrentPoint["x0"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(oCurrentPoint["y0"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 0);
                                        vPoints[index+1] = new Vector3(float.Parse(oCurrentPoint["x1"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(oCurrentPoint["y1"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 0);
                                        colors[index] = syvelinMathUtility.ColorFromHex(oColors[j].ToString());
                                        // Both ends of a segment share that segment's color.
                                        colors[index+1] = colors[index];
                                    }
                                }
                                else
                                {
                                    for (int j = 0; j < oPoints.Count; ++j, index+=2)
                                    {
                                        Dictionary<string, System.Object> oCurrentPoint = oPoints[j] as Dictionary<string, System.Object>;
                                        vPoints[index] = new Vector3(float.Parse(oCurrentPoint["x0"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(oCurrentPoint["y0"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 0);
                                        vPoints[index+1] = new Vector3(float.Parse(oCurrentPoint["x1"].ToString(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(oCurrentPoint["y1"].ToString(), System.Globalization.CultureInfo.InvariantCulture), 0);
                                        colors[index] = colors[index+1] = c;
                                    }
                                }

                                meshChart.SetMixedLine(vPoints, colors);

                                break;
                            }
                        }

                        // Each layer's mesh is rebuilt, then the whole widget is laid out again,
                        // once per data entry.
                        meshChart.Update();
                        Update();
                    }
                }
                else
                {
                    // There is no usable data array, so the widget is reduced to a single chart,
                    // which is cleared, and the background is hidden.
                    SetChartsCount(1);
                    backgroundColor = Color.clear;
                    meshChart.Clear();
                    meshChart.Update();
                    Update();
                }
            }
            else
            {
                // The parsed root was not a JSON object, so the widget gets the same reset to one
                // cleared chart.
                SetChartsCount(1);
                backgroundColor = Color.clear;
                meshChart.Clear();
                meshChart.Update();
                Update();
            }
        }
        catch (System.Exception eException)
        {
            // Writes the exception to the console, then resets the widget as in the branches
            // above.
            syvelin.Console.WriteLine(eException);
            SetChartsCount(1);
            backgroundColor = Color.clear;
            meshChart.Clear();
            meshChart.Update();
            Update();
        }
    }
}
