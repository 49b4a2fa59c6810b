/*
 * Declares a login contract with four event slots and two calls. RemoveLogin is keyed by a
 * connection name and returns a bool. AddLogin takes the nested Login type of
 * syvelinGui3dLoginProController and returns a string.
 */
using UnityEngine;

public interface syvelinIGui3dLoginProController : syvelinIGui3dBaseController
{
    syvelinGui3dLoginProEvent onConnectLoginCallback { get; set; }
    syvelinGui3dLoginProEvent onRemovedLoginCallback { get; set; }
    syvelinGui3dLoginProEvent onFavoriteCallback { get; set; }
    syvelinGui3dLoginProChangeEvent onChangeLoginCallback { get; set; }

    bool RemoveLogin(string connectionName);
    string AddLogin(syvelinGui3dLoginProController.Login login);

}
