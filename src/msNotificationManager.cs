/*
 * Connects the app to a push-notification plugin, reports this device and its accounts to a remote
 * push service, and shows incoming notifications in an on-screen viewer. Init attaches three
 * plugin events, initializes the plugin and runs UpdateState. When the plugin later hands over a
 * registration id, SendRegistrationId stores it, repeats SendInfoToJalrovex if a connection was
 * cached, and runs UpdateState again. Apart from Init and UpdateEndpoint, the handlers and senders
 * do nothing while enableNotification is false. HTTP calls are started asynchronously, and their
 * results are only logged.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UTNotifications;

using CI.HttpClient;

public class msNotificationManager
{
    /// <summary>
    /// Null until Init obtains the plugin's singleton; while it is null, enableNotification reads
    /// false, so every gated method does nothing.
    /// </summary>
    Manager notificationsManager = null;
    string _serverIP = "";
    /// <summary>
    /// Set to 18000 by SendInfoToJalrovex; together with _serverIP, it records the connection last
    /// reported.
    /// </summary>
    int _serverPort = -1;
    string _md5Project = "";
    string _username = "";
    string _serverSeriesID = "";
    /// <summary>
    /// Stays empty until the plugin raises its registration event. It is sent as device_id in
    /// UpdateState's JSON and as par3 in SendInfoToJalrovex, and it is the device token for
    /// UpdateEndpoint, which skips its requests while the token is empty.
    /// </summary>
    string _registrationId = "";

    /// <summary>
    /// Cached only by SendInfoToJalrovex when notifications are enabled. SendRegistrationId uses it
    /// to resend info, and OnNotificationsReceived uses its user name and scene to match users and
    /// find component icons.
    /// </summary>
    private syvelin.Eden.IEveClientController _eveConnection;
    private eve_model _model;

    /// <summary>
    /// Created on the first received batch and reused afterwards, so its screen-change handler is
    /// attached only once.
    /// </summary>
    private syvelinIGui3dNotificationViewerProController _notificationViewer = null;

    /****************************************************************************/
    public string RegistrationId { get { return _registrationId; } }

    public bool enableNotification
    {
        // Reads the plugin's current state on each access, so a change made through the setter or
        // elsewhere is seen by the next call.
        get { return notificationsManager != null && notificationsManager.NotificationsEnabled(); }
        set
        {
            // With no manager yet, assignments are dropped, so setting this before Init has no
            // lasting effect.
            if (notificationsManager != null)
                notificationsManager.SetNotificationsEnabled(value);
        }
    }

    /****************************************************************************/
    public void Init(eve_model model = null)
    {
        // Stored before the try block, so the model is kept even when plugin setup throws.
        _model = model;
        try
        {
            notificationsManager = Manager.Instance;
            if (null != notificationsManager)
            {
                // Handlers are attached before Initialize so that they are in place for any events
                // the plugin raises from then on.
                notificationsManager.OnSendRegistrationId += SendRegistrationId;
                notificationsManager.OnNotificationClicked += OnNotificationClicked;
                notificationsManager.OnNotificationsReceived += OnNotificationsReceived;

                // The result is only logged; a false result does not stop the UpdateState call
                // below.
                bool result = notificationsManager.Initialize(true, 0, true);
                syvelin.Console.WriteLine("UTNotifications Initialize: " + result.ToString());
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex.Message + " " + ex.StackTrace);
        }

        // Runs even after an exception above; if no manager was obtained, enableNotification is
        // false and UpdateState does nothing. Unless the plugin has already delivered it,
        // _registrationId is still empty here, so the service gets an empty device_id until
        // SendRegistrationId triggers a second run.
        UpdateState();
    }

    /****************************************************************************/
    public void SendInfoToJalrovex(syvelin.Eden.IEveClientController eveConnection)
    {
        syvelin.Console.WriteLine("SendInfo");

        // While notifications are disabled, the connection is not cached either, so a later
        // SendRegistrationId will not resend this information.
        if (enableNotification)
        {
            syvelin.Console.WriteLine("SendInfo enabled");

            _eveConnection = eveConnection;
            _serverIP = eveConnection.currentAddress;
            _serverPort = 18000;
            _md5Project = eveConnection.serverDbMd5;
            _username = eveConnection.userName;
            _serverSeriesID = eveConnection.serverSerial;

            // Each value goes through EscapeQueryValue, so characters such as & or spaces in a
            // user name cannot break the query; par3 is empty if no registration id has arrived
            // yet.
            string url = string.Format("http://www.push-service.example/services/updaterequest.php?par1={0}&par2={1}&par3={2}&par4={3}", EscapeQueryValue(_md5Project), EscapeQueryValue(_username), EscapeQueryValue(_registrationId), EscapeQueryValue(_serverSeriesID));
            syvelin.Console.WriteLine("REQUEST --> " + url);
            try
            {
                // DownloadStringAsync only starts the request and the response is never read.
                // Failures during the transfer are reported through WebClient's completion event
                // rather than to this catch, which sees only errors raised while starting, such as
                // an invalid Uri.
                WebClient client = new WebClient();
                client.DownloadStringAsync(new Uri(url));
            }
            catch (System.Exception exc)
            {
                syvelin.Console.WriteLine(exc.Message);
            }

            syvelin.Console.WriteLine("SendInfo Done !!!");
        }
    }

    /****************************************************************************/
    public void UpdateState()
    {
        try
        {
            if (enableNotification)
            {
                // Only mobile platforms and the x86 and x64 Windows Store players send a report;
                // on any other platform the method ends after the enable check.
                if (Application.isMobilePlatform || Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64)
                {
                    syvelin.Console.WriteLine("UpdateState");
                    string sJson = "{\"data\":{\"user\":[";

                    // Accounts are reloaded from storage on each run, so the report reflects the
                    // stored list at call time.
                    syvelin.syvelinAccounts accs = new syvelin.syvelinAccounts();
                    accs.LoadStorage();
                    syvelin.Console.WriteLine("UpdateState 1");
                    syvelin.Console.WriteLine("UpdateState accounts: " + accs.allAccounts.Count);
                    bool isEmpty = true;
                    foreach (syvelin.syvelinIAccount acc in accs.allAccounts)
                    {
                        syvelin.Console.WriteLine("UpdateState account: " + acc.name + " " + acc.license);
                        if (!string.IsNullOrEmpty(acc.license))
                        {
                            // An account is reported only if it has a license and its notification
                            // flag is empty or anything other than "false" in any letter case; for
                            // example, "False" is skipped, while "" and "true" are included.
                            if (string.IsNullOrEmpty(acc.notification) || (!string.IsNullOrEmpty(acc.notification) && acc.notification.ToLower() != "false"))
                            {
                                isEmpty = false;
                                // Each entry ends with a comma, which the Substring below removes
                                // from the last one.
                                sJson += "{\"username\":\"" + acc.user + "\",\"uid\":\"" + acc.license + "\",\"device_id\":\"" + _registrationId + "\"},";
                            }
                            else
                            {
                                Console.WriteLine("UpdateState: acc.notification is: [" + acc.notification + "] ");
                            }
                        }
                        else
                        {
                            Console.WriteLine("UpdateState: LICENSE ID IS EMPTY !!");
                        }

                    }
                    syvelin.Console.WriteLine("UpdateState JSON --> " + sJson);

                    // Drops the last character. With entries present, this is the trailing comma,
                    // so "[{...},{...}," becomes "[{...},{...}" and then gets "]}}". With no
                    // entries, the '[' is dropped instead and the whole string is replaced by
                    // "{}".
                    sJson = sJson.Substring(0, sJson.Length - 1);
                    if (!isEmpty)
                    {
                        sJson += "]}}";
                    }
                    else
                    {
                        sJson = "{}";
                    }

                    syvelin.Console.WriteLine("UpdateState JSON --> " + sJson);

                    // Maps the running platform to the tag sent as par3; any platform not matched
                    // is sent as "unknown".
                    string platform = "";
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        platform = "android";
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        platform = "ios";
                    }
                    else if (Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64)
                    {
                        platform = "wns";
                    }
                    else
                    {
                        platform = "unknown";
                    }


                    // Each recognised skin maps to a fixed tag sent as par4; a skin not listed
                    // keeps the initial default tag.
                    string sType = "_EVE";
                    if( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.Eve )
                    {
                        sType = "_EVE";
                    }
                    else if( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.Daltenia )
                    {
                        sType = "_Welvalio";
                    }
                    else if( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.GalteNex )
                    {
                        sType = "_iotGaltenex";
                    }
                    else if( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.Cysanex_i )
                    {
                        sType = "_Dorlevia_i";
                    }
                    else if( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.BRIVIFEN )
                    {
                        sType = "_BRIVIFEN";
                    }
                    else if( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.VelneNix )
                    {
                        sType = "_VELNENIX";
                    }
                    else if( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.belveRia )
                    {
                        sType = "_AIR_HOME";
                    }
                    else if( syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.SmartFountain )
                    {
                        sType = "_MY_FOUNTAIN";
                    }


                    // par5 is computed by msUtility from the device identifier sent as par1, with
                    // a fixed suffix appended before hashing.
                    string chChecksum = msUtility.SHA1HashStringForUTF8String(SystemInfo.deviceUniqueIdentifier + "jalrovex");
                    // The JSON is escaped as one query value, so its braces, quotes and commas
                    // arrive intact inside par2.
                    string urlUpdate = string.Format("http://www.push-service.example/services/clientrequest.php?par1={0}&par2={1}&par3={2}&par4={3}&par5={4}", EscapeQueryValue(SystemInfo.deviceUniqueIdentifier), EscapeQueryValue(sJson), EscapeQueryValue(platform),
                        EscapeQueryValue(sType), EscapeQueryValue(chChecksum));
                    try
                    {
                        WebClient clientUpdate = new WebClient();
                        clientUpdate.DownloadStringAsync(new Uri(urlUpdate));
                    }
                    catch (System.Exception exc)
                    {
                        syvelin.Console.WriteLine(exc.Message);
                    }


                    // Each skin selects application types for UpdateEndpoint. Android registers
                    // one type, and iOS registers the same device token under two types, one of
                    // them ending in dev. Other platforms and unlisted skins register none.
                    switch (syvelin.Unity.Gui.System.skin.eSkin)
                    {
                        case syvelinEGui3dSkinPro.Eve:

                            if (Application.platform == RuntimePlatform.Android)
                                UpdateEndpoint(_registrationId, "everemoteplusandroid");
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                UpdateEndpoint(_registrationId, "everemoteplusiosdev");
                                UpdateEndpoint(_registrationId, "everemoteplusios");
                            }

                            break;

                        case syvelinEGui3dSkinPro.Daltenia:

                            if (Application.platform == RuntimePlatform.Android)
                                UpdateEndpoint(_registrationId, "dalteniaandroid");
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                UpdateEndpoint(_registrationId, "dalteniaiosdev");
                                UpdateEndpoint(_registrationId, "dalteniaios");
                            }

                            break;

                        case syvelinEGui3dSkinPro.GalteNex:

                            if (Application.platform == RuntimePlatform.Android)
                                UpdateEndpoint(_registrationId, "galtenexandroid");
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                UpdateEndpoint(_registrationId, "galtenexiosdev");
                                UpdateEndpoint(_registrationId, "galtenexios");
                            }

                            break;

                        case syvelinEGui3dSkinPro.Cysanex_i:

                            if (Application.platform == RuntimePlatform.Android)
                                UpdateEndpoint(_registrationId, "ecooliandroid");
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                UpdateEndpoint(_registrationId, "ecooliiosdev");
                                UpdateEndpoint(_registrationId, "ecooliios");
                            }

                            break;


                        case syvelinEGui3dSkinPro.BRIVIFEN:

                            if (Application.platform == RuntimePlatform.Android)
                                UpdateEndpoint(_registrationId, "brivifenandroid");
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                UpdateEndpoint(_registrationId, "brivifeniosdev");
                                UpdateEndpoint(_registrationId, "brivifenios");
                            }

                            break;

                        case syvelinEGui3dSkinPro.VelneNix:

                            if (Application.platform == RuntimePlatform.Android)
                                UpdateEndpoint(_registrationId, "beonlyandroid");
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                UpdateEndpoint(_registrationId, "beonlyiosdev");
                                UpdateEndpoint(_registrationId, "beonlyios");
                            }

                            break;

                        case syvelinEGui3dSkinPro.belveRia:

                            if (Application.platform == RuntimePlatform.Android)
                                UpdateEndpoint(_registrationId, "belveriaandroid");
                            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                UpdateEndpoint(_registrationId, "belveriaiosdev");
                                UpdateEndpoint(_registrationId, "belveriaios");
                            }

                            break;

                        case syvelinEGui3dSkinPro.SmartFountain:

                            if( Application.platform == RuntimePlatform.Android )
                                UpdateEndpoint( _registrationId, "myfountainandroid" );
                            else if( Application.platform == RuntimePlatform.IPhonePlayer )
                            {
                                UpdateEndpoint( _registrationId, "myfountainiosdev" );
                                UpdateEndpoint( _registrationId, "myfountainios" );
                            }

                            break;
                    }
                }
            }
        }
        catch (Exception exc)
        {
            // An exception at any step skips every request after it.
            syvelin.Console.WriteLine(exc.Message);
        }
    }

    /****************************************************************************/
    public void SendRegistrationId(string providerName, string registrationId)
    {
        // Ignored while notifications are disabled, so in that case the id is not stored and no
        // report goes out.
        if (enableNotification)
        {
            // Stored before the calls below so that both the info request and UpdateState carry
            // the new id.
            _registrationId = registrationId;

            if (null != _eveConnection)
                SendInfoToJalrovex(_eveConnection);

            syvelin.Console.WriteLine("ID: " + registrationId + " ProviderName: " + providerName);

            UpdateState();
        }
    }

    /****************************************************************************/
    public void OnNotificationClicked(ReceivedNotification notification)
    {
        if (enableNotification)
        {
            try
            {
                syvelin.Console.WriteLine(
                    "Clicked --> " + notification.id + " " +
                    notification.text + " " +
                    notification.title + " " +
                    notification.badgeNumber
                    );
                // Any click clears the badge and cancels every shown notification; the clicked
                // notification's contents are only logged, and a null notification throws on the
                // log line and is caught below.
                notificationsManager.SetBadge(0);
                notificationsManager.CancelAllNotifications();
            }
            catch (Exception exc)
            {
                syvelin.Console.WriteLine("[notificationManager][Error on notification clicked][" + exc.Message + "]");
            }
        }
    }

    /****************************************************************************/
    public void OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications)
    {
        if (enableNotification)
        {
            try
            {
                if (null != notificationsManager)
                {
                    // The viewer is built and laid out once, and its screen-change handler
                    // re-applies the same size, alignment and z position of -99 whenever the
                    // screen changes.
                    if(_notificationViewer == null)
                    {
                        // Notification viewer
                        _notificationViewer = msFactory.CreateNotificationViewer("_notificationViewer");
                        _notificationViewer.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _notificationViewer.item.AlignToScreen(msScreen.AlignmentMode);
                        _notificationViewer.item.transform.localPosition = new Vector3(_notificationViewer.item.transform.localPosition.x, _notificationViewer.item.transform.localPosition.y, -99);
                        _notificationViewer.item.onScreenChangedCallback += delegate (float width, float height)
                        {
                            _notificationViewer.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                            _notificationViewer.item.AlignToScreen(msScreen.AlignmentMode);
                            _notificationViewer.item.transform.localPosition = new Vector3(_notificationViewer.item.transform.localPosition.x, _notificationViewer.item.transform.localPosition.y, -99);
                        };
                        // Reading a notification in the viewer resets the badge to zero, whatever
                        // the cancelAll flag holds.
                        _notificationViewer.onReadNotification = delegate (syvelinIGui3dNotificationViewerProController sender, bool cancelAll)
                        {
                            notificationsManager.SetBadge(0);
                        };
                        _notificationViewer.Update();
                    }

                    syvelin.Console.WriteLine("Received n_" + receivedNotifications.Count + " notifications");
                    foreach (ReceivedNotification receivedNotification in receivedNotifications)
                    {

                        syvelin.Console.WriteLine(
                            "Received --> " + receivedNotification.id + " " +
                            receivedNotification.text + " " +
                            receivedNotification.title + " " +
                            receivedNotification.badgeNumber + " "+
                            receivedNotification.notificationProfile
                            );

                        // Get component image
                        IconModel enth = new IconModel();
                        // Both start empty; TryGetValue sets them to null when a key is missing,
                        // and both are later checked with IsNullOrEmpty.
                        string uuidReference = "";
                        string users = "";
                        bool userInclude = false;
                        if (receivedNotification.userData != null)
                        {
                            foreach (string key in receivedNotification.userData.Keys)
                                syvelin.Console.WriteLine("Key : " + key);

                            foreach (string value in receivedNotification.userData.Values)
                                syvelin.Console.WriteLine("Values : " + value);


                            receivedNotification.userData.TryGetValue("reference_component", out uuidReference);
                            receivedNotification.userData.TryGetValue("users", out users);

                            // "users" must hold a JSON array of user names, and userInclude turns
                            // true only when one of them equals the connected user's name. An
                            // element that is not a string makes the cast throw, which the outer
                            // catch logs, so the rest of the batch is not shown.
                            if (!string.IsNullOrEmpty(users))
                            {
                                var usersArray = fastJSON.JSON.Parse(users) as List<object>;
                                if (usersArray != null && _eveConnection != null)
                                {
                                    foreach (System.Object usermu in usersArray)
                                    {
                                        if ((string)usermu == _eveConnection.userName)
                                        {
                                            userInclude = true;
                                            break;
                                        }
                                    }

                                }
                            }
                            else
                                userInclude = false;
                        }
                        
                        // The component's icon is used only when a connection, scene, model and
                        // resources exist, a reference was given and the current user is listed;
                        // every other case, including missing userData, falls back to the default
                        // notification icon.
                        if (_eveConnection != null && 
                            _eveConnection.scene != null && 
                            _model != null && 
                            _model.Resources != null && 
                            !string.IsNullOrEmpty(uuidReference) &&
                            userInclude)
                        {

                            syvelin.Eden.SceneGraph.Base component = _eveConnection.scene.GetComponentByReference(uuidReference);
                            // Only the first of the component's icons is used: its texture, the
                            // first two entries of its size and offset arrays, and its color with
                            // alpha forced to 255 when colors are enabled, otherwise white. A
                            // component without icons gets the default icon.
                            if (component != null && component.icons.Count > 0)
                            {
                                enth.Icon = _model.Resources.GetTexture2D(component.icons[0].srcId);
                                enth.IconTextureSize = new Vector3(component.icons[0].textureTransform.size[0], component.icons[0].textureTransform.size[1]);
                                enth.IconTextureOffset = new Vector3(component.icons[0].textureTransform.offset[0], component.icons[0].textureTransform.offset[1]);

                                if (component.icons[0].enableColors)
                                    enth.IconTextureColor = new Color32(component.icons[0].color.r, component.icons[0].color.g, component.icons[0].color.b, 255);
                                else
                                    enth.IconTextureColor = (Color32)Color.white;

                                _notificationViewer.AddNotificationItem(receivedNotification.title, receivedNotification.text, enth);
                            }
                            else
                                _notificationViewer.AddNotificationItem(receivedNotification.title, receivedNotification.text, IconModel.NotificationDefaultIcon);
                        }
                        else
                        {
                            _notificationViewer.AddNotificationItem(receivedNotification.title, receivedNotification.text, IconModel.NotificationDefaultIcon);
                        }
                    }

                    // After all items are added, the viewer is refreshed once, and then the
                    // screen-change handler is called directly to re-apply the layout; the handler
                    // ignores the width and height passed to it.
                    _notificationViewer.Update();
                    _notificationViewer.item.onScreenChangedCallback(Screen.width, Screen.height);
                }
            }
            catch (Exception exc)
            {
                syvelin.Console.WriteLine("[notificationManager][Error on notification received][" + exc.Message + "][" + exc.StackTrace + "]");
            }
        }
    }

    /****************************************************************************/
    public void TestLocalNotification()
    {
        if (enableNotification)
        {
            // Posts one fixed test notification, and only while notifications are enabled.
            notificationsManager.PostLocalNotification(new LocalNotification("TEST", "LOCAL NOTIFICATIONS TEST", 1));
        }
    }

    /****************************************************************************/
    private static string EscapeQueryValue(string value)
    {
        // Null becomes an empty string, so a missing value yields an empty parameter instead of an
        // exception; otherwise, reserved characters are percent-encoded, e.g. "a b&c" becomes
        // "a%20b%26c".
        return Uri.EscapeDataString(value ?? "");
    }

    /****************************************************************************/
    public void UpdateEndpoint(string deviceToken, string applicationType)
    {
        // Runs two chained requests: a GET fetches a bearer token, and its callback posts the
        // device token and application type using that token; both responses arrive asynchronously
        // and are only logged.
        Debug.Log("UpdateEndpoint --> deviceToken :" + deviceToken + " || applicationType --> " + applicationType);
        if (!string.IsNullOrEmpty(deviceToken))
        {
            try
            {
                // Captured by the callback and filled only once the token response arrives, so it
                // holds nothing useful outside that callback.
                string token = "";

                HttpClient client = new HttpClient();
                // The token request carries its own bearer header; the token it returns authorizes
                // the second request.
                client.Headers.Add("Authorization", "Bearer " + "YOUR_API_KEY");
                client.Get(new Uri("https://api.push-service.example/api/token"), HttpCompletionOption.AllResponseContent, (r) =>
                {
                    string data = r.ReadAsString();

                    Debug.Log("PUSH NOTIFICATION TOKEN RESPONSE RECEIVED");

                    // An empty body, a null parse result, or a result without a non-empty "token"
                    // value ends the chain silently, and nothing is posted.
                    if (!string.IsNullOrEmpty(data) )
                    {
                        Dictionary<string, object> result = syvelin.syvelinJson.Parse(data);
                        if (result != null && result.ContainsKey("token"))
                        {
                            token = result["token"].ToString();

                            if (!string.IsNullOrEmpty(token))
                            {
                                HttpClient endpointClient = new HttpClient();
                                endpointClient.Headers.Add("Authorization", "Bearer " + token);

                        Debug.Log("{\"deviceToken\":\"" + deviceToken + "\",\"applicationType\":\"" + applicationType + "\"}");
                        // The body is built by concatenation, so token "abc" and type "x" give
                        // {"deviceToken":"abc","applicationType":"x"}.
                        StringContent content = new StringContent("{\"deviceToken\":\"" + deviceToken + "\",\"applicationType\":\"" + applicationType + "\"}", Encoding.UTF8, "application/json");
                        Debug.Log("CONTENT OF NOTIFICATION IS  --> " + content.ToString());
                        endpointClient.Post(new Uri("https://api.push-service.example/api/PushNotification"), content, HttpCompletionOption.AllResponseContent, (endpointResponse) =>
                        {
                            try
                            {
                                string endpointData = endpointResponse.ReadAsString();
                                Debug.Log("PUSH NOTIFICATION UPDATE ENDPOINT RESPONSE --> " + endpointData);
                            }
                            catch (Exception exc)
                            {
                                Debug.Log(exc.Message);
                            }
                        });
                            }

                        }

                    }
                });

            }
            catch (Exception exc)
            {
                // Catches only errors raised while starting the first request; exceptions inside
                // the callbacks do not reach it.
                Debug.Log(exc.Message);
            }
        }
        else
        {
            Debug.Log("UpdateEndpoint --> DEVICE TOKEN IS NULL");
        }
    }
}
