/*
 * At startup, sets vsync and the thread culture, stores the device identifier, and adds one of two
 * components to this object according to a saved visual-style preference.
 */
using System.Threading;
using System;
using System.Text;
using System.Globalization;
using UnityEngine;
using syvelin;
using System.Collections;
using System.Collections.Generic;

public class eveSelector : MonoBehaviour {
    public static string DevID = "";
    Queue<string> errors = new Queue<string>();
    #region Unity Methods
    void Awake() {
        QualitySettings.vSyncCount = 1;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        DevID = SystemInfo.deviceUniqueIdentifier;
        // The comparison ignores case, and a missing key defaults to Normal, so eve_model is
        // added.
        if (PlayerPrefs.GetString("AppVisualStyle", AppVisualStyle.Normal.ToString()).ToLower() == AppVisualStyle.Dashboard.ToString().ToLower()) {
            gameObject.AddComponent<multiEVE>();
        } else {
            gameObject.AddComponent<eve_model>();
        }
    }
    void Application_logMessageReceivedThreaded(string condition, string stackTrace, LogType type) {
    }
    #endregion
}
