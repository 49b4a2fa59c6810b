/*
 * MonoBehaviour shell for a drop-down item: it builds its controller on Awake, tears it down on
 * OnDestroy and exposes it through the interface.
 */
using UnityEngine;

public class syvelinGui3dDropDownItemPro : MonoBehaviour
{
	public syvelinIGui3dDropDownItemProController	syvelinController	{ get { return _controller; } }

	private syvelinGui3dDropDownItemProController	_controller		= new syvelinGui3dDropDownItemProController();
	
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
