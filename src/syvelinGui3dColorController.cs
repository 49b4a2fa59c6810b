/*
 * Implements a color picker: a textured color map button samples its texture at the pointer's hit
 * point, and white and black buttons set those two colors directly. Every color change goes
 * through set_color, which stores the color, tints the base mesh with it at half alpha and fires
 * onChangeCallback. Pointer down also fires the down callback after sampling, and pointer up fires
 * the up callback with the last stored color. update_presentation stacks the map above the two
 * buttons and runs after onAwake, on each Update and on screen or size changes. A static table of
 * 12 preset colors is shared by every instance.
 */
using UnityEngine;

public class syvelinGui3dColorController : syvelinIGui3dColorController
{
    private static Color[] _presets = new Color[12];

    /// <summary>
    /// Accepts ids 0 to 11; any other id is ignored and nothing is written to the console.
    /// </summary>
    public static void SetPresetColor(int id, Color color)
    {
        if (id > -1 && id < _presets.Length)
        {
            _presets[id] = color;
            syvelin.Console.WriteLine("Color " + id + " = " + _presets[id]);
        }
    }

    /// <summary>
    /// Out-of-range ids, such as -1 or 12, give black.
    /// </summary>
    public static Color GetPresetColor(int id, Color color)
    {
        if (id > -1 && id < _presets.Length)
        {
            return _presets[id];
        }

        return Color.black;
    }

    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonController _colorMap;
    private syvelinIGui3dButtonController _colorWhite;
    private syvelinIGui3dButtonController _colorBlack;
    /// <summary>
    /// Mesh collider on the color map; Unity only reports RaycastHit.textureCoord for mesh
    /// colliders, and update_hit_color reads that coordinate.
    /// </summary>
    private MeshCollider _colorMapCollider;

    /// <summary>
    /// Last chosen color, kept with the alpha it was given. It starts black, though the base mesh
    /// is not tinted with it until set_color runs.
    /// </summary>
    private Color _color = Color.black;

    private syvelinColorOnChangeCallback _onColorChangeUpCallBack;
    private syvelinColorOnChangeCallback _onColorChangeDownCallBack;
    /// <summary>
    /// Fired from set_color, so it follows map picks, the white and black buttons and SetColor
    /// alike.
    /// </summary>
    private syvelinColorOnChangeCallback _onColorChangeCallBack;

    public void SetColor(Color color)
    {
        set_color(color);
    }

    public Color GetColor()
    {
        return _color;
    }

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

    public float zHeight
    {
        get
        {
            return 0.0f;
        }
    }

    public syvelinIGui3dButtonController white
    {
        get
        {
            return _colorWhite;
        }
    }

    public syvelinIGui3dButtonController black
    {
        get
        {
            return _colorBlack;
        }
    }

    public syvelinColorOnChangeCallback onChangeUpCallback
    {
        get
        {
            return _onColorChangeUpCallBack;
        }
        set
        {
            _onColorChangeUpCallBack = value;
        }
    }

    public syvelinColorOnChangeCallback onChangeDownCallback
    {
        get
        {
            return _onColorChangeDownCallBack;
        }
        set
        {
            _onColorChangeDownCallBack = value;
        }
    }

    public syvelinColorOnChangeCallback onChangeCallback
    {
        get
        {
            return _onColorChangeCallBack;
        }
        set
        {
            _onColorChangeCallBack = value;
        }
    }

    /* Metodi della classe MonoBehaviour
    *******************************************************************************/
    /// <summary>
    /// Unity Method
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /* Metodi base
    *******************************************************************************/
    public void onAwake(GameObject oObj)
    {
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.mesh.color = syvelinGui3dSystem.backgroundColor;
        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.anchor = TextAnchor.UpperCenter;
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);

        syvelinGui3dButton oBtn = syvelinGui3dSystem.Create3dButton();
        oBtn.name = "_colorMap";
        _colorMapCollider = oBtn.gameObject.AddComponent<MeshCollider>(); // crea il collider sulla mesh per la selezione del colore bilineare
        oBtn.transform.parent = oObj.transform;
        oBtn.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _colorMap = oBtn.syvelinController;
        // isInteractive is cleared, yet the selectable is switched on again, and the four pointer
        // callbacks below are wired to it.
        _colorMap.item.isInteractive = false;
        _colorMap.item.selectable.enabled = true;
        _colorMap.item.mesh.color = Color.white;
        // Picked colors are sampled from this texture, not from the mesh color.
        _colorMap.item.mesh.texture = syvelinGui3dSystem.colorMapTexture;
        _colorMap.item.selectionCallbacks.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(colormap_on_clicked);
        _colorMap.item.selectionCallbacks.onDownCallback += new syvelinSelectionCallbacks.syvelinOnDownCallback(colormap_on_down);
        _colorMap.item.selectionCallbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback(colormap_on_up);
        _colorMap.item.selectionCallbacks.onMoveCallback += new syvelinSelectionCallbacks.syvelinOnMoveCallback(colormap_on_move);

        oBtn = syvelinGui3dSystem.Create3dButton();
        oBtn.name = "_colorWhite";
        oBtn.transform.parent = oObj.transform;
        oBtn.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _colorWhite = oBtn.syvelinController;
        _colorWhite.item.mesh.color = Color.white;
        _colorWhite.onClickedCallback += new syvelinButtonOnClickedCallback(colorwhite_on_clicked);

