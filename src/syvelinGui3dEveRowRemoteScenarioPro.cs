/*
 * Unity host for the remote scenario row. On Awake it hands itself to its controller, which later
 * starts co_Blink here by name. On enable it restarts blinking while the button is active and the
 * state is Play.
 */
using System.Collections;
using UnityEngine;
public class syvelinGui3dEveRowRemoteScenarioPro : MonoBehaviour
{
	public syvelinIGui3dEveRowRemoteScenarioProController syvelinController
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

	private void OnEnable()
	{
		// Deactivating a GameObject stops its coroutines, so re-enabling must decide again whether
		// blinking should run.
		if (_controller.isRemoteScenarioGfxActive && _controller.GetValue() == syvelin.Eden.ESceneRecorderState.Play)
		{
			StopAllCoroutines();
			StartCoroutine("co_Blink");
		}
		else
		{
			StopAllCoroutines();
		}
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}

	private IEnumerator co_Blink()
	{
		Color32 cl = (Color32)_controller.remoteScenarioMesh.color;
		while (true)
		{
			if (_controller.remoteScenarioMesh.color.a == 0f)
			{
				cl.a = byte.MaxValue;
			}
			// Each 0.04 s tick lowers the cached alpha by 10, which is about 250 units per second.
			// When the mesh alpha reads zero, the alpha is set back to full.
			_controller.remoteScenarioMesh.color = new Color32(cl.r, cl.g, cl.b, cl.a -= 10);
			yield return new WaitForSeconds(0.04f);
		}
	}

	private syvelinGui3dEveRowRemoteScenarioProController _controller =
		new syvelinGui3dEveRowRemoteScenarioProController();
}
