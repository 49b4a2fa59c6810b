/// <summary>
/// Small enums that set view behaviour, such as blinking, countdown format, picker modes, gestures,
/// image anchors, orientation, scroll bars and shutter states.
/// </summary>
public enum CaptureMethod
{
    RenderToTex_Synch
}

public enum EBlinkType
{
    Normal,
    NormalRapid,
    NormalSlow,
    Fade,
    FadeRapid,
    FadeSlow
}

public enum ESyvelinCameraSnapshotMode
{
    Normal,
    QrCode
}

public enum ECountdownType
{
    hh_mm_ss,
    mm_ss,
    ss
}

public enum EDateTimePickerMode
{
    Date,
    Time,
    OnlyTime,
    OnlyDate,
    OnlyTimeOffset
}

public enum EForceTimerRowStyle
{
    StartDate,
    StartEndDate
}

public enum EGesture
{
    up,
    down,
    left,
    right,
    unknow
}

public enum EGfxSwitchMode
{
    Normal,
    SendOnlyOn,
    SendOnlyOff
}

/// <summary>
/// There are nine anchors, top row first and left to right within each row. So value / 3 gives the
/// row and value % 3 the column; MiddleCenter is 4, which gives row 1, column 1.
/// </summary>
public enum EImageLetterBoxAnchor
{
    UpperLeft,
    UpperCenter,
    UpperRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    LowerLeft,
    LowerCenter,
    LowerRight
}

public enum ELockRequestPasswordMode
{
    Always,
    Activation,
    Deactivation,
    Unknown
}

public enum EMainBarPosition
{
    Left,
    Right
}

/// <summary>
/// Eve comes after Unknown, so Unknown (5) is not the highest value.
/// </summary>
public enum EMsScreenOrientation
{
    Portrait,
    LandscapeLeft,
    LandscapeRight,
    PortraitUpsideDown,
    AutoRotation,
    Unknown,
    Eve
}

public enum ESafeButtonMode
{
    Reload,
    Normal
}

public enum EScrollBarOrientation
{
    RightVertical,
    LeftVertical,
    BottomHorizontal,
    TopHorizontal
}

public enum ESeekerInteractionMode
{
    Blink,
    Selection
}

public enum ESelectionRowItemType
{
    RadiusOnly,
    RadiusAndInput,
    InputOnly
}

public enum EShutterState
{
    /// <summary>
    /// Values start at 1, so a default 0 matches no named state, not even unknown.
    /// </summary>
    left = 1,
    center = 2,
    right = 3,
    unknown = 4
}

public enum ETabBarPosition
{
    Up,
    Down
}
