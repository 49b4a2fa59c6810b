/*
 * Builds a countdown widget on top of a wrapped button controller: a background panel holding up
 * to three two-digit fields for hours, minutes and seconds, plus Start and Stop buttons, all
 * created as child buttons in onAwake. onAwake must run before anything else, because the child
 * buttons and their callbacks exist only after it. After that, Update and the screen and size
 * callbacks re-lay out the children through update_presentation. viewMode chooses which digit
 * fields are active, and setTime writes digits only into active fields. Start and Stop toggle
 * isStarted and start or stop a coroutine named "co_Tick" on the MonoBehaviour passed to onAwake.
 */
using UnityEngine;

public class syvelinGui3dEveCountdownProController : syvelinIGui3dEveCountdownProController, syvelinIGui3dBaseController
{
private UnityEngine.MonoBehaviour _behaviour;
private bool isStarted;
/// <summary>
/// Wrapped button that supplies item, text and the base zHeight; every child button is parented to
/// its transform.
/// </summary>
private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
public syvelinIGui3dItem item {get {return _base.item;}}
public syvelinIGui3dMeshText text {get {return _base.text;}}

/// <summary>
/// Adds the children's depth offset to the base height, so with a base of 0 this returns -0.001.
/// </summary>
public float zHeight {get {return _base.zHeight + _zHeight;}}

/// <summary>
/// Runs every frame: the base update comes first, then a full re-layout of the children from the
/// base item's current size.
/// </summary>
public void Update()
{
    _base.Update();
    update_presentation();
}

private syvelinIGui3dButtonProController _hh;
private syvelinIGui3dButtonProController _mm;
private syvelinIGui3dButtonProController _ss;
private syvelinIGui3dButtonProController _stopButton;
private syvelinIGui3dButtonProController _startButton;
private float _zHeight;
private ECountdownType _viewMode;
/// <summary>
/// The setter reads _hh, _mm and _ss, so it needs onAwake to have run first. It only toggles
/// isActive; sizes and positions change on the next update_presentation. A value outside the three
/// cases stores the mode but leaves field activity unchanged.
/// </summary>
public ECountdownType viewMode
{
	set
	{
		_viewMode = value;
		switch(value)
		{
		case ECountdownType.hh_mm_ss:
			_hh.item.isActive = true;
			_mm.item.isActive = true;
			_ss.item.isActive = true;
			break;
		case ECountdownType.mm_ss:
			_hh.item.isActive = false;
			_mm.item.isActive = true;
			_ss.item.isActive = true;
			break;
		case ECountdownType.ss:
			_hh.item.isActive = false;
			_mm.item.isActive = false;
			_ss.item.isActive = true;
			break;
		}
	}
		
	get { return _viewMode; }
}
	
private syvelinGui3dEveRowCountdownProEvent _onEndTime;
public syvelinGui3dEveRowCountdownProEvent onEndTime
{
    get { return _onEndTime; }
    set { _onEndTime = value; }
}

private System.TimeSpan _time;
/// <summary>
/// Setting this stores the value and shows it without starting the countdown; the stored value is
/// what the Start button later counts from.
/// </summary>
public System.TimeSpan time
{
	set
	{
		_time = value;
		setTime(_time, false);
	}
	get { return _time; }
}

public void onAwake(UnityEngine.MonoBehaviour behaviour)
{
	_behaviour = behaviour;
		
	_base.onAwake(behaviour);
	// onGfxState has an empty body, so the base and digit fields get no custom highlight.
	_base.onGfxStateCallback += onGfxState;
	item.onScreenChangedCallback += onScreenChanged;
	item.onLayerChangedCallback += onLayerChanged;
	item.onSizeChangedCallback += onSizeChanged;
	item.onTransparencyCallback += onTransparencyChanged;
    	
	item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
	item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
	
	text.anchor = TextAnchor.MiddleLeft;
	text.text = "";
	text.Update();
	
	Vector3 oA = Vector3.zero;
	
	// oA is used only for this z offset, which becomes _zHeight at the end of onAwake.
	oA.z = -0.001f;

	_hh = syvelin.Unity.Gui.System.CreateButton();
	_hh.item.name = "_hh";
	_hh.item.transform.parent = _base.item.transform;
	_hh.onGfxStateCallback += onGfxState;
	_hh.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
	_hh.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
	_hh.item.mesh.cornerMask = 15;
	_hh.item.mesh.cornerRadius = 0.02f;
	_hh.item.mesh.cornerResolution = 20;
	_hh.text.text = "00";
	_hh.text.Update();
	
	_mm = syvelin.Unity.Gui.System.CreateButton();
	_mm.item.name = "_mm";
	_mm.item.transform.parent = _base.item.transform;
	_mm.onGfxStateCallback += onGfxState;
	_mm.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
	_mm.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
	_mm.item.mesh.cornerMask = 15;
	_mm.item.mesh.cornerRadius = 0.02f;
	_mm.item.mesh.cornerResolution = 20;
	_mm.text.text = "00";
	_mm.text.Update();

	_ss = syvelin.Unity.Gui.System.CreateButton();
	_ss.item.name = "_ss";
	_ss.item.transform.parent = _base.item.transform;
	_ss.onGfxStateCallback += onGfxState;
	_ss.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
	_ss.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
	_ss.item.mesh.cornerMask = 15;
	_ss.item.mesh.cornerRadius = 0.02f;
	_ss.item.mesh.cornerResolution = 20;
	_ss.text.text = "00";
	_ss.text.Update();

	_stopButton = syvelin.Unity.Gui.System.CreateButton();
	_stopButton.item.name = "_stopButton";
	_stopButton.item.transform.parent = _base.item.transform;
	// The Stop button's highlight reacts only while running, so it looks inert while stopped.
	_stopButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		if(isStarted == false) return;
		
		switch(eState)
		{
		case syvelinGui3dButtonProController.EGfxState.Selected:
			_stopButton.item.mesh.texture = null;
			_stopButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			
			break;
		default:
			_stopButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			_stopButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			break;
		}
	};
	// Stop halts the coroutine by name and shows zero but leaves _time as it was, so a later Start
	// counts again from the stored time.
	_stopButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
	{
		if(isStarted == false) return;
		
		isStarted = false;
		_behaviour.StopCoroutine("co_Tick");
		setTime(System.TimeSpan.Zero, false);
	};
	_stopButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
	_stopButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
	_stopButton.text.text = msUtility.Translate("Stop");
	_stopButton.text.anchor = TextAnchor.MiddleCenter;
	_stopButton.item.mesh.cornerMask = 15;
	_stopButton.item.mesh.cornerRadius = 0.02f;
	_stopButton.item.mesh.cornerResolution = 20;
	
