/*
 * Drives a 3D login panel built under one game object. onAwake creates a base panel, a caption
 * text, a three-button title bar, a vertically scrolling list of login rows and one shared item
 * view for editing a row. update_presentation lays these out again whenever the screen or the
 * panel size changes. Rows are added through AddLogin or the title bar's right button and removed
 * through RemoveLogin or the right button in Edit mode, with ensure_no_duplicate_name keeping
 * names distinct. Starting a login on a row fires the stop callback for the previous login before
 * the start callback, and the centre logo opens an info popup on click or a console-forwarding
 * editor on long press.
 */
using UnityEngine;
using syvelin.Unity;
using System.Collections.Generic;

using syvelin.Unity.Gui;


public class syvelinGui3dLogin2Controller : syvelinIGui3dLogin2Controller {
   /// <summary>
   /// World z given to popups opened from the logo; onAwake sets it to -2, beyond the -0.01, -0.2
   /// and -1 local offsets used for the panel's own children.
   /// </summary>
   float _zHeight;
   #region properties
   syvelinGui3dItem _baseItem;
   syvelinGui3dMeshText _textItem;
   syvelinGui3dList _loginList;
   syvelinGui3dLogin2ItemView _loginItemView;
   /// <summary>
   /// Row whose login was started most recently; only onStartLoginItem changes it.
   /// </summary>
   syvelinIGui3dLogin2ItemController _currentLogin;
   syvelinIGui3dLogin2ItemController _previousLogin; 
   syvelinIGui3dLogin2ItemController _autoConncetLogin;
   syvelinGui3dBar _titleBar;
   /// <summary>
   /// Read by the right button's click and press handlers, so change it through SetTitleBarMode to
   /// keep the icons in step with the behaviour.
   /// </summary>
   ELogin2TitelBarMode _eTitleBarMode;
   syvelinLogin2OnCallback _onAddCallback;
   syvelinLogin2OnCallback _onRemoveCallback;
   syvelinLogin2OnChangedCallback _onChangedCallback;
   syvelinLogin2OnCallback _onFavoriteCallback;
   syvelinLogin2OnCallback _onStartLoginCallback;
   syvelinLogin2OnCallback _onStopLoginCallback;
   #endregion
   #region public
   public syvelinIGui3dItem item { get { return _baseItem; } }
   public syvelinIGui3dMeshText text { get { return _textItem; } }
   public float zHeight { get { return _zHeight; } }
   public syvelinIGui3dLogin2ItemViewController sharedItemView { get { return _loginItemView.syvelinController; } }
   public syvelinIGui3dLogin2ItemController currentLogin { get { return _currentLogin; } }
   public syvelinIGui3dLogin2ItemController previousLogin { get { return _previousLogin; } }
   public syvelinIGui3dBarController titleBar { get { return _titleBar.syvelinController; } }
   /// <summary>
   /// The left button is shown only in Back and Edit, and the right button's icon follows the mode;
   /// onTitleBarRightClicked acts only in Normal (add) and Edit (delete), so in Back mode clicking
   /// the right button does nothing.
   /// </summary>
   public void SetTitleBarMode(ELogin2TitelBarMode eMode) {
      _eTitleBarMode = eMode;
      // update title bar
      switch (_eTitleBarMode) {
         case ELogin2TitelBarMode.Back:
            _titleBar.syvelinController.left.item.isActive = true;
            {
               // A skin icon entry packs the texture size in x,y and the texture offset in z,w,
               // which are unpacked onto the button mesh.
               Vector4 v = syvelinGui3dSystem.skin.icons.Get("arrow_up");
               _titleBar.syvelinController.right.item.mesh.textureSize = new Vector3(v.x, v.y);
               _titleBar.syvelinController.right.item.mesh.textureOffset = new Vector3(v.z, v.w);
            }
            break;
         case ELogin2TitelBarMode.Edit:
            _titleBar.syvelinController.left.item.isActive = true;
            {
               Vector4 v = syvelinGui3dSystem.skin.icons.Get("delete");
               _titleBar.syvelinController.right.item.mesh.textureSize = new Vector3(v.x, v.y);
               _titleBar.syvelinController.right.item.mesh.textureOffset = new Vector3(v.z, v.w);
            }
            break;
         case ELogin2TitelBarMode.Normal:
            _titleBar.syvelinController.left.item.isActive = false;
            {
               Vector4 v = syvelinGui3dSystem.skin.icons.Get("add");
               _titleBar.syvelinController.right.item.mesh.textureSize = new Vector3(v.x, v.y);
               _titleBar.syvelinController.right.item.mesh.textureOffset = new Vector3(v.z, v.w);
            }
            break;
      }
   }
   /// <summary>
   /// Only forwards to the favorite callback; neither the list nor this controller's state changes.
   /// </summary>
   public void SetLoginFavorite(syvelinIGui3dLogin2ItemController oItem) {
      if (_onFavoriteCallback != null) { _onFavoriteCallback(this, oItem); }
   }
   /// <summary>
   /// Any empty name is replaced by a placeholder and then made unique; the new row spans the panel
   /// width, is 0.4 high and is appended under the last row. onAddCallback is not fired here;
   /// onTitleBarLeftClicked fires it when editing of a row that had no name finishes.
   /// </summary>
   public syvelinIGui3dLogin2ItemController AddLogin(syvelinLogin2ItemProperties itemProperties) {
      syvelinLogin2ItemProperties t_properties = itemProperties;

      if (string.IsNullOrEmpty(itemProperties.name)) {
         t_properties = new syvelinLogin2ItemProperties(itemProperties);
         t_properties.name = "New Account";
      }
      // Passing null excludes no row from the clash check, so the result differs from every
      // existing name.
      t_properties.name = ensure_no_duplicate_name(null, t_properties.name);

      syvelinIGui3dLogin2ItemController item = syvelinGui3dSystem.Create3dLogin2Item().syvelinController;
      item.item.size = new Vector3(_baseItem.size.x, 0.4f, 0);
      {
         syvelinIGui3dMesh m;
         // The slide and edit layers keep the full width but are scaled to 95% of the height.
         Vector3 s = new Vector3(1.0f, 0.95f, 0);
         m = item.slideItem.item.mesh;
         m.scale = s;
         m = item.editItem.item.mesh;
         m.scale = s;
      }
      item.slideItem.item.mesh.Update();
      item.editItem.item.mesh.Update();
      item.item.mesh.Update();
      item.properties = t_properties;
      item.loginItem = this;
      // Starting a login from this row goes through onStartLoginItem, which keeps currentLogin and
      // previousLogin consistent.
      item.onLoginCallback += onStartLoginItem;

      // The index ends up equal to the current child count, so the row goes directly under the
      // last one: with three rows 0.4 high, the new row is placed at y = -1.2.
      int i = _loginList.syvelinIGui3dListController.children.Count - 1;
      ++i;
      _loginList.syvelinIGui3dListController.AddGui3dItem(item, new Vector3(0, -item.item.size.y * i, 0), new Vector3(item.item.size.x, item.item.size.y, item.item.size.z), false);
      _loginList.syvelinIGui3dListController.ForceUpdate();

      return item;
   }
   /// <summary>
   /// A linear search on an exact, case-sensitive name; only the first match is removed. It returns
   /// false and fires no callback when nothing matches.
   /// </summary>
   public bool RemoveLogin(string name) {
      List<syvelinIGui3dBaseController> lc = _loginList.syvelinIGui3dListController.children;
      syvelinIGui3dLogin2ItemController t_login = null;
      for (int i = 0; i < lc.Count; ++i) {
         t_login = lc[i] as syvelinIGui3dLogin2ItemController;
         if (t_login != null) {
            if (string.Equals(t_login.properties.name, name)) {
               break;
            }
         }
         // Reached only by non-matching entries because a match breaks out first, so t_login is
         // null after the loop exactly when no row matched.
         t_login = null;
      }
      if (t_login != null) {
         _loginList.syvelinIGui3dListController.RemoveGui3dItem(t_login);
         _loginList.syvelinIGui3dListController.ForceUpdate();

         if (_onRemoveCallback != null) { _onRemoveCallback(this, t_login); }

         return true;
      }
      return false;
   }
   public syvelinLogin2OnCallback onAddCallback { get { return _onAddCallback; } set { _onAddCallback = value; } }
   public syvelinLogin2OnCallback onRemoveCallback { get { return _onRemoveCallback; } set { _onRemoveCallback = value; } }
   public syvelinLogin2OnChangedCallback onChangedCallback { get { return _onChangedCallback; } set { _onChangedCallback = value; } }
   public syvelinLogin2OnCallback onFavoriteCallback { get { return _onFavoriteCallback; } set { _onFavoriteCallback = value; } }
   public syvelinLogin2OnCallback onStartLoginCallback { get { return _onStartLoginCallback; } set { _onStartLoginCallback = value; } }
   public syvelinLogin2OnCallback onStopLoginCallback { get { return _onStopLoginCallback; } set { _onStopLoginCallback = value; } }

