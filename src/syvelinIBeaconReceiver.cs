/*
 * Unity component that owns a beacon receiver controller and forwards Awake and OnDestroy to it;
 * other code reaches the controller through its interface.
 */
using syvelin.Unity;

public class syvelinIBeaconReceiver : UnityEngine.MonoBehaviour
{
    //---------------------------------------------
    /// PrivateData
    private syvelinIBeaconReceiverController _controller = new syvelinIBeaconReceiverController();

    public syvelinIIBeaconReceiverController syvelinController { get { return _controller; } }

    //---------------------------------------------
    /// Interface
	private void Awake()
	{
        _controller.onAwake();
    }
    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    private void Start()
    {
    }
    private void Update()
    {

    }
}
