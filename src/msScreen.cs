/*
 * Tracks the device screen for the UI layer. Init records the startup pixel size, camera view
 * delta and requested orientation, applies that orientation through SetOrientation, and hooks a
 * screen-changed callback that recomputes the usable app size from the safe area. That callback
 * updates the stored orientation and raises the orientation, height and width events, so listeners
 * and the safe-bar properties read the same shared static state. Safe-bar and app sizes are pixel
 * counts scaled by the main camera's pixel size, and helper methods map between this enum, Unity's
 * ScreenOrientation and string forms.
 */
using syvelin.Unity;
using UnityEngine;
using Gui = syvelin.Unity.Gui;

public static class msScreen
{
    #region SAFE BAR
    /// <summary>
    /// Returns the safe bar size
    /// </summary>
    public static float SafeAreaDeltaHeight
    {
        get
        {
            // Half the rows outside the safe area, scaled by the camera's vertical pixel size; a
            // 2436-pixel-high screen with a 2202-pixel safe area gives 117 times pixelSize.y.
            return (((float)Screen.height - Screen.safeArea.height) / 2f) * Gui.System.mainCamera.pixelSize.y;
        }
    }

    /// <summary>
    /// Returns the safe bar size
    /// </summary>
    public static float SafeAreaDeltaWidth
    {
        get
        {
            // The same half-difference on the horizontal axis, also scaled by the camera's
            // pixelSize.y.
            return (((float)Screen.width - Screen.safeArea.width) / 2f) * Gui.System.mainCamera.pixelSize.y;
        }
    }

    public static float SafeBarTopSize
    {
        get
        {
            // In landscape the top bar is zero and the whole gap goes to the bottom; otherwise the
            // gap is split evenly, so 234 missing rows give 117 rows here.
            return _eOrientation == EMsScreenOrientation.LandscapeLeft || _eOrientation == EMsScreenOrientation.LandscapeRight ? 0 : (((float)Screen.height - Screen.safeArea.height) / 2f) * Gui.System.mainCamera.pixelSize.y;
        }
    }

    public static float SafeBarBottomSize
    {
        get
        {
            // Mirrors SafeBarTopSize so the two always add up to the full gap: with 234 missing
            // rows, landscape gives all 234 to the bottom bar and portrait gives 117.
            return _eOrientation == EMsScreenOrientation.LandscapeLeft || _eOrientation == EMsScreenOrientation.LandscapeRight ?
            ((float)Screen.height - Screen.safeArea.height) * Gui.System.mainCamera.pixelSize.y : ((Screen.height - Screen.safeArea.height) / 2f) * Gui.System.mainCamera.pixelSize.y;
        }
    }
    #endregion

    /// <summary>
    /// Starts at 2, becomes 0.5 in Init, and after that follows the safe-area size on each screen
    /// change.
    /// </summary>
    public static float AppHeight
    {
        get
        {
            return _appHeight;
        }
    }

    public static float AppWidth
    {
        get
        {
            return _appWidth;
        }
    }

    /// <summary>
    /// Camera view delta cached once in Init; it stays zero until then and is what Delta returns on
    /// handheld devices.
    /// </summary>
    private static Vector2 _delta = Vector2.zero;

    /// <summary>
    /// Pixel size captured in Init only; later screen changes do not update it.
    /// </summary>
    private static int _height, _width;

    private static float _appHeight = 2, _appWidth = 2;

    // To indicate whether Screen is to be driven by maps/Render To Texture etc.          
    private static bool _isMapStyle = false;
    public static syvelinAlignUtility.EMode AlignmentMode
    {
        get
        {
            return _alignmentMode;
        }
    }

    /// <summary>
    /// Only stored here for other code to read through AlignmentMode; nothing in this class acts on
    /// it.
    /// </summary>
    private static syvelinAlignUtility.EMode _alignmentMode = syvelinAlignUtility.EMode.Center;

    public static void SetAppHeight(float value, bool refresh = true)
    {
        // Negative values are dropped entirely, with no store and no event; with refresh false the
        // value is stored without raising the event.
        if (value >= 0)
        {
            _appHeight = value;

            if (_onAppHeigthChange != null & refresh)
            {
                _onAppHeigthChange(value);
            }
        }
    }

    public static void SetAppWidth(float value, bool refresh = true)
    {
        // Same rules as SetAppHeight: negatives are dropped, and refresh false skips the width
        // event.
        if (value >= 0)
        {
            _appWidth = value;

            if (_onAppWidthChange != null & refresh)
            {
                _onAppWidthChange(value);
            }
        }
    }

