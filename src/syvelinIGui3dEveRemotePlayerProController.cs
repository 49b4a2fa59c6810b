/*
 * Declares a media player remote controller. A caller fills three lists (browse items, players and
 * media controls), pushes track, volume, position and state data in through the Set methods, and
 * listens for user actions through many settable callbacks. Selected item, volume, mute, state,
 * mode and album URLs are get-only. refreshPlayerInfoTime is the only value property that is also
 * settable.
 */
using UnityEngine;

public interface syvelinIGui3dEveRemotePlayerProController : syvelinIGui3dBaseController
    {

    #region PROPERTIES

    syvelinGui3dEveRemotePlayerProEvent onPlayerButtonClicked { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onNextButtonClicked { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onPreviousButtonClicked { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onBrowseButtonClicked { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onBrowseBackButtonClicked { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onMediaControlButtonClicked { get; set; }
    syvelinGui3dEveRemotePlayerProSelectionEvent onMediaControllerSelected { get; set; }
    syvelinGui3dEveRemotePlayerProBrowseEvent onBrowseRowClicked { get; set; }
    syvelinGui3dEveRemotePlayerProDownloadImageEvent onEndDownloadImages { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onVolumeSliderValueChange { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onMuteValueChange { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onPlayerChangeState { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onPlayerChangeMode { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onItemSelectedChange { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onRefreshPlayerInfo { get; set; }
    syvelinGui3dEveRemotePlayerProEvent onRefreshPlayerSelectedChange { get; set; }

    syvelinGui3dEveRemotePlayerProEvent onServicesButtonClicked { get; set; }

    int itemSelected { get; }
    int refreshPlayerInfoTime { get; set; }

    float volumeSlider { get; }

    bool muteValue { get; }

    /// <summary>
    /// Holds several URLs as an array, while SetAlbumImageUrl takes one url per call.
    /// </summary>
    string[] lastAlbumImageUrls { get; }

    ERemotePlayerCurrentState playerState { get; }

    ERemotePlayerCurrentMode playerMode { get; }

    #endregion

    #region METHODS

    /// <summary>
    /// isArrowActive defaults to true, so callers that omit it pass true.
    /// </summary>
    void AddItemInBrowseList(string name, ERemotePlayerItemType itemType, bool isArrowActive = true);
    void AddItemInPlayerList(string name, bool selected = false);
    void SelectedItemInPlayerList(string name, bool selected = false);
    /// <summary>
    /// Names arrive as an array, with an int selected index. urlImage defaults to null, which makes
    /// the image URLs optional.
    /// </summary>
    void AddItemsInMediaControlList(string[] name, int indexSelected, string[] urlImage = null);
    void ClearItemsInBrowseList();
    void ClearItemsInPlayerList();

    void CreateBrowseList();

    void OpenPlayer();

    void SetVolume(float volume);
    void SetMute(bool mute);
    void SetTrackInfo(string name, string artist);
    /// <summary>
    /// Position and duration are both TimeSpan values and are supplied together in one call.
    /// </summary>
    void SetPositionAndDuration(System.TimeSpan position, System.TimeSpan duration);
    void SetPlayerState(ERemotePlayerCurrentState newState);
    void SetPlayerMode(ERemotePlayerCurrentMode newMode);
    void SetAlbumImageUrl(string url);

    #endregion
}
