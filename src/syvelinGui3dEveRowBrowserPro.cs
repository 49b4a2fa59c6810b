/*
 * Unity component that creates a browser row controller, turns off IMGUI layout, and passes its
 * Awake and OnDestroy on to the controller.
 */
using UnityEngine;

public class syvelinGui3dEveRowBrowserPro : MonoBehaviour
{
	public syvelinIGui3dEveRowBrowserProController syvelinController
	{
		get
		{
			return _controller;
		}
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

	private syvelinGui3dEveRowBrowserProController _controller = new syvelinGui3dEveRowBrowserProController();
}
