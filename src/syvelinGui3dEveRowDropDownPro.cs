/*
 * Unity component wrapping a drop-down row controller: Awake disables OnGUI layout and awakens it,
 * OnDestroy tears it down.
 */
using UnityEngine;

public class syvelinGui3dEveRowDropDownPro : MonoBehaviour
{
	private syvelinGui3dEveRowDropDownProController _controller = new syvelinGui3dEveRowDropDownProController();

	public syvelinIGui3dEveRowDropDownProController syvelinController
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
