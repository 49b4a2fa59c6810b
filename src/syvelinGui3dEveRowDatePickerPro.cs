/*
 * Unity component wrapping a date picker row controller: Awake disables OnGUI layout and awakens
 * it, OnDestroy tears it down.
 */
using UnityEngine;

public class syvelinGui3dEveRowDatePickerPro : MonoBehaviour
{
	private syvelinGui3dEveRowDatePickerProController _controller = new syvelinGui3dEveRowDatePickerProController();

	public syvelinIGui3dEveRowDatePickerProController syvelinController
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
