/// <summary>
/// Check-in rows, either users or permissions, and the pages a check-in view can be on.
/// </summary>
public enum ECheckInRow
{
    Users,
    Permissions
}

public enum ECheckInState
{
    FirstPage,
    UsersPage,
    UserSettingsPage,
    ZonesPage,
    Unknown,
    PermissionSettingsPage,
    PermissionsPage,
    UserGatesPage,
    PermissionGatesPage,
    UserAccessCodes
}
