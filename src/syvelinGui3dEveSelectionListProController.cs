using System;
using System.Collections.Generic;
using syvelin.Unity.Gui;
using UnityEngine;

/// <summary>
/// Is the class to work with a 3d GUI selection list pro, create and configure event handlers here
/// </summary>
public class syvelinGui3dEveSelectionListProController : syvelinIGui3dEveSelectionListProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// The composed button controller owns the background panel item and the title text. This class
    /// adds the rows on top of it.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private List<syvelinIGui3dEveRowRadiusButtonProController> _items = new List<syvelinIGui3dEveRowRadiusButtonProController>();
    /// <summary>
    /// -1 means no row has been selected yet. Because of this, the first selection of any row
    /// always raises onSelectionChange.
    /// </summary>
    private int _lastIdSelected = -1;
    private float _zHeight;
    
    private Color32 _itemsBackgroundColor = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
    private bool _eveListStyle = true;
    
    private syvelinIGui3dEveSelectionListProSelectionEvent _onSelectionChange = null;
    private syvelinIGui3dEveSelectionListProTextEvent _onTextChange = null;
    
    public syvelinIGui3dItem item { get => _base.item; }

    public syvelinIGui3dMeshText text { get => _base.text; }
    
    public float zHeight { get => _base.zHeight + _zHeight; }

    /// <summary>
    /// Call Update at least once each frame
    /// </summary>
    public void Update()
    {
        _base.Update();
        update_presentation();
    }
    
    /// <summary>
    /// Background Color
    /// </summary>
    public Color32 itemsBackgroundColor { get => _itemsBackgroundColor; set => _itemsBackgroundColor = value; }

    /// <summary>
    /// Background Color style true one less dark
    /// False all are transparent
    /// </summary>
    public bool eveListStyle { get => _eveListStyle; set => _eveListStyle = value; }
    
    public syvelinIGui3dEveSelectionListProSelectionEvent onSelectionChange { get => _onSelectionChange; set => _onSelectionChange = value; }
    
    public syvelinIGui3dEveSelectionListProTextEvent onTextChange { get => _onTextChange; set => _onTextChange = value; }
    
    /// <summary>
    /// Call only once, when the object is instantiate.
    /// Example:
    /// new GameObject().AddComponent syvelinGui3dEveSelectionListPro();
    /// </summary>
    /// <param name="behaviour"></param>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        //activate callbacks
        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        
        // setting initial base panel values
        item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        text.anchor = TextAnchor.MiddleLeft;
        text.text = "";
        text.Update();
        
        // Stores minus 0.001. The zHeight property then adds the base depth.
        // For example, a base of 0.01 gives _zHeight -0.001 and zHeight 0.009.
        var v3 = Vector3.zero;
        v3.z = -0.001f;
        _zHeight = v3.z;
    }
    
    /// <summary>
    /// Call only once, when the object is destroy
    /// Example:
    /// var obj = new GameObject();
    /// obj.AddComponent syvelinGui3dEveSelectionListPro();
    /// GameObject.Destroy(obj);
    /// </summary>
    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Rows follow the panel's layer so they render with it when it moves between layers.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        foreach (var t in _items)
        {
            t.item.layer = oObj.layer;
        }
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Rows follow the panel's transparency so the whole list fades together.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        foreach (var t in _items)
        {
            t.item.transparency = transparency;
        }
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        // Tiles the background texture vertically once per row height. For example, a panel height
        // of 3 with a row height of 1 gives 3 repeats.
        _base.item.mesh.textureSize = new Vector2(1f, _base.item.size.y / msUtility.CalculateHeightRow(0f));
        _base.item.mesh.Update();

        int index = 0;
        // The first row always gets colour A. Later rows alternate between B and A.
        bool highlight = true; //used to create the alternating list effect

        foreach (var t in _items)
        {
            // Rows split the panel height equally. For example, a height of 2 with 4 rows gives
            // rows 0.5 high, with row i at y = -0.5 * i. Each row sits 0.001 in front of the
            // panel.
            t.item.size = new Vector3(_base.item.size.x, _base.item.size.y / _items.Count);
            t.item.transform.localPosition = new Vector3(0f, -t.item.size.y * index, -0.001f);
            
            // With eveListStyle off, every row uses the single itemsBackgroundColor and nothing
            // alternates.
            if (!_eveListStyle)
            {
                t.item.mesh.color = _itemsBackgroundColor;
            }
            else
            {
                if (highlight)
                {
                    t.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                else
                {
                    t.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                }

                highlight = !highlight;
            }

            t.baseItemRow.customFont = true;

            // Font size is recomputed from the row size, so text scales whenever the row count or
            // the panel size changes.
            t.text.fontSize = msUtility.CalculateFontSize(t.item.size, msUtility.EFontSize.large);
            t.text.Update();

            
            t.item.mesh.Update();
            t.item.layer = _base.item.layer;
            t.item.transparency = _base.item.transparency;
            t.Update();

            index++;
        }
    }

    /// <summary>
    /// Use this method to add items.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="itemType">Type of the item.</param>
    public void addItem(string text, ESelectionRowItemType itemType, string inputValue = "")
    {
        var gui = msFactory.CreateRadiusButton("_radiusButton_"+text);
        // The id equals the insertion index. Selection and text events report this id back to the
        // listeners.
        gui.id = _items.Count;
        gui.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        gui.item.transform.parent = _base.item.transform;
        gui.item.layer = _base.item.layer;
        gui.item.transparency = _base.item.transparency;
        gui.text.text = text;
        gui.text.Update();
        // A RadiusOnly row has no input field, so its inputValue is ignored.
        if (itemType != ESelectionRowItemType.RadiusOnly) gui.textValue = inputValue;
        // Keeps the radio choice exclusive: only the sender's row stays checked. Listeners hear
        // only about a change of id, not a repeated click on the same row.
        gui.onSelectionChange += (sender, value) =>
        {
            foreach (var m in _items)
            {
                if (m.id == sender.id)
                {
                    m.radiusValue = true;
                }
                else
                {
                    m.radiusValue = false;
                }
            }

            if (sender.id != _lastIdSelected && _onSelectionChange != null)
            {
                _onSelectionChange(this, sender.id);
            }

            _lastIdSelected = sender.id;

        };
        // Forwards the row's text together with the row's id so one handler can serve all rows.
        gui.onTextChange += (sender, value) =>
        {
            if (_onTextChange != null)
            {
                _onTextChange(this, value, sender.id);
            }
        };

        switch (itemType)
        {
            case ESelectionRowItemType.InputOnly:
                gui.inputEnabled = true;
                gui.radiusEnabled = false;
                break;
            
            case ESelectionRowItemType.RadiusAndInput:
                gui.inputEnabled = true;
                gui.radiusEnabled = true;
                break;
            
            case ESelectionRowItemType.RadiusOnly:
                gui.inputEnabled = false;
                gui.radiusEnabled = true;
                break;
        }
        
        // Only an InputOnly row added first has text change on radio selection turned off. Every
        // other row has it turned on.
        if (_items.Count == 0 && itemType == ESelectionRowItemType.InputOnly)
        {
            gui.enableTextChangeOnRadioSelected = false;
        }
        else
        {
            gui.enableTextChangeOnRadioSelected = true;
        }

        gui.Update();
        
        _items.Add(gui);

        // Lays out again so the new row gets its share of the height and its colour straight away.
        update_presentation();
    }

    /// <summary>
    /// Calcula el size de item a agregar en un EveSelectionList a partir de el height de un item de fila
    /// </summary>
    /// <param name="itemSizeY">Height of one item at the list</param>
    /// <returns></returns>
    public Vector3 baseItemSizeFromItemSize(float itemSizeY)
    {
        // Returns the panel size that gives each existing row the requested height. For example, a
        // row height of 0.5 with 3 rows gives 1.5. With no rows it returns Vector3.one.
        if (_items.Count > 0)
        {
            return new Vector3(_base.item.size.x, itemSizeY*_items.Count);
        }
        else
        {
            return Vector3.one;
        }
    }
}
