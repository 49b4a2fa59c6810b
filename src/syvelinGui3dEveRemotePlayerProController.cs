using System.Collections.Generic;
using syvelin.Unity;
using System.Linq;
using UnityEngine;


/// <summary>
/// Composite controller that wraps one plain button (_base) and exposes its item and text as its
/// own. It satisfies both interfaces by holding state in private fields, publishing it through
/// read-only properties, and raising parameterless host callbacks. It only becomes usable after
/// onAwake has created the bar controls.
/// </summary>
public class syvelinGui3dEveRemotePlayerProController : syvelinIGui3dEveRemotePlayerProController, syvelinIGui3dBaseController {

    /// <summary>
    /// !!!!! DON'T USE IT IF YOU DON'T KNOW WHAT YOU ARE DOING
    /// private members
    /// </summary>
    /// purpose: !!!!! Your use could generate wrong behaviour
    #region private_members

    private MonoBehaviour _behaviour;

    /// <summary>
    /// Top strip holding the back, browse and player-device buttons plus a separator line. It is
    /// created in onAwake and resized in update_presentation to the full base width and one row
    /// height divided by 1.3.
    /// </summary>
    syvelinIGui3dButtonProController _upBar;
    /// <summary>
    /// Bottom strip holding the player, previous, play/pause, next and volume buttons, the timing
    /// text and the track name. It is one row high and sits flush with the bottom of _base.
    /// </summary>
    syvelinIGui3dButtonProController _downBar;
    syvelinIGui3dButtonProController _downBarPlayerButton;
    syvelinIGui3dButtonProController _downBarPlayPauseButton;
    syvelinIGui3dButtonProController _downBarNextButton;
    syvelinIGui3dButtonProController _downBarPreviousButton;
    syvelinIGui3dButtonProController _downBarVolumeButton;
    /// <summary>
    /// Vertical volume slider that opens above the volume button. It is created hidden; the volume
    /// button's click shows it together with its border and event region, and a click on the event
    /// region hides all three again.
    /// </summary>
    syvelinIGui3dSliderProController _downBarVolumeSlider;
    /// <summary>
    /// Transparent, full-size click catcher shown only while the volume slider is open. Any click
    /// that lands on it rather than on the slider closes the slider.
    /// </summary>
    syvelinIGui3dButtonProController _downBarVolumeSliderEventRegion;
    /// <summary>
    /// Rounded outline drawn just in front of the volume slider. It copies the slider's size,
    /// position and rotation in update_presentation.
    /// </summary>
    syvelinIGui3dLineBorderProController _downBarVolumeSliderBorder;
    /// <summary>
    /// Bottom-bar text showing the playback position as written by SetPositionAndDuration. Clicking
    /// it opens the player controller.
    /// </summary>
    syvelinIGui3dTextProController _downBarTiming;
    /// <summary>
    /// Bottom-bar text showing the current track name. It is written by SetTrackInfo and
    /// AddItemsInMediaControlList.
    /// </summary>
    syvelinIGui3dTextProController _downBarInfoFile;

    syvelinIGui3dButtonProController _browserButton;
    syvelinIGui3dButtonProController _browserBackButton;

    syvelinIGui3dButtonProController _playersButton;
    syvelinIGui3dButtonProController _playersButtonConfirm;
    /// <summary>
    /// Full-screen backdrop of the player-device overlay. It is non-null only while that overlay is
    /// open, and a click on it destroys the whole overlay.
    /// </summary>
    syvelinIGui3dButtonProController _playerListBase;
    /// <summary>
    /// List of player-device rows inside the overlay. Each row carries its name in userData so
    /// SelectedItemInPlayerList can find it again.
    /// </summary>
    syvelinIGui3dListProController _playerList;

    /// <summary>
    /// Backdrop of the browse overlay, which fills the space between the two bars. It is non-null
    /// once CreateBrowseList has built it.
    /// </summary>
    syvelinIGui3dButtonProController _browsersListBase;
    syvelinIGui3dListProController _browsersList;

    /// <summary>
    /// Content button placed as the single item of the pop-up. Code throughout uses
    /// "_playerControllerBase != null" as the test for whether the player controller is open.
    /// </summary>
    syvelinIGui3dButtonProController _playerControllerBase;
    /// <summary>
    /// Pop-up that hosts the player controller. Closing it runs the onClosePopUp handler, which
    /// nulls the controller's control fields.
    /// </summary>
    syvelinIGui3dEvePopUpProController _playerControllerPopUp;

    /// <summary>
    /// Loading indicator. When it is set, update_presentation places it over the player list if
    /// that overlay is open, otherwise over the browse list.
    /// </summary>
    syvelinIGui3dLoaderProController _loader;

    syvelinIGui3dButtonProController _playerControllerPlayPauseButton;
    syvelinIGui3dButtonProController _playerControllerNextButton;
    syvelinIGui3dButtonProController _playerControllerPreviousButton;
    syvelinIGui3dButtonProController _playerControllerRepeatButton;
    syvelinIGui3dButtonProController _playerControllerShuffleButton;
    syvelinIGui3dButtonProController _playerControllerMuteButton;

    syvelinIGui3dSliderProController _playerControllerTimingSlider;
    syvelinIGui3dSliderProController _playerControllerVolumeSlider;

    /// <summary>
    /// Slideshow of songs inside the player controller, one tab per name given to
    /// AddItemsInMediaControlList. Its interaction callbacks move the two proxy buttons oItem1 and
    /// oItem2.
    /// </summary>
    syvelinIGui3dEveSlideshowProController _songsSlideshow;
    /// <summary>
    /// Collects the tab handles returned by AddTab. It is emptied when a new controller is built.
    /// </summary>
    List<syvelinIGui3dButtonProController> _tabs = new List<syvelinIGui3dButtonProController>();

    /// <summary>
    /// Proxy button that draws the album image for slideshow tabs with an even currentID. It is
    /// moved and faded by the slideshow's interaction callbacks.
    /// </summary>
    syvelinIGui3dButtonProController oItem1;
    syvelinIGui3dButtonProController oItem2;

    syvelinIGui3dTextProController _playerControllerTitle;
    syvelinIGui3dTextProController _playerControllerArtist;
    syvelinIGui3dTextProController _playerControllerTotalDurationText;
    syvelinIGui3dTextProController _playerControllerCurrentDurationText;

    /// <summary>
    /// Separator line charts for the top and bottom bars. Each is drawn from the two-point arrays
    /// below, which update_presentation rewrites on every layout pass.
    /// </summary>
    syvelinGui3dMeshChart _upBarLine;
    syvelinGui3dMeshChart _downBarLine;
    /// <summary>
    /// Reused point and color buffers of length 2. There is one point pair and one color pair per
    /// separator line.
    /// </summary>
    Vector3[] _upBarLinePoints = new Vector3[2];
    Color[] _upBarLineColors = new Color[2];
    Vector3[] _downBarLinePoints = new Vector3[2];
    Color[] _downBarLineColors = new Color[2];

    /// <summary>
    /// Underlying button that supplies item, text, zHeight, Update and onDestroy. Every other
    /// control is parented to its transform.
    /// </summary>
    syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    /// <summary>
    /// Album textures indexed by slideshow tab id. setImagesToMediaControlList stores them only
    /// when their count equals the slideshow's tab count, and the interaction callbacks use them
    /// only under that same condition.
    /// </summary>
    List<Texture2D> tabsImage = null;
    List<string> tabsArtists = null;
    List<string> tabsTitles = null;

    /// <summary>
    /// Last value reported by either volume slider, in the range 0 to 100. It holds -1 until a
    /// slider reports a change, and that -1 is also the first value handed to both sliders.
    /// </summary>
    float _volumeSlider = -1;
    /// <summary>
    /// Repeat cycle position. 0 means no repeat, 1 means repeat all and 2 means repeat one. The
    /// repeat button advances it and SetPlayerMode sets it.
    /// </summary>
    int _repeatState = 0;
    bool _muteValue = false;
    /// <summary>
    /// Index of the selected slideshow tab. It is -1 when nothing is selected, for example after
    /// OpenPlayer.
    /// </summary>
    int _itemSelected = -1;
    int _refreshPlayerInfoTime = 5;

    string[] _lastAlbumImageUrls = new string[0];

    /// <summary>
    /// Written both by SetPlayerState and by the play/pause buttons' graphics callbacks. That means
    /// a toggle's visual state change also rewrites it.
    /// </summary>
    ERemotePlayerCurrentState _playerState = ERemotePlayerCurrentState.Unknown;
    /// <summary>
    /// Derived from the shuffle toggle and _repeatState in refreshPlayerMode, or set directly by
    /// SetPlayerMode.
    /// </summary>
    ERemotePlayerCurrentMode _playerMode = ERemotePlayerCurrentMode.Unknown;

    /// <summary>
    /// Extra depth on top of _base.zHeight taken up by the child lines. onAwake computes it as
    /// -0.001.
    /// </summary>
    float _zHeight = 0;

    /// <summary>
    /// Host callbacks, all null by default. Every call site checks for null first, so unset
    /// callbacks are skipped silently. Most carry no arguments, and the host reads the matching
    /// property after being called.
    /// </summary>
    syvelinGui3dEveRemotePlayerProEvent _onPlayerButtonClicked = null;
    syvelinGui3dEveRemotePlayerProEvent _onBrowseBackButtonClicked = null;
    syvelinGui3dEveRemotePlayerProEvent _onBrowseButtonClicked = null;
    syvelinGui3dEveRemotePlayerProEvent _onMediaControlButtonClicked = null;
    /// <summary>
    /// Receives the index of the clicked browse row, looked up at click time.
    /// </summary>
    syvelinGui3dEveRemotePlayerProBrowseEvent _onBrowseRowClicked = null;
    /// <summary>
    /// Receives the index of a player-device row and the new value of its flag.
    /// </summary>
    syvelinGui3dEveRemotePlayerProSelectionEvent _onMediaControllerSelected = null;
    /// <summary>
    /// Set internally to setImagesToMediaControlList by AddItemsInMediaControlList and
    /// SetAlbumImageUrl before they start the image download. This replaces any value the host
    /// assigned.
    /// </summary>
    syvelinGui3dEveRemotePlayerProDownloadImageEvent _onEndDownloadImages = null;
    syvelinGui3dEveRemotePlayerProEvent _onVolumeSliderValueChange = null;
    syvelinGui3dEveRemotePlayerProEvent _onPlayerChangeState = null;
    syvelinGui3dEveRemotePlayerProEvent _onItemSelectedChange = null;
    syvelinGui3dEveRemotePlayerProEvent _onMuteValueChange = null;
    syvelinGui3dEveRemotePlayerProEvent _onRefreshPlayerInfo = null;
    syvelinGui3dEveRemotePlayerProEvent _onPlayerChangeMode = null;
    syvelinGui3dEveRemotePlayerProEvent _onNextButtonClicked = null;
    syvelinGui3dEveRemotePlayerProEvent _onPreviousButtonClicked = null;
    syvelinGui3dEveRemotePlayerProEvent _onRefreshPlayerSelectedChange = null;
    syvelinGui3dEveRemotePlayerProEvent _onServicesButtonClicked = null;

    #endregion

    /// <summary>
    /// public members
    /// </summary>
    /// purpose: Give some help for who wants implement this interface by scratch
    #region public_members

    /// <summary>
    /// Property to get the current volume status
    /// </summary>
    public float volumeSlider
    {
        // Reflects only values that came from the sliders' change callbacks. SetVolume does not
        // write this field itself.
        get { return _volumeSlider; }
    }

    /// <summary>
    /// Property to check the current status of the mute button
    /// </summary>
    public bool muteValue
    {
        // Set from the mute toggle's selected state on click, and forced true or false by the
        // player controller's volume slider whenever its value changes.
        get { return _muteValue; }
    }

    /// <summary>
    /// Property to get the current browse item selected
    /// </summary>
    public int itemSelected
    {
        // Changes through AddItemsInMediaControlList with a valid index, through a slideshow swipe
        // when the controller was opened with OpenPlayer, and to -1 when OpenPlayer rebuilds the
        // controller.
        get { return _itemSelected; }
    }

    /// <summary>
    /// Property to get/set curretn refresh times of player current song
    /// </summary>
    public int refreshPlayerInfoTime
    {
        get { return _refreshPlayerInfoTime; }
        set { _refreshPlayerInfoTime = value; }
    }

    /// <summary>
    /// Property to get/set last albums url loaded
    /// </summary>
    public string[] lastAlbumImageUrls
    {
        get { return _lastAlbumImageUrls; }
        set { _lastAlbumImageUrls = value; }
    }

    /// <summary>
    /// Property to get current state of player (pause/play/stop)
    /// </summary>
    public ERemotePlayerCurrentState playerState
    {
        // May change without a host call, because the play/pause toggles' graphics callbacks write
        // Play or Pause as their visual state flips.
        get { return _playerState; }
    }

    /// <summary>
    /// Property to get current mode of player
    /// normal/shuffle/repeat
    /// </summary>
    public ERemotePlayerCurrentMode playerMode
    {
        // Updated by refreshPlayerMode after repeat or shuffle clicks, and by SetPlayerMode.
        get { return _playerMode; }
    }

    #endregion

    #region _base_members

    public syvelinIGui3dItem item
    {
        get
        {
            // Delegates to the wrapped base button. Because of this, item and text are usable only
            // after _base.onAwake has run.
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _base.text;
        }
    }

    public float zHeight
    {
        get
        {
            // Adds this controller's own depth offset to the base depth. For example, a base
            // zHeight of 0.01 and _zHeight of -0.001 give 0.009.
            return _base.zHeight + _zHeight;
        }
    }

    #endregion

    #region _callbacks

