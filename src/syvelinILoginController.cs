/*
 * Login callback types. Five of them receive only the login controller: next, previous, ok, cancel
 * and lost focus. The create and delete callbacks also pass name, host, user and password strings.
 * The change callback puts an extra changedName string before those four.
 */
using UnityEngine;
using syvelin;
using static syvelin.Eden.SceneGraph;

public delegate void syvelinLoginOnNextCallback			(syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnPrevCallback			(syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnOkCallback			(syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnCancelCallback		(syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnLostFocus			(syvelinIGui3dLoginController oLogin);

public delegate void syvelinLoginOnCreateLoginCallback	(syvelinIGui3dLoginController oLogin, string name, string host, string user, string password);
public delegate void syvelinLoginOnChangeLoginCallback	(syvelinIGui3dLoginController oLogin, string changedName, string name, string host, string user, string password);
public delegate void syvelinLoginOnDeleteLoginCallback	(syvelinIGui3dLoginController oLogin, string name, string host, string user, string password);
