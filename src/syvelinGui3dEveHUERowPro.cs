/*
 * Unity component that owns one syvelinGui3dEveRowHUEProController, passes Awake and OnDestroy on
 * to it, and exposes it through an interface-typed property.
 */
using UnityEngine;


public class
syvelinGui3dEveHUERowPro: MonoBehaviour
{
	public syvelinIGui3dEveRowHUEProController
	syvelinController
	{
		get { return this._controller; }
	}

    #region methods
    void Awake()
	{
        useGUILayout = false;
        this._controller.onAwake(this);
	}

	void OnDestroy () 
	{
        this._controller.onDestroy();
    }
	#endregion

	#region var
	private syvelinGui3dEveRowHUEProController _controller = new syvelinGui3dEveRowHUEProController();
	#endregion


}
