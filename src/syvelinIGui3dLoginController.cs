/*
 * Declares a login form contract that exposes four text controllers, OK and cancel buttons,
 * previous and next buttons, seven callback slots, and a settable login index.
 */
using UnityEngine;

public interface syvelinIGui3dLoginController : syvelinIGui3dBaseController
{
    syvelinIGui3dTextController textName { get; }
    syvelinIGui3dTextController textHost { get; }
    syvelinIGui3dTextController textUser { get; }
    syvelinIGui3dTextController textPassword { get; }

    syvelinIGui3dButtonController btnOk { get; }
    syvelinIGui3dButtonController btnCancel { get; }

    syvelinIGui3dButtonController btnPrev { get; }
    syvelinIGui3dButtonController btnNext { get; }

    syvelinLoginOnCancelCallback onCancelCallback { get; set; }
    syvelinLoginOnOkCallback onOkCallback { get; set; }
    syvelinLoginOnPrevCallback onPrevCallback { get; set; }
    syvelinLoginOnNextCallback onNextCallback { get; set; }

    syvelinLoginOnCreateLoginCallback onCreateLoginCallback { get; set; }
    syvelinLoginOnDeleteLoginCallback onDeleteLoginCallback { get; set; }
    syvelinLoginOnChangeLoginCallback onChangeLoginCallback { get; set; }

    int loginIndex { get; set; }
    /// <summary>
    /// AddLogin takes the four fields as separate strings, and GetCurrentLogin hands back the same
    /// four through out parameters, so a caller must pass a target for each of them.
    /// </summary>
    void AddLogin(string strName, string strHost, string strUser, string strPassword);
    void GetCurrentLogin(out string strName, out string strHost, out string strUser, out string strPassword);
}
