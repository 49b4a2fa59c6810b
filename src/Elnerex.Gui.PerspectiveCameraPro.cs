/*
 * Unity component that owns a perspective camera controller and forwards Awake and OnDestroy to
 * it. It also holds two coroutines that move the controller's camera around
 * manipulatorCallbacks.interest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using syvelin;
using syvelin.Unity;

public class syvelinGui3dPerspectiveCameraPro : MonoBehaviour
{
	private syvelinGui3dPerspectiveCameraProController	_controller	= new syvelinGui3dPerspectiveCameraProController();

	public syvelinIGui3dPerspectiveCameraProController syvelinController	{ get { return _controller; } }

	// Monobehaviour
	void Awake()
	{
		useGUILayout	= false;
		_controller.onAwake( this);
	}
	void OnDestroy()
	{
		_controller.onDestroy();
	}

	private IEnumerator co_release_orbit(Vector2 lastDeltaOrbit)
	{
		// The delta is capped at magnitude 20. Each frame the camera yaws about world up and
		// pitches about its own right axis by half the delta in degrees, and the delta shrinks by
		// 1%: 20, then 19.8, then 19.602.
		if ( lastDeltaOrbit.magnitude > 20 )
			lastDeltaOrbit = lastDeltaOrbit.normalized * 20;
		while ( lastDeltaOrbit.magnitude > 0 )
		{
			// Make the camera rotate around original 'target'
			_controller.camera.transform.RotateAround( _controller.manipulatorCallbacks.interest, Vector3.up, lastDeltaOrbit.x*0.5f);
			_controller.camera.transform.RotateAround( _controller.manipulatorCallbacks.interest, _controller.camera.transform.right, lastDeltaOrbit.y*0.5f);

			lastDeltaOrbit *= 0.99f;
			yield return null;
		}
		yield return null;
	}

	private IEnumerator co_reset_pose()
	{
        float duration = 2.0f;
        float currentTime = 0;
        while (currentTime < duration)
        {
            float lerpFactor = currentTime / duration;

            _controller.camera.transform.position = Vector3.Slerp(_controller.camera.transform.position, _controller.manipulatorCallbacks.resetPosePosition, lerpFactor);
            _controller.camera.transform.rotation = Quaternion.Slerp(_controller.camera.transform.rotation, _controller.manipulatorCallbacks.resetPoseRotation, lerpFactor);
			_controller.manipulatorCallbacks.interest = Vector3.Slerp( _controller.manipulatorCallbacks.interest, _controller.manipulatorCallbacks.resetInterestPosePosition, lerpFactor);

            // Time advances at twice real time, so with duration 2 the loop ends after about one
            // second. Each frame slerps from the current pose by a growing factor, which eases the
            // motion toward the reset pose.
            currentTime += Time.deltaTime * duration;
            yield return null;
        }
		yield return null;
	}
}
