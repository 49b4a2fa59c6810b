/*
 * Defines the dashboard login screen as a set of assignable callbacks, an app version string and
 * ClosePinPopUp. Connection-type callbacks carry the sender with a LoginDataModel, while the plain
 * ones carry only the sender.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

/// <summary>
/// Callback shape for events that hand the handler a LoginDataModel along with the screen that
/// raised them.
/// </summary>
public delegate void syvelinIGui3dEveDashboardLoginProConnectionEvent(syvelinIGui3dEveDashboardLoginProController sender, LoginDataModel data);
public delegate void syvelinIGui3dEveDashboardLoginProEvent(syvelinIGui3dEveDashboardLoginProController sender);

/// <summary>
/// Dashboard variant of the login screen. Unlike syvelinIGui3dEveLoginProController, onRemoveLogin
/// here also passes the account data.
/// </summary>
public interface syvelinIGui3dEveDashboardLoginProController : syvelinIGui3dBaseController
{
    syvelinIGui3dEveDashboardLoginProConnectionEvent onConnectLoginCallback { get; set; }
    syvelinIGui3dEveDashboardLoginProConnectionEvent onEnterInEditMode { get; set; }
    syvelinIGui3dEveDashboardLoginProEvent onEditSetting { get; set; }
    syvelinIGui3dEveDashboardLoginProEvent onSaveAccount { get; set; }
    syvelinIGui3dEveDashboardLoginProConnectionEvent onRemoveLogin { get; set; }
    syvelinIGui3dEveDashboardLoginProEvent onChangePin { get; set; }
    string appVersion { set; get; }

    void ClosePinPopUp();


}
