/*
 * Draws a rectangle outline, with a centred label, around a 3D GUI item whose own mesh is empty
 * and non-interactive. onAwake builds the label and a line-chart child under the behaviour's game
 * object and subscribes to the item's callbacks. update_presentation runs on Update and on screen
 * or size changes. It resizes the label and regenerates the outline points from the item size,
 * radius, steps and corner mask. Those three setters only store values, so the outline changes on
 * the next layout, while lineColor redraws at once.
 */
using UnityEngine;

public class syvelinGui3dLineBorderProController : syvelinIGui3dLineBorderProController
{
	//	data types
    //	consts
    //	static public vars
    //	static protected vars
    //	static private vars
    //	public vars

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    /// <summary>
    /// Always 0; the label and chart are placed at a fixed -0.001 local z in onAwake.
    /// </summary>
    public float zHeight
    {
        get
        {
            return 0.0f;
        }
    }

    protected float _radius = 0.03f;
    public float radius
    {
        get
        {
            return _radius;
        }
        set
        {
            // Only stored; used the next time update_presentation regenerates the outline.
            _radius = value;
        }
    }
    protected int _steps = 4;
    public int steps
    {
        get
        {
            return _steps;
        }
        set
        {
            _steps = value;
        }
    }
    /// <summary>
    /// The default sets the low four bits; the value is passed unchanged to CreateLineRectangle.
    /// </summary>
    protected int _cornersMask = 0x0F;
    public int cornersMask
    {
        get
        {
            return _cornersMask;
        }
        set
        {
            _cornersMask = value;
        }
    }

    //	protected vars
    protected MonoBehaviour _behaviour;
    protected syvelinGui3dItem _baseItem;
    protected syvelinGui3dMeshText _textItem;
    protected syvelinGui3dMeshChart _lines;
    protected Vector3[] _linesPoints;
    protected Color[] _linesColors;
    //	private vars
    //	public funcs

    public void Update()
    {
        update_presentation();
    }

    public Color32 lineColor
    {
        get
        {
            return _lines.color;
        }
        set
        {
            // Unlike radius, steps and cornersMask, a colour change rebuilds the chart
            // immediately.
            _lines.color = value;
            _lines.Update();
        }
    }

    //NON MONOBEHAVIOUR PUBLIC FUNCTIONS
    public void onAwake(MonoBehaviour behaviour) //Only this object (_behaviour)
    {
        _behaviour = behaviour;

        GameObject gameObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        // An empty base mesh leaves only the outline and the label visible.
        _baseItem.mesh.isEmpty = true;
        _baseItem.isInteractive = false;

        Vector3 localTranslation = new Vector3(0.0f, 0.0f, -0.001f);

        //TEXT
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelinGui3dSystem.skin.textColor;
        _textItem.gameObject.transform.parent = gameObject.transform;
        _textItem.gameObject.transform.localPosition = localTranslation;

        _lines = new syvelinGui3dMeshChart();
        _lines.Init();
        _lines.gameObject.name = "_lines";
        _lines.gameObject.transform.parent = gameObject.transform;
        _lines.gameObject.transform.localPosition = localTranslation;
        // The chart child is turned 90 degrees about z, so the generated rectangle points are
        // drawn in this rotated frame.
        _lines.gameObject.transform.Rotate(0.0f, 0.0f, 90.0f);
        _lines.eType = EChartType.Line;
        _lines.color = syvelinGui3dSystem.skin.lineColor;
    }

    public void onDestroy()
    {
        _lines.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    //	protected funcs
    //	private funcs

    //CALLBACKS
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The chart and the label follow the base object's layer.
        _lines.gameObject.layer = _textItem.gameObject.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _lines.transparency = _textItem.transparency = transparency;
    }

    //Update local gfx attributes
    void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // Regenerates the outline on every layout; the out arguments replace both point and colour
        // arrays before they go to the chart.
        syvelin.Unity.MeshFactory.CreateLineRectangle(_baseItem.size.x, _baseItem.size.y, _radius, _steps, _cornersMask, out _linesPoints, out _linesColors);
        _lines.SetLine(_linesPoints, _linesColors);
        _lines.Update();
    }
};