   #region syvelinIGui3dBaseController
   /// <summary>
   /// Reflows the list on every call; per-frame work is limited to that.
   /// </summary>
   public void Update() {
      _loginList.syvelinIGui3dListController.ForceUpdate();
   }

   /// <summary>
   /// Must run before any other member, since every child field is still null until here. The text
   /// and the list sit at z -0.01, the title bar at -0.2 and the shared item view at -1, all local
   /// to oObj.
   /// </summary>
   public void onAwake(GameObject oObj) {
      Vector3 t_loc = new Vector3(0, 0, -0.01f);

      _baseItem = new syvelinGui3dItem();
      _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
      _baseItem.onScreenChangedCallback += onScreenChanged;
      _baseItem.onLayerChangedCallback += onLayerChanged;
      _baseItem.onSizeChangedCallback += onSizeChanged;
      _baseItem.onActiveCallback += onActive;
      _baseItem.onWillbeDeactivatedCallback += onWillbeDeactived;
      _baseItem.mesh.isTrasparent = true;
      _baseItem.mesh.color = syvelinGui3dSystem.backgroundColorWidget;
       _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
       _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
      _baseItem.mesh.Update();

      _textItem = new syvelinGui3dMeshText();
      _textItem.Init();
      _textItem.gameObject.name = "_txtItem";
      _textItem.text = "";
      _textItem.fontSize = syvelinGui3dSystem.fontSize;
      _textItem.anchor = TextAnchor.UpperCenter;
      _textItem.color = syvelinGui3dSystem.fontColor;
      _textItem.gameObject.transform.parent = oObj.transform;
      _textItem.gameObject.transform.localPosition = t_loc;

      // The title bar's height and width are set later by update_presentation, which runs on size
      // and screen changes.
      _titleBar = syvelinGui3dSystem.Create3dBar();
      _titleBar.name = "_titleBar";
      _titleBar.syvelinController.text.Update();
      _titleBar.gameObject.transform.parent = oObj.transform;
      _titleBar.gameObject.transform.localPosition = new Vector3(0.0f, 0, -0.2f);
      {
         syvelinIGui3dBarController tb = _titleBar.syvelinController;
         Vector4 v = Vector4.zero;
         // left
         tb.left.item.mesh.color = Color.white;
         // Each button takes the normal and the selected icon textures from the skin and shows one
         // icon cell by size and offset.
         tb.left.texture = syvelinGui3dSystem.skin.icons.texture;
         tb.left.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
         tb.left.item.isActive = false;
         tb.left.selected = false;
         tb.left.Update();
         v = syvelinGui3dSystem.skin.icons.Get("arrow_left");
         tb.left.item.mesh.textureSize = new Vector3(v.x, v.y);
         tb.left.item.mesh.textureOffset = new Vector3(v.z, v.w);
         tb.left.onClickedCallback += onTitleBarLeftClicked;
         // A press tints the button with the selection colour and marks it selected; the release
         // handler below restores white and unselected.
         tb.left.onDownCallback += (syvelinIGui3dButtonController oBtn) => {
            oBtn.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
            oBtn.selected = true;
            oBtn.Update();
         };
         tb.left.onUpCallback += (syvelinIGui3dButtonController oBtn) => {
            oBtn.item.mesh.color = Color.white;
            oBtn.selected = false;
            oBtn.Update();
         };
         // center
         tb.center.item.mesh.color = Color.white;
         tb.center.texture = syvelinGui3dSystem.skin.icons.texture;
         tb.center.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
         v = syvelinGui3dSystem.skin.icons.Get("logo");
         tb.center.item.mesh.textureSize = new Vector3(v.x, v.y);
         tb.center.item.mesh.textureOffset = new Vector3(v.z, v.w);
         tb.center.selected = true;
         // A long press opens the debug editor, and a drag over the logo no longer counts as a
         // click.
         tb.center.item.selectionCallbacks.enableLongDown = true;
         tb.center.item.selectionCallbacks.lostClickIfDragged = true;
         tb.center.onClickedCallback += (syvelinIGui3dButtonController oBtn) => { show_app_info(); };
         tb.center.item.selectionCallbacks.onLongDownCallback += (syvelinSelectionManager.SelectionData oData) => { show_app_debug(); };
         tb.center.onDownCallback += (syvelinIGui3dButtonController oBtn) => {
            oBtn.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
         };
         tb.center.onUpCallback += (syvelinIGui3dButtonController oBtn) => {
            oBtn.item.mesh.color = Color.white;
         };
         tb.center.Update();

         // right
         tb.right.item.mesh.color = Color.white;
         tb.right.texture = syvelinGui3dSystem.skin.icons.texture;
         tb.right.textureSelected = syvelinGui3dSystem.skin.iconsSelected.texture;
         v = syvelinGui3dSystem.skin.icons.Get("add");
         tb.right.item.mesh.textureSize = new Vector3(v.x, v.y);
         tb.right.item.mesh.textureOffset = new Vector3(v.z, v.w);
         tb.right.selected = false;
         tb.right.Update();
         tb.right.onClickedCallback += onTitleBarRightClicked;
         tb.right.onDownCallback += (syvelinIGui3dButtonController oBtn) => {
            // In Edit mode the right button deletes, so its press tint is red instead of the
            // selection colour.
            oBtn.item.mesh.color = _eTitleBarMode == ELogin2TitelBarMode.Edit ? Color.red : syvelinGui3dSystem.skin.selectionColor;
            oBtn.selected = true;
            oBtn.Update();
         };
         tb.right.onUpCallback += (syvelinIGui3dButtonController oBtn) => {
            oBtn.item.mesh.color = Color.white;
            oBtn.selected = false;
            oBtn.Update();
         };
      }

      // The list scrolls vertically with no cursor; its height and position come from
      // update_presentation.
      _loginList = syvelinGui3dSystem.Create3dList(false);
      _loginList.syvelinController.outline = false;
      _loginList.name = "_loginList";
      _loginList.syvelinIGui3dListController.scrollVertical = true;
      _loginList.syvelinIGui3dListController.cursorEnabled = false;
      _loginList.syvelinIGui3dItem.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
      _loginList.syvelinIGui3dItem.mesh.Update();
      _loginList.transform.parent = oObj.transform;
      _loginList.transform.localPosition = t_loc;

      // The shared item view is placed further forward than the list and starts inactive until
      // Show is called with a row.
      t_loc.z = -1.0f;
      _loginItemView = syvelinGui3dSystem.Create3dLogin2ItemView();
      _loginItemView.name = "_sharedLoginItemView";
      _loginItemView.syvelinController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
      _loginItemView.syvelinController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
      _loginItemView.syvelinController.item.mesh.Update();
      _loginItemView.transform.parent = oObj.transform;
      _loginItemView.transform.localPosition = t_loc;
      // initial state
      _loginItemView.syvelinController.item.isActive = false;

      _zHeight = -2.0f;
   }

