/*
 * Unity component that creates one controller, exposes it read-only, and forwards its Awake and
 * OnDestroy events to it.
 */
using UnityEngine;

public class syvelinGui3dEveRowPro : MonoBehaviour
{
    public syvelinIGui3dEveRowProController syvelinController { get{ return this._controller; } }

    void Awake()
    {
        base.useGUILayout = false;
		this._controller.onAwake( this );
	}

	void OnDestroy()
	{
		this._controller.onDestroy();
	}

	/// <summary>
	/// Set at construction, so the controller exists before Awake calls it.
	/// </summary>
	private syvelinGui3dEveRowProController _controller = new syvelinGui3dEveRowProController();
}
