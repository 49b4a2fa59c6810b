/*
 * Info panel that takes items through AddInfoItem and exposes its list.
 */
using syvelin;
using UnityEngine;

public interface syvelinIGui3dEveSystemInfoProController : syvelinIGui3dBaseController {
    void AddInfoItem(syvelinIGui3dBaseController item);
    syvelinIGui3dListProController list { get; }

}
