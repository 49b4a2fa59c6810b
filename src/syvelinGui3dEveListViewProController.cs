/*
 * Presents a vertical, scrolling list inside an invisible button that acts as its frame. onAwake
 * sets up the base button, subscribes to its item callbacks and creates the list as a child.
 * update_presentation stretches the list to the base size and gives every child RowStyle and a row
 * height, doubled for RGB and dimmer rows, before reordering the list. Items are added through
 * addItemToList, which lays out again at once.
 */
using UnityEngine;
using syvelin.Unity;

using System.Collections.Generic;

using System.Linq.Expressions;



/// <summary>
/// Unityインタフェース改善化スクリプト
/// </summary>
public class syvelinGui3dEveListViewProController : syvelinIGui3dEveListViewProController, syvelinIGui3dBaseController
{
    private syvelinIGui3dListProController _list;
    private float _zHeight;
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <value>The item.</value>
    public syvelinIGui3dItem item
    {
        get
        {
            return _base.item;
        }
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public syvelinIGui3dMeshText text
    {
        get
        {
            return _base.text;
        }
    }

    /// <summary>
    /// Gets the height of the z height.
    /// </summary>
    /// <value>The height of the z height.</value>
    public float zHeight
    {
        get
        {
            // Depth of the base button plus the list's own −0.001 offset set in onAwake.
            return _base.zHeight + _zHeight;
        }
    }

    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    /// <value>The label.</value>
    public string label
    {
        get
        {
            return _base.text.text;
        }
        set
        {
            _base.text.text = value;
        }
    }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    // unity events

    /// <summary>
    /// Awake the specified behaviour.
    /// </summary>
    /// <param name="behaviour">Behaviour.</param>
    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        // The handler is empty, so the base button's graphic state changes do not affect the list.
        _base.onGfxStateCallback += onGfxState;

        _base.item.mesh.color = Color.clear;
        // The base mesh is cleared and marked empty, so only the list and its rows are drawn.
        _base.item.mesh.isEmpty = true;

        _base.item.mesh.Update();

        item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        text.anchor = TextAnchor.MiddleLeft;

        text.text = "";
        text.Update();

        Vector3 vPos = Vector3.zero;

        vPos.z = -0.001f;

        _list = syvelin.Unity.Gui.System.CreateList();
        _list.horizontal = false;
        // The list is aligned top-left and scrolls vertically with its scroll bar active.
        _list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        _list.scrollBar.item.isActive = true;

        _list.outline = false;

        _list.item.name = "list";
        // Parented to the base item so the list moves with it; its local position is set again in
        // update_presentation.
        _list.item.transform.parent = _base.item.transform;
        _list.item.transform.localPosition = new Vector3(vPos.x, vPos.y, -0.001f);

        _list.item.mesh.texture = null;
        _list.item.mesh.color = Color.clear;

        _list.item.mesh.Update();

        _zHeight = vPos.z;
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Copies the base layer to the list so both are drawn on the same layer.
        _list.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // The list receives the base transparency unchanged.
        _list.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        _list.item.size = new Vector3(_base.item.size.x, _base.item.size.y);
        // Since the list size equals the base size, both centring terms are 0, leaving the list at
        // the base origin, 0.001 in front.
        _list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x) / 2f, -((_base.item.size.y - _list.item.size.y) / 2f), -0.001f);

        // Texture height is the list height in row units. Example: list height 0.5 and row height
        // 0.1 give 5.
        _list.item.mesh.textureSize = new Vector2(1f, _list.item.size.y / msUtility.CalculateHeightRow(0));

        _list.item.mesh.Update();

        // Every child is forced to RowStyle and the full base width, whatever style it had before.
        foreach (syvelinIGui3dBaseController item in _list.children)
        {
            item.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
            if (item is syvelinIGui3dEveRowRGBProController || item is syvelinIGui3dEveRowWidgetDimmerProController)
            {
                // RGB and dimmer rows take two row heights; all other children take one.
                item.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0f) * 2);
            }
            else
            {
                item.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0f));
            }

            item.Update();
        }

        // Reordering after resizing lets the list place children with their new heights.
        _list.Reorder(true);
        _list.Update();
    }

    /// <summary>
    /// add Item in List.
    /// </summary>
    /// <param name="item">item in list.</param>
    public void addItemToList(syvelinIGui3dBaseController item)
    {
        // The layout runs right after adding, so the new child gets RowStyle and its row height at
        // once.
        _list.AddItem(item, null, false);
        update_presentation();
        _list.Reorder(true);
        _list.Update();
    }

    /// <summary>
    /// remove all Item in List.
    /// </summary>
    public void removeAllItemToList()
    {
        // Children are only removed; no relayout is started here.
        _list.RemoveAllItems(true);
    }
}
