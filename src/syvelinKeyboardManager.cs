/*
 * Component that owns one keyboard controller, exposes it through an interface property, and
 * forwards Awake and every frame's Update to it; a coroutine asks the controller to open the
 * keyboard after a three-second wait.
 */
using UnityEngine;
using System.Collections;

public class syvelinKeyboardManager : MonoBehaviour 
{
	private syvelinKeyboardManagerController _controller    = new syvelinKeyboardManagerController( );
	
	//!@brief property syvelinController
	public syvelinIKeyboardManagerController syvelinController { get { return _controller; } }
	
	void Awake( )
	{
		useGUILayout = false;
		_controller.onAwake( this );
	}
	
	void Update( )
	{
		_controller.onUpdate( );
	}
	
	System.Collections.IEnumerator co_open_keyboard( )
	{
		yield return new WaitForSeconds( 3.0f );
		
		_controller.OpenKeyboardFromCoroutine( );
	}
	
}
