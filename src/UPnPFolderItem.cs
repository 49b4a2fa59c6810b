/*
 * Turns a JSON array of browse entries into a list of UPnPFolderItem objects sorted by name.
 * GetFolderItems parses the outer array with fastJSON and reads each entry's name, ids and item
 * type. It then parses the entry's folder_data string as a second JSON document to build an
 * optional UPnPItemModel. Entries without the five required keys are dropped, while entries whose
 * folder_data is unusable are kept with no model.
 */
using System.Collections.Generic;
using System.Linq;
using fastJSON;

public class UPnPFolderItem
{
    #region fields
    private string _name = "";
    private string _id = "";
    private string _parent_id = "";
    private EUPnPItemType _itemType = EUPnPItemType.Unknown;
    /// <summary>
    /// Stays null when the entry's folder_data was empty, not a JSON object, or missing any of the
    /// seven keys GetFolderItems requires, so callers reading FoldersInfo must allow for null.
    /// </summary>
    private UPnPItemModel _foldersInfo;
    #endregion fields

    #region properties
    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }
    public string Id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }
    public string Parent_id
    {
        get
        {
            return _parent_id;
        }
        set
        {
            _parent_id = value;
        }
    }
    public UPnPItemModel FoldersInfo
    {
        get
        {
            return _foldersInfo;
        }
        set
        {
            _foldersInfo = value;
        }
    }
    /// <summary>
    /// Read-only: the type is fixed by the constructor, which GetFolderItems feeds from the entry's
    /// item_type.
    /// </summary>
    public EUPnPItemType Type
    {
        get
        {
            return _itemType;
        }
    }
    #endregion properties

    #region Constructors
    public UPnPFolderItem(string name, string id, string parent_id, EUPnPItemType itemType, UPnPItemModel foldersInfo)
    {
        _name = name;
        _id = id;
        _foldersInfo = foldersInfo;
        _parent_id = parent_id;
        _itemType = itemType;
    }
    #endregion Constructors

    /// <summary>
    /// Returns an empty list, not null, when json is null, empty or does not parse to a JSON array;
    /// each array element is read as a JSON object.
    /// </summary>
    public static List<UPnPFolderItem> GetFolderItems(string json)
    {
        List<UPnPFolderItem> arr = new List<UPnPFolderItem>();
        if (!string.IsNullOrEmpty(json))
        {
            var objects = JSON.Parse(json) as List<object>;
            if (objects != null)
            {
                foreach (Dictionary<string, object> data in objects)
                {
                    // An entry lacking any of these five keys is skipped without notice, so the
                    // result can be shorter than the input array.
                    if (data.ContainsKey("name") && data.ContainsKey("id") && data.ContainsKey("parent_id") && data.ContainsKey("folder_data") && data.ContainsKey("item_type"))
                    {
                        UPnPItemModel itemModel = null;
                        EUPnPItemType itemType = EUPnPItemType.Unknown;
                        // Matching is case-insensitive through ToLower, so "Folder" and "FOLDER"
                        // both give Folder; any other value gives Unknown.
                        switch (data["item_type"].ToString().ToLower())
                        {
                            case "folder":
                                itemType = EUPnPItemType.Folder;
                                break;
                            case "item":
                                itemType = EUPnPItemType.Item;
                                break;
                            default:
                                itemType = EUPnPItemType.Unknown;
                                break;
                        }
                        if (!string.IsNullOrEmpty(data["folder_data"].ToString()))
                        {
                            // folder_data holds a JSON document serialized as a string, so it is
                            // parsed again here; anything that is not an object leaves itemModel
                            // null.
                            var folder_data = JSON.Parse(data["folder_data"].ToString()) as Dictionary<string, object>;
                            if (folder_data != null)
                            {
                                if (folder_data.ContainsKey("item_folder_type") && folder_data.ContainsKey("artist") && folder_data.ContainsKey("genre") && folder_data.ContainsKey("album") && folder_data.ContainsKey("duration") && folder_data.ContainsKey("item_uri") && folder_data.ContainsKey("album_art_uri"))
                                {
                                    string name = data["name"].ToString();
                                    // No key is read for this, so the model always receives an
                                    // empty folder type.
                                    string folder_type = "";
                                    string artist = folder_data["artist"].ToString();
                                    string genre = folder_data["genre"].ToString();
                                    string album = folder_data["album"].ToString();
                                    string duration = folder_data["duration"].ToString();
                                    string item_uri = folder_data["item_uri"].ToString();
                                    string album_art_uri = folder_data["album_art_uri"].ToString();
                                    string uri_metadata = "";

                                    // uri_metadata is the only optional key: without it the model
                                    // gets an empty string, and with it the value is first passed
                                    // through LogicDataTunnelProtocol.DecodeBase64.
                                    if (folder_data.ContainsKey("uri_metadata"))
                                    {
                                        uri_metadata = LogicDataTunnelProtocol.DecodeBase64(folder_data["uri_metadata"].ToString());
                                    }

                                    EUPnPItemFolderType t_folder_type = EUPnPItemFolderType.Other;
                                    // Case-insensitive like item_type; an unrecognised value such
                                    // as "music" falls back to Other.
                                    switch (folder_data["item_folder_type"].ToString().ToLower())
                                    {
                                        case "audio":
                                            t_folder_type = EUPnPItemFolderType.Audio;
                                            break;
                                        case "image":
                                            t_folder_type = EUPnPItemFolderType.Image;
                                            break;
                                        case "video":
                                            t_folder_type = EUPnPItemFolderType.Video;
                                            break;
                                        default:
                                            t_folder_type = EUPnPItemFolderType.Other;
                                            break;
                                    }
                                    itemModel = new UPnPItemModel(name, folder_type, artist, genre, album, duration, item_uri, album_art_uri, t_folder_type, uri_metadata);
                                }
                            }
                        }
                        // Added even when itemModel is still null, so every entry that passed the
                        // five-key check appears in the result.
                        arr.Add(new UPnPFolderItem(data["name"].ToString(), data["id"].ToString(), data["parent_id"].ToString(), itemType, itemModel));
                    }
                }
            }
        }
        // OrderBy is a stable sort with the default string comparer, so entries with equal names
        // keep their input order.
        arr = arr.OrderBy(x => x.Name).ToList();
        return arr;
    }
}
