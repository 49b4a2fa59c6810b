/*
 * Editor seeded through SetIcons and SetText that raises events on icon change, text change and
 * delete clicks, with disableRemoveButton governing the delete control.
 */
using static syvelin.Eden.SceneGraph;
using System.Collections.Generic;

public interface syvelinIGui3dEveEditUIProController : syvelinIGui3dBaseController
{
    void SetIcons(List<Icon> icons);
    void SetText(string text);
    bool disableRemoveButton { set; get; }
    syvelinGui3dEveEditUIIconProEvent onChangeIcon { set; get; }
    syvelinGui3dEveEditUITextProEvent onTextChange { set; get; }
    syvelinGui3dEveEditUIActionProEvent onDeleteClicked { set; get; }
}
