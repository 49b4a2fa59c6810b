using UnityEngine;

/// <summary>
/// Component wrapper that owns the square check box controller and forwards Awake and OnDestroy to it.
/// </summary>
public class syvelinGui3dEveCheckBoxSquarePro : MonoBehaviour
{
	private syvelinGui3dEveCheckBoxSquareProController _controller = new syvelinGui3dEveCheckBoxSquareProController();

	public syvelinIGui3dEveCheckBoxSquareProController syvelinController { get { return _controller; } }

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
