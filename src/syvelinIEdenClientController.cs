/*
 * Describes a client connection controller: a DriverEve driver, a button view, four colours named
 * init, download, error and ok, and LoginStart and LoginStop.
 */
using UnityEngine;
using syvelin.Eden;

public interface syvelinIEdenClientController
{
    // Properties
	DriverEve driver { get; }
	string beginAddress { get; set; }
	string logPrefix { get; set; }
	syvelinIGui3dButtonController view { get; }
    Vector3 size { get; set; }
    Color colorInit { get; set; }
    Color colorDownload { get; set; }
    Color colorError { get; set; }
    Color colorOk { get; set; }

    // Public functions
    void LoginStart(string strHost = "demo.vendor.example", ushort usPort = 18000, string strUserName = "demouser", string strPassword = "<password>", string strName = "");
    void LoginStop();

    // Callbacks
    PtrEdenClientControllerOnResolveIP onResolveIP { get; set; }
}
