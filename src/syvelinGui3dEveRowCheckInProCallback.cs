/*
 * Check-in event signatures: sender only, sender with a list of permissions, sender with one user,
 * and a row event.
 */
using System.Collections.Generic;

public delegate void syvelinGui3dEveCheckInProEvent(syvelinIGui3dEveCheckInProController sender);

public delegate void syvelinGui3dEveCheckInPermissionProEvent(syvelinIGui3dEveCheckInProController sender, List<CheckInPermission> permission);

public delegate void syvelinGui3dEveCheckInUserProEvent(syvelinIGui3dEveCheckInProController sender, CheckInUser user);

public delegate void syvelinGui3dEveRowCheckInProEvent(syvelinIGui3dEveRowCheckInProController sender);
