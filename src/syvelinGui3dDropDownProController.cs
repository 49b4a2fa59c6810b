/*
 * Drives a 3D drop-down control. It keeps a list of entries, each with a name, a color and an
 * optional texture, and tracks which one is selected. onAwake builds the background item plus
 * child text, icon and arrow objects, and update_presentation lays them out from the background's
 * size and the selected entry. Clicking hands this controller to the GUI System to show the list,
 * and the arrow is reset once the list closes. onAwake must run before AddItem or Update, because
 * both use _textItem.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using syvelin.Unity.Gui;

public class syvelinGui3dDropDownProController : syvelinIGui3dDropDownProController
{
    /// <summary>
    /// Set in onAwake; its game object is the parent of the text, icon and arrow children.
    /// </summary>
    private MonoBehaviour _behaviour;

    public enum EVisualItemsStyle
    {
        EveClassic,
        Normal,
        Auto
    }

    /// <summary>
    /// One entry in the list. textureTransform packs the texture size in x and y and the offset in
    /// z and w, as update_presentation applies them.
    /// </summary>
    public class Item
    {
        public Texture2D texture = null;
        public string name = "";
        public Vector4 textureTransform = Vector4.zero;
        public Color color = Color.white;
    }

    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinIGui3dButtonProController _icon = null;
    private syvelinIGui3dButtonProController _arrow = null;

    private syvelinGui3dDropDownProController.EVisualItemsStyle _eVisualItemsStyle = EVisualItemsStyle.Normal;

    /// <summary>
    /// Set at the end of onAwake to the z of the frontmost child, the arrow, which is -0.002.
    /// </summary>
    private float _zHeight = 0.0f;
    public float zHeight
    {
        get { return _zHeight; }
    }

    public syvelinIGui3dButtonProController Arrow
    {
        get { return _arrow; }
    }

    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public syvelinIGui3dButtonProController icon
    {
        get { return _icon; }
    }

    /// <summary>
    /// The setter clamps the value: with 3 items, 7 becomes 2 and -5 becomes -1. With an empty
    /// list, any value becomes -1. The callback fires only when the stored index actually changes.
    /// The display is refreshed only by the next Update.
    /// </summary>
    public int selectedItem
    {
        set
        {
            int returnValue = value;
            if (returnValue < 0)
            {
                returnValue = -1;
            }
            else if (returnValue >= _items.Count)
            {
                returnValue = _items.Count - 1;
            }
            if (_selectedItem != returnValue)
            {
                _selectedItem = returnValue;

                if (_onSelectionChangedCallback != null)
                {
                    _onSelectionChangedCallback(this);
                }
            }
        }
        get { return _selectedItem; }
    }

    public EVisualItemsStyle eVisualItemsStyle
    {
        get { return _eVisualItemsStyle; }
        set
        {
            _eVisualItemsStyle = value;
        }
    }

    int _selectedItem = -1;
    List<Item> _items = new List<Item>();

    /// <summary>
    /// Returns null for any index out of range, including -1, which means no selection.
    /// </summary>
    public Item GetItem(int index)
    {
        Item returnValue = null;
        if (index > -1 && index < _items.Count)
        {
            returnValue = _items[index];
        }
        
        return returnValue;
    }

    public void AddItem(string name)
    {
        // Uses the skin's text color and no texture.
        AddItem(name, syvelin.Unity.Gui.System.skin.textColor, null, Vector4.zero);
    }

    public void AddItem(string name, Color color)
    {
        AddItem(name, color, null, Vector4.zero);
    }

    public void AddItem(string name, Texture2D texture, Vector4 textureTransform)
    {
        AddItem(name, syvelin.Unity.Gui.System.skin.textColor, texture, textureTransform);
    }

    /// <summary>
    /// Measures the name's width by putting it into _textItem for a moment with overflow on and
    /// rebuilding the mesh. The widest width seen is kept, and the old text and overflow are then
    /// restored and rebuilt so the visible label does not change.
    /// </summary>
    public void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform)
    {
        var oNewItem = new Item();

        oNewItem.name = name;
        oNewItem.color = color;
        oNewItem.texture = texture;
        oNewItem.textureTransform = textureTransform;

        var sOldText = _textItem.text;
        var bOldOverflow = _textItem.overflow;

        _textItem.text = name;
        _textItem.overflow = true;
        _textItem.Update();

        var LocalMeshBounds = _textItem.textBounds.size;
        // Only a wider name raises the maximum, so the value never shrinks until ClearAllItems.
        if (LocalMeshBounds.x > maxTextLength)
        {
            _maxTextLength = LocalMeshBounds.x;
        }

        _textItem.overflow = bOldOverflow;
        _textItem.text = sOldText;
        _textItem.Update();

        _items.Add(oNewItem);
    }

    /// <summary>
    /// Resets the selection without invoking the selection callback. The shown text stays until
    /// update_presentation runs.
    /// </summary>
    public void ClearAllItems()
    {
        _selectedItem = -1;
        _maxTextLength = 0.0f;
        _items.Clear();
    }

    /// <summary>
    /// The width of the widest name, taken from textBounds in AddItem.
    /// </summary>
    private float _maxTextLength = 0.0f;
    public float maxTextLength
    {
        get { return _maxTextLength; }
    }


    /// <summary>
    /// When nothing is selected and this is false, update_presentation resets the label to "...".
    /// </summary>
    private bool _keepText = true;
    public bool keepText
    {
        get { return _keepText; }
        set
        {
            _keepText = value;
        }
    }

    /// <summary>
    /// Also picks the text offset in update_presentation: a full icon width when true, a quarter of
    /// it when false.
    /// </summary>
    private bool _keepIcon = true;
    public bool keepIcon
    {
        get { return _keepIcon; }
        set
        {
            _keepIcon = value;
        }
    }

    public int countItems
    {
        get { return _items.Count; }
    }

    public void Update()
    { 
        update_presentation();
    }

    /// <summary>
    /// Invoked by the selectedItem setter with this controller as the argument.
    /// </summary>
    private syvelinGui3dDropDownProEvent _onSelectionChangedCallback = null;
    public syvelinGui3dDropDownProEvent onSelectionChangedCallback
    {
        get { return _onSelectionChangedCallback; }
        set
        {
            _onSelectionChangedCallback = value;
        }
    }

    // this callbacks are expected to be used by the syvelinGui3dDropDownPro game object for maintainance
    // and it might not be considered as good practice to use them for other cases
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        var uiRoot = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // The background uses the root's BoxCollider for selection.
        _baseItem.Init(uiRoot, uiRoot.GetComponent<BoxCollider>(), this, 0);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.selectionCallbacks.onUpCallback += onUp;
        _baseItem.selectionCallbacks.onDownCallback += onDown;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        // Both losing the click and losing focus run the same arrow reset.
        _baseItem.selectionCallbacks.onLostClickCallback += onLostClick;
        _baseItem.selectionCallbacks.onLostFocusCallback += onLostClick;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveDropDownColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        // A negative z places the text and icon just in front of the background.
        var curPos = new Vector3(0.0f, 0.0f, -0.001f);

        _textItem = new syvelinGui3dMeshText(0);

        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        // Shows the placeholder until an entry is selected. Overflow is off, so the text is
        // bounded by the container set in update_presentation.
        _textItem.text = "...";
        _textItem.overflow = false;
        _textItem.anchor = TextAnchor.MiddleLeft;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;

        _textItem.gameObject.transform.parent = uiRoot.transform;
        _textItem.gameObject.transform.localPosition = curPos;

        _icon = syvelin.Unity.Gui.System.CreateButton();
        _icon.item.name = "_icon";
        _icon.text.text = "";
        // Stays hidden until the selected entry has a texture.
        _icon.item.isActive = false;
        _icon.item.mesh.color = Color.white;
        _icon.item.isInteractive = false;
        _icon.onGfxStateCallback = (sender, eState) =>
        {
            // ignore state changes!
        };
        _icon.item.transform.parent = uiRoot.transform;
        _icon.item.transform.localPosition = curPos;
        _icon.Update();

        // Puts the arrow one step further forward than the text and icon.
        curPos.z += -0.001f;

        _arrow = syvelin.Unity.Gui.System.CreateButton();
        _arrow.item.name = "_arrow";
        _arrow.text.text = "";
        _arrow.item.isInteractive = false;
        _arrow.item.mesh.color = syvelin.Unity.Gui.System.skin.textColor;
        _arrow.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;

        // The returned vector holds the size in x and y and the offset in z and w, split below.
        var arrowSize = syvelin.Unity.Gui.System.skin.icons.Get("arrow_down");
        _arrow.item.mesh.textureSize = new Vector2(arrowSize.x, arrowSize.y);
        _arrow.item.mesh.textureOffset = new Vector2(arrowSize.z, arrowSize.w);

        _arrow.item.isInteractive = false;
        _arrow.onGfxStateCallback = (sender, eState) =>
        {
            // ignore state changes!
        };
        _arrow.item.transform.parent = uiRoot.transform;
        _arrow.item.transform.localPosition = curPos;
        _arrow.Update();

        _zHeight = curPos.z;
    }

    public void onDestroy()
    {
        // Closes any open list before the child objects are terminated.
        syvelin.Unity.Gui.System.HideDropDown();

        _textItem.Term ();
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h)
    {
        // Any open list is closed and the layout is recomputed for the new screen size.
        syvelin.Unity.Gui.System.HideDropDown();

        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Keeps the children on the same layer as the background.
        _icon.item.layer = _textItem.gameObject.layer = oObj.layer;
        _arrow.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Applies one transparency to the icon, text and arrow.
        _icon.item.transparency = _textItem.transparency = transparency;
        _arrow.item.transparency = transparency;
    }

    private void onClicked(syvelinSelectionManager.SelectionData oData)
    {
        // onCloseDropDown is passed along so the arrow is restored once the list closes.
        syvelin.Unity.Gui.System.ShowDropDown(this, onCloseDropDown);
    }

    private void onDown(syvelinSelectionManager.SelectionData oData)
    {
        // Highlights the arrow with the skin's selection color and selected icon texture while
        // pressed.
        _arrow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        _arrow.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
    }

    private void onLostClick(syvelinSelectionManager.SelectionData oData)
    {
        // The arrow is restored here only when the list is empty. Otherwise the highlight stays
        // until onCloseDropDown runs.
        if (_items.Count <= 0)
        {
            _arrow.item.mesh.color = syvelin.Unity.Gui.System.skin.textColor;
            _arrow.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        }
    }

    private void onUp(syvelinSelectionManager.SelectionData oData)
    {
        if (_items.Count <= 0)
        {
            _arrow.item.mesh.color = syvelin.Unity.Gui.System.skin.textColor;
            _arrow.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        }
    }

    /// <summary>
    /// The icon is a square whose side equals the background's height. The text is shifted right by
    /// that amount, and its overflow width shrinks by the same fraction. For a 200x20 background
    /// with keepIcon, the offset is 20 and overflowScale.x is 1 - 20/200 = 0.9. Without keepIcon,
    /// the offset is 5 and the scale is 0.975.
    /// </summary>
    private void update_presentation()
    {
        var iconSize = _baseItem.size.y;

        _textItem.containerSize = _baseItem.size;

        if (_keepIcon)
        {
            _textItem.offset = new Vector3(iconSize, 0.0f, 0.0f);
            _textItem.overflowScale = new Vector3(1.0f - iconSize / _baseItem.size.x, 1.0f);
        }
        else
        {
            _textItem.offset = new Vector3(iconSize / 4.0f, 0.0f, 0.0f);
            _textItem.overflowScale = new Vector3(1.0f - (iconSize / 4.0f) / _baseItem.size.x, 1.0f);
        }
        // This rebuild applies the new layout. A second rebuild below applies the selected entry's
        // text and color.
        _textItem.Update();

        // A 0.9 mesh scale leaves a small margin inside the square icon.
        _icon.item.mesh.scale = new Vector3(0.9f, 0.9f, 1.0f);
        _icon.item.size = new Vector3(iconSize, iconSize, 0.0f);

        var item = GetItem(_selectedItem);
        if (item != null)
        {
            // The icon is shown only when the selected entry has a texture.
            _icon.item.isActive = item.texture != null;
            _icon.item.mesh.texture = item.texture;
            _icon.item.mesh.textureSize = new Vector2(item.textureTransform.x, item.textureTransform.y);
            _icon.item.mesh.textureOffset = new Vector2(item.textureTransform.z, item.textureTransform.w);
            _textItem.text = item.name;
            // The icon and the text share the entry's color.
            _icon.item.mesh.color = _textItem.color = item.color;
        }
        else
        {
            // With no selection, the last text and icon are kept unless keepText or keepIcon say
            // otherwise.
            if (!_keepText)
            {
                _textItem.text = "...";
            }
            if (!_keepIcon)
            {
                _icon.item.isActive = false;
            }
        }

        _textItem.Update();

        var arrowPos = _arrow.item.transform.localPosition;

        // Puts the arrow at the right edge. For a 200x20 background, x is 200 - 20 = 180.
        arrowPos.x = _baseItem.size.x - iconSize;
        arrowPos.y = 0.0f;

        _arrow.item.size = new Vector3(iconSize, iconSize, 0.0f);
        _arrow.item.transform.localPosition = arrowPos;
    }

    /// <summary>
    /// Called when the list closes. Any exception while restoring the arrow's color and texture is
    /// swallowed, so closing does not throw.
    /// </summary>
    private void onCloseDropDown()
    {
        if (_arrow != null)
        {
            try
            {
                _arrow.item.mesh.color = syvelin.Unity.Gui.System.skin.textColor;
                _arrow.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
            }
            catch
            {

            }
        }
    }
}
