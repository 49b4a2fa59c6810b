/*
 * Map template canvas where controllers are placed at a given position and size and cleared all at
 * once. Canvas size, position, colour, border, corners, label and line colour are properties, and
 * close and overlay clicks raise callbacks.
 */
using UnityEngine;

public interface syvelinIGui3dEveMapTemplateProController : syvelinIGui3dBaseController
{
    void addItemToList(syvelinIGui3dBaseController item, Vector3 position, Vector3 size);
    void removeAllItemToList();

    Vector2 CanvasSize { set; get; }
    Vector2 CanvasPosition { set; get; }
    Color32 CanvasColor { set; get; }
    syvelinIGui3dButtonProController canvas { get; }
    Color32 BorderColor { set; get; }

    syvelinGui3dEveMapTemplateProEvent onCloseClicked { set; get; }
    syvelinGui3dEveMapTemplateProEvent onOverlayClicked { set; get; }

    bool roundedCorner { set; get; }
    bool isReadOnly { set; get; }
    string label { set; get; }
    Color32 lineColor { set; get; }
}
