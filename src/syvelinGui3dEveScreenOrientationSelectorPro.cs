/*
 * Builds a 3D GUI screen-orientation picker: a transparent base button holds a centred
 * auto-rotation image with four orientation buttons around it in a cross, and clicks on those
 * buttons are reported through onChangeRotation with the matching orientation. The MonoBehaviour's
 * Awake hands itself to the controller's onAwake, which sets up _base, creates the five child
 * controls parented to the base transform and hooks the base item's screen, layer, size and
 * transparency callbacks. Update and the screen and size callbacks all rerun update_presentation,
 * which sizes and places every child from the base item's size. The layer and transparency
 * callbacks copy the new value to the base and all five children.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

/// <summary>
/// Unity host component: it owns one controller and drives it from the Awake and OnDestroy
/// messages.
/// </summary>
public class syvelinGui3dEveScreenOrientationSelectorPro : MonoBehaviour
{
    void Awake()
    {
        // Turns off Unity's OnGUI layout pass for this behaviour.
        useGUILayout = false;

        // The controller's Update and its callbacks use the child controls created in onAwake, so
        // this call must come before any of them.
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();

        return;
    }

    public syvelinIGui3dEveScreenOrientationSelectorProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    /// <summary>
    /// Created with the component, so syvelinController is never null, but the controller's child
    /// fields stay null until Awake has run.
    /// </summary>
    private syvelinGui3dEveScreenOrientationSelectorProController _controller = new syvelinGui3dEveScreenOrientationSelectorProController();

}

/// <summary>
/// Holds a base button controller and five child controls, and exposes the base's item and text as
/// its own.
/// </summary>
public class syvelinGui3dEveScreenOrientationSelectorProController : syvelinIGui3dEveScreenOrientationSelectorProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Both item and text forward to _base, so the callbacks subscribed through item in onAwake
    /// belong to the base button's item.
    /// </summary>
    public syvelinIGui3dItem item
    {
        get
        {
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _base.text;
        }
    }

    // Controls
    private syvelinIGui3dImageProController _autoRotationButton;
    /// <summary>
    /// Each of these four buttons raises onChangeRotation with its own orientation; the image above
    /// has no click handler, so it raises nothing.
    /// </summary>
    private syvelinIGui3dButtonProController _landscapeLeftButton;
    private syvelinIGui3dButtonProController _landscapeRightButton;
    private syvelinIGui3dButtonProController _portraitButton;
    private syvelinIGui3dButtonProController _portraitUpsideDown;
    /// <summary>
    /// Set to -0.001 at the end of onAwake; it stays 0 until then, so zHeight equals _base.zHeight
    /// before Awake.
    /// </summary>
    private float _zHeight;

    /// <summary>
    /// Hides the base zHeight and adds the offset stored in onAwake to _base.zHeight.
    /// </summary>
    new public float zHeight
    {
        get
        {
            return _base.zHeight + _zHeight;
        }
    }

    /// <summary>
    /// Reads and writes the base button's text, which onAwake clears and anchors MiddleLeft.
    /// </summary>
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

    /// <summary>
    /// The base updates first, then the layout is redone on every call, so children follow the base
    /// size even between size callbacks.
    /// </summary>
    public void Update()
    {
        _base.Update();

        // Update presentation
        update_presentation();

        return;
    }

    /// <summary>
    /// Called as (this, orientation); when it is null, clicks on the orientation buttons do
    /// nothing.
    /// </summary>
    private syvelinIGui3dEveScreenOrientationSelectorProEvent _onChangeRotation;

    public syvelinIGui3dEveScreenOrientationSelectorProEvent onChangeRotation
    {
        get
        {
            return _onChangeRotation;
        }
        set
        {
            _onChangeRotation = value;

            return;
        }
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // _base must be awake first, because its item, mesh and text are used in every step below.
        _base.onAwake(behaviour);

        // Catch events on mesh state changed
        _base.onGfxStateCallback += onGfxState;

        // Set mesh proprperites
        _base.item.mesh.texture = null;
        // An alpha of 0 leaves the base backdrop invisible, so only the children and the label can
        // be seen.
        _base.item.mesh.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);

        // Update mesh
        _base.item.mesh.Update();

        // Set text properties
        _base.text.text = "";

        // Update text
        _base.text.Update();

        // Catch events on size changed
        item.onScreenChangedCallback += onScreenChanged;
        // These handlers use the child controls created further down, so they depend on onAwake
        // having finished.
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // Set text properties
        text.anchor = TextAnchor.MiddleLeft;

        // Update text
        text.Update();

        // Create auto rotation image component
        _autoRotationButton = syvelin.Unity.Gui.System.CreateImage();

        // Set mesh properties
        _autoRotationButton.item.name = "_autoRotationButton";
        // Parenting to the base makes the localPosition values set in update_presentation relative
        // to the base item.
        _autoRotationButton.item.transform.parent = _base.item.transform;
        _autoRotationButton.item.mesh.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);
        _autoRotationButton.item.mesh.texture = null;

        // Update mesh
        _autoRotationButton.item.mesh.Update();

        // Update text
        _autoRotationButton.text.text = "";

        // Update text
        _autoRotationButton.text.Update();

        // The icon colour and texture come from the shared skin, so all selectors using that skin
        // look the same.
        _autoRotationButton.imageColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _autoRotationButton.image = syvelin.Unity.Gui.System.skin.eveMobileTexture;
        _autoRotationButton.letterBox = true;

        // Create _landscapeLeftButton button component
        _landscapeLeftButton = syvelin.Unity.Gui.System.CreateButton();

        // Set mesh properties
        _landscapeLeftButton.item.name = "_landscapeLeftButton";
        _landscapeLeftButton.item.transform.parent = _base.item.transform;
        _landscapeLeftButton.item.mesh.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);
        _landscapeLeftButton.item.mesh.texture = null;

        // Update mesh
        _landscapeLeftButton.item.mesh.Update();

        // Update text
        _landscapeLeftButton.text.text = msUtility.Translate("Landscape left");
        _landscapeLeftButton.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        _landscapeLeftButton.text.overflow = false;

        // Selection callbacks events
        _landscapeLeftButton.item.selectionCallbacks.onClickedCallback +=
                delegate (syvelinSelectionManager.SelectionData oData)
                {
                    // The null check is made on each click, so a handler assigned after onAwake is
                    // still picked up.
                    if (_onChangeRotation != null)
                        _onChangeRotation(this, EMsScreenOrientation.LandscapeLeft);

                    return;
                };

        // Catch events on mesh state changed
        _landscapeLeftButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            return;
        };

        // Update text
        _landscapeLeftButton.text.Update();

        // Create _landscapeRightButton button component
        _landscapeRightButton = syvelin.Unity.Gui.System.CreateButton();

        // Set mesh properties
        _landscapeRightButton.item.name = "_landscapeRightButton";
        _landscapeRightButton.item.transform.parent = _base.item.transform;
        _landscapeRightButton.item.mesh.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);
        _landscapeRightButton.item.mesh.texture = null;

        // Update mesh
        _landscapeRightButton.item.mesh.Update();

        // Update text
        _landscapeRightButton.text.text = msUtility.Translate("Landscape right");
        _landscapeRightButton.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        _landscapeRightButton.text.overflow = false;

        // Selection callbacks events
        _landscapeRightButton.item.selectionCallbacks.onClickedCallback +=
            delegate (syvelinSelectionManager.SelectionData oData)
            {
                if (_onChangeRotation != null)
                    _onChangeRotation(this, EMsScreenOrientation.LandscapeRight);

                return;
            };

        // Catch events on mesh state changed
        _landscapeRightButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            return;
        };

        // Update text
        _landscapeRightButton.text.Update();

        // Create _portraitButton button component
        _portraitButton = syvelin.Unity.Gui.System.CreateButton();

        // Set mesh properties
        _portraitButton.item.name = "_portraitButton";
        _portraitButton.item.transform.parent = _base.item.transform;
        _portraitButton.item.mesh.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);
        _portraitButton.item.mesh.texture = null;

        // Update mesh
        _portraitButton.item.mesh.Update();

        // Update text
        _portraitButton.text.text = msUtility.Translate("Portrait");
        _portraitButton.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        _portraitButton.text.overflow = false;

        // Selection callbacks events
        _portraitButton.item.selectionCallbacks.onClickedCallback +=
            delegate (syvelinSelectionManager.SelectionData oData)
            {
                if (_onChangeRotation != null)
                    _onChangeRotation(this, EMsScreenOrientation.Portrait);

                return;
            };

        // Catch events on mesh state changed
        _portraitButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            return;
        };

        // Update text
        _portraitButton.text.Update();

        // Create _portraitUpsideDown button component
        _portraitUpsideDown = syvelin.Unity.Gui.System.CreateButton();

        // Set mesh properties
        _portraitUpsideDown.item.name = "_portraitUpsideDown";
        _portraitUpsideDown.item.transform.parent = _base.item.transform;
        _portraitUpsideDown.item.mesh.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f);
        _portraitUpsideDown.item.mesh.texture = null;

        // Update mesh
        _portraitUpsideDown.item.mesh.Update();

        // Update text
        _portraitUpsideDown.text.text = msUtility.Translate("Portrait upside down");
        _portraitUpsideDown.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        _portraitUpsideDown.text.overflow = false;

        // Selection callbacks events
        _portraitUpsideDown.item.selectionCallbacks.onClickedCallback +=
            delegate (syvelinSelectionManager.SelectionData oData)
            {
                if (_onChangeRotation != null)
                    _onChangeRotation(this, EMsScreenOrientation.PortraitUpsideDown);

                return;
            };

        // Catch events on mesh state changed
        _portraitUpsideDown.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            return;
        };

        // Update text
        _portraitUpsideDown.text.Update();

        // Set and calculate zHeight of elements
        Vector3 localPosition = Vector3.zero;

        // Only the z component is kept; it is the same 0.001 step that update_presentation puts
        // between the base and its children.
        localPosition.z = -0.001f;

        _zHeight = localPosition.z;

        return;
    }
    
    public void onDestroy()
    {
        // Teardown is forwarded to the base controller.
        _base.onDestroy();

        return;
    }

    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    /// <summary>
    /// A screen change can change sizes that depend on the screen, so the whole layout is
    /// recalculated.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();

        return;
    }

    /// <summary>
    /// The new layer goes to the base and all five children, so culling by layer treats the widget
    /// as one piece.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Set all the mesh's layer
        _base.item.layer = oObj.layer;

        _autoRotationButton.item.layer = oObj.layer;
        _landscapeLeftButton.item.layer = oObj.layer;
        _landscapeRightButton.item.layer = oObj.layer;
        _portraitButton.item.layer = oObj.layer;
        _portraitUpsideDown.item.layer = oObj.layer;

        return;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        // Update presentation
        update_presentation();

        return;
    }

    /// <summary>
    /// Every child gets the same transparency as the base, so the widget fades as a whole.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        _base.item.transparency = transparency;

        _autoRotationButton.item.transparency = transparency;
        _landscapeLeftButton.item.transparency = transparency;
        _landscapeRightButton.item.transparency = transparency;
        _portraitButton.item.transparency = transparency;
        _portraitUpsideDown.item.transparency = transparency;

        return;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {

        return;
    }

    /// <summary>
    /// Splits the base into a 3×3 grid of cells, each a third of the base width and height, and
    /// fills five of them in a cross shape. Positions are measured from the base's top-left corner,
    /// with y going down as negative values.
    /// </summary>
    private void update_presentation()
    {
        // Update row controller
        _autoRotationButton.item.size = new Vector3(_base.item.size.x / 3.0f,
                                    _base.item.size.y / 3.0f);
        _landscapeLeftButton.item.size = new Vector3(_base.item.size.x / 3.0f,
                                    _base.item.size.y / 3.0f);
        _landscapeRightButton.item.size = new Vector3(_base.item.size.x / 3.0f,
                                   _base.item.size.y / 3.0f);
        _portraitButton.item.size = new Vector3(_base.item.size.x / 3.0f,
                                    _base.item.size.y / 3.0f);
        _portraitUpsideDown.item.size = new Vector3(_base.item.size.x / 3.0f,
                                    _base.item.size.y / 3.0f);
        // With the 0.9 × 0.6 example, this gives (0.3, -0.2) for the centre cell. Landscape left
        // goes to (0, -0.2), landscape right to (0.6, -0.2), portrait to the bottom cell (0.3,
        // -0.4) and upside down to the top cell (0.3, 0).
        _autoRotationButton.item.transform.localPosition = new Vector3((_base.item.size.x - _autoRotationButton.item.size.x) / 2.0f,
                                                            -(_base.item.size.y - _autoRotationButton.item.size.y) / 2.0f,
                                                            _base.item.transform.localPosition.z - 0.001f);
        _landscapeLeftButton.item.transform.localPosition = new Vector3(0.0f,
                                                            -(_base.item.size.y - _landscapeLeftButton.item.size.y) / 2.0f,
                                                            _base.item.transform.localPosition.z - 0.001f);
        _landscapeRightButton.item.transform.localPosition = new Vector3(_base.item.size.x - _landscapeRightButton.item.size.x,
                                                            -(_base.item.size.y - _landscapeRightButton.item.size.y) / 2.0f,
                                                            _base.item.transform.localPosition.z - 0.001f);
        _portraitButton.item.transform.localPosition = new Vector3((_base.item.size.x - _portraitButton.item.size.x) / 2.0f,
                                                            -(_base.item.size.y - _portraitButton.item.size.y),
                                                            _base.item.transform.localPosition.z - 0.001f);
        _portraitUpsideDown.item.transform.localPosition = new Vector3((_base.item.size.x - _portraitUpsideDown.item.size.x) / 2.0f,
                                                            0.0f,
                                                            _base.item.transform.localPosition.z - 0.001f);

        // All labels share one font size, 30% of the row height that msUtility returns, whatever
        // the cell size is.
        _autoRotationButton.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        _landscapeLeftButton.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        _landscapeRightButton.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        _portraitButton.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        _portraitUpsideDown.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        // Each label's container matches its cell, so text overflow is measured against a third of
        // the base.
        _autoRotationButton.text.containerSize = _autoRotationButton.item.size;
        _landscapeLeftButton.text.containerSize = _landscapeLeftButton.item.size;
        _landscapeRightButton.text.containerSize = _landscapeRightButton.item.size;
        _portraitButton.text.containerSize = _portraitButton.item.size;
        _portraitUpsideDown.text.containerSize = _portraitUpsideDown.item.size;
        // The text is rebuilt only after the font size and container size are set, so the new
        // values take effect.
        _autoRotationButton.text.Update();
        _landscapeLeftButton.text.Update();
        _landscapeRightButton.text.Update();
        _portraitButton.text.Update();
        _portraitUpsideDown.text.Update();

        return;
    }
}
