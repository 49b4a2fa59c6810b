/*
 * Shows a stack of notification cards in a scrolling list over a backdrop, blurred when effects
 * are on, plus a trash button that clears the stack. AddNotificationItem creates a card, adds it
 * to the list and wires its delete callback. update_presentation then stacks every card from the
 * top and stores each position as that card's initPosition, the point a released card springs back
 * to. onReadNotification reports each removal: true when the trash button clears everything, false
 * for a single card. The viewer shows itself when a card arrives and hides when it is emptied or
 * cleared.
 */
using UnityEngine;
using syvelinUnityGui = syvelin.Unity.Gui.System;


//Gui notification viewer pro class skeleton
public class syvelinGui3dNotificationViewerProController : syvelinIGui3dNotificationViewerProController
{
    //--- Members ------------------------------------------------------------
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    private syvelinIGui3dListProController _list;
    private syvelinIGui3dButtonProController _closeButton;
    private float _zHeight;

    public syvelinGui3dNotificationViewerProEvent _onReadNotification;
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }
    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }

    public syvelinGui3dNotificationViewerProEvent onReadNotification
    {
        get
        {
            return _onReadNotification;
        }
        set
        {
            _onReadNotification = value;
        }
    }

    //--- Methods ------------------------------------------------------------

    #region events

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // The base button must be awake first, because item, text and the callbacks below come
        // from it.
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        text.text = "";
        text.Update();

        _base.item.mesh.texture = null;
        // This tint is a placeholder; setBlur sets the colour again on every layout pass.
        _base.item.mesh.color = Color.black;

        _base.item.mesh.Update();

        Vector3 direction = Vector3.zero;
        direction.z = (-msLayer.m_distanceBetweenTwoLayers);

        _list = syvelinUnityGui.CreateList();
        _list.item.name = "_name";
        _list.item.transform.parent = _base.item.transform;
        // The list's own border is hidden and its scrollbar item is made active.
        _list.border.isEmpty = true;
        _list.scrollBar.item.isActive = true;
        _list.item.mesh.color = Color.clear;
        _list.item.mesh.texture = null;
        _list.item.mesh.Update();
        _list.Update();

        _closeButton = syvelinUnityGui.CreateButton();
        _closeButton.item.name = "_closeButton";
        _closeButton.item.transform.parent = _base.item.transform;
        _closeButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
        {
        };
        // Trash button: reports true to onReadNotification, removes every card from the list and
        // hides the viewer.
        _closeButton.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
        {
            if (_onReadNotification != null)
            {
                _onReadNotification(this, true);
            }
            _list.RemoveAllItems(true);
            Hide();
        };
        _closeButton.item.mesh.texture = syvelinUnityGui.skin.trashTexture;
        _closeButton.item.mesh.color = Color.red;
        _closeButton.text.text = "";
        _closeButton.text.Update();
        // The offset ends at two layer spacings in negative z: one set before the children were
        // made and one added here.
        direction.z += (-msLayer.m_distanceBetweenTwoLayers);
        _zHeight = direction.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _closeButton.item.layer = _list.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _closeButton.item.transparency = _list.item.transparency = transparency;
    }

    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    #endregion


    //--- presentation -------------------------------------------------------
    void update_presentation()
    {
        setBlur();

        //update list
        _list.item.size = _base.item.size;
        // The x and y offsets are half the size difference, which is zero while the list matches
        // the viewer's size. The z value puts the list one layer in front.
        _list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x) / 2.0f, -(_base.item.size.y - _list.item.size.y) / 2.0f, -msLayer.m_distanceBetweenTwoLayers);

        // i counts placed cards and j runs one ahead of it, so each card gets a gap of an eighth
        // of a row above it. With row height R, cards are 1.5R high: card 0 sits at y = -R/8, card
        // 1 at -1.5R - 2R/8 = -1.75R, and card 2 at -3R - 3R/8.
        int i = 0;
        int j = 1;
        foreach (syvelinIGui3dNotificationItemProController iterNotificationItemEveConttroller in _list.children)
        {
            // Null entries are skipped without advancing i and j, so they leave no gap.
            if (iterNotificationItemEveConttroller != null)
            {
                // Cards are two-thirds of the viewer width and centred; in a viewer 3.0 wide, a
                // card is 2.0 wide at x = 0.5.
                iterNotificationItemEveConttroller.item.size = new Vector3(_base.item.size.x / 1.5f, msUtility.CalculateHeightRow(0) * 1.5f);
                iterNotificationItemEveConttroller.item.transform.localPosition = new Vector3((_list.item.size.x - iterNotificationItemEveConttroller.item.size.x) / 2.0f, -iterNotificationItemEveConttroller.item.size.y * i - (msUtility.CalculateHeightRow(0) / 8) * j, -msLayer.m_distanceBetweenTwoLayers);
                // Storing the position here refreshes each card's spring-back point on every
                // layout pass.
                iterNotificationItemEveConttroller.initPosition = iterNotificationItemEveConttroller.item.transform.localPosition;
                i++;
                j++;
                iterNotificationItemEveConttroller.Update();
            }
        }

        // The trash button is a square half a row on each side, placed five layer spacings in
        // front. For a viewer 2.0 high and a button 0.1 wide, y = -1.9 + 0.05 = -1.85.
        _closeButton.item.size = new Vector3(msUtility.CalculateHeightRow(0) / 2, msUtility.CalculateHeightRow(0) / 2);
        _closeButton.item.transform.localPosition = new Vector3(_closeButton.item.size.x / 2, -(_base.item.size.y - _closeButton.item.size.y) + _closeButton.item.size.y / 2, -5 * msLayer.m_distanceBetweenTwoLayers);
    }

    /*
     * Title: NotificationViewerPro
     * Description: Add a notification view to Notification PRO 
     * Params: 
     *      title - notificaiton title
     *      message - notification message
     *      icon - icon (simpleicon)
     */
    public void AddNotificationItem(string title, string message, IconModel icon = null)
    {
        // title and message must be non-null, because their lengths are read first. Text over
        // 10000 characters, or a list of more than 200 cards, makes the call return without adding
        // anything and without an error.
        if (title.Length > 10000 || message.Length > 10000 || _list.children.Count > 200)
        {
            // lenght is gonna overflow or so many notifications were exists
            return;
        }
        // A hidden viewer is shown before the card is added.
        if (_base.item.isActive == false)
        {
            Show();
        }
        syvelinIGui3dNotificationItemProController iterNotificationItemEveConttroller = msFactory.CreateNotificationItem("_notification_item_" + title);
        iterNotificationItemEveConttroller.item.size = new Vector3(_base.item.size.x / 1.5f, msUtility.CalculateHeightRow(0) * 1.5f);

        // Title, message and icon are set before the card joins the list; setIcon(null) leaves the
        // card without an icon.
        iterNotificationItemEveConttroller.title = title;
        iterNotificationItemEveConttroller.message = message;
        iterNotificationItemEveConttroller.setIcon(icon);
        iterNotificationItemEveConttroller.Update();
        _list.AddItem(iterNotificationItemEveConttroller, null, false);

        // The delete handler reports a single read (false), removes the sender and restacks the
        // remaining cards so no gap is left. It hides the viewer once the last card is gone.
        iterNotificationItemEveConttroller.onDeleteItem += delegate (syvelinIGui3dNotificationItemProController sender)
        {
            if (_onReadNotification != null)
            {
                _onReadNotification(this, false);
            }
            _list.RemoveItem(sender, true);
            update_presentation();
            if (_list.children.Count == 0)
            {
                Hide();
            }
        };
        update_presentation();
    }

    /// <summary>
    /// With effects on, the viewer takes the layer and render texture from GetBluredTextureSetting
    /// when that call returns true, then uses a white tint and black text. When the call returns
    /// false, the earlier texture settings stay. Without effects it uses an 80% opaque black
    /// backdrop. This runs on every layout pass.
    /// </summary>
    void setBlur()
    {
        if (msUtility.useFX == true)
        {
            int layer;
            RenderTexture res;
            Vector2 resOffset, resSize;

            if (syvelinUnityGui.GetBluredTextureSetting(_base, out layer, out res, out resOffset, out resSize) == true)
            {
                _base.item.layer = layer;
                _base.item.mesh.textureRender = res;
                _base.item.mesh.textureOffset = resOffset;
                _base.item.mesh.textureSize = resSize;
            }
            _base.item.mesh.color = Color.white;

            _base.text.color = Color.black;
            _base.text.Update();
        }
        else
        {
            _base.item.mesh.color = new Color(0f, 0f, 0f, 0.8f);
            _base.text.Update();
        }
        _base.item.mesh.Update();
    }


    //--- Interface ----------------------------------------------------------
    public void Hide()
    {
        _base.item.isActive = false;
    }

    public void Show()
    {
        _base.item.isActive = true;
    }
}
