/*
 * Pairs a device identifier, fixed at construction, with a list of folder items that callers can
 * replace through FolderData.
 */
using System.Collections.Generic;

internal class UPnPBrowseModel
{
    string _udn = "";
    List<UPnPFolderItem> _folderData;

    public UPnPBrowseModel(string udn, List<UPnPFolderItem> folderData)
    {
        _udn = udn;
        _folderData = folderData;
    }
    
    public string Udn
    {
        get { return _udn; }
    }

    public List<UPnPFolderItem> FolderData
    {
        get { return _folderData; }
        set { _folderData = value; }
    }

    public override string ToString()
    {
        return "";
    }

}
