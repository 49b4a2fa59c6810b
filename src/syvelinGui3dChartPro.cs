/*
 * Component that hosts a chart controller built for the UTF8 mesh type, forwards Unity's Awake and
 * OnDestroy to it, and exposes it only through its interface.
 */
using UnityEngine;

public class syvelinGui3dChartPro : MonoBehaviour
{
	//------------------------------------------------------------------------
	private syvelinGui3dChartProController _controller = new syvelinGui3dChartProController((int)syvelinGui3dChartMeshType.UTF8);
	//------------------------------------------------------------------------
	public syvelinIGui3dChartProController syvelinController
	{
		get { return _controller; }
	}
	//------------------------------------------------------------------------
	void Awake()
    {
    	// Turns off the OnGUI layout pass before the controller builds its objects.
    	useGUILayout = false;
		_controller.onAwake(this);
    }
	//------------------------------------------------------------------------
	void OnDestroy()
	{
		_controller.onDestroy();
	}
	//------------------------------------------------------------------------		
}
