/*
 * Hosts a tuner controller on a mesh object, forwards Unity's Awake and OnDestroy to it, and
 * exposes it through syvelinController. Two coroutines step the controller's value up or down:
 * each waits one second, then moves the value by the controller's increment every tenth of a
 * second until the coroutine is stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]
public class syvelinGui3dEveRowTunerPro : MonoBehaviour
{
	public syvelinIGui3dEveRowTunerProController syvelinController
    {
		get
		{
			return _controller;
		}
	}
	
	void Awake()
	{
		this.useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void OnDestroy()
	{
		_controller.onDestroy();
	}

    IEnumerator co_Decrement()
    {
        // Example: starting from 5 with an increment of 0.5, the value reads 4.5 after one second
        // and 4.0 at 1.1 seconds.
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            double variation = _controller.GetValue();
            {
                variation -= _controller.increment;
                _controller.SetValue(variation);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    IEnumerator co_Increment()
    {
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            double variation = _controller.GetValue();
            {
                variation += _controller.increment;
                _controller.SetValue(variation);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    syvelinGui3dEveRowTunerProController _controller = new syvelinGui3dEveRowTunerProController();
}