    public static void SetAlignmentMode(syvelinAlignUtility.EMode alignmentMode)
    {
        _alignmentMode = alignmentMode;
    }

    #region EVENTS

    /// <summary>
    /// Each event is a single delegate field behind a plain property, so assigning with = replaces
    /// every earlier listener, while += through the property adds one.
    /// </summary>
    private static msScreenAppHeigthChange _onAppHeigthChange = null;
    public static msScreenAppHeigthChange onAppHeigthChange
    {
        get { return _onAppHeigthChange; }
        set { _onAppHeigthChange = value; }
    }

    private static msScreenAppWidthChange _onAppWidthChange = null;
    public static msScreenAppWidthChange onAppWidthChange
    {
        get { return _onAppWidthChange; }
        set { _onAppWidthChange = value; }
    }

    private static msScreenOrientationChange _onScreenOrientationChange = null;
    public static msScreenOrientationChange onScreenOrientationChange
    {
        get { return _onScreenOrientationChange; }
        set { _onScreenOrientationChange = value; }
    }

    #endregion

    #region Orientation

    private static EMsScreenOrientation _eOrientation;

    /// <summary>
    /// Initialize the Screen (should be called at startup).
    /// </summary>
    public static void Init(EMsScreenOrientation orientation, bool isForced, bool fullScreen = false)
    {
        // Height and Width keep these startup values; the screen-change handler below does not
        // refresh them.
        _height = Screen.height;
        _width = Screen.width;

        // Placeholder sizes until the first screen change; they are set directly, so no size event
        // fires here.
        _appHeight = 0.5f;
        _appWidth = 0.5f;

        _eOrientation = orientation;
        _isForced = isForced;

        _delta = (Vector2)Gui.System.mainCamera.worldViewDelta;

        #region SAFE BAR
        // Each Init call adds another anonymous handler that cannot be removed later, so every
        // extra Init call makes each screen change run this body once more.
        syvelinSystem.onScreenChangedCallback += delegate ()
        {
            // The setters already raise the size events, so with the explicit calls below each
            // listener hears each size twice per change: once before the orientation update and
            // once after it, when SafeBarTopSize and SafeBarBottomSize reflect the new
            // orientation.
            SetAppHeight(Screen.safeArea.height * Gui.System.mainCamera.pixelSize.y);
            SetAppWidth(Screen.safeArea.width * Gui.System.mainCamera.pixelSize.x);

            EMsScreenOrientation screenOrientation = ToEMsScreenOrientation(Screen.orientation);

            // ToEMsScreenOrientation never returns Eve, so a stored Eve differs from any reported
            // orientation and is replaced here on the first screen change, with the orientation
            // event raised.
            if (screenOrientation != _eOrientation)
            {
                _eOrientation = screenOrientation;

                if (_onScreenOrientationChange != null)
                {
                    _onScreenOrientationChange(screenOrientation);
                }
            }

            if (_onAppHeigthChange != null)
            {
                _onAppHeigthChange(_appHeight);
            }

            if (_onAppWidthChange != null)
            {
                _onAppWidthChange(_appWidth);
            }
        };
        #endregion

        // Runs last so the platform rotation settings match the orientation just stored, unless
        // map style overrides them.
        SetOrientation(orientation);
    }

    /// <summary>
    /// Gets the orientation of the user screen.
    /// </summary>
    public static EMsScreenOrientation orientation { get { return _eOrientation; } }

    /// <summary>
    /// Gets the height of the user screen (pixel).
    /// </summary>
    public static int Height { get { return _height; } }

    /// <summary>
    /// Gets the width of the user screen (pixel).
    /// </summary>
    public static int Width { get { return _width; } }

    /// <summary>
    /// Gets the device view delta.
    /// </summary>
    public static Vector2 Delta { get { return SystemInfo.deviceType != DeviceType.Handheld ? (Vector2)Gui.System.mainCamera.worldViewDelta : _delta; } }

    #region EVENTS    
    // Converts a Screen.Orientation enum to an msScreen enum.        
    public static EMsScreenOrientation ToEMsScreenOrientation(ScreenOrientation orientation)
    {
        switch (orientation)
        {
            case ScreenOrientation.AutoRotation: return EMsScreenOrientation.AutoRotation;
            case ScreenOrientation.LandscapeLeft: return EMsScreenOrientation.LandscapeLeft;
            case ScreenOrientation.LandscapeRight: return EMsScreenOrientation.LandscapeRight;
            case ScreenOrientation.Portrait: return EMsScreenOrientation.Portrait;
            case ScreenOrientation.PortraitUpsideDown: return EMsScreenOrientation.PortraitUpsideDown;
            default: return EMsScreenOrientation.Unknown;
        }
    }

