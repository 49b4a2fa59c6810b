/*
 * Builds a snapshot of one device's remote player state from a JSON array of single-value records.
 * GetPlayerInfo hands the json to syvelinJson.ParseAsArray, then walks the records. For each
 * record it picks the first recognised key and writes the matching property of a single
 * UPnPPlayerInfo. Values that fail to parse fall back to defaults rather than failing, and any
 * exception is logged and swallowed, so the caller always gets an object back, possibly only
 * partly filled. Properties absent from the JSON keep their field defaults.
 */
using System;
using System.Collections.Generic;
using fastJSON;
using syvelin;

public class UPnPPlayerInfo
{
    #region fields
    private string _udn = "";
    private string _trackName = "";
    private string _artistName = "";
    private string _albumArtURI = "";
    private TimeSpan _position = new TimeSpan(0, 0, 0, 0);
    private TimeSpan _duration = new TimeSpan(0, 0, 0, 0);
    private bool _mute = false;
    /// <summary>
    /// -1 marks a volume that was never reported; a volumeValue that fails to parse sets 0 instead,
    /// so the two cases stay distinguishable.
    /// </summary>
    private float _volume = -1f;

    /// <summary>
    /// Both enums start at Unknown and stay there when the JSON carries no playState or playMode
    /// record.
    /// </summary>
    private ERemotePlayerCurrentState _playerState = ERemotePlayerCurrentState.Unknown;
    private ERemotePlayerCurrentMode _playerMode = ERemotePlayerCurrentMode.Unknown;
    #endregion fields

    #region properties
    public string UDN
    {
        get
        {
            return _udn;
        }
        set
        {
            _udn = value;
        }
    }
    public string TrackName
    {
        get
        {
            return _trackName;
        }
        set
        {
            _trackName = value;
        }
    }
    public string ArtistName
    {
        get
        {
            return _artistName;
        }
        set
        {
            _artistName = value;
        }
    }
    public string AlbumArtURI
    {
        get
        {
            return _albumArtURI;
        }
        set
        {
            _albumArtURI = value;
        }
    }
    public TimeSpan Position
    {
        get
        {
            return _position;
        }
        set
        {
            _position = value;
        }
    }
    public TimeSpan Duration
    {
        get
        {
            return _duration;
        }
        set
        {
            _duration = value;
        }
    }
    public bool Mute
    {
        get
        {
            return _mute;
        }
        set
        {
            _mute = value;
        }
    }
    public float Volume
    {
        get
        {
            return _volume;
        }
        set
        {
            _volume = value;
        }
    }
    public ERemotePlayerCurrentState PlayerState
    {
        get
        {
            return _playerState;
        }
        set
        {
            _playerState = value;
        }
    }
    public ERemotePlayerCurrentMode PlayerMode
    {
        get
        {
            return _playerMode;
        }
        set
        {
            _playerMode = value;
        }
    }
    #endregion properties