   /// <summary>
   /// Only the base item is terminated here; the other children are parented under oObj.
   /// </summary>
   public void onDestroy() {
      _baseItem.Term();
   }
   #endregion
   #endregion
   /// <summary>
   /// Screen and size changes both lead to a full relayout.
   /// </summary>
   void onScreenChanged(float w, float h) {
      update_presentation();
   }
   /// <summary>
   /// Copies the panel's layer onto the text, the title bar, the list and the shared item view so
   /// all children share it.
   /// </summary>
   void onLayerChanged(GameObject oObj, int previousLayer) {
      {
         int i;
         _textItem.gameObject.layer =
         _titleBar.syvelinController.item.layer = i =
         _loginList.syvelinIGui3dItem.layer =
         _loginItemView.syvelinController.item.layer = oObj.layer;
      }
   }
   void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
      update_presentation();
   }
   void onActive(syvelinIGui3dItem oObj) {
   }
   void onWillbeDeactived(syvelinIGui3dItem oObj) {
      // if deactive -> force visible title
      if (_currentLogin != null) {
         // The caption is rebuilt from the stored name and refreshed.
         _currentLogin.slideItem.text.text = _currentLogin.properties.name;
         _currentLogin.slideItem.text.Update();
      }
   }
   /// <summary>
   /// Finishes editing in the shared item view: a snapshot of the row's properties is taken before
   /// Hide, the view closes and the title bar returns to Normal. Nothing happens when the view
   /// shows no row.
   /// </summary>
   void onTitleBarLeftClicked(syvelinIGui3dButtonController oBtn) {
      syvelinIGui3dLogin2ItemController item = _loginItemView.syvelinController.currentItem;
      if (item==null) { return; }

      syvelinLogin2ItemProperties old_properties = new syvelinLogin2ItemProperties(item.properties);

      _loginItemView.syvelinController.Hide();
      SetTitleBarMode(ELogin2TitelBarMode.Normal);

      // An empty name in the snapshot is handled as a newly added row, so only onAddCallback fires
      // and the name is not deduplicated.
      if (string.IsNullOrEmpty(old_properties.name)) {
         if (_onAddCallback != null) { _onAddCallback(this, item); }
      } else {
         syvelinLogin2ItemProperties t_properties = item.properties;
         // A name cleared in the view falls back to the previous one. The row itself is excluded
         // from the clash check, so keeping its own name does not add "*".
         if (string.IsNullOrEmpty(t_properties.name)) {
            t_properties.name = old_properties.name;
         }
         t_properties.name = ensure_no_duplicate_name(item, t_properties.name);
         item.properties = t_properties;
         if(_onChangedCallback!=null) { _onChangedCallback(this, item, old_properties); }
      }
   }
   /// <summary>
   /// In Normal mode this creates a row with empty properties and the skin's login background, so
   /// AddLogin names it with the placeholder, and opens it in the shared view. In Edit mode it
   /// deletes the row the view is showing.
   /// </summary>
   void onTitleBarRightClicked(syvelinIGui3dButtonController oBtn) {
      switch (_eTitleBarMode) {
         case ELogin2TitelBarMode.Normal:
            syvelinLogin2ItemProperties t_properties = new syvelinLogin2ItemProperties();
            t_properties.texture = syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin;
            syvelinIGui3dLogin2ItemController item = AddLogin(t_properties);
            _loginItemView.syvelinController.Show(item);
            break;
         case ELogin2TitelBarMode.Edit:
            // The view is hidden and the mode reset before the row leaves the list. The remove
            // callback runs before the game object is destroyed, so handlers can still read the
            // row.
            syvelinIGui3dLogin2ItemController toRemove = _loginItemView.syvelinController.currentItem;
            _loginItemView.syvelinController.Hide();
            SetTitleBarMode(ELogin2TitelBarMode.Normal);
            _loginList.syvelinIGui3dListController.RemoveGui3dItem(toRemove);
            _loginList.syvelinIGui3dListController.ForceUpdate();

            if (_onRemoveCallback != null) { _onRemoveCallback(this, toRemove); }

            GameObject.Destroy(toRemove.item.gameObject);
            break;
      }
   }
   /// <summary>
   /// The stop callback fires even when there was no previous login and receives null, while start
   /// fires only for a non-null row. For example, starting A and then B gives stop(null), start(A),
   /// stop(A), start(B).
   /// </summary>
   void onStartLoginItem(syvelinIGui3dLogin2ItemController oItem) {
      _previousLogin = _currentLogin;
      if (_onStopLoginCallback != null) { _onStopLoginCallback(this, _previousLogin); }
      //
      _currentLogin = oItem;
      if (_currentLogin!=null && _onStartLoginCallback != null) { _onStartLoginCallback(this, _currentLogin); }
   }
   /// <summary>
   /// Appends "*" recursively until no other row, excluding item, has the name. For example, with
   /// rows "Home" and "Home*", adding "Home" checks "Home", then "Home*", and returns "Home**".
   /// </summary>
   string ensure_no_duplicate_name(syvelinIGui3dLogin2ItemController item, string name) {
      List<syvelinIGui3dBaseController> lc = _loginList.syvelinIGui3dListController.children;
      for(int i=0; i<lc.Count; ++i) {
         syvelinIGui3dLogin2ItemController oItem = lc[i] as syvelinIGui3dLogin2ItemController;
         if (oItem != null && string.Equals(oItem.properties.name, name) && item!=oItem ) {
            return ensure_no_duplicate_name(item, name + "*");
         }
      }
      return name;
   }
   /// <summary>
   /// Builds a centred, non-interactive label, moves it to _zHeight and puts a modal region under
   /// it; closing the region destroys the label.
   /// </summary>
   void show_app_info() {
      syvelinGui3dButtonPro oButtonPro = syvelinGui3dSystem.Create3dButtonPro();
      syvelinIGui3dButtonProController oInfo = oButtonPro.syvelinController;
      oInfo.item.name = "info_view";
      oInfo.item.isInteractive = false;
      oInfo.item.mesh.isTrasparent = true;
      oInfo.label = "EVE Remote v." + eden_main.VERSION + "\n\nby jalrovex\n\nwww.jalrovex.com\n";
      // Whatever the button state, the label text keeps the skin's text colour.
      oInfo.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {
         sender.text.color = syvelinGui3dSystem.skin.textColor;
      };
      oInfo.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
      oInfo.Update();
      oInfo.item.Show(true, true);
      // if whereToAttach is NOT a root I must reset z-height
      {
         Vector3 v = oInfo.item.transform.position;
         v.z = _zHeight;
         oInfo.item.transform.position = v;
      }

      syvelinGui3dSystem.ShowModalRegionUnder(oInfo.item, callback: () => {
         GameObject.Destroy(oInfo.item.gameObject);
      });
   }
   /// <summary>
   /// Opens an editable text prefilled with the console's current forwarding host and port, at
   /// double font size. Its width is the camera's world view width and its height is the text
   /// height plus 0.01, and it is centred over a modal region.
   /// </summary>
   void show_app_debug() {
      syvelinGui3dText oText = syvelinGui3dSystem.Create3dText();
      syvelinIGui3dTextController oText_CI = oText.syvelinController;
      oText_CI.text.editable = true;
      oText_CI.text.anchor = TextAnchor.MiddleCenter;
      oText_CI.text.text = syvelin.Console.udpHost + ":" + syvelin.Console.udpPort;
      oText_CI.text.fontSize *= 2;
      oText_CI.Update();
      // Size depends on the text bounds, so the first Update lays out the text before the height
      // is read and the second applies the new size.
      oText_CI.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, oText_CI.text.textBounds.size.y + 0.01f, 0);
      oText_CI.Update();
      oText_CI.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
      oText_CI.item.Show(true, true);
      // Cancelling and finishing the edit do the same thing: both apply the typed text, close the
      // modal region and destroy the editor.
      oText_CI.onEditCancelCallback = (syvelinIGui3dTextController text) => {
         syvelinGui3dSystem.HideModalRegion();
         GameObject.Destroy(text.item.gameObject);
         // The text is split on ':'. One part is used as the host with the default port; with two
         // or more parts only the first two are used, and a port that is not a number from 0 to
         // 65535 falls back to the default.
         string[] t = text.text.text.Split(':');
          ushort p = 10000;
         switch (t.Length) {
            case 0: syvelin.Console.ForwardTo("127.0.0.1", 10000); break;
            case 1: syvelin.Console.ForwardTo(t[0], 10000); break;
            default:
               if(!ushort.TryParse(t[1], out p)) {
                  p = 10000;
               }
               syvelin.Console.ForwardTo(t[0],p);
               break;
         }
      };
      oText_CI.onEditEndCallback = (syvelinIGui3dTextController text) => {
         syvelinGui3dSystem.HideModalRegion();
         GameObject.Destroy(text.item.gameObject);
         string[] t = text.text.text.Split(':');
         ushort p = 10000;
         switch (t.Length) {
            case 0: syvelin.Console.ForwardTo("127.0.0.1", 10000); break;
            case 1: syvelin.Console.ForwardTo(t[0], 10000); break;
            default:
               if (!ushort.TryParse(t[1], out p)) {
                  p = 10000;
               }
               syvelin.Console.ForwardTo(t[0], p);
               break;
         }
      };
      // if whereToAttach is NOT a root I must reset z-height
      {
         Vector3 v = oText_CI.item.transform.position;
         v.z = _zHeight;
         oText_CI.item.transform.position = v;
      }

      // Closing the modal region by its own callback also destroys the editor, without applying
      // the text.
      syvelinGui3dSystem.ShowModalRegionUnder(oText_CI.item, callback: () => {
         GameObject.Destroy(oText_CI.item.gameObject);
      });
   }

   /// <summary>
   /// The title bar is fixed at 0.2 high and the list gets the rest, placed just below it. For a
   /// panel 2.0 high, the list is 1.8 high at local y -0.2, and every row takes the list's width
   /// while keeping its own height.
   /// </summary>
   void update_presentation() {
      _baseItem.mesh.Update();
        _textItem.containerSize = _baseItem.size;
        // The caption is inset by the corner radius on both axes, so it stays clear of the rounded
        // corners.
        _textItem.offset = new Vector3(_baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0.0f);
        _textItem.Update();
        Vector3 t_size = _baseItem.size;
      t_size.y = 0.2f;
      _titleBar.syvelinController.item.size = t_size;

      t_size.y = _baseItem.size.y - _titleBar.syvelinController.item.size.y;

      Vector3 t_loc = _loginList.syvelinIGui3dItem.transform.localPosition;
      t_loc.y = -_titleBar.syvelinController.item.size.y;
      _loginList.syvelinIGui3dItem.transform.localPosition = t_loc;
      _loginList.syvelinIGui3dItem.size = t_size;

      // Only widths change here; row positions and heights set by AddLogin stay as they were, then
      // the list is reflowed.
      List<syvelinIGui3dBaseController> c = _loginList.syvelinIGui3dListController.children;
      for(int i = 0; i < c.Count; ++i) {
         syvelinIGui3dBaseController child = c[i];
         child.item.size = new Vector3(t_size.x, child.item.size.y, 0);
      }
      _loginList.syvelinIGui3dListController.ForceUpdate();
   }
}
