/*
 * Couples a plain row to a web page panel whose content a background loader picks. openPage builds
 * the panel, hooks onUpdate to the page manager and starts an msWebLoader. The loader's callback
 * only stores an index in _pendingIndex, and onUpdate, run from the manager's update event, takes
 * that index and either loads the page or hides it. closePage undoes these steps in reverse: it
 * stops the loader, unhooks onUpdate, hides the manager and destroys the panel. Destroy calls
 * closePage, so at most one panel and one loader exist per controller.
 */
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a DynamicWebPage node to a plain row. Opening the row shows a web page panel and starts a
/// loader that probes the node's links in order and shows the first one that answers, probing
/// again every reload time (seconds; 5 when not set) and reloading when forced.
/// </summary>
public class dynamicWebPageMVController : IBaseMVController
{
    private DynamicWebPage _webPageNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowProController _webPageGfx;
    private syvelinIGui3dEveWebPageProController _pageGfx;
    /// <summary>
    /// Set only while a page is open; closePage stops it and drops it.
    /// </summary>
    private msWebLoader _loader;
    private msSceneController _msSceneController;
    // Set by the loader thread, applied on the main thread in onUpdate; -2 means nothing pending.
    private volatile int _pendingIndex = -2;

    public syvelinIGui3dBaseController baseGfx { get { return _webPageGfx; } }
    public string referenceID { get { return _webPageNode != null ? _webPageNode.reference : "-1"; } }
    public Base nodeBase { get { return _webPageNode; } }

    public dynamicWebPageMVController(DynamicWebPage webPageNode, IEveClientController eve, syvelinIGui3dEveRowProController webPageGfx, msSceneController msSceneController = null)
    {
        _webPageNode = webPageNode;
        _eve = eve;
        _webPageGfx = webPageGfx;
        _msSceneController = msSceneController;

        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_webPageNode != null && _webPageGfx != null)
        {
            // This row takes boldText directly, not through a baseItemRow.
            _webPageGfx.boldText = _webPageNode.boldText;
            _webPageGfx.onClickedCallback += (syvelinIGui3dEveRowProController sender) => onClicked();
            _webPageNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _webPageNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        closePage();
        if (_webPageNode != null)
        {
            _webPageNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        _eve = null;
        _webPageNode = null;
        _webPageGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_webPageGfx != null)
        {
            _webPageGfx.Update();
        }
        if (_pageGfx != null)
        {
            _pageGfx.Update();
        }
    }

    private void onClicked()
    {
        // Clicks in other modes, such as the timer modes, do nothing.
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController controller = new editUIMVController(_webPageNode, _webPageGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _webPageNode.parent.RemoveChild(_webPageNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                _msSceneController.AddFavoriteToCurrentNode(_webPageNode);
                _webPageGfx.isConfirmActionBarVisible = true;
                break;
            case EEditMode.Normal:
                // A row with children opens its sub-menu instead.
                if (_webPageNode.children.Count == 0)
                {
                    openPage();
                }
                break;
        }
    }

    private void openPage()
    {
        WebPageManager webPageManager = msUtility.WebPageManager();
        // A second open while the panel exists does nothing, and with no manager or no links no
        // panel is built; there is no fallback to the system browser.
        if (_pageGfx != null || webPageManager == null || _webPageNode.urls == null || _webPageNode.urls.Count == 0)
        {
            return;
        }
        _pageGfx = msFactory.CreateWebPage("_webPage_" + _webPageNode.name);
        _pageGfx.title = _webPageNode.name;
        _pageGfx.item.transform.localPosition = new Vector3(_pageGfx.item.transform.localPosition.x, _pageGfx.item.transform.localPosition.y, -1f);
        _pageGfx.onClickBackPopUp = (syvelinIGui3dEveWebPageProController sender) => closePage();
        // Hooked before the loader starts; an index reported before the next update simply waits
        // in _pendingIndex.
        webPageManager.onUpdate += onUpdate;

        // reloadTime is in seconds and is turned into milliseconds: 3 gives 3000, and 0 or less
        // gives 5000.
        _loader = new msWebLoader(_webPageNode.urls, _webPageNode.forceReload, _webPageNode.reloadTime > 0 ? _webPageNode.reloadTime * 1000 : 5000);
        // Only the latest index is kept, so several reports between two updates collapse into the
        // last one.
        _loader.OnReloadCurrentPage = (int index) => { _pendingIndex = index; };
        _loader.Start();
    }

    private void onUpdate()
    {
        // -2 marks that nothing is pending; any other value, including -1, counts as a result to
        // apply.
        int index = _pendingIndex;
        if (index == -2 || _pageGfx == null)
        {
            return;
        }
        _pendingIndex = -2;
        WebPageManager webPageManager = msUtility.WebPageManager();
        // An index inside the list loads that link; any other value, such as a negative one, hides
        // the page.
        if (index >= 0 && index < _webPageNode.urls.Count)
        {
            webPageManager.Load(_webPageNode.urls[index], Color.white);
        }
        else
        {
            webPageManager.Hide();
        }
    }

    private void closePage()
    {
        if (_loader != null)
        {
            // The loader is stopped first, so it stops reporting before the panel and the update
            // hook are removed.
            _loader.Stop();
            _loader = null;
        }
        WebPageManager webPageManager = msUtility.WebPageManager();
        if (_pageGfx != null)
        {
            if (webPageManager != null)
            {
                // Unhooked only here, together with the panel, which matches the hook made only
                // when a panel was built.
                webPageManager.onUpdate -= onUpdate;
                webPageManager.Hide();
            }
            Object.Destroy(_pageGfx.item.gameObject);
            _pageGfx = null;
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _webPageGfx.IsHide = sender.isHide;
        _webPageGfx.IsDisable = sender.isDisable;
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_webPageGfx == null)
        {
            return;
        }
        // This row has no option look; mode changes only reset the confirm bar and, in Favorites
        // mode, set it again.
        _webPageGfx.isConfirmActionBarVisible = false;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            _webPageGfx.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _webPageNode.reference);
        }
    }
}
