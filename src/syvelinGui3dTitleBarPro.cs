/*
 * MonoBehaviour shell that creates its title bar controller when built, passes Awake and OnDestroy
 * to it, and exposes it as syvelinController.
 */
using UnityEngine;

public class syvelinGui3dTitleBarPro : MonoBehaviour
{
	/*
	 * syvelinIGui3dBaseController
	 */
	public syvelinIGui3dTitleBarProController syvelinController
	{
		get { return _controller; }
	}

	/*
	 * Impl. MonoBehaviour
	 */
	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}

	private syvelinGui3dTitleBarProController _controller = new syvelinGui3dTitleBarProController();
}
