using UnityEngine;

/// <summary>
/// Component wrapper that owns the chart info controller and forwards Awake and OnDestroy to it.
/// </summary>
public class syvelinGui3dEveChartInfoPro : MonoBehaviour
{
	private syvelinGui3dEveChartInfoProController _controller = new syvelinGui3dEveChartInfoProController();

	public syvelinIGui3dEveChartInfoProController syvelinController { get { return _controller; } }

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
