/*
 * Favourites row that wraps a base row and manages child controllers through addItemToList and
 * removeItemToList, with children exposing the current list. Events report the favourites pop-up
 * opening and closing, the start and end of recording mode, and clicks on child components.
 */
using static syvelin.Eden.SceneGraph;
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveFavoritesRowProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveFavoritesRowProEvent onFavoritesPopUpClick { set; get; }
    syvelinGui3dEveFavoritesRowProEvent onFavoritesPopUpClose { set; get; }
    syvelinGui3dEveFavoritesRowProEvent onStartRecordingModeClick { set; get; }
    syvelinGui3dEveFavoritesRowProEvent onEndRecordingModeClick { set; get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { set; get; }
    bool isArrowSubMenuVisible { set; get; }
    bool isTimerMode { set; get; }
    bool isDisable { set; get; }
    bool isHide { set; get; }
    void SetIcon(IconModel icon);
    void addItemToList(syvelinIGui3dBaseController item);
    void removeItemToList(syvelinIGui3dBaseController item);
    List<syvelinIGui3dBaseController> children { get; }
}
