/*
 * Wraps a button controller as a solid red bar that reads "Recording..." and also holds the two
 * colors and the animation flag the recording bar component uses to make it blink. onAwake runs
 * the button's setup first, then hooks the item's screen, layer, size and transparency callbacks
 * and styles the text and mesh. Update runs the button's update each frame before
 * update_presentation. zHeight adds a depth offset to the button's own value, and that offset
 * stays zero until onAwake has run.
 */
using UnityEngine;

public class syvelinGui3dEveLogBarProController : syvelinIGui3dEveLogBarProController
{
    #region Variables

    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    private float _zHeight = 0;

    /// <summary>
    /// The recording bar component reads these fields. While isAnimated is true it blends the mesh
    /// from colorA toward colorB; otherwise it just paints colorA.
    /// </summary>
    private Color _colorA = Color.white;
    private Color _colorB = Color.black;
    private bool _isAnimated = true;

    #endregion Variables

    #region Properties

    public Color colorA { get { return _colorA; } set { _colorA = value; } }
    public Color colorB { get { return _colorB; } set { _colorB = value; } }

    public bool isAnimated { get { return _isAnimated; } set { _isAnimated = value; } }

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }

    public float zHeight { get { return _base.zHeight + _zHeight; } }

    #endregion Properties

    #region MonoBehaviour Functions

    public void Update()
    {
        _base.Update();

        update_presentation();
    }

    #endregion MonoBehaviour Functions

    #region Public Base Functions

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        #region Text

        text.text = "Recording...";
        // The font size is a quarter of the row height that msUtility computes for row 0.
        text.fontSize = msUtility.CalculateHeightRow(0) * 0.25f;
        text.anchor = TextAnchor.MiddleCenter;
        text.Update();

        #endregion Text

        #region Mesh

        // The texture is removed so the mesh is a plain red fill. The recording bar component
        // later sets the mesh color to colorA or to the blink color.
        item.mesh.texture = null;
        item.mesh.color = Color.red;
        item.mesh.Update();

        Vector3 size = Vector3.zero;

        //Z
        size.z = -0.001f * 1f;

        #endregion Mesh

        _zHeight = size.z;

    }
    public void onDestroy()
    {
        _base.onDestroy();
    }
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    void onTransparencyChanged(float transparency)
    {
    }
    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    #endregion Public Base Functions

    #region Private Functions

    void update_presentation()
    {
        
    }
    #endregion Private Functions
}
