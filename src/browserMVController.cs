/*
 * Wires one browser row to its node and to the app-wide edit mode. The constructor subscribes to
 * the edit-mode event and the node's GUI-behaviour event, and Destroy removes both, so each
 * controller must be destroyed or those events keep reaching it. The row's open callback goes to
 * openPage, which builds one web page panel on first use and reuses it. The row's component click
 * goes to onBuildOptions, which acts only in EditUI and Favorites modes. The panel's back button
 * calls closePage, which hides the page manager and destroys the panel, so the next open builds a
 * fresh one.
 */
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Browser node (a fixed URL from the project) to its browser row. Opening the row shows
/// the page in the app's web page panel, or in the system browser when the app has no web view.
/// </summary>
public class browserMVController : IBaseMVController
{
    private Browser _browserNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowBrowserProController _browserGfx;
    private syvelinIGui3dEveWebPageProController _pageGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _browserGfx; } }
    /// <summary>
    /// Returns "-1" when no node is bound, which is also the case once Destroy has cleared the
    /// node.
    /// </summary>
    public string referenceID { get { return _browserNode != null ? _browserNode.reference : "-1"; } }
    public Base nodeBase { get { return _browserNode; } }

    public browserMVController(Browser browserNode, IEveClientController eve, syvelinIGui3dEveRowBrowserProController browserGfx, msSceneController msSceneController = null)
    {
        _browserNode = browserNode;
        _eve = eve;
        _browserGfx = browserGfx;
        _msSceneController = msSceneController;

        // Runs before the null check so the row gets its mode look at once; onChangeEditMode
        // returns by itself when there is no row.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_browserNode != null && _browserGfx != null)
        {
            _browserGfx.baseItemRow.boldText = _browserNode.boldText;
            _browserGfx.onOpenBrowserCallback += (syvelinIGui3dEveRowBrowserProController sender) => openPage();
            _browserGfx.onClickComponentCallback += onBuildOptions;

            _browserNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            // Called after subscribing, so any change it reports already reaches
            // onGuiBehaviourChangeCallback.
            _browserNode.ComputeGuiBehaviour();
        }
    }

    private void openPage()
    {
        // A null or empty URL makes opening do nothing, and no panel is created.
        if (string.IsNullOrEmpty(_browserNode.url))
        {
            return;
        }
        WebPageManager webPageManager = msUtility.WebPageManager();
        // This branch builds no panel, so a later closePage has nothing to destroy.
        if (webPageManager == null)
        {
            Application.OpenURL(_browserNode.url);
            return;
        }
        if (_pageGfx == null)
        {
            // The panel is built once and reused by later opens until closePage destroys it.
            _pageGfx = msFactory.CreateWebPage("_webPage_" + _browserNode.name);
            _pageGfx.title = _browserNode.name;
            // Only z changes, to -1; x and y keep the values the factory gave.
            _pageGfx.item.transform.localPosition = new Vector3(_pageGfx.item.transform.localPosition.x, _pageGfx.item.transform.localPosition.y, -1f);
            _pageGfx.onClickBackPopUp = (syvelinIGui3dEveWebPageProController sender) => closePage();
        }
        // Load runs on every open, even when the panel already existed, so reopening loads the URL
        // again.
        webPageManager.Load(_browserNode.url, Color.white);
    }

    private void closePage()
    {
        WebPageManager webPageManager = msUtility.WebPageManager();
        if (webPageManager != null)
        {
            // The manager is hidden whether or not this controller built a panel.
            webPageManager.Hide();
        }
        if (_pageGfx != null)
        {
            Object.Destroy(_pageGfx.item.gameObject);
            _pageGfx = null;
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        // Any open page is hidden and its panel destroyed before the node reference is cleared.
        closePage();
        if (_browserNode != null)
        {
            _browserNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        // After this, UpdatePresentation does nothing and referenceID returns "-1".
        _eve = null;
        _browserNode = null;
        _browserGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_browserGfx != null)
        {
            _browserGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        // Assumes a row exists; this handler is only subscribed when both the node and the row
        // were given.
        _browserGfx.IsHide = sender.isHide;
        _browserGfx.IsDisable = sender.isDisable;
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                // This method keeps no reference to the options controller; it only creates it and
                // sets its remove handler.
                editUIMVController controller = new editUIMVController(_browserNode, _browserGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _browserNode.parent.RemoveChild(_browserNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_browserNode);
                    // The confirm bar marks the row as a favorite once it is added; without a
                    // scene controller nothing is added and the bar is left as it was.
                    _browserGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_browserGfx == null)
        {
            return;
        }
        // Reset on every mode change, so a bar from an earlier Favorites session does not stay;
        // only Favorites mode can turn it back on below.
        _browserGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _browserGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            // Favorites are matched by reference string, so the bar shows when any entry in the
            // current favorite list has this node's reference.
            _browserGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _browserNode.reference);
        }
    }
}
