/*
 * Builds a button with an icon layered over it: a base button controller plus a second button from
 * the GUI system, parented under the base item. onAwake sets both up and subscribes to the base
 * item's callbacks. Those callbacks keep the icon's layer, transparency, size and position matched
 * to the base. The icon is made non-interactive and left fully transparent with no texture until a
 * caller sets it.
 */
using UnityEngine;

public class syvelinGui3dEveCustomButtonProController : syvelinIGui3dEveCustomButtonProController, syvelinIGui3dBaseController
{
    private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
    private syvelinIGui3dButtonProController _icon;
    private syvelinGui3dEveCustomButtonProEvent _onClickedComponent;
    /// <summary>
    /// Depth offset reported by zHeight; onAwake sets it to the z of the base item's local
    /// position, which is 0.
    /// </summary>
    private float _zHeight;

    //Get/Set Properties
    public syvelinIGui3dButtonProController button
    {
        get { return _baseItem; }
    }
    public syvelinIGui3dButtonProController icon
    {
        get { return _icon; }
        set { _icon = value; }
    }
    public syvelinGui3dEveCustomButtonProEvent onClickedComponent
    {
        get { return _onClickedComponent; }
        set { _onClickedComponent = value; }
    }

    //Interface syvelinIGui3dBaseController Properties
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }
    public float zHeight
    {
        get { return _zHeight; }
    }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        Vector3 vPos = new Vector3(0, 0, 0);

        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.item.transform.localPosition = vPos;
        // The label is moved 0.001 toward negative z from its current local position, so it does
        // not share a depth with the button surface.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);
        _baseItem.text.text = "test";
        _baseItem.text.Update();

        _icon = syvelin.Unity.Gui.System.CreateButton();
        // Parenting makes the icon follow the base item's transform; update_presentation then
        // places it at local z -0.001.
        _icon.item.transform.parent = _baseItem.item.transform;
        _icon.item.mesh.texture = null;
        _icon.item.mesh.color = new Color32(0, 0, 0, 0);
        _icon.item.name = "_icon";
        _icon.text.text = "";
        _icon.text.Update();
        _icon.item.isInteractive = false;
        _icon.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { return; };

        _zHeight = vPos.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The chained assignment applies the new layer to both the icon and the base item.
        _icon.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _icon.item.transparency = _baseItem.item.transparency = transparency;
    }

    private void update_presentation()
    {
        // Runs on Update and on screen and size changes: the icon takes the base's size and sits
        // at the base's local origin, 0.001 toward negative z.
        _icon.item.size = _baseItem.item.size;
        _icon.item.transform.localPosition = new Vector3(0, 0, -0.001f);

    }

}