    /// <summary>
    /// Plain get/set wrappers over the private callback fields. Assigning one replaces the previous
    /// handler instead of adding to it.
    /// </summary>
    public syvelinGui3dEveRemotePlayerProEvent onPlayerButtonClicked
    {
        get
        {
            return _onPlayerButtonClicked;
        }

        set
        {
            _onPlayerButtonClicked = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onBrowseBackButtonClicked
    {
        get
        {
            return _onBrowseBackButtonClicked;
        }

        set
        {
            _onBrowseBackButtonClicked = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onBrowseButtonClicked
    {
        get
        {
            return _onBrowseButtonClicked;
        }

        set
        {
            _onBrowseButtonClicked = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onMediaControlButtonClicked
    {
        get
        {
            return _onMediaControlButtonClicked;
        }

        set
        {
            _onMediaControlButtonClicked = value;
        }
    }

    /// <summary>
    /// Assigned handler receives the position of the clicked row in the browse list.
    /// </summary>
    public syvelinGui3dEveRemotePlayerProBrowseEvent onBrowseRowClicked
    {
        get
        {
            return _onBrowseRowClicked;
        }

        set
        {
            _onBrowseRowClicked = value;
        }
    }

    /// <summary>
    /// Assigned handler receives the row position and the new flag value of a player-device row.
    /// </summary>
    public syvelinGui3dEveRemotePlayerProSelectionEvent onMediaControllerSelected
    {
        get
        {
            return _onMediaControllerSelected;
        }

        set
        {
            _onMediaControllerSelected = value;
        }
    }

    /// <summary>
    /// Overwritten with setImagesToMediaControlList each time an image download starts, so a host
    /// value survives only until the next download.
    /// </summary>
    public syvelinGui3dEveRemotePlayerProDownloadImageEvent onEndDownloadImages
    {
        get
        {
            return _onEndDownloadImages;
        }

        set
        {
            _onEndDownloadImages = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onVolumeSliderValueChange
    {
        get
        {
            return _onVolumeSliderValueChange;
        }

        set
        {
            _onVolumeSliderValueChange = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onPlayerChangeState
    {
        get
        {
            return _onPlayerChangeState;
        }

        set
        {
            _onPlayerChangeState = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onItemSelectedChange
    {
        get
        {
            return _onItemSelectedChange;
        }

        set
        {
            _onItemSelectedChange = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onMuteValueChange
    {
        get
        {
            return _onMuteValueChange;
        }

        set
        {
            _onMuteValueChange = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onRefreshPlayerInfo
    {
        get
        {
            return _onRefreshPlayerInfo;
        }

        set
        {
            _onRefreshPlayerInfo = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onPlayerChangeMode
    {
        get
        {
            return _onPlayerChangeMode;
        }

        set
        {
            _onPlayerChangeMode = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onNextButtonClicked
    {
        get
        {
            return _onNextButtonClicked;
        }

        set
        {
            _onNextButtonClicked = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onPreviousButtonClicked
    {
        get
        {
            return _onPreviousButtonClicked;
        }

        set
        {
            _onPreviousButtonClicked = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onRefreshPlayerSelectedChange
    {
        get
        {
            return _onRefreshPlayerSelectedChange;
        }

        set
        {
            _onRefreshPlayerSelectedChange = value;
        }
    }

    public syvelinGui3dEveRemotePlayerProEvent onServicesButtonClicked
    {
        get
        {
            return _onServicesButtonClicked;
        }

        set
        {
            _onServicesButtonClicked = value;
        }
    }

    #endregion


    #region _functions

    /// <summary>
    /// Base update first, then a full layout pass every frame. This must not run before onAwake,
    /// because update_presentation dereferences the bar controls created there.
    /// </summary>
    public void Update()
    {
        this._base.Update();
        update_presentation();
    }

    /// <summary>
    /// Order matters here. _base must be awakened first because item and text come from it, then
    /// the bar controls are built, and only then does update_presentation run. _behaviour is kept
    /// because image downloads run as coroutines on it.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;

        // Screen and size changes trigger a relayout. Layer and transparency changes are pushed
        // down to every child, because the children are separate controls that do not inherit
        // these settings.
        this.item.onScreenChangedCallback += this.onScreenChanged;
        this.item.onLayerChangedCallback += this.onLayerChanged;
        this.item.onSizeChangedCallback += this.onSizeChanged;
        this.item.onTransparencyCallback += this.onTransparencyChanged;

        // The base is drawn with skin colour C and the skin background texture.
        // update_presentation later sets how often that texture tiles.
        this.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        this.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

        this.text.text = "";
        this.text.anchor = TextAnchor.MiddleLeft;
        this.text.Update();

        // Local depth for the separator lines, 0.001 in front of the base. It is also used at the
        // end of this method to derive _zHeight.
        Vector3 v = Vector3.zero;
        v.z = _base.zHeight - 0.001f;

        #region upBar

        _upBar = syvelin.Unity.Gui.System.CreateButton();
        _upBar.item.name = "_upBar";
        _upBar.item.transform.parent = _base.item.transform;
        _upBar.onGfxStateCallback += onGfxState;
        _upBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _upBar.item.mesh.texture = null;
        _upBar.text.text = "";
        _upBar.text.Update();

        // Separator line for the top bar, parented to the bar and rotated 90 degrees about z. Its
        // points are written in update_presentation.
        _upBarLine = new syvelinGui3dMeshChart(0);
        _upBarLine.Init();
        _upBarLine.gameObject.name = "_upBarLine";
        _upBarLine.gameObject.transform.parent = _upBar.item.transform;
        _upBarLine.gameObject.transform.localPosition = v;
        _upBarLine.gameObject.transform.Rotate(0, 0, 90);
        _upBarLine.eType = EChartType.MixedLine;
        _upBarLine.color = Color.white;

        // Both points start at zero with the skin line colour. update_presentation sets the real
        // coordinates before the first draw.
        for (int i = 0; i < _upBarLineColors.Length; ++i)
        {
            _upBarLineColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _upBarLinePoints[i] = Vector3.zero;
        }

        #endregion

        #region downBar

        _downBar = syvelin.Unity.Gui.System.CreateButton();
        _downBar.item.name = "_downBar";
        _downBar.item.transform.parent = _base.item.transform;
        _downBar.onGfxStateCallback += onGfxState;
        _downBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _downBar.item.mesh.texture = null;
        _downBar.text.text = "";
        _downBar.text.Update();

        _downBarLine = new syvelinGui3dMeshChart(0);
        _downBarLine.Init();
        _downBarLine.gameObject.name = "_downBarLine";
        _downBarLine.gameObject.transform.parent = _downBar.item.transform;
        _downBarLine.gameObject.transform.localPosition = v;
        _downBarLine.gameObject.transform.Rotate(0, 0, 90);
        _downBarLine.eType = EChartType.MixedLine;
        _downBarLine.color = Color.white;

        for (int i = 0; i < _downBarLineColors.Length; ++i)
        {
            _downBarLineColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
            _downBarLinePoints[i] = Vector3.zero;
        }

        _downBarPlayerButton = syvelin.Unity.Gui.System.CreateButton();
        _downBarPlayerButton.item.name = "_downBarPlayerButton";
        _downBarPlayerButton.item.transform.parent = _downBar.item.transform;

        // textureTransform holds an icon's atlas rectangle: x and y are the texture size, z and w
        // the texture offset. This one local is captured by every lambda in onAwake, so each
        // handler writes it before reading it.
        Vector4 textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player");

        // The Selected state switches to the iconsSelected atlas for the "player" icon, and every
        // other state uses the normal atlas. Both branches call mesh.Update so the change shows at
        // once.
        _downBarPlayerButton.onGfxStateCallback += (sender, eState) =>
        {
            // The Selected state is used as the "selected/pressed" look of this button.
            // Every other state gets the normal icon.
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.iconsSelected.Get("player");

                _downBarPlayerButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _downBarPlayerButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                _downBarPlayerButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarPlayerButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarPlayerButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player");

                _downBarPlayerButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _downBarPlayerButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarPlayerButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarPlayerButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarPlayerButton.item.mesh.Update();
            }
        };

        // Opens the player controller without resetting the selected item, then notifies the host.
        // Because resetCurrentItemSelected is false, swiping the slideshow later does not raise
        // onItemSelectedChange.
        _downBarPlayerButton.onClickedCallback += (sender) =>
        {
            CreatePlayerController(false);

            if (_onMediaControlButtonClicked != null)
                _onMediaControlButtonClicked();
        };

        // Initial look using the "player" icon rectangle fetched just above. The graphics callback
        // takes over once the state changes.
        _downBarPlayerButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _downBarPlayerButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _downBarPlayerButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        _downBarPlayerButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        _downBarPlayerButton.text.text = "";
        _downBarPlayerButton.text.Update();

        _downBarPlayPauseButton = syvelin.Unity.Gui.System.CreateButton();
        _downBarPlayPauseButton.item.name = "_downBarPlayPauseButton";
        _downBarPlayPauseButton.item.transform.parent = _downBar.item.transform;
        // A toggle, so its selected state persists. SetPlayerState drives it from the host side.
        _downBarPlayPauseButton.toggle = true;

        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("play");

        _downBarPlayPauseButton.onGfxStateCallback += (sender, eState) =>
        {
            // For a toggle button, the Selected state is treated as "playing": it shows
            // the pause icon and sets _playerState to Play. This happens locally without notifying
            // the host; the host learns of the click only through _onPlayerChangeState.
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("pause");

                _downBarPlayPauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _downBarPlayPauseButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarPlayPauseButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarPlayPauseButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarPlayPauseButton.item.mesh.Update();
                _playerState = ERemotePlayerCurrentState.Play;
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("play");

                _downBarPlayPauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _downBarPlayPauseButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarPlayPauseButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarPlayPauseButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarPlayPauseButton.item.mesh.Update();
                _playerState = ERemotePlayerCurrentState.Pause;
            }
        };

        // A click only tells the host. The host is expected to read playerState, which the
        // graphics callback above sets from the toggle's visual state.
        _downBarPlayPauseButton.onClickedCallback += (sender) =>
        {
            if (_onPlayerChangeState != null)
                _onPlayerChangeState();
        };

        // Starts with the "play" icon, because textureTransform still holds that rectangle from
        // before the graphics callback was attached.
        _downBarPlayPauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _downBarPlayPauseButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _downBarPlayPauseButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        _downBarPlayPauseButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        _downBarPlayPauseButton.text.text = "";
        _downBarPlayPauseButton.text.Update();

        _downBarNextButton = syvelin.Unity.Gui.System.CreateButton();
        _downBarNextButton.item.name = "_downBarNextButton";
        _downBarNextButton.item.transform.parent = _downBar.item.transform;

        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("next");

        // Same icon in both states. Only the tint changes, to the selection colour while Selected.
        _downBarNextButton.onGfxStateCallback += (sender, eState) =>
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("next");

                _downBarNextButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                _downBarNextButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarNextButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarNextButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarNextButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("next");

                _downBarNextButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _downBarNextButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarNextButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarNextButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarNextButton.item.mesh.Update();
            }
        };

        // Forwards the click to the host's next callback. The host handles track changes, and
        // nothing here changes local state.
        _downBarNextButton.onClickedCallback += (sender) =>
        {
            if (_onNextButtonClicked != null)
                _onNextButtonClicked();
        };

        _downBarNextButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _downBarNextButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _downBarNextButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        _downBarNextButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        _downBarNextButton.text.text = "";
        _downBarNextButton.text.Update();

        _downBarPreviousButton = syvelin.Unity.Gui.System.CreateButton();
        _downBarPreviousButton.item.name = "_downBarPreviousButton";
        _downBarPreviousButton.item.transform.parent = _downBar.item.transform;

        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("previous");

        _downBarPreviousButton.onGfxStateCallback += (sender, eState) =>
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("previous");

                _downBarPreviousButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                _downBarPreviousButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarPreviousButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarPreviousButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarPreviousButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("previous");

                _downBarPreviousButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _downBarPreviousButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarPreviousButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarPreviousButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarPreviousButton.item.mesh.Update();
            }
        };

        // Forwards to the host's previous callback without changing any local state.
        _downBarPreviousButton.onClickedCallback += (sender) =>
        {
            if (_onPreviousButtonClicked != null)
                _onPreviousButtonClicked();
        };

        _downBarPreviousButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _downBarPreviousButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _downBarPreviousButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        _downBarPreviousButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        _downBarPreviousButton.text.text = "";
        _downBarPreviousButton.text.Update();

        _downBarVolumeButton = syvelin.Unity.Gui.System.CreateButton();
        _downBarVolumeButton.item.name = "_downBarVolumeButton";
        _downBarVolumeButton.item.transform.parent = _downBar.item.transform;
        // A toggle whose graphics callback does nothing, so its look is set only by the click
        // handlers of this button and of the event region.
        _downBarVolumeButton.toggle = true;

        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("max_volume");

        _downBarVolumeButton.onGfxStateCallback += (sender, eState) =>
        {
        };

        // Opens the slider, its border and the click catcher together, and tints the icon with the
        // selection colour. If any of the three is missing, the click does nothing.
        _downBarVolumeButton.onClickedCallback += (sender) =>
        {
            if (_downBarVolumeSlider != null && _downBarVolumeSliderBorder != null && _downBarVolumeSliderEventRegion != null)
            {
                _downBarVolumeSlider.item.Show(true, true, 0, true);
                _downBarVolumeSliderBorder.item.Show(true, true, 0, true);
                _downBarVolumeSliderEventRegion.item.Show(true, true, 0, true);

                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("max_volume");

                _downBarVolumeButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                _downBarVolumeButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarVolumeButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarVolumeButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarVolumeButton.item.mesh.Update();
            }
        };

        _downBarVolumeButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _downBarVolumeButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _downBarVolumeButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        _downBarVolumeButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        _downBarVolumeButton.text.text = "";
        _downBarVolumeButton.text.Update();

        // Range 0 to 100 in whole steps. The same thresholds drive the player controller's volume
        // icons. It starts hidden and with the skin background texture and rounded corners.
        _downBarVolumeSlider = syvelin.Unity.Gui.System.CreateSlider();
        _downBarVolumeSlider.item.name = "_downBarVolumeSlider";
        _downBarVolumeSlider.item.transform.parent = _downBar.item.transform;
        _downBarVolumeSlider.min = 0;
        _downBarVolumeSlider.max = 100;
        _downBarVolumeSlider.step = 1f;
        _downBarVolumeSlider.SetValue(_volumeSlider);
        _downBarVolumeSlider.text.text = "";
        _downBarVolumeSlider.text.Update();
        _downBarVolumeSlider.Update();
        _downBarVolumeSlider.item.Show(false, false, 0, true);
        _downBarVolumeSlider.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _downBarVolumeSlider.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _downBarVolumeSlider.item.mesh.cornerMask = (int)(syvelinGui3dMeshCornerMask.TopLeft | syvelinGui3dMeshCornerMask.BottomLeft | syvelinGui3dMeshCornerMask.BottomRight | syvelinGui3dMeshCornerMask.TopRight);
        _downBarVolumeSlider.item.mesh.cornerRadius = 0.01f;
        _downBarVolumeSlider.item.mesh.cornerResolution = 10;
        _downBarVolumeSlider.item.mesh.Update();

        // Records the new value before notifying the host, so a host that reads volumeSlider
        // inside the callback already sees it.
        _downBarVolumeSlider.onChangeCallback += (sender) =>
        {
            _volumeSlider = sender.value;

            if (_onVolumeSliderValueChange != null)
                _onVolumeSliderValueChange();
        };

        // Rounded outline in the list separator colour. It starts hidden together with the slider.
        _downBarVolumeSliderBorder = syvelin.Unity.Gui.System.CreateLineBorder();
        _downBarVolumeSliderBorder.item.name = "_downBarVolumeSliderBorder";
        _downBarVolumeSliderBorder.item.transform.parent = _downBar.item.transform;
        _downBarVolumeSliderBorder.radius = 0.01f;
        _downBarVolumeSliderBorder.cornersMask = (int)(syvelinGui3dMeshCornerMask.TopLeft | syvelinGui3dMeshCornerMask.BottomLeft | syvelinGui3dMeshCornerMask.BottomRight | syvelinGui3dMeshCornerMask.TopRight);
        _downBarVolumeSliderBorder.lineColor = syvelin.Unity.Gui.System.skin.eveListSeparatorColor;
        _downBarVolumeSliderBorder.Update();
        _downBarVolumeSliderBorder.item.Show(false, false, 0, true);

        _downBarVolumeSliderEventRegion = syvelin.Unity.Gui.System.CreateButton();
        _downBarVolumeSliderEventRegion.item.name = "_downBarVolumeSliderEventRegion";
        // Parented to _base rather than the bottom bar, so update_presentation can size it to the
        // whole panel and catch clicks anywhere.
        _downBarVolumeSliderEventRegion.item.transform.parent = _base.item.transform;
        _downBarVolumeSliderEventRegion.onGfxStateCallback += (sender, eState) =>
        {
        };

        // Any click outside the slider closes it. The handler clears the region's own selected
        // state, hides the three pieces and restores the volume icon's default tint.
        _downBarVolumeSliderEventRegion.onClickedCallback += (sender) =>
        {
            if (_downBarVolumeSlider != null && _downBarVolumeSliderBorder != null && _downBarVolumeSliderEventRegion != null && _downBarVolumeButton != null)
            {
                sender.selected = false;
                _downBarVolumeSlider.item.Show(false, true, 0, true);
                _downBarVolumeSliderBorder.item.Show(false, true, 0, true);
                _downBarVolumeSliderEventRegion.item.Show(false, true, 0, true);

                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("max_volume");

                _downBarVolumeButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _downBarVolumeButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _downBarVolumeButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _downBarVolumeButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _downBarVolumeButton.item.mesh.Update();
            }
        };

        // Fully transparent and untextured, so it catches clicks without being seen.
        _downBarVolumeSliderEventRegion.item.mesh.color = Color.clear;
        _downBarVolumeSliderEventRegion.item.mesh.texture = null;
        _downBarVolumeSliderEventRegion.text.text = "";
        _downBarVolumeSliderEventRegion.text.Update();
        _downBarVolumeSliderEventRegion.item.Show(false, false, 0, true);

        _downBarTiming = syvelin.Unity.Gui.System.CreateText();
        _downBarTiming.item.name = "_downBarTiming";
        _downBarTiming.item.transform.parent = _downBar.item.transform;
        // Text-only item with no background mesh. Overflow is off, and the text starts as a zeroed
        // time until SetPositionAndDuration writes a position.
        _downBarTiming.item.mesh.isEmpty = true;
        _downBarTiming.text.alignment = TextAlignment.Center;
        _downBarTiming.text.anchor = TextAnchor.MiddleCenter;
        _downBarTiming.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
        _downBarTiming.text.overflow = false;
        _downBarTiming.text.text = "00:00:00";
        _downBarTiming.text.Update();
        // Clicking the time opens the player controller exactly like the player button does, and
        // notifies the host the same way.
        _downBarTiming.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData a) =>
        {
            CreatePlayerController(false);

            if (_onMediaControlButtonClicked != null)
                _onMediaControlButtonClicked();
        };

        _downBarInfoFile = syvelin.Unity.Gui.System.CreateText();
        _downBarInfoFile.item.name = "_downBarInfoFile";
        _downBarInfoFile.item.transform.parent = _downBar.item.transform;
        // Left-anchored track name, "Unknown" until SetTrackInfo or AddItemsInMediaControlList
        // provides a name.
        _downBarInfoFile.item.mesh.isEmpty = true;
        _downBarInfoFile.text.alignment = TextAlignment.Center;
        _downBarInfoFile.text.anchor = TextAnchor.MiddleLeft;
        _downBarInfoFile.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
        _downBarInfoFile.text.overflow = false;
        _downBarInfoFile.text.text = "Unknown";
        _downBarInfoFile.text.Update();
        _downBarInfoFile.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData a) =>
        {
            CreatePlayerController(false);

            if (_onMediaControlButtonClicked != null)
                _onMediaControlButtonClicked();
        };

        #endregion

        #region upButtons

        // Uses the skin's server texture in both states, so state changes only re-apply the same
        // look.
        _browserButton = syvelin.Unity.Gui.System.CreateButton();
        _browserButton.item.name = "_browserButton";
        _browserButton.item.transform.parent = _upBar.item.transform;
        _browserButton.onGfxStateCallback += (sender, eState) =>
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _browserButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _browserButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveServerTexture;
                _browserButton.item.mesh.Update();
            }
            else
            {
                _browserButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _browserButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveServerTexture;
                _browserButton.item.mesh.Update();
            }
        };

        // Builds the browse overlay first, then notifies the host so it can fill it.
        // CreateBrowseList does nothing while either overlay already exists.
        _browserButton.onClickedCallback += (sender) =>
        {
            CreateBrowseList();

            if (_onBrowseButtonClicked != null)
                _onBrowseButtonClicked();
        };

        _browserButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _browserButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveServerTexture;
        _browserButton.item.mesh.Update();
        _browserButton.text.text = "";
        _browserButton.text.Update();

        _browserBackButton = syvelin.Unity.Gui.System.CreateButton();
        _browserBackButton.item.name = "_browserBackButton";
        _browserBackButton.item.transform.parent = _upBar.item.transform;

        // Left-arrow icon. The Selected state switches to the iconsSelected atlas, as the player
        // button does.
        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");

        _browserBackButton.onGfxStateCallback += (sender, eState) =>
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.iconsSelected.Get("arrow_left");
                _browserBackButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _browserBackButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
                _browserBackButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _browserBackButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _browserBackButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");

                _browserBackButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _browserBackButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _browserBackButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _browserBackButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _browserBackButton.item.mesh.Update();
            }
        };

        // Same flow as the browse button: the overlay is ensured first, and then the host is told
        // a back step was requested.
        _browserBackButton.onClickedCallback += (sender) =>
        {
            CreateBrowseList();

            if (_onBrowseBackButtonClicked != null)
                _onBrowseBackButtonClicked();
        };

        _browserBackButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _browserBackButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _browserBackButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        _browserBackButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        _browserBackButton.item.mesh.Update();
        _browserBackButton.text.text = "";
        _browserBackButton.text.Update();

        // Opens the player-device overlay.
        _playersButton = syvelin.Unity.Gui.System.CreateButton();
        _playersButton.item.name = "_playersButton";
        _playersButton.item.transform.parent = _upBar.item.transform;

        textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player_device");

        _playersButton.onGfxStateCallback += (sender, eState) =>
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player_device");

                _playersButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _playersButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _playersButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _playersButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _playersButton.item.mesh.Update();
            }
            else
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player_device");

                _playersButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                _playersButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _playersButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _playersButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _playersButton.item.mesh.Update();
            }
        };

        // CreatePlayerList either builds the overlay or, if it is already open, empties its rows.
        // The host is then notified so it can add the device rows.
        _playersButton.onClickedCallback += (sender) =>
        {
            CreatePlayerList();

            if (_onPlayerButtonClicked != null)
                _onPlayerButtonClicked();
        };

        _playersButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _playersButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
        _playersButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
        _playersButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
        _playersButton.item.mesh.Update();
        _playersButton.text.text = "";
        _playersButton.text.Update();

        #endregion

        // Stores how far the lines sit in front of the base. With v.z = base - 0.001, _zHeight
        // always comes out as -0.001.
        _zHeight = v.z - _base.zHeight;
        update_presentation();
    }

    /// <summary>
    /// Forwards destruction to the base. The child controls are parented under the base's
    /// transform.
    /// </summary>
    public void onDestroy()
    {
        this._base.onDestroy();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the new layer of the base object to every child. Optional overlays are updated only
    /// while they exist, and their rows are updated one by one because list children are separate
    /// objects.
    /// </summary>
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        int layer = oObj.layer;

        if (_browsersListBase != null)
        {
            _browsersListBase.item.layer = _browsersList.item.layer = layer;

            foreach (syvelinIGui3dBaseController child in _browsersList.children)
            {
                child.item.layer = oObj.layer;
            }

            if (_loader != null)
            {
                _loader.item.layer = oObj.layer;
            }
        }

        // Player overlay pieces, rows and loader follow the new layer while the overlay is open.
        if (_playerListBase != null)
        {
            _playerList.item.layer = _playerListBase.item.layer = _playersButtonConfirm.item.layer = layer;

            foreach (syvelinIGui3dBaseController child in _playerList.children)
            {
                child.item.layer = oObj.layer;
            }

            if (_loader != null)
            {
                _loader.item.layer = oObj.layer;
            }
        }

        // The controller's buttons, sliders, texts and slideshow get the new layer only while the
        // controller is open.
        if (_playerControllerBase != null)
        {
            _playerControllerBase.item.layer = _playerControllerNextButton.item.layer = _playerControllerPlayPauseButton.item.layer = _songsSlideshow.item.layer = _playerControllerPreviousButton.item.layer = _playerControllerRepeatButton.item.layer = _playerControllerShuffleButton.item.layer = _playerControllerMuteButton.item.layer = _playerControllerTimingSlider.item.layer = _playerControllerVolumeSlider.item.layer = _playerControllerCurrentDurationText.item.layer = _playerControllerTotalDurationText.item.layer = _playerControllerArtist.item.layer = _playerControllerTitle.item.layer = oObj.layer;
        }

        // The bar controls created in onAwake always exist at this point and always get the new
        // layer.
        _upBar.item.layer = _browserBackButton.item.layer = _upBarLine.gameObject.layer = _browserButton.item.layer = _playersButton.item.layer = _downBar.item.layer = _downBarPlayerButton.item.layer = _downBarLine.gameObject.layer = _downBarNextButton.item.layer = _downBarPlayPauseButton.item.layer = _downBarPreviousButton.item.layer = _downBarVolumeButton.item.layer = _downBarVolumeSlider.item.layer = _downBarVolumeSliderBorder.item.layer = _downBarVolumeSliderEventRegion.item.layer = _downBarTiming.item.layer = _downBarInfoFile.item.layer = layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Pushes one transparency value to every child. Optional overlays and their rows are included
    /// only while they exist.
    /// </summary>
    void onTransparencyChanged(float transparency)
    {
        if (_browsersListBase != null)
        {
            _browsersListBase.item.transparency = transparency;

            foreach (syvelinIGui3dBaseController child in _browsersList.children)
            {
                child.item.transparency = transparency;
            }

            _browsersList.item.transparency = transparency;

            if (_loader != null)
            {
                _loader.item.transparency = transparency;
            }
        }

        if (_playerListBase != null)
        {
            _playerListBase.item.transparency = _playersButtonConfirm.item.transparency = _playerList.item.transparency = transparency;

            foreach (syvelinIGui3dBaseController child in _playerList.children)
            {
                child.item.transparency = transparency;
            }

            if (_loader != null)
            {
                _loader.item.transparency = transparency;
            }
        }

        if (_playerControllerBase != null)
        {
            _playerControllerBase.item.transparency = _playerControllerNextButton.item.transparency = _playerControllerPlayPauseButton.item.transparency = _songsSlideshow.item.transparency = _playerControllerPreviousButton.item.transparency = _playerControllerRepeatButton.item.transparency = _playerControllerShuffleButton.item.transparency = _playerControllerMuteButton.item.transparency = _playerControllerTimingSlider.item.transparency = _playerControllerVolumeSlider.item.transparency = _playerControllerCurrentDurationText.item.transparency = _playerControllerTotalDurationText.item.transparency = _playerControllerArtist.item.transparency = _playerControllerTitle.item.transparency = transparency;
        }

        _upBar.item.transparency = _browserBackButton.item.transparency = _upBarLine.transparency = _upBar.item.transparency = _browserButton.item.transparency = _playersButton.item.transparency = _downBar.item.transparency = _downBarPlayerButton.item.transparency = _downBarLine.transparency = _downBarNextButton.item.transparency = _downBarPlayPauseButton.item.transparency = _downBarPreviousButton.item.transparency = _downBarVolumeButton.item.transparency = _downBarVolumeSlider.item.transparency = _downBarVolumeSliderBorder.item.transparency = _downBarVolumeSliderEventRegion.item.transparency = _downBarTiming.item.transparency = _downBarInfoFile.item.transparency = transparency;
    }

    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {

    }

    /// <summary>
    /// Full layout pass, run every frame and after any structural change. Everything is sized from
    /// _base.item.size and msUtility.CalculateHeightRow(). Local y grows upward, so items are
    /// placed downward with negative y. The bottom bar is laid out right to left, and the
    /// controller's rows are stacked bottom to top.
    /// </summary>
    void update_presentation()
    {
        // Tiles the background texture once per row height. For example, a base 4 units high with
        // a row height of 0.5 repeats the texture 8 times vertically.
        _base.item.mesh.textureSize = new Vector2(1, _base.item.size.y / msUtility.CalculateHeightRow());
        _base.item.mesh.Update();

        // The top bar is full width and about 77 % of a row high, drawn 0.02 in front of the base.
        _upBar.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow() / 1.3f);
        _upBar.item.transform.localPosition = new Vector3(0, 0, -0.02f);

        // Two-point separator from x = 0 to the bar width at y = minus the bar height, in the line
        // chart's local space.
        _upBarLinePoints[0].x = 0;
        _upBarLinePoints[1].x = _upBar.item.size.x;
        _upBarLinePoints[0].y = _upBarLinePoints[1].y = -_upBar.item.size.y;
        _upBarLine.SetMixedLine(_upBarLinePoints, _upBarLineColors);
        _upBarLine.Update();

        _downBar.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow());
        // Pushes the one-row bottom bar to the bottom edge. For example, a base 10 high and a row
        // of 1 place it at y = -9.
        _downBar.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - _downBar.item.size.y), -0.02f);

        _downBarLinePoints[0].x = 0;
        _downBarLinePoints[1].x = _downBar.item.size.x;
        _downBarLinePoints[0].y = _downBarLinePoints[1].y = 0;
        _downBarLine.SetMixedLine(_downBarLinePoints, _downBarLineColors);
        _downBarLine.Update();

        // Each icon button in the bottom bar takes a tenth of the bar width, and its icon is
        // scaled to 70 % of the button.
        _downBarPlayerButton.item.size = new Vector3(_downBar.item.size.x / 10, _downBar.item.size.y);
        _downBarPlayerButton.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        _downBarPlayerButton.item.mesh.scale = msUtility.CalculateScale(_downBarPlayerButton.item.size, 0.7f);
        _downBarPlayerButton.item.mesh.Update();

        _downBarVolumeButton.item.size = new Vector3(_downBar.item.size.x / 10, _downBar.item.size.y);
        // The volume button is pinned to the right edge. The next, play/pause and previous buttons
        // are then placed leftward from it, each one button-width further left.
        _downBarVolumeButton.item.transform.localPosition = new Vector3(_downBar.item.size.x - _downBarVolumeButton.item.size.x, 0, -0.001f);
        _downBarVolumeButton.item.mesh.scale = msUtility.CalculateScale(_downBarVolumeButton.item.size, 0.7f);
        _downBarVolumeButton.item.mesh.Update();

        // The slider is rotated 90 degrees to stand vertically. Its length is two thirds of the
        // base height minus the bar height, and its thickness is the button width divided by 1.3.
        // It is centred over the volume button: x = button x + (button width - thickness) / 2.
        _downBarVolumeSlider.item.size = new Vector3(_base.item.size.y / 1.5f - _downBar.item.size.y, _downBarVolumeButton.item.size.x / 1.3f);
        _downBarVolumeSlider.item.transform.localPosition = new Vector3(_downBarVolumeButton.item.transform.localPosition.x + (_downBarVolumeButton.item.size.x - _downBarVolumeSlider.item.size.y) / 2, _downBarVolumeButton.item.transform.localPosition.y + syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 2, -0.01f);
        _downBarVolumeSlider.item.transform.localEulerAngles = new Vector3(0, 0, 90);
        _downBarVolumeSlider.item.mesh.textureSize = new Vector2(1, _downBarVolumeSlider.item.size.y / msUtility.CalculateHeightRow());
        _downBarVolumeSlider.item.mesh.Update();

        // The click catcher covers the whole base and sits 0.002 in front of the bottom bar, which
        // is itself at z = -0.02.
        _downBarVolumeSliderEventRegion.item.size = _base.item.size;
        _downBarVolumeSliderEventRegion.item.transform.localPosition = new Vector3(0, 0, _downBar.item.transform.localPosition.z - 0.002f);

        _downBarVolumeSliderBorder.item.size = _downBarVolumeSlider.item.size;
        _downBarVolumeSliderBorder.item.transform.localPosition = new Vector3(_downBarVolumeSlider.item.transform.localPosition.x, _downBarVolumeSlider.item.transform.localPosition.y, _downBarVolumeSlider.item.transform.localPosition.z - 0.001f);
        _downBarVolumeSliderBorder.item.transform.localEulerAngles = _downBarVolumeSlider.item.transform.localEulerAngles;

        _downBarNextButton.item.size = new Vector3(_downBar.item.size.x / 10, _downBar.item.size.y);
        _downBarNextButton.item.transform.localPosition = new Vector3(_downBarVolumeButton.item.transform.localPosition.x - _downBarNextButton.item.size.x, 0, -0.001f);
        _downBarNextButton.item.mesh.scale = msUtility.CalculateScale(_downBarNextButton.item.size, 0.7f);
        _downBarNextButton.item.mesh.Update();

        _downBarPlayPauseButton.item.size = new Vector3(_downBar.item.size.x / 10, _downBar.item.size.y);
        _downBarPlayPauseButton.item.transform.localPosition = new Vector3(_downBarNextButton.item.transform.localPosition.x - _downBarPlayPauseButton.item.size.x, 0, -0.001f);
        _downBarPlayPauseButton.item.mesh.scale = msUtility.CalculateScale(_downBarPlayPauseButton.item.size, 0.7f);
        _downBarPlayPauseButton.item.mesh.Update();

        _downBarPreviousButton.item.size = new Vector3(_downBar.item.size.x / 10, _downBar.item.size.y);
        _downBarPreviousButton.item.transform.localPosition = new Vector3(_downBarPlayPauseButton.item.transform.localPosition.x - _downBarPreviousButton.item.size.x, 0, -0.001f);
        _downBarPreviousButton.item.mesh.scale = msUtility.CalculateScale(_downBarPreviousButton.item.size, 0.7f);
        _downBarPreviousButton.item.mesh.Update();

        // W is half of five tenths of the bar width. With a bar 10 wide, the buttons are 1 wide,
        // so volume is at 9, next at 8, play/pause at 7 and previous at 6, and W = 2.5.
        float W = (_downBar.item.size.x / 10 * 5) / 2;

        // The timing text takes W / 1.5 and ends at the previous button. In the 10-wide example it
        // is about 1.667 wide and starts at about 4.333.
        _downBarTiming.item.size = new Vector3(W / 1.5f, _downBar.item.size.y);
        _downBarTiming.item.transform.localPosition = new Vector3(_downBarPreviousButton.item.transform.localPosition.x - _downBarTiming.item.size.x, 0, -0.001f);
        _downBarTiming.item.mesh.scale = msUtility.CalculateScale(_downBarTiming.item.size, 0.7f);
        _downBarTiming.item.mesh.Update();
        _downBarTiming.text.fontSize = msUtility.CalculateFontSize(_downBarTiming.item.size, msUtility.EFontSize.medium);
        _downBarTiming.text.Update();

        // The track name fills the rest of 2W. In the example it is 5 - 1.667 = 3.333 wide and
        // starts at x = 1, right after the player button at 0, so the bar is covered without gaps.
        _downBarInfoFile.item.size = new Vector3(W * 2 - _downBarTiming.item.size.x, _downBar.item.size.y);
        _downBarInfoFile.item.transform.localPosition = new Vector3(_downBarTiming.item.transform.localPosition.x - _downBarInfoFile.item.size.x, 0, -0.001f);
        _downBarInfoFile.item.mesh.scale = msUtility.CalculateScale(_downBarInfoFile.item.size, 0.7f);
        _downBarInfoFile.item.mesh.Update();
        _downBarInfoFile.text.fontSize = msUtility.CalculateFontSize(_downBarInfoFile.item.size, msUtility.EFontSize.medium);
        _downBarInfoFile.text.Update();

        // The top buttons are one row wide, but all three must fit in the bar. If four rows are
        // wider than the bar, the width shrinks to a quarter of the bar. For example, a bar 3 wide
        // with a row of 1 gives 0.75, and the buttons sit at 0, 0.75 and 1.5.
        float H2 = msUtility.CalculateHeightRow();
        if (H2 * 4 > _upBar.item.size.x)
            H2 = _upBar.item.size.x / 4; 

        _browserBackButton.item.size = new Vector3(H2, _upBar.item.size.y);
        _browserBackButton.item.transform.localPosition = new Vector3(0, 0, -0.001f);
        _browserBackButton.item.mesh.scale = msUtility.CalculateScale(_browserBackButton.item.size, 0.7f);
        _browserBackButton.item.mesh.Update();

        _browserButton.item.size = new Vector3(H2, _upBar.item.size.y);
        _browserButton.item.transform.localPosition = new Vector3(_browserBackButton.item.size.x, 0, -0.001f);
        _browserButton.item.mesh.scale = msUtility.CalculateScale(_browserButton.item.size, 0.7f);
        _browserButton.item.mesh.Update();

        _playersButton.item.size = new Vector3(H2, _upBar.item.size.y);
        _playersButton.item.transform.localPosition = new Vector3(_browserButton.item.transform.localPosition.x + _browserButton.item.size.x, 0, -0.001f);
        _playersButton.item.mesh.scale = msUtility.CalculateScale(_playersButton.item.size, 0.7f);
        _playersButton.item.mesh.Update();

        // Player-device overlay: covers the app screen and is aligned to it, and z = -1 puts it in
        // front of the rest of the panel.
        if (_playerListBase != null)
        {
            _playerListBase.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _playerListBase.item.AlignToScreen(msScreen.AlignmentMode);
            _playerListBase.item.transform.localPosition = new Vector3(_playerListBase.item.transform.localPosition.x, _playerListBase.item.transform.localPosition.y, -1);

            // The SET button is the overlay width divided by 1.1, centred and one row high at the
            // bottom. For example, a width of 11 gives a button 10 wide at x = 0.5.
            _playersButtonConfirm.item.size = new Vector3(_playerListBase.item.size.x / 1.1f, msUtility.CalculateHeightRow());
            _playersButtonConfirm.item.transform.localPosition = new Vector3((_playerListBase.item.size.x - _playersButtonConfirm.item.size.x) / 2, -(_playerListBase.item.size.y - _playersButtonConfirm.item.size.y), -0.02f);

            // The list is as wide as the button plus both border thicknesses and as high as the
            // overlay, centred in both directions. Reorder runs here and again after the rows are
            // resized.
            _playerList.item.size = new Vector3(_playersButtonConfirm.item.size.x + _playerList.border.thickness * 2, _playerListBase.item.size.y);
            _playerList.item.transform.localPosition = new Vector3((_playerListBase.item.size.x - _playerList.item.size.x) / 2, -(_playerListBase.item.size.y - _playerList.item.size.y) / 2, -0.001f);
            _playerList.Reorder(false);

            // With effects on, the backdrop shows a blurred render texture. If the blur settings
            // provide a layer, the overlay parts move to that layer so the blur source can exclude
            // them. Without effects, the backdrop is plain black at 0.2 transparency.
            if (msUtility.useFX)
            {
                int layer;
                RenderTexture blurTexture;
                Vector2 blurScale, blurOffset;
                if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_playerListBase, out layer, out blurTexture, out blurScale, out blurOffset))
                {
                    _playerListBase.item.layer = _playersButtonConfirm.item.layer = _playerList.item.layer = layer;
                    _playerListBase.item.mesh.textureRender = blurTexture;
                }

                _playerListBase.item.mesh.color = Color.white;
            }
            else
            {
                _playerListBase.item.mesh.color = Color.black;
                _playerListBase.item.mesh.texture = null;
                _playerListBase.item.mesh.transparency = 0.2f;
            }

            // Rows alternate skin colours A and B starting with A, get the list width and one row
            // height, and copy the list's layer and transparency.
            bool bkgColorA = true;
            foreach (syvelinIGui3dBaseController child in _playerList.children)
            {
                if (bkgColorA)
                {
                    child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                else
                {
                    child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                }

                bkgColorA = !bkgColorA;

                child.item.size = new Vector3(_playerList.item.size.x, msUtility.CalculateHeightRow());
                child.item.layer = _playerList.item.layer;
                child.item.transparency = _playerList.item.transparency;
            }

            // A second Reorder after the row sizes changed, followed by Update, so the list uses
            // the new row heights.
            _playerList.Reorder(false);
            _playerList.Update();
        }

        // The browse overlay fills the space between the bars. For example, a base 10 high with a
        // top bar of 0.77 and a bottom bar of 1 leaves 8.23, starting at y = -0.77.
        if (_browsersListBase != null)
        {
            _browsersListBase.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _upBar.item.size.y - _downBar.item.size.y);
            _browsersListBase.item.transform.localPosition = new Vector3((_base.item.size.x - _browsersListBase.item.size.x) / 2, -(_upBar.item.size.y), -0.002f);

            _browsersList.item.size = new Vector3(_browsersListBase.item.size.x, _browsersListBase.item.size.y);
            _browsersList.item.transform.localPosition = new Vector3((_browsersListBase.item.size.x - _browsersListBase.item.size.x) / 2, (-(_browsersListBase.item.size.y - _browsersListBase.item.size.y) / 2), -0.001f);
            _browsersList.Reorder(false);

            // Same alternating stripes as the player list, but row sizes are left to the list.
            bool bkgColorA = true;
            foreach (syvelinIGui3dBaseController child in _browsersList.children)
            {
                if (bkgColorA)
                {
                    child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                else
                {
                    child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                }

                bkgColorA = !bkgColorA;
                child.item.layer = _browsersList.item.layer;
                child.item.transparency = _browsersList.item.transparency;
            }
        }

        // Player controller layout, done only while it is open. The pop-up covers the app screen
        // at z = -1. Its content area (_playerControllerBase) is divided into a slideshow on top
        // and rows of text, slider and buttons below.
        if (_playerControllerBase != null)
        {
            _playerControllerPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _playerControllerPopUp.item.AlignToScreen(msScreen.AlignmentMode);
            _playerControllerPopUp.item.transform.localPosition = new Vector3(_playerControllerPopUp.item.transform.localPosition.x, _playerControllerPopUp.item.transform.localPosition.y, -1);
            _playerControllerPopUp.item.mesh.Update();
            _playerControllerPopUp.Update();
            _playerControllerPopUp.item.layer = _base.item.layer;


            // Re-tiles the controller background once per row height, the same way as the base,
            // after the pop-up has set its size.
            _playerControllerBase.item.mesh.textureSize = new Vector2(1, _playerControllerBase.item.size.y / msUtility.CalculateHeightRow());
            _playerControllerBase.item.mesh.Update();
            _playerControllerPopUp.Update();

            // Cell size for the icon buttons and duration texts. In portrait it is width/5 by
            // width/5. When the base is wider than tall it switches to height/5 by height/8. For
            // example, 10×6 gives 1.2×0.75, and 5×10 gives 1×1.
            Vector3 v;
            v.x = _playerControllerBase.item.size.x / 5f;
            v.y = (_playerControllerBase.item.size.x / 2) / 2.5f;
            v.z = 0;

            if (_playerControllerBase.item.size.x > _playerControllerBase.item.size.y)
            {
                v.x = _playerControllerBase.item.size.y / 5;
                v.y = (_playerControllerBase.item.size.y / 2) / 4;
                v.z = 0;
            }

            // Left margin that centres the five transport buttons and is never negative. For 10×6
            // it is (10 - 6) / 2 = 2, and for 5×10 it is 0.
            float V = (_playerControllerBase.item.size.x - (v.x * 5)) / 2;
            if (V < 0)
                V = 0;

            _playerControllerPlayPauseButton.item.size = v;
            _playerControllerNextButton.item.size = v;
            _playerControllerPreviousButton.item.size = v;
            _playerControllerRepeatButton.item.size = v;
            _playerControllerShuffleButton.item.size = v;
            _playerControllerMuteButton.item.size = v;

            _playerControllerTotalDurationText.item.size = v;
            _playerControllerCurrentDurationText.item.size = v;
            // The timing slider fills what the two duration texts leave. For 10×6 that is 10 - 2.4
            // = 7.6. The volume slider gets the same width.
            _playerControllerTimingSlider.item.size = new Vector3(_playerControllerBase.item.size.x - _playerControllerTotalDurationText.item.size.x - _playerControllerCurrentDurationText.item.size.x, v.y);
            _playerControllerVolumeSlider.item.size = new Vector3(_playerControllerTimingSlider.item.size.x, v.y);

            // Rows are stacked from the bottom up. Mute and the volume slider form the bottom row,
            // and each row above adds one height to y, which is less negative.
            _playerControllerVolumeSlider.item.transform.localPosition = new Vector3(_playerControllerMuteButton.item.size.x, (-(_playerControllerBase.item.size.y - _playerControllerVolumeSlider.item.size.y)), -0.001f);
            _playerControllerMuteButton.item.transform.localPosition = new Vector3(0, (-(_playerControllerBase.item.size.y - _playerControllerMuteButton.item.size.y)), -0.001f);
            // Transport row from left to right: shuffle at the margin, then previous, play/pause,
            // next and repeat, each offset by one cell width.
            _playerControllerShuffleButton.item.transform.localPosition = new Vector3(V, (_playerControllerVolumeSlider.item.transform.localPosition.y + _playerControllerShuffleButton.item.size.y), -0.001f);
            _playerControllerPreviousButton.item.transform.localPosition = new Vector3(_playerControllerShuffleButton.item.transform.localPosition.x + _playerControllerPreviousButton.item.size.x, (_playerControllerVolumeSlider.item.transform.localPosition.y + _playerControllerPreviousButton.item.size.y), -0.001f);
            _playerControllerPlayPauseButton.item.transform.localPosition = new Vector3(_playerControllerPreviousButton.item.transform.localPosition.x + _playerControllerPlayPauseButton.item.size.x, (_playerControllerVolumeSlider.item.transform.localPosition.y + _playerControllerPlayPauseButton.item.size.y), -0.001f);
            _playerControllerNextButton.item.transform.localPosition = new Vector3(_playerControllerPlayPauseButton.item.transform.localPosition.x + _playerControllerNextButton.item.size.x, (_playerControllerVolumeSlider.item.transform.localPosition.y + _playerControllerNextButton.item.size.y), -0.001f);
            _playerControllerRepeatButton.item.transform.localPosition = new Vector3(_playerControllerNextButton.item.transform.localPosition.x + _playerControllerRepeatButton.item.size.x, (_playerControllerVolumeSlider.item.transform.localPosition.y + _playerControllerRepeatButton.item.size.y), -0.001f);
            // The timing row has the current time at x = 0, the slider after it and the total time
            // after the slider. All three sit one height above the transport row.
            _playerControllerCurrentDurationText.item.transform.localPosition = new Vector3(0, (_playerControllerPreviousButton.item.transform.localPosition.y + _playerControllerCurrentDurationText.item.size.y), -0.001f);
            _playerControllerTimingSlider.item.transform.localPosition = new Vector3(_playerControllerCurrentDurationText.item.transform.localPosition.x + _playerControllerCurrentDurationText.item.size.x, (_playerControllerPreviousButton.item.transform.localPosition.y + _playerControllerTimingSlider.item.size.y), -0.001f);
            _playerControllerTotalDurationText.item.transform.localPosition = new Vector3(_playerControllerTimingSlider.item.transform.localPosition.x + _playerControllerTimingSlider.item.size.x, (_playerControllerPreviousButton.item.transform.localPosition.y + _playerControllerTotalDurationText.item.size.y), -0.001f);
            // Both duration texts take their font size from the current-time cell. The cells are
            // the same size, so the two times render alike.
            _playerControllerCurrentDurationText.text.fontSize = msUtility.CalculateFontSize(_playerControllerCurrentDurationText.item.size, msUtility.EFontSize.medium);
            _playerControllerTotalDurationText.text.fontSize = msUtility.CalculateFontSize(_playerControllerCurrentDurationText.item.size, msUtility.EFontSize.medium);
            _playerControllerCurrentDurationText.text.Update();
            _playerControllerTotalDurationText.text.Update();

            // Shrinks both slider handles to 30 % of their mesh.
            _playerControllerTimingSlider.handler.item.mesh.scale = new Vector3(0.3f, 0.3f);
            _playerControllerVolumeSlider.handler.item.mesh.scale = new Vector3(0.3f, 0.3f);
            _playerControllerTimingSlider.handler.item.mesh.Update();
            _playerControllerVolumeSlider.handler.item.mesh.Update();

            // Artist and title rows are full width and v.y/1.5 high, stacked above the timing row
            // with slightly different font multipliers.
            _playerControllerArtist.item.size = new Vector3(_playerControllerBase.item.size.x, v.y / 1.5f);
            _playerControllerArtist.item.transform.localPosition = new Vector3((_playerControllerBase.item.size.x - _playerControllerArtist.item.size.x) / 2, (_playerControllerTimingSlider.item.transform.localPosition.y + _playerControllerArtist.item.size.y), -0.001f);
            _playerControllerArtist.text.fontSize = msUtility.CalculateFontSize(_playerControllerArtist.item.size, msUtility.EFontSize.large, 1.2f);
            _playerControllerArtist.text.Update();

            _playerControllerTitle.item.size = new Vector3(_playerControllerBase.item.size.x, v.y / 1.5f);
            _playerControllerTitle.item.transform.localPosition = new Vector3((_playerControllerBase.item.size.x - _playerControllerTitle.item.size.x) / 2, (_playerControllerArtist.item.transform.localPosition.y + _playerControllerTitle.item.size.y), -0.001f);
            _playerControllerTitle.text.fontSize = msUtility.CalculateFontSize(_playerControllerTitle.item.size, msUtility.EFontSize.large, 1.4f);
            _playerControllerTitle.text.Update();

            // The slideshow gets whatever height the five rows leave, at the top. For 10×6 with
            // v.y = 0.75 and text rows of 0.5 that is 6 - 3×0.75 - 2×0.5 = 2.75.
            _songsSlideshow.item.size = new Vector3(_playerControllerBase.item.size.x, _playerControllerBase.item.size.y - _playerControllerVolumeSlider.item.size.y - _playerControllerShuffleButton.item.size.y - _playerControllerTimingSlider.item.size.y - _playerControllerTitle.item.size.y - _playerControllerArtist.item.size.y);
            _songsSlideshow.item.transform.localPosition = new Vector3((_playerControllerBase.item.size.x - _songsSlideshow.item.size.x) / 2, 0, -0.001f);

            // Controller icons are scaled to 60 % of their cells, compared with 70 % in the bars.
            _playerControllerPlayPauseButton.item.mesh.scale = msUtility.CalculateScale(_playerControllerPlayPauseButton.item.size, 0.6f);
            _playerControllerNextButton.item.mesh.scale = msUtility.CalculateScale(_playerControllerNextButton.item.size, 0.6f);
            _playerControllerPreviousButton.item.mesh.scale = msUtility.CalculateScale(_playerControllerPreviousButton.item.size, 0.6f);
            _playerControllerRepeatButton.item.mesh.scale = msUtility.CalculateScale(_playerControllerRepeatButton.item.size, 0.6f);
            _playerControllerShuffleButton.item.mesh.scale = msUtility.CalculateScale(_playerControllerShuffleButton.item.size, 0.6f);
            _playerControllerMuteButton.item.mesh.scale = msUtility.CalculateScale(_playerControllerMuteButton.item.size, 0.6f);

            _playerControllerPlayPauseButton.item.mesh.Update();
            _playerControllerNextButton.item.mesh.Update();
            _playerControllerPreviousButton.item.mesh.Update();
            _playerControllerRepeatButton.item.mesh.Update();
            _playerControllerShuffleButton.item.mesh.Update();
            _playerControllerMuteButton.item.mesh.Update();

            // Every controller part follows the base's layer on each pass, so a pop-up created
            // after a layer change still ends up on the right layer.
            _playerControllerPlayPauseButton.item.layer =
                _playerControllerNextButton.item.layer =
                _playerControllerPreviousButton.item.layer =
                _playerControllerRepeatButton.item.layer =
                _playerControllerShuffleButton.item.layer =
                _playerControllerBase.item.layer =
                _playerControllerVolumeSlider.item.layer =
                _playerControllerMuteButton.item.layer =
                _playerControllerTimingSlider.item.layer =
                _songsSlideshow.item.layer =
                _playerControllerTitle.item.layer =
                _playerControllerArtist.item.layer =
                _playerControllerCurrentDurationText.item.layer =
                _playerControllerTotalDurationText.item.layer =
                _base.item.layer;

            _songsSlideshow.Update();
        }

        // The loader is parented to the player list if that overlay is open, otherwise to the
        // browse list. It matches that list's size and position and sits just in front of it.
        if (_loader != null)
        {
            if (_playerListBase != null)
            {
                _loader.item.transform.parent = _playerListBase.item.transform;
                _loader.item.size = _playerList.item.size;
                _loader.item.transform.localPosition = new Vector3(_playerList.item.transform.localPosition.x, _playerList.item.transform.localPosition.y, _playerList.item.transform.localPosition.z - 0.005f);
                _loader.item.layer = _playerListBase.item.layer;
                _loader.item.transparency = _playerListBase.item.transparency;
            }
            else if (_browsersListBase != null)
            {
                _loader.item.transform.parent = _browsersListBase.item.transform;
                _loader.item.size = _browsersList.item.size;
                _loader.item.transform.localPosition = new Vector3(_browsersList.item.transform.localPosition.x, _browsersList.item.transform.localPosition.y, _browsersList.item.transform.localPosition.z - 0.01f);
                _loader.item.layer = _browsersListBase.item.layer;
                _loader.item.transparency = _browsersListBase.item.transparency;
            }
        }
    }

    #endregion

    /// <summary>
    /// public functions
    /// </summary>
    /// purpose: Give some help for who wants implement this interface by scratch
    #region public_functions

    public void AddItemInBrowseList(string name, ERemotePlayerItemType itemType, bool isArrowActive = true)
    {
        // Calls made while the browse overlay does not exist are ignored, so the host must open it
        // first, for example through the browse button.
        if (_browsersListBase != null)
        {
            syvelinIGui3dEveCustomRowProController item = msFactory.CreateCustomRow(name);
            item.isTextEditable = false;
            item.isPassword = false;
            item.flag = false;
            item.withoutIcon = !isArrowActive;

            // The right-arrow component icon uses the normal and selected atlases with their own
            // rectangles. Rows without an arrow are flagged withoutIcon.
            if (isArrowActive)
            {
                IconModel IM = new IconModel();
                IM.Icon = syvelin.Unity.Gui.System.skin.icons.texture;
                IM.IconSelected = syvelin.Unity.Gui.System.skin.iconsSelected.texture;

                Vector4 textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
                IM.IconTextureSize = new Vector3(textureTransform.x, textureTransform.y);
                IM.IconTextureOffset = new Vector3(textureTransform.z, textureTransform.w);

                textureTransform = syvelin.Unity.Gui.System.skin.iconsSelected.Get("arrow_right");
                IM.IconSelectedTextureSize = new Vector3(textureTransform.x, textureTransform.y);
                IM.IconSelectedTextureOffset = new Vector3(textureTransform.z, textureTransform.w);

                IM.IconTextureColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                IM.IconSelectedTextureColor = Color.white;

                item.setComponentIcon(IM, 0.7f);
            }

            item.text.text = name;
            item.text.Update();
            item.Update();

            // Both the arrow and the row report the row's current position, looked up at click
            // time. Rows inserted or removed earlier therefore shift the index, and a row no
            // longer in the list reports nothing.
            item.onClickedComponent = (sender) =>
            {
                if (_onBrowseRowClicked != null)
                {
                    int index = _browsersList.children.IndexOf(item);
                    if (index >= 0)
                        _onBrowseRowClicked(index);
                }
            };

            item.onClickedRow = (sender) =>
            {
                if (_onBrowseRowClicked != null)
                {
                    int index = _browsersList.children.IndexOf(item);
                    if (index >= 0)
                        _onBrowseRowClicked(index);
                }
            };

            // Row icon by item type. Types other than these four get no row icon.
            if (itemType == ERemotePlayerItemType.Device)
            {
                item.setRowIcon(IconModel.ServerIcon, 0.6f);
            }
            else if (itemType == ERemotePlayerItemType.File)
            {
                item.setRowIcon(IconModel.FileIcon, 0.6f);
            }
            else if (itemType == ERemotePlayerItemType.Folder)
            {
                item.setRowIcon(IconModel.Folder, 0.6f);
            }
            else if (itemType == ERemotePlayerItemType.Service)
            {
                item.setRowIcon(IconModel.Service, 0.6f);
            }

            // Each added row triggers a layout pass, which also repaints the alternating stripes.
            _browsersList.AddItem(item, null, false);

            update_presentation();
        }
    }

    /// <summary>
    /// Adds a checkbox row for a player device. Calls made while the overlay is closed are ignored.
    /// </summary>
    public void AddItemInPlayerList(string name, bool selected = false)
    {
        if (_playerListBase != null)
        {
            syvelinIGui3dEveCustomRowProController item = msFactory.CreateCustomRow(name);
            // The name is stored as userData, and SelectedItemInPlayerList matches on it later.
            item.userData = name;
            item.isTextEditable = false;
            item.isPassword = false;
            item.flag = true;
            item.withoutIcon = true;
            item.setFlagValue(selected);
            item.text.text = name;
            item.Update();
            item.text.Update();
            // A flag toggle reports the row's current position and new value to the host. Nothing
            // is reported if the row is no longer in the list.
            item.onFlagValueChange += (sender, value) =>
            {
                if (_onMediaControllerSelected != null)
                {
                    int index = _playerList.children.IndexOf(item);
                    if (index >= 0)
                        _onMediaControllerSelected(index, value);
                }
            };

            _playerList.AddItem(item, null, false);

            update_presentation();
        }
    }

    /// <summary>
    /// Sets the flag of the first row whose stored name equals name. With duplicate names only the
    /// first row changes, and an unknown name changes nothing.
    /// </summary>
    public void SelectedItemInPlayerList(string name, bool selected = false)
    {
        if (_playerList != null)
        {
            if (_playerList.count > 0)
            {
                foreach (syvelinIGui3dEveCustomRowProController item in _playerList.children)
                {
                    if (item.userData.ToString() == name)
                    {
                        item.setFlagValue(selected);
                        return;
                    }
                }
            }
        }
    }

    public void AddItemsInMediaControlList(string[] name, int indexSelected, string[] urlImage = null)
    {
        // Cancels any running image download first, so images for an older list cannot arrive
        // after the new tabs are built.
        _behaviour.StopCoroutine("downloadImg");

        // Works only while the player controller is open. Otherwise the names are dropped.
        if (_playerControllerBase != null && _songsSlideshow != null)
        {
            // Replaces all tabs with one tab per name, in order, and keeps each returned tab in
            // _tabs.
            _songsSlideshow.ClearAllTabs();

            for (int i = 0; i < name.Length; ++i)
            {
                _tabs.Add(_songsSlideshow.AddTab(name[i]));
            }

            _songsSlideshow.Update();
            update_presentation();

            // Images are fetched only when there is exactly one URL per name. The completion
            // handler then hands them to setImagesToMediaControlList.
            if (urlImage != null && name.Length == urlImage.Length)
            {
                _onEndDownloadImages = setImagesToMediaControlList;
                if (urlImage != null && _behaviour != null)
                {
                    _behaviour.StartCoroutine("downloadImg", urlImage);
                }
            }

            // A valid index sets the pop-up title, the controller title, the bottom-bar name and
            // the slideshow position. For example, names {"A","B","C"} with index 1 show "B". An
            // index of -1 or of 3 leaves all of these unchanged.
            if (indexSelected < name.Length && indexSelected >= 0 && _playerControllerPopUp != null)
            {
                _playerControllerPopUp.title = name[indexSelected];

                _playerControllerTitle.text.text = name[indexSelected];
                _downBarInfoFile.text.text = name[indexSelected];
                _playerControllerTitle.text.Update();
                _downBarInfoFile.text.Update();
                _songsSlideshow.currentID = indexSelected;
                _itemSelected = indexSelected;
            }

            // Keeps the titles only if their count still matches the tab count.
            setTitlesToMediaControlList(name.ToList());
        }
    }

    /// <summary>
    /// Builds the player-device overlay on first use. If it is already open, it removes every row
    /// so the host can repopulate it.
    /// </summary>
    void CreatePlayerList()
    {
        if (_playerListBase == null)
        {
            _playerListBase = syvelin.Unity.Gui.System.CreateButton();
            _playerListBase.item.name = "_playerListBase";
            _playerListBase.item.transform.parent = _base.item.transform;
            _playerListBase.onGfxStateCallback += onGfxState;
            _playerListBase.text.text = "";
            _playerListBase.text.Update();
            // Clicking the backdrop destroys the whole overlay object, including the list and SET
            // button under it, and nulls the references so the next call rebuilds it.
            _playerListBase.onClickedCallback = (sender) =>
            {
                if (_playerListBase != null)
                {
                    UnityEngine.Object.Destroy(_playerListBase.item.gameObject);
                    _playerListBase.onClickedCallback = null;
                    _playerListBase = null;
                    _playerList = null;
                }
            };
            _playerListBase.item.layer = _base.item.layer;

            _playerList = syvelin.Unity.Gui.System.CreateList();
            _playerList.item.name = "_playerList";
            _playerList.item.transform.parent = _playerListBase.item.transform;
            _playerList.item.mesh.texture = null;
            _playerList.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            _playerList.item.mesh.Update();
            _playerList.text.text = "";
            _playerList.text.Update();
            _playerList.outline = true;
            _playerList.item.layer = _playerListBase.item.layer;
            _playerList.centerItems = false;
            _playerList.Update();

            _playersButtonConfirm = syvelin.Unity.Gui.System.CreateButton();
            _playersButtonConfirm.item.name = "_playersButtonConfirm";
            _playersButtonConfirm.item.transform.parent = _playerListBase.item.transform;
            // SET closes the overlay the same way. The host learns of the choices only through the
            // row flag callbacks.
            _playersButtonConfirm.onClickedCallback = (sender) =>
            {
                if (_playerListBase != null)
                {
                    UnityEngine.Object.Destroy(_playerListBase.item.gameObject);
                    _playerListBase = null;
                    _playerList = null;
                    _playersButtonConfirm.onClickedCallback = null;
                    _playersButtonConfirm = null;
                }
            };
            _playersButtonConfirm.text.text = "SET";
            _playersButtonConfirm.text.Update();

            _playersButtonConfirm.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            _playersButtonConfirm.item.mesh.texture = null;
            _playersButtonConfirm.item.mesh.Update();
            // The SET button darkens to skin colour B while Selected and returns to C otherwise.
            _playersButtonConfirm.onGfxStateCallback += (sender, eState) =>
            {
                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    _playersButtonConfirm.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                    _playersButtonConfirm.item.mesh.texture = null;
                    _playersButtonConfirm.item.mesh.Update();
                }
                else
                {
                    _playersButtonConfirm.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
                    _playersButtonConfirm.item.mesh.texture = null;
                    _playersButtonConfirm.item.mesh.Update();
                }
            };
            _playersButtonConfirm.item.layer = _playerListBase.item.layer;

            update_presentation();
        }
        else
        {
            _playerList.RemoveAllItems(true);
        }
    }

    /// <summary>
    /// Builds the browse overlay, but only if neither it nor the player-device overlay exists. If
    /// it is already open, it is kept unchanged, rows included.
    /// </summary>
    public void CreateBrowseList()
    {
        if (_browsersListBase == null && _playerListBase == null)
        {
            _browsersListBase = syvelin.Unity.Gui.System.CreateButton();
            _browsersListBase.item.name = "_browsersListBase";
            _browsersListBase.item.transform.parent = _base.item.transform;
            _browsersListBase.onGfxStateCallback += onGfxState;
            // Transparent backdrop, so the panel background shows through behind the rows.
            _browsersListBase.item.mesh.color = Color.clear;
            _browsersListBase.item.mesh.texture = null;
            _browsersListBase.text.text = "";
            _browsersListBase.text.Update();
            _browsersListBase.item.layer = _base.item.layer;

            _browsersList = syvelin.Unity.Gui.System.CreateList();
            _browsersList.item.name = "_browsersList";
            _browsersList.item.transform.parent = _browsersListBase.item.transform;
            _browsersList.item.mesh.texture = null;
            _browsersList.item.mesh.color = Color.clear;
            _browsersList.item.mesh.Update();
            _browsersList.text.text = "";
            _browsersList.text.Update();
            _browsersList.outline = false;
            _browsersList.item.layer = _browsersListBase.item.layer;

            update_presentation();
        }
    }

    /// <summary>
    /// Builds the pop-up player controller once. While it exists, further calls do nothing,
    /// including a call with a different resetCurrentItemSelected. After the pop-up closes, the
    /// next call builds it again.
    /// </summary>
    void CreatePlayerController(bool resetCurrentItemSelected)
    {
        if (_playerControllerBase == null)
        {
            Vector4 textureTransform = new Vector4();

            _playerControllerPopUp = msFactory.CreatePopUp();
            _playerControllerPopUp.item.name = "_playerControllerPopUp";
            _playerControllerPopUp.item.transform.parent = _base.item.transform;
            _playerControllerPopUp.oneItem = true;
            _playerControllerPopUp.closeOnClick = true;
            // On close, the interactive parts and _playerControllerBase are nulled, and that null
            // is what every later "is open" check looks at.
            _playerControllerPopUp.onClosePopUp += (sender) =>
            {
                _songsSlideshow = null;
                _playerControllerPlayPauseButton = null;
                _playerControllerNextButton = null;
                _playerControllerPreviousButton = null;
                _playerControllerRepeatButton = null;
                _playerControllerShuffleButton = null;
                _playerControllerMuteButton = null;
                _playerControllerTimingSlider = null;
                _playerControllerVolumeSlider = null;
                _playerControllerBase = null;
            };
            _playerControllerPopUp.title = "Unknown";
            _playerControllerPopUp.iconTexture = syvelin.Unity.Gui.System.skin.icons.texture;
            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("player");
            _playerControllerPopUp.iconTextureSize = new Vector2(textureTransform.x, textureTransform.y);
            _playerControllerPopUp.iconTextureOffset = new Vector2(textureTransform.z, textureTransform.w);
            _playerControllerPopUp.iconColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;

            // The content area is added as the pop-up's only list item. Every control below is
            // parented to it.
            _playerControllerBase = syvelin.Unity.Gui.System.CreateButton();
            _playerControllerBase.item.transform.parent = _playerControllerPopUp.item.transform;
            _playerControllerBase.item.name = "_playerControllerBase";
            _playerControllerBase.onGfxStateCallback += onGfxState;
            _playerControllerBase.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
            _playerControllerBase.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
            _playerControllerBase.item.mesh.textureSize = new Vector2(1, _playerControllerBase.item.size.y / msUtility.CalculateHeightRow());
            _playerControllerBase.text.text = "";
            _playerControllerBase.item.mesh.Update();
            _playerControllerBase.text.Update();
            _playerControllerPopUp.list.AddItem(_playerControllerBase, null, false);

            _playerControllerPlayPauseButton = syvelin.Unity.Gui.System.CreateButton();
            _playerControllerPlayPauseButton.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerPlayPauseButton.item.name = "_playerControllerPlayPauseButton";
            // Toggle showing play or pause. SetPlayerState drives it from the host.
            _playerControllerPlayPauseButton.toggle = true;

            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("play");
            _playerControllerPlayPauseButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
            _playerControllerPlayPauseButton.onGfxStateCallback += (sender, eState) =>
            {
                // Selected is read as "playing": it shows the pause icon and records Play
                // locally. The host is told only on click.
                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("pause");
                    _playerControllerPlayPauseButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerPlayPauseButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerPlayPauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                    _playerState = ERemotePlayerCurrentState.Play;
                }
                else
                {
                    textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("play");
                    _playerControllerPlayPauseButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerPlayPauseButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerPlayPauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                    _playerState = ERemotePlayerCurrentState.Pause;
                }
            };
            // A click only notifies the host, which then reads playerState.
            _playerControllerPlayPauseButton.onClickedCallback += (sender) =>
            {
                if (_onPlayerChangeState != null)
                    _onPlayerChangeState();
            };
            _playerControllerPlayPauseButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
            _playerControllerPlayPauseButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
            _playerControllerPlayPauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            _playerControllerPlayPauseButton.text.text = "";
            _playerControllerPlayPauseButton.item.mesh.Update();
            _playerControllerPlayPauseButton.text.Update();

            _playerControllerNextButton = syvelin.Unity.Gui.System.CreateButton();
            _playerControllerNextButton.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerNextButton.item.name = "_playerControllerNextButton";

            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("next");
            _playerControllerNextButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
            _playerControllerNextButton.onGfxStateCallback += (sender, eState) =>
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("next");

                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    _playerControllerNextButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerNextButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerNextButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _playerControllerNextButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerNextButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerNextButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                }
            };
            _playerControllerNextButton.onClickedCallback += (sender) =>
            {
                if (_onNextButtonClicked != null)
                    _onNextButtonClicked();
            };
            _playerControllerNextButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
            _playerControllerNextButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
            _playerControllerNextButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            _playerControllerNextButton.text.text = "";
            _playerControllerNextButton.item.mesh.Update();
            _playerControllerNextButton.text.Update();

            _playerControllerPreviousButton = syvelin.Unity.Gui.System.CreateButton();
            _playerControllerPreviousButton.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerPreviousButton.item.name = "_playerControllerPreviousButton";
            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("previous");
            _playerControllerPreviousButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
            _playerControllerPreviousButton.onGfxStateCallback += (sender, eState) =>
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("previous");

                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    _playerControllerPreviousButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerPreviousButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerPreviousButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _playerControllerPreviousButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerPreviousButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerPreviousButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                }
            };
            _playerControllerPreviousButton.onClickedCallback += (sender) =>
            {
                if (_onPreviousButtonClicked != null)
                    _onPreviousButtonClicked();
            };
            _playerControllerPreviousButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
            _playerControllerPreviousButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
            _playerControllerPreviousButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            _playerControllerPreviousButton.text.text = "";
            _playerControllerPreviousButton.item.mesh.Update();
            _playerControllerPreviousButton.text.Update();

