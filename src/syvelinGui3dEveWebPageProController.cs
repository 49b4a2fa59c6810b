/*
 * Builds a web-page panel from three parts: a black, untextured base button, a title-bar button
 * parented under it, and a back-arrow mesh parented under the bar. onAwake creates the bar and
 * arrow, so it must run before title, layout or teardown touch them. Screen changes, size changes
 * and Update all re-run update_presentation, which sizes everything from the row height and camera
 * width. Layer and transparency changes are copied to all three parts. A click on the bar raises
 * onClickBackPopUp with this controller.
 */
using UnityEngine;

public class syvelinGui3dEveWebPageProController : syvelinIGui3dEveWebPageProController, syvelinIGui3dBaseController
{
    public string title
    {
        get
        {
            return _bar.text.text;
        }
        set
        {
            // The new string only reaches the rendered text once Update is called.
            _bar.text.text = value;
            _bar.text.Update();
        }
    }

    public syvelinGui3dEveRowWebPageProEvent onClickBackPopUp
    {
        get { return _onClickBackPopUp; }
        set { _onClickBackPopUp = value; }
    }

    public float zHeight { get { return _zHeight; } }

    public syvelinGui3dButtonProController baseItemRow { get { return _baseItem; } }

    public syvelinIGui3dItem item { get { return _baseItem.item; } }

    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }

    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set { _onClickedCallback = value; }
    }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };

        _baseItem.text.text = "";
        _baseItem.text.Update();

        _baseItem.item.mesh.texture = null;
        _baseItem.item.mesh.color = Color.black;
        _baseItem.item.mesh.Update();

        // Title
        _bar = syvelin.Unity.Gui.System.CreateButton();
        _bar.item.name = "_bar";
        _bar.item.transform.parent = _baseItem.item.transform;
        _bar.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _bar.text.text = "";
        _bar.text.overflow = false;
        _bar.text.Update();
        _bar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
        _bar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBarColor;
        _bar.item.mesh.Update();
        // With no handler subscribed, a click on the bar does nothing.
        _bar.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            if (_onClickBackPopUp != null)
            {
                _onClickBackPopUp(this);
            }
        };

        GameObject goArrowBack = new GameObject("arrowBack");
        goArrowBack.transform.parent = _bar.item.transform;
        _back = new syvelinGui3dMesh();
        _back.Init(goArrowBack);
        _back.gameObject.name = "backArrow";
        _back.color = Color.white;
        _back.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        // The icon atlas entry packs size in x,y and offset in z,w; rotating the UVs by 180 turns
        // the right-pointing arrow into a back arrow.
        Vector4 uv = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
        _back.textureSize = new Vector2(uv.x, uv.y);
        _back.textureOffset = new Vector2(uv.z, uv.w);
        _back.RotateUV(180);
        _back.Update();

        // Matches the bar's z offset of -0.001 that update_presentation applies.
        _zHeight = -0.001f;
    }

    public void onDestroy()
    {
        _back.Term();
        _baseItem.onDestroy();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Chained assignment gives the arrow, the bar and the base item the layer of the object
        // that changed.
        _back.gameObject.layer = _bar.item.layer = _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _back.transparency = _bar.item.transparency = _baseItem.item.transparency = transparency;
    }

    void update_presentation()
    {
        _bar.text.anchor = TextAnchor.MiddleLeft;
        // With a row height h of 1, the font is 0.3 and the text starts 0.4 in from the bar's left
        // edge.
        _bar.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
        _bar.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.4f, 0, 0);
        _bar.text.Update();
        // The bar spans the camera's full world-view width and is one row tall.
        _bar.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow());
        _bar.item.transform.localPosition = new Vector3(0, 0, -0.001f);

        // For h = 1 the arrow is 0.25 by 0.5. It is placed at y = -(1 - 0.5)/2 = -0.25 and z =
        // -0.002, which is 0.001 in front of the bar.
        _back.size = new Vector3(msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow() / 2, 0);
        _back.gameObject.transform.localPosition = new Vector3(0f, -(_bar.item.size.y - _back.size.y) / 2, _bar.item.transform.localPosition.z - 0.001f);
        _back.Update();
    }

    syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
    syvelinIGui3dButtonProController _bar;
    syvelinGui3dMesh _back;
    syvelinGui3dEveRowWebPageProEvent _onClickBackPopUp;
    float _zHeight = 0;

    syvelinGui3dEveRowProEvent _onClickedCallback;
}