        oBtn = syvelinGui3dSystem.Create3dButton();
        oBtn.name = "_colorBlack";
        oBtn.transform.parent = oObj.transform;
        oBtn.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
        _colorBlack = oBtn.syvelinController;
        _colorBlack.item.mesh.color = Color.black;
        _colorBlack.onClickedCallback += new syvelinButtonOnClickedCallback(colorblack_on_clicked);

        // Lays out the children once so they have sizes before the first Update.
        update_presentation();
    }

    public void onDestroy()
    {
        _baseItem.Term();
    }

    /* Helper private
    *******************************************************************************/
    private void onScreenChanged(float width, float height)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        GameObject oTextLayer = _textItem.gameObject;
        GameObject oColorMapLayer = _colorMap.item.gameObject;

        // Chained assignment runs right to left, copying the host layer to the title, the map and
        // both buttons.
        _colorWhite.item.gameObject.layer = _colorBlack.item.gameObject.layer =
        oColorMapLayer.layer = oTextLayer.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void colorwhite_on_clicked(syvelinIGui3dButtonController oBtn)
    {
        set_color(Color.white);
    }

    private void colorblack_on_clicked(syvelinIGui3dButtonController oBtn)
    {
        set_color(Color.black);
    }

    private void colormap_on_clicked(syvelinSelectionManager.SelectionData oData)
    {
        update_hit_color(oData.selectionManager.syvelinHitInfo);
    }

    /// <summary>
    /// Samples first, so the down callback gets the color under the pointer; by then set_color has
    /// already fired the change callback.
    /// </summary>
    private void colormap_on_down(syvelinSelectionManager.SelectionData oData)
    {
        update_hit_color(oData.selectionManager.syvelinHitInfo);
        if (_onColorChangeDownCallBack != null)
        {
            _onColorChangeDownCallBack.Invoke(_color);
        }
    }

    /// <summary>
    /// No sampling here; the up callback gets whatever the last down or move stored.
    /// </summary>
    private void colormap_on_up(syvelinSelectionManager.SelectionData oData)
    {
        if (_onColorChangeUpCallBack != null)
        {
            _onColorChangeUpCallBack.Invoke(_color);
        }
    }

    private void colormap_on_move(syvelinSelectionManager.SelectionData oData)
    {
        update_hit_color(oData.selectionManager.syvelinHitInfo);
    }

    private void set_color(Color value)
    {
        // Color is a struct, so setting alpha on value leaves _color untouched. Picking white
        // stores (1,1,1,1) while the base mesh shows (1,1,1,0.5).
        _color = value;
        value.a = 0.5f;
        _baseItem.mesh.color = value;
        if (_onColorChangeCallBack != null)
        {
            _onColorChangeCallBack.Invoke(_color);
        }
    }

    private void update_hit_color(RaycastHit oHit)
    {
        // Hits on any other object are ignored, so a drag that leaves the map keeps the last
        // color.
        if (oHit.transform.gameObject == _colorMap.item.gameObject)
        {
            // GetPixelBilinear takes the hit's UV in 0..1 and blends neighbouring texels; Unity
            // requires the texture to be readable for it.
            set_color(_colorMap.item.mesh.texture.GetPixelBilinear(oHit.textureCoord.x, oHit.textureCoord.y));
        }
    }

    private void update_presentation()
    {
        // Skipped while the widget is inactive; the next Update, screen or size change after
        // activation does the layout.
        if (!_baseItem.gameObject.activeSelf)
        {
            return;
        }

        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // Half the corner radius is the layout unit. v3ZOffset is reused as a 0.01 spacing and,
        // negated, as the map's z.
        float cornerBorderRadius = _baseItem.mesh.cornerRadius * 0.5f;
        Vector3 v3ZOffset = new Vector3(0.0f, 0.0f, 0.01f);

        // color map
        Vector3 v3ColorMapSize = new Vector3(_baseItem.size.x - ( cornerBorderRadius * 20.0f), _baseItem.size.y * 0.7f, 0.0f); ;
        Vector3 v3ColorMapPosition = new Vector3(cornerBorderRadius * 10.0f, -_textItem.textBounds.size.y, -v3ZOffset.z);

        _colorMap.item.size = v3ColorMapSize;
        _colorMap.item.transform.localPosition = v3ColorMapPosition;
        // Clearing sharedMesh before reassigning makes the collider rebuild from the resized mesh,
        // even though the same Mesh object is set again.
        _colorMapCollider.sharedMesh = null;
        _colorMapCollider.sharedMesh = _colorMap.item.mesh.mesh;

        // The button row goes below the map with a 0.01 gap. Each button is half the map width
        // less 0.01 and a fifth of the base height, so 1.49 by 0.6 in the example.
        v3ColorMapPosition.y += -(v3ZOffset.z + v3ColorMapSize.y);
        v3ColorMapSize.x = (v3ColorMapSize.x * 0.5f) - (v3ZOffset.z);
        v3ColorMapSize.y = _baseItem.size.y * 0.2f;

        _colorWhite.item.size = v3ColorMapSize;
        _colorWhite.item.transform.localPosition = v3ColorMapPosition;

        // Black starts after white plus a 0.02 gap: white spans 0.5 to 1.99 and black 2.01 to 3.5,
        // ending at the map's right edge.
        v3ColorMapPosition.x += v3ColorMapSize.x + (v3ZOffset.z * 2.0f);

        _colorBlack.item.size = v3ColorMapSize;
        _colorBlack.item.transform.localPosition = v3ColorMapPosition;
    }
}
