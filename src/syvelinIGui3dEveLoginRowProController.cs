/*
 * One account row of the login list. setData fills all eleven values in a single call, since this
 * contract has no per-field setters, and ID and data are read-only. Events cover show and hide
 * animations and edit, favourite and login clicks, and rowStyle selects the row style.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveLoginRowProController : syvelinIGui3dBaseController
{
    void setData(string name, string ip, string username, string password,
                  Texture2D image, Color32 nameColor, Color32 imageColor, bool isFavourite,
                  bool isNotificationEnabled, bool isEditable, bool autoResolveIP);
    void Hide();
    syvelinGui3dEveLoginRowProEvent onShowAnimation { set; get; }
    syvelinGui3dEveLoginRowProEvent onHideAnimation { set; get; }
    syvelinGui3dEveLoginRowProEvent onEditClicked { set; get; }
    syvelinGui3dEveLoginRowFavoriteProEvent onFavoriteClick { set; get; }
    syvelinGui3dEveLoginRowProEvent onLogin { set; get; }

    string ID { get; }
    LoginDataModel data { get; }

    ELoginRowStyle rowStyle { set; get; }
}
