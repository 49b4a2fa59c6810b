/*
 * Favorite event summary with a string id, an option icon, added components, and option and
 * edit-value callbacks.
 */
using UnityEngine;

public interface syvelinIGui3dFavoriteEventSummaryProController : syvelinIGui3dBaseController {
    syvelinGui3dFavoriteEventSummaryProControllerEvent onOptionClicked { get; set; }
    syvelinGui3dFavoriteEventSummaryProControllerEvent onEditValueCallback { get; set; }
    void setOptionIcon(IconModel icon);
    void AddComponent(syvelinIGui3dBaseController item);
    string id { get; set; }
}