	_startButton = syvelin.Unity.Gui.System.CreateButton();
	_startButton.item.name = "_startButton";
	_startButton.item.transform.parent = _base.item.transform;
	// Mirror of Stop: the Start button highlights only while the countdown is stopped.
	_startButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		if(isStarted == true) return;
		
		switch(eState)
		{
		case syvelinGui3dButtonProController.EGfxState.Selected:
			_startButton.item.mesh.texture = null;
			_startButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			
			break;
		default:
			_startButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			_startButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			break;
		}
	};
	// Start stops any co_Tick still running before calling setTime, so at most one tick coroutine
	// is started from here, seeded with the stored _time.
	_startButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
	{
		if(isStarted == true) return;
		
		isStarted = true;
		_behaviour.StopCoroutine("co_Tick");
		setTime(_time, true);
	};
	_startButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
	_startButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
	_startButton.text.text = msUtility.Translate("Start");
	_startButton.text.anchor = TextAnchor.MiddleCenter;
	_startButton.item.mesh.cornerMask = 15;
	_startButton.item.mesh.cornerRadius = 0.02f;
	_startButton.item.mesh.cornerResolution = 20;

	_zHeight = oA.z;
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
	// Keeps every child on the same render layer as the base object after it moves.
	_hh.item.layer = _mm.item.layer = _ss.item.layer = _startButton.item.layer = _stopButton.item.layer = oObj.layer;
}

private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
{
	update_presentation();
}

private void onTransparencyChanged(float transparency)
{
	_hh.item.transparency = _mm.item.transparency = _ss.item.transparency = _startButton.item.transparency = _stopButton.item.transparency = transparency;
}

private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
{
}

