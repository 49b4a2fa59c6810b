/*
 * Login screen made of assignable callbacks, custom app settings, an app version string and
 * ClosePinPopUp. Connection callbacks pass the sender with a LoginDataModel. onRemoveLogin, like
 * the edit, save and PIN callbacks, passes only the sender.
 */
using static syvelin.Eden.SceneGraph;

public delegate void syvelinIGui3dEveLoginProConnectionEvent(syvelinIGui3dEveLoginProController sender, LoginDataModel data);
public delegate void syvelinIGui3dEveLoginProEvent(syvelinIGui3dEveLoginProController sender);

public interface syvelinIGui3dEveLoginProController : syvelinIGui3dBaseController
{
    customAppSettings customAppSettings { set; get; }
    syvelinIGui3dEveLoginProConnectionEvent onConnectLoginCallback { get; set; }
    syvelinIGui3dEveLoginProConnectionEvent onEnterInEditMode { get; set; }
    syvelinIGui3dEveLoginProEvent onEditSetting { get; set; }
    syvelinIGui3dEveLoginProEvent onSaveAccount { get; set; }
    syvelinIGui3dEveLoginProEvent onRemoveLogin { get; set; }
    syvelinIGui3dEveLoginProEvent onChangePin { get; set; }
    string appVersion { set; get; }

    void ClosePinPopUp();


}