    #region methodes
    /// <summary>
    /// Returns an instance with all defaults and an empty UDN when json or udn is null or empty.
    /// UDN is assigned before parsing, so it is set even when parsing later throws.
    /// </summary>
    public static UPnPPlayerInfo GetPlayerInfo(string json, string udn)
    {
        UPnPPlayerInfo playerInfo = new UPnPPlayerInfo();
        if (!string.IsNullOrEmpty(json) && !string.IsNullOrEmpty(udn))
        {
            playerInfo.UDN = udn;
            try
            {
                var playerInfos = syvelinJson.ParseAsArray(json);
                if (playerInfos != null)
                {
                    // If one key occurs in several records, the last one read wins, since each
                    // record overwrites the same property.
                    foreach (Dictionary<string, object> data in playerInfos)
                    {
                        // The else-if chain reads one key per record, in this order; a record
                        // holding both trackPosition and trackName only sets Position.
                        if (data.ContainsKey("trackPosition"))
                        {
                            TimeSpan Position = new TimeSpan(0, 0, 0, 0);
                            // TryParse sets the out value to zero on failure, so an unparsable
                            // position becomes TimeSpan.Zero. A value of "0:03:25" gives 3 minutes
                            // 25 seconds, while "1:02" is read as hours and minutes, giving 1 hour
                            // 2 minutes.
                            TimeSpan.TryParse(data["trackPosition"].ToString(), out Position);
                            playerInfo.Position = Position;
                        }
                        else if (data.ContainsKey("trackDuration"))
                        {
                            TimeSpan Duration = new TimeSpan(0, 0, 0, 0);
                            TimeSpan.TryParse(data["trackDuration"].ToString(), out Duration);
                            playerInfo.Duration = Duration;
                        }
                        else if (data.ContainsKey("playMode"))
                        {
                            // Compared after ToLower, so "RepeatAll" and "REPEATALL" both map to
                            // RepeatAll; an unrecognised mode resets PlayerMode to Unknown.
                            switch (data["playMode"].ToString().ToLower())
                            {
                                case "normal":
                                    playerInfo.PlayerMode = ERemotePlayerCurrentMode.Normal;
                                    break;
                                case "repeatall":
                                    playerInfo.PlayerMode = ERemotePlayerCurrentMode.RepeatAll;
                                    break;
                                case "repeatone":
                                    playerInfo.PlayerMode = ERemotePlayerCurrentMode.RepeatOne;
                                    break;
                                case "shufflenorepeat":
                                    playerInfo.PlayerMode = ERemotePlayerCurrentMode.ShuffleNoRepeat;
                                    break;
                                case "shuffle":
                                    playerInfo.PlayerMode = ERemotePlayerCurrentMode.Shuffle;
                                    break;
                                case "shufflerepeatone":
                                    playerInfo.PlayerMode = ERemotePlayerCurrentMode.ShuffleRepeatOne;
                                    break;
                                case "shufflerepeat":
                                    playerInfo.PlayerMode = ERemotePlayerCurrentMode.ShuffleRepeat;
                                    break;
                                default:
                                    playerInfo.PlayerMode = ERemotePlayerCurrentMode.Unknown;
                                    break;
                            }
                        }
                        else if (data.ContainsKey("playState"))
                        {
                            switch (data["playState"].ToString().ToLower())
                            {
                                case "stopped":
                                    playerInfo.PlayerState = ERemotePlayerCurrentState.Stop;
                                    break;
                                case "playing":
                                // A transitioning player is reported as playing.
                                case "transitioning":
                                    playerInfo.PlayerState = ERemotePlayerCurrentState.Play;
                                    break;
                                case "paused":
                                    playerInfo.PlayerState = ERemotePlayerCurrentState.Pause;
                                    break;
                                default:
                                    playerInfo.PlayerState = ERemotePlayerCurrentState.Unknown;
                                    break;
                            }
                        }
                        else if (data.ContainsKey("volumeValue"))
                        {
                            float Volume = -1f;
                            // float.TryParse uses the current culture and yields 0 on failure,
                            // overwriting the -1 set just above.
                            float.TryParse(data["volumeValue"].ToString(), out Volume);
                            playerInfo.Volume = Volume;
                        }
                        else if (data.ContainsKey("muteValue"))
                        {
                            bool mute = false;
                            // bool.TryParse accepts only "true" or "false" in any letter case; "1"
                            // or "on" fails and gives false.
                            bool.TryParse(data["muteValue"].ToString(), out mute);
                            playerInfo.Mute = mute;
                        }
                        else if (data.ContainsKey("trackName"))
                        {
                            // Text values are copied through ToString as they are, without
                            // trimming or decoding.
                            playerInfo.TrackName = data["trackName"].ToString();
                        }
                        else if (data.ContainsKey("artistName"))
                        {
                            playerInfo.ArtistName = data["artistName"].ToString();
                        }
                        else if (data.ContainsKey("albumArtURI"))
                        {
                            playerInfo.AlbumArtURI = data["albumArtURI"].ToString();
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // Only the message is logged; properties set before the exception are kept in the
                // returned object.
                syvelin.Console.WriteLine(e.Message);
            }
        }
        return playerInfo;
    }
    #endregion methodes
}
