/*
 * MonoBehaviour shell for a year calendar. Awake and OnDestroy are forwarded to a controller
 * created with the component and exposed through syvelinController.
 */
using UnityEngine;
using syvelin.Unity;

[RequireComponent(typeof(syvelinGui3dItem))]
public class syvelinGui3dYearCalendarPro : MonoBehaviour
{
	public syvelinIGui3dYearCalendarProController syvelinController
	{
		get {
			return _controller;
		}
	}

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
	private syvelinGui3dYearCalendarProController _controller = new syvelinGui3dYearCalendarProController();
}
