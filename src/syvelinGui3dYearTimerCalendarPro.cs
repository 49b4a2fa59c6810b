using UnityEngine;

/// <summary>
/// Unity host component. It only forwards Awake and OnDestroy to its controller, which is created
/// with the component so that syvelinController is never null, even before Awake.
/// </summary>
public class syvelinGui3dYearTimerCalendarPro : MonoBehaviour
{
	/// <summary>
	/// Members
	/// </summary>
	
	private syvelinGui3dYearTimerCalendarProController _controller = new syvelinGui3dYearTimerCalendarProController();
	
	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <value>The item.</value>
	public syvelinIGui3dYearTimerCalendarProController syvelinController {
		get { return _controller; }
	}

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	private void Awake() {
		// This component draws nothing through OnGUI, so Unity's GUI layout pass is turned off.
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy() {
		_controller.onDestroy();
	}
}
