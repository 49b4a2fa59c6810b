/*
 * Serializable store of per-app build settings kept as parallel lists, where position i in every
 * list belongs to the same app. addSkin appends one value to each list in a single call and bumps
 * numberOfSkins. The lists therefore stay equal in length, and numberOfSkins matches their count,
 * as long as nothing else edits them.
 */
using System;
using System.Collections.Generic;

[Serializable]
class JalrovexSettingData
{
    /// <summary>
    /// Every list starts empty. An index valid for one list is valid for all of them only while
    /// they are grown through addSkin.
    /// </summary>
    public List<string> appsName = new List<string>(0);
    public List<string> appsCompanyName = new List<string>(0);
    public List<string> appsBundleIdentifier = new List<string>(0);
    public List<string> appsFileName = new List<string>(0);
    public List<string> appsBuildPath = new List<string>(0);
    public List<string> appsResourcesAssets = new List<string>(0);
    public List<string> appsVersion = new List<string>(0);
    public List<string> appsBundleVersionCode = new List<string>(0);

    public List<string> appsGooglePlaySenderID = new List<string>(0);

    public List<string> appsWNSIdentityName = new List<string>(0);
    public List<string> appsWSACertPath = new List<string>(0);
    public List<string> appsWSACertPassword = new List<string>(0);
    public List<string> keyaliasName = new List<string>(0);
    public List<string> keyaliasPass = new List<string>(0);
    public List<string> keystoreName = new List<string>(0);
    public List<string> keystorePass = new List<string>(0);

    public List<bool> useForceInput = new List<bool>(0);
    public List<bool> enabledNotificationAndroid = new List<bool>(0);
    public List<bool> enabledNotificationiOS = new List<bool>(0);
    public List<bool> enabledNotificationWNS = new List<bool>(0);

    /// <summary>
    /// selectedApp is never set or checked in this class. numberOfSkins is raised only by addSkin
    /// here.
    /// </summary>
    public int selectedApp;
    public int numberOfSkins;

    public List<syvelinEGui3dSkinPro> appsSkin = new List<syvelinEGui3dSkinPro>(0);

    /// <summary>
    /// The parameter order differs from the field layout, so callers must match arguments to this
    /// signature. For example, appVersion comes before appResourcesAssets here, while the fields
    /// declare them the other way round.
    /// </summary>
    public void addSkin(
        string appName,
        string appCompanyName,
        string appBundleIdentifier,
        string appFileName,
        string appBuildPath,
        string appVersion,
        string appResourcesAssets,
        string appBundleVersionCode,
        syvelinEGui3dSkinPro skin,
        bool forceInput,
        bool useAndroidNotification,
        bool useiOSNotification,
        string googlePlaySenderID,
        bool useWNSNotification,
        string WNSIdentityName,
        string WSACertPath,
        string WSACertPassword,
        string keyaliasName,
        string keyaliasPass,
        string keystoreName,
        string keystorePass
    )
    {
        appsName.Add(appName);
        appsCompanyName.Add(appCompanyName);

        appsBundleIdentifier.Add(appBundleIdentifier);
        appsFileName.Add(appFileName);
        appsBuildPath.Add(appBuildPath);
        appsResourcesAssets.Add(appResourcesAssets);
        appsSkin.Add(skin);
        useForceInput.Add(forceInput);
        appsBundleVersionCode.Add(appBundleVersionCode);
        appsVersion.Add(appVersion);
        appsGooglePlaySenderID.Add(googlePlaySenderID);
        enabledNotificationiOS.Add(useiOSNotification);
        enabledNotificationAndroid.Add(useAndroidNotification);
        enabledNotificationWNS.Add(useWNSNotification);
        appsWNSIdentityName.Add(WNSIdentityName);
        appsWSACertPath.Add(WSACertPath);
        appsWSACertPassword.Add(WSACertPassword);
        // this. is needed because the last four parameters share the names of the list fields.
        this.keyaliasName.Add(keyaliasName);
        this.keyaliasPass.Add(keyaliasPass);
        this.keystoreName.Add(keystoreName);
        this.keystorePass.Add(keystorePass);
        numberOfSkins++;
    }
}
