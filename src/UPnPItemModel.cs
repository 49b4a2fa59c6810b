/*
 * Stores descriptive fields for one media item, such as title, artist, album, duration, item and
 * image URLs and URI metadata, plus a folder type. Every value is set once through the constructor
 * and only read afterwards.
 */
using UnityEngine;

public class UPnPItemModel
{
    string _title = "";
    string _creator = "";
    string _artist = "";
    string _genre = "";
    string _albumName = "";
    /// <summary>
    /// Duration is kept as text and is neither parsed nor checked here, so its format is whatever
    /// the caller supplied.
    /// </summary>
    string _duration = "";
    string _itemURL = "";
    string _imageUrl = "";
    string _uriMetadata = "";
    /// <summary>
    /// Defaults to Other, matching the constructor's type parameter, so an item built without a
    /// type is classed as Other.
    /// </summary>
    EUPnPItemFolderType _type = EUPnPItemFolderType.Other;

    /****************************************************************************/
    public UPnPItemModel(
        string title = "",
        string creator = "",
        string artist = "",
        string genre = "",
        string albumName = "",
        string duration = "",
        string itemURL = "",
        string imageUrl = "",
        EUPnPItemFolderType type = EUPnPItemFolderType.Other,
        string uriMetadata = ""
        )
    {
        // Every parameter is optional, defaulting to an empty string or Other; positional callers
        // must pass type before uriMetadata, which is the reverse of the field order.
        _title = title;
        _creator = creator;
        _artist = artist;
        _genre = genre;
        _albumName = albumName;
        _duration = duration;
        _itemURL = itemURL;
        _imageUrl = imageUrl;
        _type = type;
        _uriMetadata = uriMetadata;
    }

    /****************************************************************************/
    public string Title
    {
        get { return _title; }
    }

    /****************************************************************************/
    public string Creator
    {
        get { return _creator; }
    }
    /****************************************************************************/
    public string Artist
    {
        get { return _artist; }
    }
    /****************************************************************************/
    public string Genre
    {
        get { return _genre; }
    }
    /****************************************************************************/
    public string AlbumName
    {
        get { return _albumName; }
    }
    /****************************************************************************/
    public string Duration
    {
        get { return _duration; }
    }
    /****************************************************************************/
    public string ItemURL
    {
        get { return _itemURL; }
    }
    /****************************************************************************/
    public string ImageUrl
    {
        get { return _imageUrl; }
    }
    /****************************************************************************/
    public string UriMetadata
    {
        get { return _uriMetadata; }
    }
    /****************************************************************************/
    public EUPnPItemFolderType Type
    {
        get { return _type; }
    }
    /****************************************************************************/
    public override string ToString()
    {
        return "";
    }
}
