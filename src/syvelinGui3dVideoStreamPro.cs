/*
 * MonoBehaviour shell for a video stream view. Each Unity lifecycle event is forwarded to a
 * controller created with the component, and syvelinController exposes that controller.
 */
using UnityEngine;

using syvelin;
using syvelin.Video;
using syvelin.Unity;

[RequireComponent(typeof(syvelinGui3dItem))]
public class syvelinGui3dVideoStreamPro : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////////////////// from syvelinIGui3dAbstractProController
	public syvelinIGui3dVideoStreamProController syvelinController
	{
		get
		{
			return _controller;
		}
	}
	//////////////////////////////////////////////////////////////////////////////// from MonoBehaviour
	void Awake()
	{
		// Turning off useGUILayout skips Unity's OnGUI layout pass for this component.
		useGUILayout = false;
		// Awake runs before OnEnable, so the image exists before the texture is created and the
		// stream starts.
		_controller.onAwake(this);
	}
	void Start()
	{
		_controller.onStart();
	}
	void Update()
	{
		_controller.onUpdate();
	}
	void OnDestroy()
	{
		_controller.onDestroy();
	}
	void OnEnable()
	{
		_controller.onEnable();
	}
	void OnDisable()
	{
		_controller.onDisable();
	}

	//////////////////////////////////////////////////////////////////////////////// private members
	private syvelinGui3dVideoStreamProController _controller = new syvelinGui3dVideoStreamProController();
}
