/*
 * Unity component wrapping a chart row controller: Awake disables OnGUI layout and awakens it,
 * OnDestroy tears it down.
 */
using UnityEngine;

public class syvelinGui3dEveRowChartPro : MonoBehaviour
{
	private syvelinGui3dEveRowChartProController _controller = new syvelinGui3dEveRowChartProController();

	public syvelinIGui3dEveRowChartProController syvelinController
	{
		get { return _controller; }
	}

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