    // Converts a string enum to an msScreen enum.        
    public static EMsScreenOrientation ToEMsScreenOrientation(string orientation)
    {
        // Accepts either the name or a digit: "0" Portrait, "1" LandscapeLeft, "2" LandscapeRight,
        // "3" PortraitUpsideDown, "4" AutoRotation. Matching is case-sensitive, so null, other
        // casing or any other text gives Unknown.
        switch (orientation)
        {
            case "4":
            case "AutoRotation": return EMsScreenOrientation.AutoRotation;
            case "1":
            case "LandscapeLeft": return EMsScreenOrientation.LandscapeLeft;
            case "2":
            case "LandscapeRight": return EMsScreenOrientation.LandscapeRight;
            case "0":
            case "Portrait": return EMsScreenOrientation.Portrait;
            case "3":
            case "PortraitUpsideDown": return EMsScreenOrientation.PortraitUpsideDown;
            default: return EMsScreenOrientation.Unknown;
        }
    }

    // Converts an msScreen enum to a Screen.Orientation enum.        
    public static ScreenOrientation ToUnityScreenOrientation(EMsScreenOrientation orientation)
    {
        // Eve has no Unity counterpart and falls to Unknown, as does Unknown itself.
        switch (orientation)
        {
            case EMsScreenOrientation.AutoRotation: return ScreenOrientation.AutoRotation;
            case EMsScreenOrientation.LandscapeLeft: return ScreenOrientation.LandscapeLeft;
            case EMsScreenOrientation.LandscapeRight: return ScreenOrientation.LandscapeRight;
            case EMsScreenOrientation.Portrait: return ScreenOrientation.Portrait;
            case EMsScreenOrientation.PortraitUpsideDown: return ScreenOrientation.PortraitUpsideDown;
            default: return ScreenOrientation.Unknown;
        }
    }
    #endregion

    // Sets the screen orientation.
    public static void SetOrientation(EMsScreenOrientation orientation)
    {
        // Map style ignores the argument and unlocks every rotation; the flag must be set before
        // Init or SetOrientation to take effect, since changing IsMapStyle re-applies nothing.
        if (IsMapStyle)
        {
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
        else
        {
           
            // Each case first limits auto-rotation to the allowed set, then requests the
            // orientation. SetOrientation never updates the stored orientation; only Init and the
            // screen-change handler do.
            switch (orientation)
            {
                // Unknown leaves the current platform rotation settings untouched.
                case EMsScreenOrientation.Unknown: break;

                case EMsScreenOrientation.AutoRotation:
                    Screen.autorotateToPortrait = true;
                    Screen.autorotateToPortraitUpsideDown = true;
                    Screen.autorotateToLandscapeLeft = true;
                    Screen.autorotateToLandscapeRight = true;
                    Screen.orientation = ScreenOrientation.AutoRotation;
                    break;

                case EMsScreenOrientation.LandscapeLeft:
                    Screen.autorotateToPortrait = false;
                    Screen.autorotateToPortraitUpsideDown = false;
                    Screen.autorotateToLandscapeLeft = true;
                    Screen.autorotateToLandscapeRight = false;
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                    break;

                case EMsScreenOrientation.LandscapeRight:
                    Screen.autorotateToPortrait = false;
                    Screen.autorotateToPortraitUpsideDown = false;
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = true;
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                    break;

                case EMsScreenOrientation.Portrait:
                    Screen.autorotateToPortrait = true;
                    Screen.autorotateToPortraitUpsideDown = false;
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = false;
                    Screen.orientation = ScreenOrientation.Portrait;
                    break;

                case EMsScreenOrientation.PortraitUpsideDown:
                    Screen.autorotateToPortrait = false;
                    Screen.autorotateToPortraitUpsideDown = true;
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = false;
                    Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                    break;

                // Eve allows both portrait directions but no landscape, and lets the device
                // auto-rotate between the two.
                case EMsScreenOrientation.Eve:
                    Screen.autorotateToPortrait = true;
                    Screen.autorotateToPortraitUpsideDown = true;
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = false;
                    Screen.orientation = ScreenOrientation.AutoRotation;                                                                        
                    break;

            }
        }        
    }

    /// <summary>
    /// Recorded by Init only; nothing in this class reads it.
    /// </summary>
    private static bool _isForced = false;
    public static bool IsForced { get { return _isForced; } }

    public static bool IsMapStyle { get => _isMapStyle; set => _isMapStyle = value; }
    #endregion
}
