/*
 * Declares an edit-login form that takes rows through AddEditRow, exposes its list and its child
 * controllers, and reports a close request and a found string through onFoundNewEve.
 */
using System.Collections.Generic;
using static syvelin.Eden.SceneGraph;

public delegate void syvelinIGui3dEveEditLoginProEvent(syvelinIGui3dEveEditLoginProController sender);
/// <summary>
/// Receives only the found string, with no sender argument.
/// </summary>
public delegate void syvelinIGui3dEveEditLoginProAutoSearchEvent(string foundEve);

public interface syvelinIGui3dEveEditLoginProController : syvelinIGui3dBaseController
{
    void AddEditRow(syvelinIGui3dBaseController item);
    syvelinIGui3dListProController list { get; }
    syvelinIGui3dEveEditLoginProAutoSearchEvent onFoundNewEve { set; get; }
    syvelinIGui3dEveEditLoginProEvent onClose { set; get; }

    List<syvelinIGui3dBaseController> children { get; }
}
