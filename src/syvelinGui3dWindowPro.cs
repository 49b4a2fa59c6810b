/*
 * MonoBehaviour shell for a window. Awake and OnDestroy are forwarded to a controller created with
 * the component, and syvelinController exposes it to other code.
 */
using UnityEngine;
using syvelin.Unity;

[RequireComponent(typeof(syvelinGui3dItem))]
public class syvelinGui3dWindowPro : MonoBehaviour
{
	public syvelinIGui3dWindowProController syvelinController
	{
		get {
			return _controller;
		}
	}
	/////////////////////////////////////////////////////////////////////////////// from MonoBehaviour
	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}

	/////////////////////////////////////////////////////////////////////////////// private members
	private syvelinGui3dWindowProController _controller = new syvelinGui3dWindowProController();
}
