/*
 * Builds a loader panel: a MonoBehaviour owns a controller and forwards Unity's Awake and
 * OnDestroy to it. The controller wraps a button controller as its base, styles it with the skin's
 * background colour and texture, and anchors its text at the upper centre. It also creates a
 * slider as a child of the base item and hides both of the slider's meshes. Screen and size
 * changes trigger a new layout. Layer and transparency changes are copied to the slider.
 */
using UnityEngine;

public class syvelinGui3dEveLoginLoaderPro : MonoBehaviour
{
	public syvelinIGui3dEveLoginLoaderProController syvelinController { get { return _controller; } }


    private syvelinGui3dEveLoginLoaderProController _controller = new syvelinGui3dEveLoginLoaderProController();


	/// <summary>
	/// Turning off useGUILayout skips Unity's OnGUI layout pass for this behaviour. The controller
	/// already exists from the field initializer, so it can be woken here.
	/// </summary>
	void Awake()
	{
		useGUILayout = false;
		
		_controller.onAwake(this);
	}
	
	
	void OnDestroy()
	{
        _controller.onDestroy();		
	}
}

public class syvelinGui3dEveLoginLoaderProController : syvelinIGui3dEveLoginLoaderProController, syvelinIGui3dBaseController
{
    #region var
    private syvelinIGui3dSliderProController _slider;
    /// <summary>
    /// Extra depth added on top of the base's zHeight. onAwake sets it to -0.001, the same z the
    /// slider is placed at.
    /// </summary>
    private float _zHeight = 0;
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    #endregion

    #region get/set
    public syvelinIGui3dSliderProController Slider { get { return _slider; } }
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    /// <summary>
    /// Combined depth of the base plus the slider offset, for callers stacking items in front of
    /// this one.
    /// </summary>
    public float zHeight { get { return (_base.zHeight + _zHeight); } }
    public string label { get { return _base.text.text; } set { _base.text.text = value; } }
    #endregion

    #region method
    public void Update()
    {
        _base.Update();

        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;

        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

        _base.text.overflow = false;
        _base.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;
        _base.text.Update();

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
                
        text.anchor = TextAnchor.UpperCenter;		
	    text.text = "";
	    text.Update();
		
		Vector3 oPos = Vector3.zero;
        oPos.z = -0.001f;
        
        _slider = syvelin.Unity.Gui.System.CreateSlider();
        _slider.item.transform.parent = _base.item.transform;
        // Both slider meshes are marked empty and the handle is made non-interactive, so the
        // slider draws nothing and takes no input here.
        _slider.handler.item.mesh.isEmpty = true;
        _slider.item.mesh.isEmpty = true;
        _slider.handler.item.isInteractive = false;
        
        _zHeight = oPos.z;
    }
    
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
        _slider.item.layer = oObj.layer;
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    
    private void onTransparencyChanged(float transparency)
    {
        _slider.item.transparency = transparency;
    }
    
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }
    
    private void update_presentation()
    {        
        // Example: with a base size of (4, 2), the text is offset 0.125 down. The slider becomes
        // (4, 1) and sits at ((4-4)/2, -(2-1), -0.001) = (0, -1, -0.001), which fills the lower
        // half just in front of the base.
        _base.text.fontSize = msUtility.CalculateHeightRow(0) * 0.2f;
        _base.text.offset = new Vector3(0, -_base.item.size.y / 16);

        _slider.item.size = new Vector3(_base.item.size.x, _base.item.size.y / 2);
        _slider.item.transform.localPosition = new Vector3((_base.item.size.x - _slider.item.size.x) / 2, -(_base.item.size.y - _slider.item.size.y), -0.001f);
    }
    
    /// <summary>
    /// Replaces the panel text and calls Update so the new message is laid out at once.
    /// </summary>
    public void setInfo(string message)
    {
        _base.text.text = message;
        _base.text.Update();
    }
    #endregion
}
