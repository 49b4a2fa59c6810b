using UnityEngine;

/// <summary>
/// Component wrapper that owns the bar graph row controller and forwards Awake and OnDestroy to it.
/// </summary>
public class syvelinGui3dEveBarGraphRowPro : MonoBehaviour
{
	private syvelinGui3dEveBarGraphRowProController _controller = new syvelinGui3dEveBarGraphRowProController();

	public syvelinIGui3dEveRowBarGraphProController syvelinController { get { return _controller; } }

	private void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
