/*
 * Unity component that hands the Camera on its own GameObject to a blur controller in Awake and
 * releases the controller in OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dCameraBlur : MonoBehaviour
{
	public syvelinIGui3dCameraBlurController syvelinController
	{
		get
		{
			return this._controller;
		}
	}
	private void Awake()
	{
		this._controller.onAwake(base.GetComponent<Camera>());
	}
	private void OnDestroy()
	{
		this._controller.onDestroy();
	}
	private syvelinGui3dCameraBlurController _controller = new syvelinGui3dCameraBlurController();
}