            _playerControllerRepeatButton = syvelin.Unity.Gui.System.CreateButton();
            _playerControllerRepeatButton.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerRepeatButton.item.name = "_playerControllerRepeatButton";
            // Not a toggle. Its look comes from setRepeatButtonState, not from a graphics
            // callback.
            _playerControllerRepeatButton.toggle = false;

            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("repeat");
            _playerControllerRepeatButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
            _playerControllerRepeatButton.onGfxStateCallback += (sender, eState) =>
            {
            };
            // Each click advances the cycle 0 → 1 → 2 → 0, meaning off, repeat all, repeat one,
            // then recomputes the icon and playerMode and notifies the host.
            _playerControllerRepeatButton.onClickedCallback += (sender) =>
            {
                if (_repeatState == 0)
                {
                    _repeatState = 1;
                }
                else if (_repeatState == 1)
                {
                    _repeatState = 2;
                }
                else
                {
                    _repeatState = 0;
                }

                setRepeatButtonState();
                refreshPlayerMode();
            };
            _playerControllerRepeatButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
            _playerControllerRepeatButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
            _playerControllerRepeatButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            _playerControllerRepeatButton.text.text = "";
            _playerControllerRepeatButton.item.mesh.Update();
            _playerControllerRepeatButton.text.Update();

