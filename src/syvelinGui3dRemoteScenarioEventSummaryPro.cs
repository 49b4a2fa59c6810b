using UnityEngine;

#region CLASS syvelinGui3dRemoteScenarioEventSummaryPro
/**	
 *	\if ENGLISH
 *	\~English \date 2019-06-23 Cr√©ation du fichier.
 *	\~English \bug unknown
 *	\~English \warning Should not be used out of another contexte than it was designed for.
 *	\endif
 */
public class syvelinGui3dRemoteScenarioEventSummaryPro : MonoBehaviour
{
#region PROPERTIES
	public syvelinIGui3dRemoteScenarioEventSummaryProController syvelinController		{get{return _controller;}}
#endregion

#region PUBLIC FUNCTIONS
#endregion
	
#region PRIVATE FUNCTIONS
	/// <summary>
	/// Unity calls Awake once on creation; the controller is created with the field, so onAwake
	/// receives this MonoBehaviour for coroutine use.
	/// </summary>
	private void Awake() 
	{ 
		// Turning off GUI layout skips the immediate-mode layout pass, which this 3D GUI does not
		// use.
		base.useGUILayout = false;
		_controller.onAwake(this);
	}
	private void OnDestroy() 
	{ 
		_controller.onDestroy();
	}
#endregion

#region ATTRIBUTES
	syvelinGui3dRemoteScenarioEventSummaryProController 	_controller	= new syvelinGui3dRemoteScenarioEventSummaryProController();
#endregion
}
#endregion
