using System;
using syvelin.Eden;

public class syvelinGui3dEveEditLoginPro : UnityEngine.MonoBehaviour {
	#region Protected vars
	// 3D GUI controller
	protected syvelinGui3dEveEditLoginProController _controller = new syvelinGui3dEveEditLoginProController();
	#endregion

	/// <summary>
	/// 3D Gui direct controller
	/// </summary>
	/// <value>The syvelin controller.</value>
	public syvelinIGui3dEveEditLoginProController syvelinController {
		get { return _controller; }
	}

	// Use this for initialization
	void Awake () {
		useGUILayout = false;
		_controller.onAwake(this);
		_controller.onClose += delegate(syvelinIGui3dEveEditLoginProController a) {
			// Closing the editor also ends the network search that Start began.
			Stop();
		};
	}

	void Start() {
		EveSearch.Start();
	}
	void Stop() {
		try {
			// A failure while stopping is logged and ignored so shutdown can carry on.
			EveSearch.Stop();
		} catch (System.Exception ex) {
			syvelin.Console.WriteLine(ex);
		}
	}

	void OnDestroy() {
		_controller.onDestroy();
	}

	// Update is called once per frame
	void Update () {
		try {
			// Takes at most one search event per frame; only Found events are passed on.
			IEveEvent ieve = EveSearch.DequeueEvent();
			if(ieve != null && ieve.eType == EveEvent.EType.Found) {
				if(_controller.onFoundNewEve != null) _controller.onFoundNewEve(ieve.eventFound.address);
			}
		} catch {}
	}
}
