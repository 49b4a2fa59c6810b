/*
 * Builds a composite GUI item on top of a syvelinGui3dButtonProController: a left-anchored text
 * label, a thin feedback bar that starts hidden, and a dropdown filled with skin icons that fills
 * the right half. onAwake must run before anything else because it creates the children and stacks
 * them at stepped z offsets from the base item. It also subscribes to the base item's screen,
 * layer, size and transparency callbacks. Those callbacks copy the layer and transparency to the
 * children, or rerun update_presentation, which lays out the bar, the text and the dropdown again
 * from the item's size. Picking a dropdown entry shows the feedback bar, and clicking the dropdown
 * toggles its visual style.
 */
using UnityEngine;
using syvelin.Unity;

public class MyItemController : IMyItemController, syvelinIGui3dBaseController {
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    /// <summary>
    /// The extra _zHeight is computed once, at the end of onAwake.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }
    public string label { get { return _base.text.text; } set { _base.text.text = value; } }
    public bool isFeedbackBarVisible { get { return _feedbackBar.gameObject.activeSelf; } set { _feedbackBar.gameObject.SetActive(value); } }
    public void Update() {
        _base.Update();
        update_presentation();
    }
    public void onAwake(MonoBehaviour behaviour) {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        text.anchor = TextAnchor.MiddleLeft;
        text.Update();
        Vector3 oOffset = Vector3.zero;
        // The children are offset in steps of 0.001 from the base zHeight: the bar at zHeight -
        // 0.001 and the dropdown at zHeight - 0.002, so they do not share a depth with the base
        // item.
        oOffset.z = _base.zHeight - 0.001f;
        GameObject oFeedBarGameObject = new GameObject("_feedbackBar");
        oFeedBarGameObject.transform.parent = item.transform;
        oFeedBarGameObject.transform.localPosition = oOffset;
        _feedbackBar.Init(oFeedBarGameObject);
        _feedbackBar.color = syvelin.Unity.Gui.System.skin.warningColor;
        _feedbackBar.size = item.size;
        _feedbackBar.Update();
        // The bar stays hidden until a dropdown selection sets isFeedbackBarVisible.
        _feedbackBar.gameObject.SetActive(false);
        oOffset.z -= 0.001f;
        _dropdown = syvelin.Unity.Gui.System.CreateDropDown();
        _dropdown.onSelectionChangedCallback += (syvelinIGui3dDropDownProController sender) => {
            isFeedbackBarVisible = true;
        };
        _dropdown.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _dropdown.item.transform.parent = item.transform;
        _dropdown.item.transform.localPosition = oOffset;
        // After this, oOffset.z less the base zHeight is the added depth that becomes _zHeight.
        oOffset.z += _dropdown.item.zHeight;
        // The first entry is a gray "..." placeholder. Every name in the skin's icons set and then
        // in its eveIcons set follows, each with a random color and its icon from the matching
        // texture.
        _dropdown.AddItem("...", Color.gray);
        string[] oIconNames = syvelin.Unity.Gui.System.skin.iconsNames;
        Texture2D oTex = syvelin.Unity.Gui.System.skin.icons.texture;
        for (int i = 0; i < oIconNames.Length; ++i) {
            _dropdown.AddItem(oIconNames[i], syvelinMathUtility.CreateRandomColor(false), oTex, syvelin.Unity.Gui.System.skin.icons.Get(oIconNames[i]));
        }
        oIconNames = syvelin.Unity.Gui.System.skin.eveIconsNames;
        oTex = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        for (int i = 0; i < oIconNames.Length; ++i) {
            _dropdown.AddItem(oIconNames[i], syvelinMathUtility.CreateRandomColor(false), oTex, syvelin.Unity.Gui.System.skin.eveIcons.Get(oIconNames[i]));
        }
        _dropdown.AddItem("jalrovex building automation system", Color.white);
        // Each click on the dropdown item flips its visual style between EveClassic and Normal.
        _dropdown.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) => {
            if (_dropdown.eVisualItemsStyle == syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic) {
                _dropdown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
            }
            else {
                _dropdown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic;
            }
        };
        // Selection notifications from child objects are parsed by the base item's
        // selectionCallbacks against the base game object.
        item.selectable.onChildrenNotify += (syvelinSelectionManager.SelectionData oData) => {
            _base.item.selectionCallbacks.Parse(oData, _base.item.gameObject);
        };
        // Example: with a base zHeight of 0.01 the dropdown sits at 0.008. If the dropdown's own
        // zHeight is 0.005, oOffset.z ends at 0.013, so _zHeight is 0.003.
        _zHeight = oOffset.z - _base.zHeight;
    }
    public void onDestroy() {
        _feedbackBar.Term();
        _base.onDestroy();
    }
    private void onScreenChanged(float w, float h) {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer) {
        // The dropdown and the feedback bar take the layer of the object whose layer changed.
        _dropdown.item.layer = _feedbackBar.gameObject.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency) {
        _dropdown.item.transparency = _feedbackBar.transparency = transparency;
    }
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
    }
    /// <summary>
    /// Called every Update as well as on screen and size changes, so the layout always follows the
    /// current base item size.
    /// </summary>
    private void update_presentation() {
        Vector3 oSize = _base.item.size;
        // The bar is a strip 0.005 wide and as tall as the item. The text is shifted 0.01 to the
        // right so that it clears the bar.
        _feedbackBar.size = new Vector3(0.005f, oSize.y, 0f);
        _feedbackBar.Update();
        text.offset = new Vector3(0.01f, 0f, 0f);
        text.Update();
        Vector3 oOffset = _dropdown.item.transform.localPosition;
        _dropdown.item.size = new Vector3(oSize.x * 0.5f, oSize.y * 0.9f, 0f);
        // Example: for an item of 0.4 by 0.1 the dropdown is 0.2 by 0.09, oOffset.y = (0.1 - 0.09)
        // * -0.5 = -0.005, and oOffset.x = 0.2 + (-0.005) = 0.195. The horizontal inset therefore
        // equals the vertical margin.
        oOffset.y = (oSize.y - oSize.y * 0.9f) * -0.5f;
        oOffset.x = oSize.x * 0.5f + oOffset.y;
        _dropdown.item.transform.localPosition = oOffset;
        _dropdown.Update();
    }
#region private
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dDropDownProController _dropdown;
    private syvelinGui3dMesh _feedbackBar = new syvelinGui3dMesh();
    private float _zHeight;
#endregion
}
