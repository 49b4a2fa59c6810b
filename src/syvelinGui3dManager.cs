/*
 * Scene-wide registry. On Awake it registers itself as the global gui3dManager, looks up one
 * GameObject per widget type by exact name, and caches that object's widget component. Each public
 * property then returns the controller of the cached component through its interface, so callers
 * reach every widget controller from one place. The properties only work after Awake has run and
 * every named object was found.
 */
using UnityEngine;

public partial class syvelinGui3dManager : MonoBehaviour {
    //- Gui
	private syvelinGui3dButton _gui3dButton;
	/// <summary>
	/// Each field caches the widget component found in Awake on the GameObject with the matching
	/// name.
	/// </summary>
	private syvelinGui3dButtonImage _gui3dButtonImage;
	private syvelinGui3dButtonOnOff _gui3dButtonOnOff;
	private syvelinGui3dListText _gui3dListText;
	private syvelinGui3dListKeyValue _gui3dListKeyValue;
	private syvelinGui3dSlider _gui3dSlider;
	private syvelinGui3dProceduralRect _gui3dProceduralRect;
	private syvelinGui3dListOfObjects _gui3dListOfObjects;
	private syvelinGui3dDialogMessage _gui3dDialogMessage;
	private syvelinGui3dWebView _gui3dWebView;
    /// <summary>
    /// The Pro widget fields follow the same pattern, one component per widget type.
    /// </summary>
    private syvelinGui3dBarGraphPro _gui3dBarGraphPro;
    private syvelinGui3dButtonMatrixPro _gui3dButtonMatrixPro;
    private syvelinGui3dListOfMultipleObjectsPro _gui3dListOfMultipleObjectsPro;
    private syvelinGui3dProgressBarPro _gui3dProgressBarPro;
    /// <summary>
    /// This field's name differs from the GameObject name it is filled from.
    /// </summary>
    private syvelinGui3dCircleProgressBarPro _guid3dCircleProgressBarPro;
    private syvelinGui3dCurvePathPro _gui3dCurvePathPro;
    private syvelinGui3dCurve3dPro _gui3dCurve3dPro;
    private syvelinGui3dScatterPlotPro _gui3dScatterPlotPro;
    private syvelinGui3dWheelMenuPro _gui3dWheelMenuPro;
    private syvelinGui3dTimelinePro _gui3dTimelinePro;
    private syvelinGui3dPickerWheelPro _gui3dPickerWheelPro;
    private syvelinGui3dDashBoardPro _gui3dDashBoardPro;
    /// <summary>
    /// The last cached component, filled by the final lookup in Awake.
    /// </summary>
    private syvelinGui3dListOfObjectsPro _gui3dListOfObjectsPro;
    
	//-
    private void Awake() {
        // Registered before the lookups, so the global reference is set even if a later lookup
        // throws.
        syvelin.Unity.Gui.gui3dManager = this;
		// GameObject.Find returns only active objects and gives null when nothing matches. In that
		// case GetComponent throws, and every field after it stays unset.
		_gui3dButton = GameObject.Find("_gui3dButton").GetComponent<syvelinGui3dButton>();
        _gui3dButtonImage = GameObject.Find("_gui3dButtonImage").GetComponent<syvelinGui3dButtonImage>();
		_gui3dButtonOnOff = GameObject.Find("_gui3dButtonOnOff").GetComponent<syvelinGui3dButtonOnOff>();
        _gui3dListText = GameObject.Find("_gui3dListText").GetComponent<syvelinGui3dListText>();
		_gui3dListKeyValue = GameObject.Find("_gui3dListKeyValue").GetComponent<syvelinGui3dListKeyValue>();
		_gui3dProceduralRect = GameObject.Find("_gui3dProceduralRect").GetComponent<syvelinGui3dProceduralRect>();
		_gui3dSlider = GameObject.Find("_gui3dSlider").GetComponent<syvelinGui3dSlider>();
		_gui3dListOfObjects = GameObject.Find("_gui3dListOfObjects").GetComponent<syvelinGui3dListOfObjects>();
		_gui3dDialogMessage = GameObject.Find("_gui3dDialogMessage").GetComponent<syvelinGui3dDialogMessage>();
		_gui3dWebView = GameObject.Find("_gui3dWebView").GetComponent<syvelinGui3dWebView>();
        // Find returns a single match, so each of these names must be unique among the active
        // objects in the scene.
        _gui3dBarGraphPro = GameObject.Find("_gui3dBarGraphPro").GetComponent<syvelinGui3dBarGraphPro>();
        _gui3dButtonMatrixPro = GameObject.Find("_gui3dButtonMatrixPro").GetComponent<syvelinGui3dButtonMatrixPro>();
        _gui3dListOfMultipleObjectsPro = GameObject.Find("_gui3dListOfMultipleObjectsPro").GetComponent<syvelinGui3dListOfMultipleObjectsPro>();
        _gui3dProgressBarPro = GameObject.Find("_gui3dProgressBarPro").GetComponent<syvelinGui3dProgressBarPro>();
        // Looked up under the _gui3dCircleProgressBarPro name, but cached in
        // _guid3dCircleProgressBarPro.
        _guid3dCircleProgressBarPro = GameObject.Find("_gui3dCircleProgressBarPro").GetComponent<syvelinGui3dCircleProgressBarPro>();
        _gui3dCurvePathPro = GameObject.Find("_gui3dCurvePathPro").GetComponent<syvelinGui3dCurvePathPro>();
        _gui3dCurve3dPro = GameObject.Find("_gui3dCurve3dPro").GetComponent<syvelinGui3dCurve3dPro>();
        _gui3dScatterPlotPro = GameObject.Find("_gui3dScatterPlotPro").GetComponent<syvelinGui3dScatterPlotPro>();
        _gui3dWheelMenuPro = GameObject.Find("_gui3dWheelMenuPro").GetComponent<syvelinGui3dWheelMenuPro>();
        _gui3dTimelinePro = GameObject.Find("_gui3dTimelinePro").GetComponent<syvelinGui3dTimelinePro>();
        _gui3dPickerWheelPro = GameObject.Find("_gui3dPickerWheelPro").GetComponent<syvelinGui3dPickerWheelPro>();
        _gui3dDashBoardPro = GameObject.Find("_gui3dDashBoardPro").GetComponent<syvelinGui3dDashBoardPro>();
        // If any earlier lookup threw, this field remains null.
        _gui3dListOfObjectsPro = GameObject.Find("_gui3dListOfObjectsPro").GetComponent<syvelinGui3dListOfObjectsPro>();
    }

