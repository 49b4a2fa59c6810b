/*
 * Builds a check box from a button controller plus two child buttons used only as images: the
 * check mark and an optional icon. onAwake subscribes layout, layer and transparency handlers and
 * turns the base's click into a flip of value. It then creates the parts and draws them.
 * update_check swaps the mark texture, and update_presentation places the parts and sizes the text
 * between them.
 */
using UnityEngine;

/// <summary>
/// Square check box: an optional icon on the left, the text, and the check mark on the right, each
/// a square of the item's height. A click on the item flips value and raises onFlagValueChange;
/// setting value only redraws the mark.
/// </summary>
public class syvelinGui3dEveCheckBoxSquareProController : syvelinIGui3dEveCheckBoxSquareProController, syvelinIGui3dBaseController
{
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dButtonProController _check;
    private syvelinIGui3dButtonProController _icon;
    private bool _value;
    private bool _enableText = true;
    private bool _haveIcon;
    private float _zHeight;
    private syvelinGui3dEveCheckBoxSquareProControllerEvent _onFlagValueChange;

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    public float zHeight { get { return _zHeight; } }

    public bool value
    {
        get { return _value; }
        set { _value = value; update_check(); }
    }

    public bool enableText
    {
        get { return _enableText; }
        set { _enableText = value; update_presentation(); }
    }

    public syvelinGui3dEveCheckBoxSquareProControllerEvent onFlagValueChange
    {
        get { return _onFlagValueChange; }
        set { _onFlagValueChange = value; }
    }

    public void setText(string text)
    {
        _base.text.text = text;
        update_presentation();
    }

    public void setIcon(IconModel icon)
    {
        // A null icon hides the icon part but leaves its earlier texture settings in place.
        _haveIcon = icon != null;
        if (_haveIcon)
        {
            _icon.item.mesh.texture = icon.Icon;
            _icon.item.mesh.textureSize = icon.IconTextureSize;
            _icon.item.mesh.textureOffset = icon.IconTextureOffset;
            _icon.item.mesh.color = icon.IconTextureColor;
        }
        update_presentation();
    }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        // Empty gfx callbacks on the base and on the parts keep button states from recolouring
        // them; their looks come only from onAwake, update_check and setIcon.
        _base.onGfxStateCallback += (sender, eState) => { };
        _base.onClickedCallback += sender =>
        {
            // The flip goes through value, so the mark is redrawn before onFlagValueChange is
            // raised.
            value = !_value;
            if (_onFlagValueChange != null) _onFlagValueChange(this);
        };
        _base.text.anchor = TextAnchor.MiddleLeft;
        item.onLayerChangedCallback += (oObj, previousLayer) => { _check.item.layer = _icon.item.layer = oObj.layer; };
        item.onTransparencyCallback += transparency => { _check.item.transparency = _icon.item.transparency = transparency; };
        item.onSizeChangedCallback += (oObj, newSize, previousSize) => update_presentation();

        _check = create_part("_check");
        _icon = create_part("_icon");
        // Two steps beyond the base text; the parts sit one step beyond it.
        _zHeight = _base.zHeight - 0.002f;
        update_check();
        update_presentation();
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    private syvelinIGui3dButtonProController create_part(string name)
    {
        syvelinIGui3dButtonProController part = syvelin.Unity.Gui.System.CreateButton();
        part.item.name = name;
        part.item.transform.parent = _base.item.transform;
        // The parts take no input, so the base item alone handles clicks.
        part.item.isInteractive = false;
        part.onGfxStateCallback += (sender, eState) => { };
        part.text.text = "";
        return part;
    }

    private void update_check()
    {
        _check.item.mesh.texture = _value ? syvelin.Unity.Gui.System.skin.eveCheckmarkOnTexture : syvelin.Unity.Gui.System.skin.eveCheckmarkOffTexture;
        _check.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _check.item.mesh.Update();
    }

    private void update_presentation()
    {
        // Handlers added in onAwake can run before the parts exist.
        if (_check == null) return;
        Vector3 size = item.size;
        Vector3 square = new Vector3(size.y, size.y, 0);

        _check.item.size = square;
        // Example: size (5, 1) puts a 1 by 1 check at x 4 and the icon at x 0; the text then
        // starts at 1 with width 3, or at 0 with width 4 when there is no icon.
        _check.item.transform.localPosition = new Vector3(size.x - size.y, 0, _base.zHeight - 0.001f);
        _check.Update();

        _icon.item.isActive = _haveIcon;
        _icon.item.size = square;
        _icon.item.transform.localPosition = new Vector3(0, 0, _base.zHeight - 0.001f);
        _icon.Update();

        float left = _haveIcon ? size.y : 0;
        _base.text.gameObject.SetActive(_enableText);
        _base.text.offset = new Vector3(left, 0, 0);
        _base.text.containerSize = new Vector3(size.x - left - size.y, size.y, 0);
        _base.text.Update();
    }
}
