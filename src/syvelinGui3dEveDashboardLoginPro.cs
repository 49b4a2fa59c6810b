/*
 * Unity component that owns a dashboard login controller, handing itself to the controller in
 * Awake and forwarding OnDestroy to its teardown.
 */
using UnityEngine;

public class syvelinGui3dEveDashboardLoginPro : MonoBehaviour
{
public syvelinIGui3dEveDashboardLoginProController syvelinController {get { return _controller; }}
	
private syvelinGui3dEveDashboardLoginProController _controller = new syvelinGui3dEveDashboardLoginProController();	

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