	//-
	public syvelinIGui3dButtonController syvelinButton { get { return _gui3dButton.syvelinController; } }
    /// <summary>
    /// Each property reads syvelinController from the cached component on every call, so it fails
    /// if Awake left that field null.
    /// </summary>
    public syvelinIGui3dButtonImageController syvelinButtonImage { get { return _gui3dButtonImage.syvelinController; } }
	public syvelinIGui3dButtonOnOffController syvelinButtonOnOff { get { return _gui3dButtonOnOff.syvelinController; } }
	public syvelinIGui3dListTextController syvelinListText { get { return _gui3dListText.syvelinController; } }
	public syvelinIGui3dListKeyValueController syvelinListKeyValue { get { return _gui3dListKeyValue.syvelinController; } }
	public syvelinIGui3dSliderController syvelinSlider { get { return _gui3dSlider.syvelinController; } }
	public syvelinIGui3dProceduralRectController syvelinProceduralRect { get { return _gui3dProceduralRect.syvelinController; } }
	public syvelinIGui3dListOfObjectsController syvelinListOfObjects { get { return _gui3dListOfObjects.syvelinController; } }
	public syvelinIGui3dDialogMessageController syvelinDialogMessage { get { return _gui3dDialogMessage.syvelinController; } }
	public syvelinIGui3dWebViewController syvelinWebView { get { return _gui3dWebView.syvelinController; } }
    /// <summary>
    /// The Pro properties return interface types, which exposes only what each controller interface
    /// declares.
    /// </summary>
    public syvelinIGui3dBarGraphProController syvelinBarGraphPro { get { return _gui3dBarGraphPro.syvelinController; } }
    public syvelinIGui3dButtonMatrixProController syvelinButtonMatrixPro { get { return _gui3dButtonMatrixPro.syvelinController; } }
    public syvelinIGui3dListOfMultipleObjectsProController syvelinListOfMultipleObjectsPro { get { return _gui3dListOfMultipleObjectsPro.syvelinController; } }
    public syvelinIGui3dProgressBarProController syvelinProgressBarPro { get { return _gui3dProgressBarPro.syvelinController; } }
    /// <summary>
    /// Reads the _guid3dCircleProgressBarPro field filled from the _gui3dCircleProgressBarPro
    /// object.
    /// </summary>
    public syvelinIGui3dCircleProgressBarProController syvelinCircleProgressBarPro { get { return _guid3dCircleProgressBarPro.syvelinController; } }
    public syvelinIGui3dCurvePathProController syvelinCurvePathPro { get { return _gui3dCurvePathPro.syvelinController; } }
    public syvelinIGui3dCurve3dProController syvelinCurve3dPro { get { return _gui3dCurve3dPro.syvelinController; } }
    public syvelinIGui3dScatterPlotProController syvelinScatterPlotPro { get { return _gui3dScatterPlotPro.syvelinController; } }
    public syvelinIGui3dWheelMenuProController syvelinWheelMenuPro { get { return _gui3dWheelMenuPro.syvelinController; } }
    public syvelinIGui3dTimelineProController syvelinTimelinePro { get { return _gui3dTimelinePro.syvelinController; } }
    public syvelinIGui3dPickerWheelProController syvelinPickerWheelPro { get { return _gui3dPickerWheelPro.syvelinController; } }
    public syvelinIGui3dDashBoardProController syvelinDashBoardPro { get { return _gui3dDashBoardPro.syvelinController; } }
    /// <summary>
    /// The last accessor; like the others, it does no lookup of its own and relies entirely on
    /// Awake.
    /// </summary>
    public syvelinIGui3dListOfObjectsProController syvelinListOfObjectsPro { get { return _gui3dListOfObjectsPro.syvelinController; } }
}