private void update_presentation()
{
	// Tiles the background texture vertically in proportion to how many row heights fit in the
	// item.
	_base.item.mesh.textureSize = new Vector2(1f, _base.item.size.y/msUtility.CalculateHeightRow(0));

	// Digit fields take the top half of the panel's height and split its width evenly from local x
	// 0. For example, with a width of 3 in hh_mm_ss, each field is 1 wide at x 0, 1 and 2.
	// Inactive fields keep their last size and position.
	switch(_viewMode)
	{
		case ECountdownType.hh_mm_ss:
			_hh.item.size = new Vector3(_base.item.size.x/3, _base.item.size.y/2);
			_hh.item.transform.localPosition = new Vector3(0,0,-0.001f);
			_hh.item.mesh.scale = msUtility.CalculateScale(_hh.item.size, .75f);
			_hh.item.mesh.textureSize = new Vector2(1f, _hh.item.size.y/msUtility.CalculateHeightRow(0));
			_hh.item.mesh.Update();
			_hh.text.fontSize = msUtility.CalculateFontSize(_hh.item.size, msUtility.EFontSize.medium, 1.0f);
			_hh.text.Update();
			
			_mm.item.size = new Vector3(_base.item.size.x/3, _base.item.size.y/2);
			_mm.item.transform.localPosition = new Vector3(_hh.item.size.x,0,-0.001f);
			_mm.item.mesh.scale = msUtility.CalculateScale(_mm.item.size, .75f);
			_mm.item.mesh.textureSize = new Vector2(1f, _mm.item.size.y/msUtility.CalculateHeightRow(0));
			_mm.item.mesh.Update();
			_mm.text.fontSize = msUtility.CalculateFontSize(_mm.item.size, msUtility.EFontSize.medium, 1.0f);
			_mm.text.Update();
			
			_ss.item.size = new Vector3(_base.item.size.x/3, _base.item.size.y/2);
			_ss.item.transform.localPosition = new Vector3(_mm.item.transform.localPosition.x + _mm.item.size.x,0,-0.001f);
			_ss.item.mesh.scale = msUtility.CalculateScale(_ss.item.size, .75f);
			_ss.item.mesh.textureSize = new Vector2(1f, _ss.item.size.y/msUtility.CalculateHeightRow(0));
			_ss.item.mesh.Update();
			_ss.text.fontSize = msUtility.CalculateFontSize(_ss.item.size, msUtility.EFontSize.medium, 1.0f);
			_ss.text.Update();
			break;
		case ECountdownType.mm_ss:
			_mm.item.size = new Vector3(_base.item.size.x/2, _base.item.size.y/2);
			_mm.item.transform.localPosition = new Vector3(0,0,-0.001f);
			_mm.item.mesh.scale = msUtility.CalculateScale(_mm.item.size, .75f);
			_mm.item.mesh.textureSize = new Vector2(1f, _mm.item.size.y/msUtility.CalculateHeightRow(0));
			_mm.item.mesh.Update();
			_mm.text.fontSize = msUtility.CalculateFontSize(_mm.item.size, msUtility.EFontSize.medium, 1.0f);
			_mm.text.Update();
			
			_ss.item.size = new Vector3(_base.item.size.x/2, _base.item.size.y/2);
			_ss.item.transform.localPosition = new Vector3(_mm.item.transform.localPosition.x + _mm.item.size.x, 0,-0.001f);
			_ss.item.mesh.scale = msUtility.CalculateScale(_ss.item.size, .75f);
			_ss.item.mesh.textureSize = new Vector2(1f, _ss.item.size.y/msUtility.CalculateHeightRow(0));
			_ss.item.mesh.Update();
			_ss.text.fontSize = msUtility.CalculateFontSize(_ss.item.size, msUtility.EFontSize.medium, 1.0f);
			_ss.text.Update();
			break;
		case ECountdownType.ss:
			_ss.item.size = new Vector3(_base.item.size.x, _base.item.size.y/2);
			_ss.item.transform.localPosition = new Vector3(0, 0, -0.001f);
			_ss.item.mesh.scale = msUtility.CalculateScale(_ss.item.size, .75f);
			_ss.item.mesh.textureSize = new Vector2(1f, _ss.item.size.y/msUtility.CalculateHeightRow(0));
			_ss.item.mesh.Update();
			_ss.text.fontSize = msUtility.CalculateFontSize(_ss.item.size, msUtility.EFontSize.medium, 1.0f);
			_ss.text.Update();
			break;
	}
	
	// Each button is width/2.3 wide and height/8 tall and sits below the panel's half height. Its
	// x, (width/2 - buttonWidth)/2, centres it in the left half. For example, width 2.3 gives a
	// button width of 1 and an x of 0.075.
	_startButton.item.size = new Vector3(_base.item.size.x/2.3f, _base.item.size.y/8);
	_startButton.item.transform.localPosition = new Vector3((_base.item.size.x/2 - _startButton.item.size.x)/2,-_base.item.size.y/2 - _startButton.item.size.y,-0.001f);
	_startButton.text.fontSize = msUtility.CalculateFontSize(_startButton.item.size, msUtility.EFontSize.large, 1.0f);
	_startButton.text.Update();
	
	_stopButton.item.size = _startButton.item.size;
	// Shifting by half the panel width puts Stop in the matching spot of the right half.
	_stopButton.item.transform.localPosition = new Vector3(_startButton.item.transform.localPosition.x + _base.item.size.x/2,-_base.item.size.y/2 - _stopButton.item.size.y,-0.001f);
	_stopButton.text.fontSize = msUtility.CalculateFontSize(_stopButton.item.size, msUtility.EFontSize.large, 1.0f);
	_stopButton.text.Update();
}

/// <summary>
/// Writes the Hours, Minutes and Seconds components of the span, not their totals, so a span of 1
/// day and 2 hours shows "02" in the hours field. Fields that are not active are skipped.
/// </summary>
public void setTime(System.TimeSpan time, bool start)
{
	if(_hh.item.isActive == true)
	{
		_hh.text.text = time.Hours.ToString("D2");
		_hh.text.Update();
	}
	
	if(_mm.item.isActive == true)
	{
		_mm.text.text = time.Minutes.ToString("D2");
		_mm.text.Update();
	}
	
	if(_ss.item.isActive == true)
	{
		_ss.text.text = time.Seconds.ToString("D2");
		_ss.text.Update();
	}
	
	if(start == true)
	{
		// The span is passed as the coroutine's argument. This method does not stop an earlier
		// co_Tick itself; the Start handler does that before calling it.
		_behaviour.StartCoroutine("co_Tick", time);
		isStarted = true;
	}
	
	// Reaching zero marks the widget stopped, so Stop is ignored and Start is accepted again.
	if(time == System.TimeSpan.Zero)
	{
		isStarted = false;
	}
}
}