            _playerControllerShuffleButton = syvelin.Unity.Gui.System.CreateButton();
            _playerControllerShuffleButton.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerShuffleButton.item.name = "_playerControllerShuffleButton";
            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("shuffle");
            // Toggle whose selected state is read by refreshPlayerMode. Each click recomputes the
            // mode.
            _playerControllerShuffleButton.toggle = true;
            _playerControllerShuffleButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
            _playerControllerShuffleButton.onGfxStateCallback += (sender, eState) =>
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("shuffle");

                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    _playerControllerShuffleButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerShuffleButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerShuffleButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                }
                else
                {
                    _playerControllerShuffleButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerShuffleButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerShuffleButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                }
            };
            _playerControllerShuffleButton.onClickedCallback += (sender) =>
            {
                refreshPlayerMode();
            };
            _playerControllerShuffleButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
            _playerControllerShuffleButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
            _playerControllerShuffleButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            _playerControllerShuffleButton.text.text = "";
            _playerControllerShuffleButton.item.mesh.Update();
            _playerControllerShuffleButton.text.Update();

            _playerControllerMuteButton = syvelin.Unity.Gui.System.CreateButton();
            _playerControllerMuteButton.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerMuteButton.item.name = "_playerControllerMuteButton";
            _playerControllerMuteButton.toggle = true;

            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("mute");
            _playerControllerMuteButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
            // While Selected it shows the mute icon. Otherwise it shows a volume-level icon: 30 or
            // less is min, 31 to 60 is medium, above 60 is max.
            _playerControllerMuteButton.onGfxStateCallback += (sender, eState) =>
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("mute");
                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    _playerControllerMuteButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerMuteButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerMuteButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                }
                else
                {
                    if (_playerControllerVolumeSlider != null)
                    {
                        if (_playerControllerVolumeSlider.value <= 30)
                        {
                            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("min_volume");
                        }
                        else if (_playerControllerVolumeSlider.value > 30 && _playerControllerVolumeSlider.value <= 60)
                        {
                            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("medium_volume");
                        }
                        else if (_playerControllerVolumeSlider.value > 60)
                        {
                            textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("max_volume");
                        }
                    }

                    _playerControllerMuteButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerMuteButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerMuteButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                }
            };
            // Copies the toggle's selected state into muteValue and notifies the host.
            _playerControllerMuteButton.onClickedCallback += (sender) =>
            {
                _muteValue = sender.selected;
                if (_onMuteValueChange != null)
                    _onMuteValueChange();
            };
            _playerControllerMuteButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
            _playerControllerMuteButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
            _playerControllerMuteButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            _playerControllerMuteButton.text.text = "";
            _playerControllerMuteButton.item.mesh.Update();
            _playerControllerMuteButton.text.Update();

            _playerControllerTimingSlider = syvelin.Unity.Gui.System.CreateSlider();
            _playerControllerTimingSlider.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerTimingSlider.item.name = "_playerControllerTimingSlider";
            _playerControllerTimingSlider.text.text = "";
            _playerControllerTimingSlider.item.mesh.Update();
            _playerControllerTimingSlider.text.Update();
            _playerControllerTimingSlider.item.mesh.color = Color.clear;
            // The handle is deactivated and no change callback is attached, so this slider only
            // displays the position written by SetPositionAndDuration.
            _playerControllerTimingSlider.handler.item.isActive = false;

            _playerControllerVolumeSlider = syvelin.Unity.Gui.System.CreateSlider();
            _playerControllerVolumeSlider.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerVolumeSlider.item.name = "_playerControllerVolumeSlider";
            _playerControllerVolumeSlider.text.text = "";
            _playerControllerVolumeSlider.item.mesh.Update();
            _playerControllerVolumeSlider.text.Update();
            _playerControllerVolumeSlider.min = 0;
            _playerControllerVolumeSlider.step = 1f;
            _playerControllerVolumeSlider.max = 100;
            // Starts from the last known volume, which is -1 if no slider has reported a change
            // yet.
            _playerControllerVolumeSlider.SetValue(_volumeSlider);
            _playerControllerVolumeSlider.item.mesh.color = Color.clear;

            // On every change the volume is stored and the host is told, then mute is forced true
            // at 0 and false otherwise, and the host is told again. For example, 45 gives the
            // medium icon and mute false, while 0 gives the mute icon and mute true.
            _playerControllerVolumeSlider.onChangeCallback += (sender) =>
            {
                _volumeSlider = sender.value;
                if (sender.value <= 30)
                {
                    textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("min_volume");
                }
                else if (sender.value > 30 && sender.value <= 60)
                {
                    textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("medium_volume");
                }
                else if (sender.value > 60)
                {
                    textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("max_volume");
                }

                if (_onVolumeSliderValueChange != null)
                    _onVolumeSliderValueChange();

                if (_volumeSlider == 0)
                {
                    textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("mute");
                    _muteValue = true;
                    if (_onMuteValueChange != null)
                        _onMuteValueChange();
                }
                else
                {
                    _muteValue = false;
                    if (_onMuteValueChange != null)
                        _onMuteValueChange();
                }

                // The icon rectangle picked above is written directly, and then the toggle's
                // selected state is set to match the mute flag.
                if (_playerControllerMuteButton != null)
                {
                    _playerControllerMuteButton.selected = false;
                    _playerControllerMuteButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                    _playerControllerMuteButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                    _playerControllerMuteButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                }

                _playerControllerMuteButton.selected = _muteValue;
            };

            // Initial mute-button icon from the slider's starting value, using the same thresholds
            // as the change callback.
            if (_playerControllerVolumeSlider.value <= 30)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("min_volume");
            }
            else if (_playerControllerVolumeSlider.value > 30 && _playerControllerVolumeSlider.value <= 60)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("medium_volume");
            }
            else if (_playerControllerVolumeSlider.value > 60)
            {
                textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("max_volume");
            }

            if (_playerControllerMuteButton != null)
            {
                _playerControllerMuteButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _playerControllerMuteButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _playerControllerMuteButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            }

            // Slideshow in translate mode with a clear background. The visible images come from
            // the two proxy buttons below, not from the tabs.
            _songsSlideshow = msFactory.CreateSlideshow("_songsSlideshow");
            _songsSlideshow.item.name = "_songsSlideshow";
            _songsSlideshow.item.transform.parent = _playerControllerBase.item.transform;

            _songsSlideshow.mode = syvelinGui3dEveSlideshowProController.EMode.Translate;
            _songsSlideshow.item.mesh.color = Color.clear;

            // One placeholder tab. OpenPlayer's reset sets the selection to -1, and the tab handle
            // list is emptied for the new controller.
            _songsSlideshow.AddTab("default");
            if (resetCurrentItemSelected)
                _itemSelected = -1;
            _tabs.Clear();

            // Proxy button placed over the slideshow, 0.005 in front, showing the default album
            // art scaled to 80 % of a letterbox fit. oItem2 is built the same way.
            oItem1 = syvelin.Unity.Gui.System.CreateButton();
            oItem1.item.name = "oItem1";
            oItem1.item.transform.position = _songsSlideshow.item.transform.position;
            oItem1.item.transform.Translate(0, 0, -0.005f);
            oItem1.item.size = _songsSlideshow.visibleSize;
            oItem1.onGfxStateCallback += onGfxState;
            oItem1.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAlbumTexture;
            oItem1.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            oItem1.item.mesh.scale = syvelinMathUtility.LetterBoxNormalized(oItem1.item.size, new Vector2(oItem1.item.mesh.texture.width, oItem1.item.mesh.texture.height)) * 0.8f;

            syvelinIGui3dButtonProController oItem2 = syvelin.Unity.Gui.System.CreateButton();
            oItem2.item.name = "oItem2";
            oItem2.item.transform.position = _songsSlideshow.item.transform.position;
            oItem2.item.transform.Translate(0, 0, -0.005f);
            oItem2.item.size = _songsSlideshow.visibleSize;
            oItem2.onGfxStateCallback += onGfxState;
            oItem2.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAlbumTexture;
            oItem2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            oItem2.item.mesh.scale = syvelinMathUtility.LetterBoxNormalized(oItem2.item.size, new Vector2(oItem2.item.mesh.texture.width, oItem2.item.mesh.texture.height)) * 0.8f;

            oItem1.item.transform.parent = _songsSlideshow.item.transform;
            oItem2.item.transform.parent = _songsSlideshow.item.transform;

            // A swipe updates itemSelected and notifies the host only when the controller was
            // opened with reset enabled, that is through OpenPlayer. The flag is the value
            // captured when this handler was created.
            _songsSlideshow.onChangedCallback += (sender) =>
            {
                Debug.Log(sender.currentID + " -- " + _itemSelected);
                if (sender.currentID != _itemSelected && resetCurrentItemSelected)
                {
                    _itemSelected = sender.currentID;
                    if (_onItemSelectedChange != null)
                        _onItemSelectedChange();
                }
            };
            // At the start of a drag, both proxies are reset to the default art and sized to the
            // visible area. An index of -1 hides a proxy, and deltas[i] becomes its transparency.
            _songsSlideshow.onInteractStartCallback += (sender, indices, deltas, positions, rotations) =>
            {
                oItem1.item.isActive = true;
                oItem2.item.isActive = true;

                oItem1.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAlbumTexture;
                oItem1.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                oItem2.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAlbumTexture;
                oItem2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;

                oItem1.label = "";
                oItem1.item.isActive = indices[0] == -1 ? false : true;
                oItem1.item.transparency = deltas[0];
                oItem1.item.size = _songsSlideshow.visibleSize;

                // The current tab's image goes to oItem1 when currentID is even and to oItem2 when
                // it is odd. For example, currentID 3 puts tabsImage[3] on oItem2. A null entry,
                // or a list whose size does not match the tab count, leaves the default art.
                if (sender.currentID % 2 == 0)
                {
                    if (tabsImage != null && tabsImage.Count == sender.tabsCount)
                    {
                        if (tabsImage[sender.currentID] != null)
                        {
                            oItem1.item.mesh.texture = tabsImage[sender.currentID];
                            oItem1.item.mesh.color = Color.white;
                        }
                        else
                        {
                            oItem1.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAlbumTexture;
                            oItem1.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                        }
                    }
                }

                // Refit after a texture swap, because images have different aspect ratios.
                oItem1.item.mesh.scale = syvelinMathUtility.LetterBoxNormalized(oItem1.item.size, new Vector2(oItem1.item.mesh.texture.width, oItem1.item.mesh.texture.height)) * 0.8f;
                oItem1.item.mesh.Update();
                oItem1.item.layer = _playerControllerBase.item.layer;

                oItem2.label = "";
                oItem2.item.isActive = indices[1] == -1 ? false : true;
                oItem2.item.transparency = deltas[1];
                oItem2.item.size = _songsSlideshow.visibleSize;

                if (sender.currentID % 2 != 0)
                {
                    if (tabsImage != null && tabsImage.Count == sender.tabsCount)
                    {
                        if (tabsImage[sender.currentID] != null)
                        {
                            oItem2.item.mesh.texture = tabsImage[sender.currentID];
                            oItem2.item.mesh.color = Color.white;
                        }
                        else
                        {
                            oItem2.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAlbumTexture;
                            oItem2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
                        }
                    }
                }

                oItem2.item.mesh.scale = syvelinMathUtility.LetterBoxNormalized(oItem2.item.size, new Vector2(oItem2.item.mesh.texture.width, oItem2.item.mesh.texture.height)) * 0.8f;
                oItem2.item.mesh.Update();
                oItem2.item.layer = _playerControllerBase.item.layer;

                Vector3 V;

                // Only x follows the slideshow's positions. y and z stay where the proxy already
                // is, and the move and rotation are applied instantly, with a time of 0.
                V = oItem1.item.transform.position;
                V.x = positions[0];
                oItem1.item.TranslateInTime(V, 0);
                oItem1.item.RotateInTime(rotations[0], 0);

                V = oItem1.item.transform.position;
                V.x = positions[1];
                oItem2.item.TranslateInTime(V, 0);
                oItem2.item.RotateInTime(rotations[1], 0);

            };
            // While dragging, each proxy is renamed to its tab index, shown or hidden, faded and
            // moved instantly.
            _songsSlideshow.onInteractCallback += (sender, indices, deltas, positions, rotations) =>
            {
                oItem1.item.gameObject.name = indices[0].ToString();
                oItem1.item.isActive = indices[0] == -1 ? false : true;
                oItem1.item.transparency = deltas[0];

                oItem2.item.gameObject.name = indices[1].ToString();
                oItem2.item.isActive = indices[1] == -1 ? false : true;
                oItem2.item.transparency = deltas[1];

                Vector3 V;
                V = oItem1.item.transform.position;
                V.x = positions[0];
                oItem1.item.TranslateInTime(V, 0);
                oItem1.item.RotateInTime(rotations[0], 0);

                V = oItem2.item.transform.position;
                V.x = positions[1];
                oItem2.item.TranslateInTime(V, 0);
                oItem2.item.RotateInTime(rotations[1], 0);
            };
            // At the end of a drag, visible proxies glide to their final position and rotation
            // over 0.5. Hidden ones are placed there directly without animation.
            _songsSlideshow.onInteractEndCallback += (sender, indices, deltas, positions, rotations) =>
            {
                oItem1.item.gameObject.name = indices[0].ToString();
                oItem1.item.isActive = indices[0] == -1 ? false : true;
                oItem1.item.transparency = deltas[0];

                oItem2.item.gameObject.name = indices[1].ToString();
                oItem2.item.isActive = indices[1] == -1 ? false : true;
                oItem2.item.transparency = deltas[1];

                Vector3 V;
                V = oItem1.item.transform.position;
                if (oItem1.item.isActive)
                {
                    V.x = positions[0];
                    oItem1.item.TranslateInTime(V, 0.5f);
                    oItem1.item.RotateInTime(rotations[0], 0.5f);
                }
                else
                {
                    V.x = positions[0];
                    oItem1.item.transform.position = V;
                    oItem1.item.transform.rotation = rotations[0];
                }

                V = oItem2.item.transform.position;
                if (oItem2.item.isActive)
                {
                    V.x = positions[1];
                    oItem2.item.TranslateInTime(V, 0.5f);
                    oItem2.item.RotateInTime(rotations[1], 0.5f);
                }
                else
                {
                    V.x = positions[1];
                    oItem2.item.transform.position = V;
                    oItem2.item.transform.rotation = rotations[1];
                }
            };
            // Shows the remembered selection. After OpenPlayer this is -1.
            _songsSlideshow.currentID = _itemSelected;
            _songsSlideshow.Update();
            _songsSlideshow.item.Show(true, true, 0f, true);

            // Title, artist and the two duration texts start as placeholders, "Unknown" and a
            // zeroed time, until SetTrackInfo and SetPositionAndDuration fill them.
            _playerControllerTitle = syvelin.Unity.Gui.System.CreateText();
            _playerControllerTitle.item.name = "_playerControllerTitle";
            _playerControllerTitle.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerTitle.item.mesh.isEmpty = true;
            _playerControllerTitle.text.alignment = TextAlignment.Center;
            _playerControllerTitle.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
            _playerControllerTitle.text.overflow = false;
            _playerControllerTitle.text.text = "Unknown";
            _playerControllerTitle.text.Update();

            _playerControllerArtist = syvelin.Unity.Gui.System.CreateText();
            _playerControllerArtist.item.name = "_playerControllerArtist";
            _playerControllerArtist.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerArtist.item.mesh.isEmpty = true;
            _playerControllerArtist.text.alignment = TextAlignment.Center;
            _playerControllerArtist.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
            _playerControllerArtist.text.overflow = false;
            _playerControllerArtist.text.text = "Unknown";
            _playerControllerArtist.text.Update();

            _playerControllerTotalDurationText = syvelin.Unity.Gui.System.CreateText();
            _playerControllerTotalDurationText.item.name = "_playerControllerTotalDurationText";
            _playerControllerTotalDurationText.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerTotalDurationText.item.mesh.isEmpty = true;
            _playerControllerTotalDurationText.text.alignment = TextAlignment.Center;
            _playerControllerTotalDurationText.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
            _playerControllerTotalDurationText.text.overflow = false;
            _playerControllerTotalDurationText.text.text = "00:00:00";
            _playerControllerTotalDurationText.text.Update();

            _playerControllerCurrentDurationText = syvelin.Unity.Gui.System.CreateText();
            _playerControllerCurrentDurationText.item.name = "_playerControllerCurrentDurationText";
            _playerControllerCurrentDurationText.item.transform.parent = _playerControllerBase.item.transform;
            _playerControllerCurrentDurationText.item.mesh.isEmpty = true;
            _playerControllerCurrentDurationText.text.alignment = TextAlignment.Center;
            _playerControllerCurrentDurationText.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
            _playerControllerCurrentDurationText.text.overflow = false;
            _playerControllerCurrentDurationText.text.text = "00:00:00";
            _playerControllerCurrentDurationText.text.Update();

            update_presentation();
        }
    }

    public void ClearItemsInBrowseList()
    {
        // Removes every browse row if the overlay exists. The overlay itself stays open.
        if (_browsersList != null)
        {
            _browsersList.RemoveAllItems(true);
        }
    }

    public void ClearItemsInPlayerList()
    {
        // Removes every player-device row if the overlay exists, and leaves the overlay open.
        if (_playerList != null)
        {
            _playerList.RemoveAllItems(true);
        }
    }

    /// <summary>
    /// Opens the controller with selection reset. Slideshow swipes then report to the host through
    /// onItemSelectedChange.
    /// </summary>
    public void OpenPlayer()
    {
        CreatePlayerController(true);
    }

    /// <summary>
    /// Accepts downloaded images only while the controller is open and only if there is one image
    /// per tab. For example, 3 images for 3 tabs are kept, while 1 image for 3 tabs is ignored.
    /// </summary>
    void setImagesToMediaControlList(List<Texture2D> images)
    {
        if (images != null && _songsSlideshow != null && images.Count == _songsSlideshow.tabsCount)
        {
            tabsImage = images;
            update_presentation();
        }
    }

    void setTitlesToMediaControlList(List<string> titles)
    {
        // Stores the titles only when there is one per tab.
        if (titles.Count == _songsSlideshow.tabsCount)
        {
            tabsTitles = titles;
        }
    }

    void setArtistsToMediaControlList(List<string> artists)
    {
        if (artists.Count == _songsSlideshow.tabsCount)
        {
            tabsArtists = artists;
        }
    }

    /// <summary>
    /// Applies the repeat icon for the current cycle position: plain repeat in the default tint for
    /// 0, repeat tinted with the selection colour for 1, and repeat_one tinted for 2. It does
    /// nothing while the controller is closed.
    /// </summary>
    private void setRepeatButtonState()
    {
        if (_playerControllerBase != null && _playerControllerRepeatButton != null)
        {
            if (_repeatState == 0)
            {
                Vector4 textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("repeat");
                _playerControllerRepeatButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _playerControllerRepeatButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _playerControllerRepeatButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
            }
            else if (_repeatState == 1)
            {
                Vector4 textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("repeat");
                _playerControllerRepeatButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _playerControllerRepeatButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _playerControllerRepeatButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else if (_repeatState == 2)
            {
                Vector4 textureTransform = syvelin.Unity.Gui.System.skin.icons.Get("repeat_one");
                _playerControllerRepeatButton.item.mesh.textureSize = new Vector2(textureTransform.x, textureTransform.y);
                _playerControllerRepeatButton.item.mesh.textureOffset = new Vector2(textureTransform.z, textureTransform.w);
                _playerControllerRepeatButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
        }
    }

    void refreshPlayerMode()
    {
        // Maps shuffle × repeat to a mode. Without shuffle, 0/1/2 give Normal, RepeatAll and
        // RepeatOne. With shuffle they give ShuffleNoRepeat, ShuffleRepeat and ShuffleRepeatOne.
        // The host is notified after the mapping.
        if (_playerControllerBase != null && _playerControllerShuffleButton != null)
        {
            if (!_playerControllerShuffleButton.selected && _repeatState == 0)
            {
                _playerMode = ERemotePlayerCurrentMode.Normal;
            }
            else if (!_playerControllerShuffleButton.selected && _repeatState == 1)
            {
                _playerMode = ERemotePlayerCurrentMode.RepeatAll;
            }
            else if (!_playerControllerShuffleButton.selected && _repeatState == 2)
            {
                _playerMode = ERemotePlayerCurrentMode.RepeatOne;
            }

            if (_playerControllerShuffleButton.selected && _repeatState == 0)
            {
                _playerMode = ERemotePlayerCurrentMode.ShuffleNoRepeat;
            }
            else if (_playerControllerShuffleButton.selected && _repeatState == 1)
            {
                _playerMode = ERemotePlayerCurrentMode.ShuffleRepeat;
            }
            else if (_playerControllerShuffleButton.selected && _repeatState == 2)
            {
                _playerMode = ERemotePlayerCurrentMode.ShuffleRepeatOne;
            }

            if (_onPlayerChangeMode != null)
                _onPlayerChangeMode();
        }
    }

    public void SetPlayerState(ERemotePlayerCurrentState newState)
    {
        // Stores the state and then syncs both play/pause toggles. Play selects them and Pause
        // deselects them. Any other state only updates the field.
        this._playerState = newState;

        if (this._playerState == ERemotePlayerCurrentState.Pause)
        {
            if (_playerControllerPlayPauseButton != null)
                _playerControllerPlayPauseButton.selected = false;

            if (_downBarPlayPauseButton != null)
                _downBarPlayPauseButton.selected = false;
        }
        else if (this._playerState == ERemotePlayerCurrentState.Play)
        {
            if (_playerControllerPlayPauseButton != null)
                _playerControllerPlayPauseButton.selected = true;

            if (_downBarPlayPauseButton != null)
                _downBarPlayPauseButton.selected = true;
        }
    }

    public void SetPlayerMode(ERemotePlayerCurrentMode newMode)
    {
        this._playerMode = newMode;

        // Reverse of refreshPlayerMode: each mode sets the repeat cycle and the shuffle toggle.
        // Shuffle and ShuffleNoRepeat both mean shuffle without repeat, and unknown modes fall
        // back to no shuffle and no repeat. onPlayerChangeMode is not raised here.
        switch (this._playerMode)
        {
            case ERemotePlayerCurrentMode.Normal:
                _repeatState = 0;
                if (_playerControllerShuffleButton != null)
                    _playerControllerShuffleButton.selected = false;
                break;
            case ERemotePlayerCurrentMode.RepeatAll:
                _repeatState = 1;
                if (_playerControllerShuffleButton != null)
                    _playerControllerShuffleButton.selected = false;
                break;
            case ERemotePlayerCurrentMode.RepeatOne:
                _repeatState = 2;
                if (_playerControllerShuffleButton != null)
                    _playerControllerShuffleButton.selected = false;
                break;
            case ERemotePlayerCurrentMode.Shuffle:
                _repeatState = 0;
                if (_playerControllerShuffleButton != null)
                    _playerControllerShuffleButton.selected = true;
                break;
            case ERemotePlayerCurrentMode.ShuffleNoRepeat:
                _repeatState = 0;
                if (_playerControllerShuffleButton != null)
                    _playerControllerShuffleButton.selected = true;
                break;
            case ERemotePlayerCurrentMode.ShuffleRepeatOne:
                _repeatState = 2;
                if (_playerControllerShuffleButton != null)
                    _playerControllerShuffleButton.selected = true;
                break;
            case ERemotePlayerCurrentMode.ShuffleRepeat:
                _repeatState = 1;
                if (_playerControllerShuffleButton != null)
                    _playerControllerShuffleButton.selected = true;
                break;
            default:
                _repeatState = 0;
                if (_playerControllerShuffleButton != null)
                    _playerControllerShuffleButton.selected = false;
                break;
        }

        // Refreshes the repeat icon. This has an effect only while the controller is open, but
        // _repeatState is kept either way.
        setRepeatButtonState();
    }

    public void SetVolume(float volume)
    {
        // Values above 100 are ignored. The value goes to whichever volume sliders exist, and
        // volumeSlider is not written here.
        if (volume <= 100)
        {
            if (_playerControllerBase != null && _playerControllerVolumeSlider != null)
            {
                _playerControllerVolumeSlider.SetValue(volume);
                _playerControllerVolumeSlider.Update();
            }

            if (_downBar != null && _downBarVolumeSlider != null)
            {
                _downBarVolumeSlider.SetValue(volume);
                _downBarVolumeSlider.Update();
            }
        }
    }

    public void SetMute(bool mute)
    {

    }

    /// <summary>
    /// Shows both times with TimeSpan.ToString, so 75 seconds appears as "00:01:15". The controller
    /// texts change only while it is open, and the bottom-bar time always changes.
    /// </summary>
    public void SetPositionAndDuration(System.TimeSpan position, System.TimeSpan duration)
    {
        if (_playerControllerBase != null && _playerControllerTotalDurationText != null)
        {
            _playerControllerTotalDurationText.text.text = duration.ToString();
            _playerControllerTotalDurationText.text.Update();
        }

        if (_playerControllerBase != null && _playerControllerCurrentDurationText != null)
        {
            _playerControllerCurrentDurationText.text.text = position.ToString();
            _playerControllerCurrentDurationText.text.Update();
        }

        if (_playerControllerBase != null && _playerControllerTimingSlider != null)
        {
            // The timing slider moves only when both values are positive and position does not
            // exceed duration. For example, 30 s of 240 s gives max 240000 and value 30000, in
            // milliseconds. Zero or out-of-range inputs leave it as it was.
            if (position <= duration && position.TotalMilliseconds > 0 && duration.TotalMilliseconds > 0)
            {
                _playerControllerTimingSlider.min = 0;
                _playerControllerTimingSlider.max = (float)duration.TotalMilliseconds;
                _playerControllerTimingSlider.SetValue((float)position.TotalMilliseconds);
                _playerControllerTimingSlider.Update();
            }
        }

        if (_downBar != null && _downBarTiming != null)
        {
            _downBarTiming.text.text = position.ToString();
            _downBarTiming.text.Update();
        }

        // Ends with a full layout pass, because the text content has changed.
        update_presentation();
    }

    public void SetTrackInfo(string name, string artist)
    {
        // Title and artist go to the controller only while it is open. The name also becomes the
        // pop-up title and the bottom-bar text, and the artist is not shown in the bottom bar.
        if (_playerControllerBase != null && _playerControllerTitle != null)
        {
            _playerControllerTitle.text.text = name;
            _playerControllerTitle.text.Update();
        }

        if (_playerControllerBase != null && _playerControllerArtist != null)
        {
            _playerControllerArtist.text.text = artist;
            _playerControllerArtist.text.Update();
        }

        if (_playerControllerBase != null && _playerControllerPopUp != null)
        {
            _playerControllerPopUp.title = name;
        }

        if (_downBar != null && _downBarInfoFile != null)
        {
            _downBarInfoFile.text.text = name;
            _downBarInfoFile.text.Update();
        }
    }

    public void SetAlbumImageUrl(string url)
    {
        // A null or empty URL is ignored. Otherwise any running download is cancelled first.
        if (!string.IsNullOrEmpty(url))
        {
            _behaviour.StopCoroutine("downloadImg");

            if (_playerControllerBase != null && _songsSlideshow != null)
            {
                // Downloads one image only while the controller is open.
                // setImagesToMediaControlList keeps it only when the slideshow has exactly one
                // tab.
                _onEndDownloadImages = setImagesToMediaControlList;
                _behaviour.StartCoroutine("downloadImg", new string[] { url });
            }
        }
    }

    #endregion
}
