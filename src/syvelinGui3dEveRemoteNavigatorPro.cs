/*
 * Hosts a navigator controller on a Unity object, handing itself to it on Awake and notifying it
 * on destroy. Two coroutines work on the controller's state: one eases the joystick element into
 * place over a fixed time, and the other fires the command callback once, then repeats it at a
 * positive interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRemoteNavigatorPro : MonoBehaviour 
{	
	//////////////////////////////
#region CONTROLLER
	//////////////////////////////
	private syvelinGui3dEveRemoteNavigatorProController _controller		= new syvelinGui3dEveRemoteNavigatorProController();
	public syvelinIGui3dEveRemoteNavigatorProController syvelinController
	{
		get { return _controller; }
	}
	//////////////////////////////

	// --- MONO ---
	void Awake()
	{
		useGUILayout = false;
		_controller.onAwake( this );
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}			
	//////////////////////////////
#endregion
	//////////////////////////////

	//////////////////////////////
#region MEMBER_VARIABLES
	//////////////////////////////
	private float ms_init_pos_time 		= 0.15f;
	//////////////////////////////
#endregion
	//////////////////////////////

	//////////////////////////////
#region METHODS
	//////////////////////////////
	private IEnumerator co_InitPose()
	{		
		float time, delta;
		time = delta = 0.0f;
		Vector3 startPos = _controller.joystick.item.transform.localPosition;	
		
		while ( delta <= 1)
		{
			time += Time.deltaTime;
			// Fraction of the 0.15 s ease; for example, 0.075 s gives 0.5, and the loop ends once
			// it passes 1.
			delta = time/ms_init_pos_time;

			// The target offsets x by half the width gap and y by minus half the height gap, and
			// keeps z.
			_controller.joystick.item.transform.localPosition = Vector3.Lerp(startPos, 
				new Vector3( ( _controller.item.size.x - _controller.joystick.item.size.x ) / 2.0f, 
					-(_controller.item.size.y - _controller.joystick.item.size.y ) / 2.0f, 
					_controller.joystick.item.transform.localPosition.z ), delta );
			
			yield return null;
		}
		yield return null;
	}

	private IEnumerator co_SendCommand( ENavigatorCommand command )
	{
		if ( _controller.onCommandCallback != null )
			_controller.onCommandCallback( _controller, command );	

		yield return new WaitForSeconds( _controller.getCommandTime( command ) );

		// A zero or negative interval stops after the single call; otherwise this loops until the
		// coroutine is stopped.
		if ( _controller.getCommandTime( command ) > 0 )
		while ( true )
		{
			if ( _controller.onCommandCallback != null )
				_controller.onCommandCallback( _controller, command );
			
			yield return new WaitForSeconds( _controller.getCommandTime( command ) );	
		}
	}
#endregion
	//////////////////////////////
}
