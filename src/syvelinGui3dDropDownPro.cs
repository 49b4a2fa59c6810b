/*
 * MonoBehaviour shell for the drop-down: it builds its controller on Awake, tears it down on
 * OnDestroy and exposes it through the interface.
 */
using UnityEngine;

public class syvelinGui3dDropDownPro : MonoBehaviour
{
	public syvelinIGui3dDropDownProController syvelinController	{ get { return _controller; } }

	private syvelinGui3dDropDownProController	_controller	= new syvelinGui3dDropDownProController();
	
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
