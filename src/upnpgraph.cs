/*
 * Builds an in-memory model of UPnP devices from a JSON device list and turns actions on those
 * devices into command parameter dictionaries. Init parses a JSON array, clears the root tree's
 * children, and adds one UPnPDevice for each well-formed entry. Each device gets one method object
 * for each recognised method name, and each method points back to its device through parentDevice.
 * Callers find a method by its eType with GetMethodByType, and its Execute builds a dictionary
 * through msUPnPMessage, addressed by the owning device's udn. GetDevicesByType and GetDeviceByUDN
 * read devices back from the root, so they only see what the latest Init added.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin;
using System.Linq;
using System.Globalization;

public class UPnPGraph
{
    /// <summary>
    /// Classifies a device by its device_type string. Init matches "player" and "server" without
    /// regard to case and maps every other value to Unknown, which is also the default for a new
    /// UPnPDevice.
    /// </summary>
    public enum EUPnPDeviceType

    {
        Server,
        Player,
        Unknown
    }

    /// <summary>
    /// Common base for the nodes kept in the graph. Deriving from Tree is what lets Init add
    /// UPnPDevice instances as children of the root.
    /// </summary>
    public class UPnPBase : Tree
    {
        /// <summary>
        /// Reports the node kind: the base returns Base, and UPnPDevice overrides it to return
        /// Device.
        /// </summary>
        public virtual EUPnPType eType
        {
            get { return EUPnPType.Base; }
        }
        /// <summary>
        /// Empty hook that the UPnPDevice override only forwards to; Init does not call it while
        /// building the tree.
        /// </summary>
        public virtual void Init()
        {
        }
    }

    /// <summary>
    /// One device: its identity strings, its model descriptor, its kind, and the method objects
    /// Init created from the method names the entry listed.
    /// </summary>
    public class UPnPDevice : UPnPBase
    {
        #region Accessors

        public override EUPnPType eType
        {
            get { return EUPnPType.Device; }
        }

        /// <summary>
        /// Starts as an empty list; the setter stores the given list reference in place of the old
        /// one.
        /// </summary>
        public List<UPnPIconModel> icons
        {
            set { _icons = value; }
            get { return _icons; }
        }

        /// <summary>
        /// Init assigns null here when the model string decodes to nothing or lacks any of name,
        /// number and webURL, so the non-null default does not always survive parsing.
        /// </summary>
        public UPnPDeviceModelDescriptor model
        {
            set { _model = value; }
            get { return _model; }
        }

        public EUPnPDeviceType deviceType
        {
            set { _device_type = value; }
            get { return _device_type; }
        }

        /// <summary>
        /// Order follows the names in the entry's methods array, which decides which entry
        /// GetMethodByType returns when one type appears twice.
        /// </summary>
        public List<UPnPMethodBase> methods
        {
            set { _methods = value; }
            get { return _methods; }
        }

        /// <summary>
        /// Sort key used by GetDevicesByType.
        /// </summary>
        public string name
        {
            set { _name = value; }
            get { return _name; }
        }

        public string ip
        {
            set { _ip = value; }
            get { return _ip; }
        }

        /// <summary>
        /// Device identifier that GetDeviceByUDN matches on and that every Execute passes to
        /// msUPnPMessage.
        /// </summary>
        public string udn
        {
            set { _udn = value; }
            get { return _udn; }
        }
        #endregion

        private List<UPnPIconModel> _icons = new List<UPnPIconModel>();
        /// <summary>
        /// The three empty strings fill the descriptor's constructor; Init replaces this default
        /// with either a parsed descriptor or null.
        /// </summary>
        private UPnPDeviceModelDescriptor _model = new UPnPDeviceModelDescriptor("", "", "");
        /// <summary>
        /// Unknown until Init maps the entry's device_type.
        /// </summary>
        private EUPnPDeviceType _device_type = EUPnPDeviceType.Unknown;
        private List<UPnPMethodBase> _methods = new List<UPnPMethodBase>();
        private string _name = "";
        private string _ip = "";
        private string _udn = "";

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Linear scan that returns the first method whose eType equals the requested type, or null
        /// when the device has none. For example, with methods [Play, Volume, Play], a request for
        /// Play returns the first Play entry.
        /// </summary>
        public UPnPMethodBase GetMethodByType(EUPnPType methodType)
        {
            UPnPMethodBase result = null;
            foreach(var m in _methods)
            {
                if (m.eType == methodType)
                {
                    result = m;
                    break;
                }
            }
            return result;

        }
    }

    /// <summary>
    /// Base for one action a device supports. parentDevice must be set before Execute, because each
    /// overriding Execute returns an empty dictionary when it is null.
    /// </summary>
    public class UPnPMethodBase
    {
        /// <summary>
        /// Back reference set by Init right after the object is created; it is the only source of
        /// the udn the command is addressed to.
        /// </summary>
        public UPnPDevice parentDevice;

        /// <summary>
        /// Each subclass returns its own EUPnPType, which is the value GetMethodByType matches on.
        /// </summary>
        public virtual EUPnPType eType
        {
            get { return EUPnPType.MethodBase; }
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// Default for actions that build no command: a new empty dictionary. Subclasses without an
        /// override, such as UPnPThumbsUp, inherit this result.
        /// </summary>
        public virtual Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            return new Dictionary<string, string>();
        }
    }


    public class UPnPBrowse : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Browse; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Needs a non-null parentDevice, a non-null parameters dictionary and an id key. If any of
        /// these is missing it returns an empty dictionary instead of throwing. The id value goes
        /// unchanged, with the device udn, to CreateBrowseParameters.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null && parameters != null && parameters.ContainsKey("id"))
            {
                return msUPnPMessage.GetParameters(EmsUPnPCommand.Browse, msUPnPMessage.CreateBrowseParameters(parentDevice.udn, parameters["id"]));
            }
            return new Dictionary<string, string>();
        }
    }


    public class UPnPPlay : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Play; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// The parameters argument is never read, so null is accepted; only the owning device's udn
        /// goes into the Play command.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null)
            {
                return msUPnPMessage.GetParameters(EmsUPnPCommand.Play, msUPnPMessage.CreatePlayParameters(parentDevice.udn));
            }
            return new Dictionary<string, string>();
        }
    }

    public class UPnPPause : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Pause; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Same shape as Play: the result depends only on parentDevice, not on parameters.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null)
            {
                return msUPnPMessage.GetParameters(EmsUPnPCommand.Pause, msUPnPMessage.CreatePauseParameters(parentDevice.udn));
            }
            return new Dictionary<string, string>();
        }
    }

    public class UPnPStop : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Stop; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Stop takes nothing beyond the udn, and a detached method gives the same empty result as
        /// the base class.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null)
            {
                return msUPnPMessage.GetParameters(EmsUPnPCommand.Stop, msUPnPMessage.CreateStopParameters(parentDevice.udn));
            }
            return new Dictionary<string, string>();
        }
    }

    public class UPnPNextTrack : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.NextTrack; }
        }

        public override void Init()
        {
            base.Init();
        }

        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            // Next and previous track are addressed by udn alone, with no track index.
            if (parentDevice != null)
            {
                return msUPnPMessage.GetParameters(EmsUPnPCommand.NextTrack, msUPnPMessage.CreateNextTrackParameters(parentDevice.udn));
            }
            return new Dictionary<string, string>();
        }
    }

    public class UPnPPreviousTrack : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PreviousTrack; }
        }

        public override void Init()
        {
            base.Init();
        }

        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null)
            {
                return msUPnPMessage.GetParameters(EmsUPnPCommand.PreviousTrack, msUPnPMessage.CreatePreviousTrackParameters(parentDevice.udn));
            }
            return new Dictionary<string, string>();
        }
    }

    public class UPnPVolume : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Volume; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Requires a value key holding a float in invariant-culture form. NumberStyles.Float
        /// allows a sign, a decimal point and an exponent but no thousands separator, so "0.5" and
        /// "5e-1" both give 0.5, while "0,5" fails and returns an empty dictionary.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null && parameters.ContainsKey("value"))
            {
                // The -1 start value is overwritten by TryParse in both outcomes and never reaches
                // the command.
                float value = -1;
                if (float.TryParse(parameters["value"], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    return msUPnPMessage.GetParameters(EmsUPnPCommand.Volume, msUPnPMessage.CreateVolumeParameters(parentDevice.udn, value));
                }
                return new Dictionary<string, string>();
            }
            return new Dictionary<string, string>();
        }
    }

    public class UPnPMute : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Mute; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// bool.TryParse accepts true or false in any letter case, with surrounding whitespace, so
        /// "True" gives true, while "1" or "yes" fail and yield an empty dictionary instead of a
        /// command.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null && parameters.ContainsKey("value"))
            {
                bool value = false;
                if (bool.TryParse(parameters["value"], out value))
                {
                    return msUPnPMessage.GetParameters(EmsUPnPCommand.Mute, msUPnPMessage.CreateMuteParameters(parentDevice.udn, value));
                }
                return new Dictionary<string, string>();
            }
            return new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Carries only its type. With no Execute override it inherits the base empty result, as do the
    /// following classes up to UPnPPlayModeShuffleRepeatOne.
    /// </summary>
    public class UPnPThumbsUp : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.ThumbsUp; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPThumbsDown : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.ThumbsDown; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPBookmark : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Bookmark; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPower : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Power; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPVolumeUp : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.VolumeUp; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPVolumeDown : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.VolumeDown; }
        }

        public override void Init()
        {
            base.Init();
        }
    }
    /// <summary>
    /// Presets one to six are separate classes, so each preset is found by its own EUPnPType
    /// through GetMethodByType.
    /// </summary>
    public class UPnPPreset1 : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Preset1; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPreset2 : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Preset2; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPreset3 : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Preset3; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPreset4 : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Preset4; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPreset5 : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Preset5; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPreset6 : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.Preset6; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPAuxInput : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.AuxInput; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    /// <summary>
    /// Shuffle and repeat exist both as separate on/off classes here and as combined play-mode
    /// classes further down; Init creates whichever names the device lists.
    /// </summary>
    public class UPnPShuffleOn : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.ShuffleOn; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPShuffleOff : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.ShuffleOff; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPRepeatOff : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.RepeatOff; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPRepeatOne : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.RepeatOne; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPRepeatAll : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.RepeatAll; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPlayPause : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayPause; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPAddFavorite : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.AddFavorite; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPRemoveFavorite : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.RemoveFavorite; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    /// <summary>
    /// Each play-mode class matches exactly one lowercase name in Init, here playmodenormal.
    /// </summary>
    public class UPnPPlayModeNormal : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayModeNormal; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPlayModeRepeatAll : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayModeRepeatAll; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPlayModeRepeatOne : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayModeRepeatOne; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPlayModeShuffleNoRepeat : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayModeShuffleNoRepeat; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPlayModeShuffle : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayModeShuffle; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPlayModeShuffleRepeatOne : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayModeShuffleRepeatOne; }
        }

        public override void Init()
        {
            base.Init();
        }
    }

    public class UPnPPlayUrl : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayUrl; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Needs a device and a url. autoplay defaults to true when the key is absent, but a
        /// present value that bool.TryParse rejects sets it to false, because TryParse writes false
        /// on failure. For example, autoplay "yes" sends false, while "TRUE" sends true.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null && parameters != null && parameters.ContainsKey("url"))
            {
                bool autoplay = true;
                if (parameters.ContainsKey("autoplay"))
                {
                    bool.TryParse(parameters["autoplay"], out autoplay);
                }

                // A missing uriMetadata becomes an empty string, so the builder always receives a
                // string for the metadata.
                var metadata = "";
                if (parameters.ContainsKey("uriMetadata"))
                {
                    metadata = parameters["uriMetadata"];
                }
                // Unlike the other builders, the url comes before the udn here.
                return msUPnPMessage.GetParameters(EmsUPnPCommand.PlayUrl, msUPnPMessage.CreatePlayURLParameters(parameters["url"], parentDevice.udn, autoplay, metadata));
            }
            return new Dictionary<string, string>();
        }
    }

    public class UPnPPlayerInfo : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayerInfo; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Like Play, it reads no parameters and needs only the attached device.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null)
            {
                return msUPnPMessage.GetParameters(EmsUPnPCommand.PlayerInfo, msUPnPMessage.CreatePlayerInfoParameters(parentDevice.udn));
            }
            return new Dictionary<string, string>();
        }
    }

    public class UPnPPlayerMode : UPnPMethodBase
    {
        public override EUPnPType eType
        {
            get { return EUPnPType.PlayerMode; }
        }

        public override void Init()
        {
            base.Init();
        }


        /// <summary>
        /// Requires a playerMode key; its value is passed on as is, with no check against the
        /// play-mode names Init knows.
        /// </summary>
        public override Dictionary<string, string> Execute(Dictionary<string, string> parameters)
        {
            if (parentDevice != null && parameters.ContainsKey("playerMode"))
            {
                return msUPnPMessage.GetParameters(EmsUPnPCommand.PlayerMode, msUPnPMessage.CreatePlayerModeParameters(parentDevice.udn, parameters["playerMode"].ToString()));
            }
            return new Dictionary<string, string>();
        }
    }


    /// <summary>
    /// Single root of the device tree. It is created once, and Init only replaces its children, so
    /// a reference taken from root stays the same object across reloads.
    /// </summary>
    private Tree m_root = new Tree();

    public Tree root
    {
        get
        {
            return m_root;
        }
    }


    /// <summary>
    /// Rebuilds the device tree from a JSON array of device objects. Null or empty input returns
    /// before anything is changed, so the previous devices stay. Any other input clears the root
    /// after parsing, then adds one device for each accepted entry.
    /// </summary>
    public void Init(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        // Parsing comes before the clear, so an exception from Parse leaves the old tree in place.
        var devices_as_object = fastJSON.JSON.Parse(json) as List<object>;
        m_root.RemoveAllChildren();
        
        // The foreach casts each element to a dictionary. A null element passes that cast and is
        // skipped just below; an element of another type raises a cast exception that ends the
        // loop.
        foreach(Dictionary<string, object> device in devices_as_object)
        {
            if (device == null) continue;
            // All seven keys must be present or the whole entry is dropped; for example, an entry
            // lacking only icons is skipped even if its methods list is valid.
            if (!device.ContainsKey("name") || !device.ContainsKey("ip") || !device.ContainsKey("udn") || !device.ContainsKey("icons") || !device.ContainsKey("model") || !device.ContainsKey("device_type") || !device.ContainsKey("methods"))
            {
                continue;
            }

            UPnPDevice deviceModel = new UPnPDevice();
            // ToString turns each required value into text, so a number given as a name or udn is
            // accepted as its text form.
            deviceModel.name = device["name"].ToString();
            deviceModel.udn = device["udn"].ToString();
            deviceModel.ip = device["ip"].ToString();
            UPnPDeviceModelDescriptor model = null;
            // The model field is base64 text wrapping a JSON object with name, number and webURL.
            // When it decodes to an empty string, or parses to something without all three keys,
            // model stays null.
            var modelString = LogicDataTunnelProtocol.DecodeBase64(device["model"].ToString());
            if (!string.IsNullOrEmpty(modelString))
            {
                var model_as_object = fastJSON.JSON.Parse(modelString) as Dictionary<string, object>;
                if (model_as_object != null && model_as_object.ContainsKey("name") && model_as_object.ContainsKey("number") && model_as_object.ContainsKey("webURL"))
                {
                    model = new UPnPDeviceModelDescriptor(model_as_object["name"].ToString(), model_as_object["number"].ToString(), model_as_object["webURL"].ToString());
                }
            }
            deviceModel.model = model;
            // Lowercasing makes the match case-insensitive, so "Player" and "PLAYER" both give
            // Player; any other text, including an empty string, gives Unknown.
            var deviceType = device["device_type"].ToString().ToLower();
            switch (deviceType)
            {
                case "player": deviceModel.deviceType = EUPnPDeviceType.Player; break;
                case "server": deviceModel.deviceType = EUPnPDeviceType.Server; break;
                default: deviceModel.deviceType = EUPnPDeviceType.Unknown; break;
            }

            // Methods are created in array order from each element's name key, lowercased first,
            // so "NextTrack" matches nexttrack. Names that match no case are ignored, because the
            // switch has no default.
            var methods = device["methods"] as List<object>;
            foreach (Dictionary<string, object> method in methods)
            {
                var methodType = method["name"].ToString().ToLower();
                switch (methodType)
                {
                    // Every case follows the same three steps: create the method, point
                    // parentDevice at the device being built, then append it. The link must be set
                    // here, because Execute reads the udn through it.
                    case "play": {
                            var methodModel = new UPnPPlay();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "browse":
                        {
                            var methodModel = new UPnPBrowse();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "pause":
                        {
                            var methodModel = new UPnPPause();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "stop":
                        {
                            var methodModel = new UPnPStop();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    // Names are compared as one lowercase word, so "next_track" or "next-track"
                    // would not match and would be ignored.
                    case "nexttrack":
                        {
                            var methodModel = new UPnPNextTrack();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "previoustrack":
                        {
                            var methodModel = new UPnPPreviousTrack();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "volume":
                        {
                            var methodModel = new UPnPVolume();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "mute":
                        {
                            var methodModel = new UPnPMute();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "thumbsup":
                        {
                            var methodModel = new UPnPThumbsUp();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "thumbsdown":
                        {
                            var methodModel = new UPnPThumbsDown();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "bookmark":
                        {
                            var methodModel = new UPnPBookmark();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "power":
                        {
                            var methodModel = new UPnPPower();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "volumeup":
                        {
                            var methodModel = new UPnPVolumeUp();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "volumedown":
                        {
                            var methodModel = new UPnPVolumeDown();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    // Preset names map one to one onto UPnPPreset1 to UPnPPreset6; a "preset7"
                    // entry would match no case and be ignored.
                    case "preset1":
                        {
                            var methodModel = new UPnPPreset1();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "preset2":
                        {
                            var methodModel = new UPnPPreset2();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "preset3":
                        {
                            var methodModel = new UPnPPreset3();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "preset4":
                        {
                            var methodModel = new UPnPPreset4();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "preset5":
                        {
                            var methodModel = new UPnPPreset5();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;
                    case "preset6":
                        {
                            var methodModel = new UPnPPreset6();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "auxinput":
                        {
                            var methodModel = new UPnPAuxInput();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "shuffleoff":
                        {
                            var methodModel = new UPnPShuffleOff();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "shuffleon":
                        {
                            var methodModel = new UPnPShuffleOn();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "repeatoff":
                        {
                            var methodModel = new UPnPRepeatOff();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "repeatone":
                        {
                            var methodModel = new UPnPRepeatOne();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "repeatall":
                        {
                            var methodModel = new UPnPRepeatAll();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "playpause":
                        {
                            var methodModel = new UPnPPlayPause();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "addfavorite":
                        {
                            var methodModel = new UPnPAddFavorite();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "removefavorite":
                        {
                            var methodModel = new UPnPRemoveFavorite();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "playmodenormal":
                        {
                            var methodModel = new UPnPPlayModeNormal();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "playmoderepeatall":
                        {
                            var methodModel = new UPnPPlayModeRepeatAll();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "playmoderepeatone":
                        {
                            var methodModel = new UPnPPlayModeRepeatOne();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "playmodeshufflenorepeat":
                        {
                            var methodModel = new UPnPPlayModeShuffleNoRepeat();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "playmodeshuffle":
                        {
                            var methodModel = new UPnPPlayModeShuffle();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    case "playmodeshufflerepeatone":
                        {
                            var methodModel = new UPnPPlayModeShuffleRepeatOne();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;

                    // playurl, playerinfo and playermode are the only cases after the play modes
                    // whose classes have their own Execute.
                    case "playurl":
                        {
                            var methodModel = new UPnPPlayUrl();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;


                    case "playerinfo":
                        {
                            var methodModel = new UPnPPlayerInfo();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;


                    case "playermode":
                        {
                            var methodModel = new UPnPPlayerMode();
                            methodModel.parentDevice = deviceModel;
                            deviceModel.methods.Add(methodModel);
                        }
                        break;


                }
            }
            // The device joins the tree only after its method list is complete. If reading one of
            // its methods throws, this device is left out, while devices added earlier stay.
            m_root.AddChild(deviceModel);
        }

    }


    /// <summary>
    /// Returns the base object text, the type name, rather than a description of the devices.
    /// </summary>
    public override string ToString()
    {
        return base.ToString();
    }

    #region Helpers

    /// <summary>
    /// Collects devices of one kind from the root's children. Returns a new list, which is empty
    /// when nothing matches.
    /// </summary>
    public List<UPnPDevice> GetDevicesByType(EUPnPDeviceType type)
    {
        List<UPnPDevice> result = new List<UPnPDevice>();
        // The loop casts each child to UPnPDevice, which holds for the children Init adds; null
        // children are skipped.
        foreach (UPnPDevice device in root.children)
        {
            if (device == null) continue;
            if (device.deviceType == type)
            {
                result.Add(device);
            }
        }
        // OrderBy uses the default string comparer and is a stable sort, so two devices with the
        // same name keep their tree order.
        return result.OrderBy(x => x.name).ToList();
    }

    /// <summary>
    /// Exact, case-sensitive comparison of udn. Returns the first match in tree order, or null when
    /// no device has that udn.
    /// </summary>
    public UPnPDevice GetDeviceByUDN(string udn)
    {
        foreach (UPnPDevice device in m_root.children)
        {
            if (device.udn == udn)
            {
                return device;
            }
        }
        return null;
    }
    #endregion


}
