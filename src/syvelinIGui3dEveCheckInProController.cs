/*
 * Describes a check-in manager. It is fed lists of users, zones and permissions, exposes a
 * read-only ECheckInState, and offers Back and actions to start a new user, permission or access
 * code. onClose and the enable/disable option pairs share one delegate type. User add, update and
 * delete share a second type, and permission add, update and delete share a third.
 */
using System.Collections.Generic;

public interface syvelinIGui3dEveCheckInProController : syvelinIGui3dBaseController
{
    // Public Functions
    void Back();
    void AddNewUser();
    void AddNewPermission();
    void AddNewAccessCode();
    void SetUsers(List<CheckInUser> users);
    void SetZones(List<CheckInZone> zones);
    void SetPermissions(List<CheckInPermission> permissions);

    // Properties
    ECheckInState state { get; }

    // Callbacks
    syvelinGui3dEveCheckInProEvent onClose { get; set; }
    /// <summary>
    /// These enable/disable pairs come in threes: new user, new permission and new access codes.
    /// </summary>
    syvelinGui3dEveCheckInProEvent onEnableNewUserOption { get; set; }
    syvelinGui3dEveCheckInProEvent onDisableNewUserOption { get; set; }
   
    syvelinGui3dEveCheckInProEvent onEnableNewPermissionOption { get; set; }
    syvelinGui3dEveCheckInProEvent onDisableNewPermissionOption { get; set; }
   
    syvelinGui3dEveCheckInProEvent onEnableNewUserAccessCodesOption { get; set; }
    syvelinGui3dEveCheckInProEvent onDisableNewUserAccessCodesOption { get; set; }
    
    /// <summary>
    /// These three share syvelinGui3dEveCheckInUserProEvent, so one handler can serve add, update
    /// and delete only if it needs no way to tell them apart.
    /// </summary>
    syvelinGui3dEveCheckInUserProEvent onAddNewUser { get; set; }
    syvelinGui3dEveCheckInUserProEvent onUpdateUser { get; set; }
    syvelinGui3dEveCheckInUserProEvent onDeleteUser { get; set; }
    
    /// <summary>
    /// These three share syvelinGui3dEveCheckInPermissionProEvent, which is separate from the user
    /// delegate.
    /// </summary>
    syvelinGui3dEveCheckInPermissionProEvent onAddNewPermission { get; set; }
    syvelinGui3dEveCheckInPermissionProEvent onUpdatePermission { get; set; }
    syvelinGui3dEveCheckInPermissionProEvent onDeletePermission { get; set; }
}
