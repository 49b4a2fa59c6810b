/*
 * Exposes web-page callbacks as settable delegate properties and reports whether a page is on
 * screen from an active-page counter. Of the four callbacks, only onUpdate is invoked here, once
 * per frame from Update while one is assigned.
 */
using UnityEngine;

public class WebPageManager : MonoBehaviour {

    webPageManagerEvent _onDestroyWebPage;
    public webPageManagerEvent onDestroyWebPage {
        get { return _onDestroyWebPage; }
        set { _onDestroyWebPage = value; }
    }
    webPageManagerEvent _onUpdate;
    public webPageManagerEvent onUpdate {
        get { return _onUpdate; }
        set { _onUpdate = value; }
    }
    webPageManagerEvent _onScreenChange;
    public webPageManagerEvent onScreenChange {
        get { return _onScreenChange; }
        set { _onScreenChange = value; }
    }
    webPageManagerMessageEvent _onMessageFromWeb;
    public webPageManagerMessageEvent onMessageFromWeb {
        get { return _onMessageFromWeb; }
        set { _onMessageFromWeb = value; }
    }

    /// <summary>
    /// Zero means no page is active; webPageIsOnScreen maps any non-zero value, positive or
    /// negative, to true.
    /// </summary>
    int actualActivePage = 0;
    public bool webPageIsOnScreen {
        get {
            // Writes the counter through syvelin.Console on every read, so each check produces
            // output.
            syvelin.Console.WriteLine("actualActivePage " + actualActivePage);
            if (actualActivePage == 0) {
                return false;
            }
            return true;
        }
    }

    public void Hide() {
    }
    public void SetInsets(Rect insets) {
    }
    public void AddScheme(string scheme) {
    }
    public void RemoveScheme(string scheme) {
    }
    public void Load(string url, Color backgroundColor, bool immersiveMode = false) {
    }
    public void msDestroy() {
    }
    void Update() {
        // The null check lets the component run with no subscriber, since invoking an unassigned
        // delegate would throw NullReferenceException.
        if (_onUpdate != null) {
            _onUpdate();
        }
    }
    public void Clean() {
        
    }
}
