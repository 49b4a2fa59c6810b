/*
 * A MonoBehaviour that owns one controller, exposes it, disables OnGUI layout, and forwards
 * Unity's Awake and OnDestroy calls to it.
 */
using UnityEngine;

public class syvelinGui3dEveMapNavigatorPro : MonoBehaviour
{
	public syvelinIGui3dEveMapNavigatorProController syvelinController { get { return _controller; } }


    private syvelinGui3dEveMapNavigatorProController _controller = new syvelinGui3dEveMapNavigatorProController();


	void Awake()
	{
		useGUILayout = false;
		
		_controller.onAwake(this);
	}
	
	
	void OnDestroy()
	{
        _controller.onDestroy();		
	}
}
