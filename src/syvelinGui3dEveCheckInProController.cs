/*
 * Drives one 3D panel for editing check-in users, their access codes, their scheduled permissions
 * and the gates those permissions cover. Each Show method empties the single list, fills it with
 * rows whose callbacks write edits straight into the shared CheckInUser and CheckInPermission
 * objects, calls update_presentation to size and stripe the rows, and records the page in _state.
 * Popups for the scheduler, zones, gates and date picker sit over the panel in their own fields
 * and are torn down by CloseAllWindows. Back reads _state, reports that page's changes to the host
 * as copies carrying the same ID, and opens the parent page. onAwake must run before Update, since
 * the layout uses the list it creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Forwards item, text and lifecycle calls to a button controller and layers a list and up to four
/// popup windows on top of it.
/// </summary>
public class syvelinGui3dEveCheckInProController : syvelinIGui3dEveCheckInProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Supplies the panel's item, text and base depth; item, text and zHeight read through it, and
	/// Update, onAwake and onDestroy reach it before this class does its own work.
	/// </summary>
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

	/// <summary>
	/// The one list reused by every page; each Show method empties it with RemoveAllItems(true)
	/// before adding rows, so rows of the previous page never remain.
	/// </summary>
	private syvelinIGui3dListProController _menu = null;

	/// <summary>
	/// Each popup field is null while its window is closed; CloseAllWindows and the back handlers
	/// destroy the GameObject and null the field, and update_presentation lays out only the ones
	/// that are not null.
	/// </summary>
	private syvelinIGui3dEvePopUpProController _schedulerPopUp = null;
	private syvelinIGui3dEvePopUpProController _schedulerZonePopUp = null;
	private syvelinIGui3dEvePopUpProController _partecipantsPopUp = null;

	/// <summary>
	/// Set by ShowDateTimePicker and nulled by its OK or Cancel handler or by CloseAllWindows;
	/// ShowDateTimePicker closes the previous one first, so at most one picker exists at a time.
	/// </summary>
	private syvelinIGui3dEveDateTimePickerProController _dateTimePicker = null;

	/// <summary>
	/// The page now shown; Back picks its step from it, and AddNewUser, AddNewPermission and
	/// AddNewAccessCode do nothing unless it holds their page.
	/// </summary>
	private ECheckInState _state = ECheckInState.Unknown;

	/// <summary>
	/// Assigned by SetUsers, SetZones and SetPermissions, which keep the list passed in rather than
	/// a copy; rows edit its elements in place, so the host's objects change as the user types.
	/// </summary>
	private List<CheckInUser> _users = new List<CheckInUser>();
	private List<CheckInZone> _zones = new List<CheckInZone>();
	private List<CheckInPermission> _permissions = new List<CheckInPermission>();

	/// <summary>
	/// _currentUser is the user whose pages are open, and the zone, gate and scheduler edits find
	/// permissions through it. _newUser is set only for a user made by AddNewUser and stays until
	/// Back sends it or the delete handler clears it.
	/// </summary>
	private CheckInUser _currentUser = null;
	private CheckInUser _newUser = null;

	/// <summary>
	/// Permissions that existed before and were deleted in the scheduler, held until Back on the
	/// user settings page passes them to onDeletePermission and clears the list.
	/// </summary>
	private List<CheckInPermission> _permissionsToRemove = new List<CheckInPermission>();

	/// <summary>
	/// Permissions created here and not yet sent; Back leaves them out of the update list and
	/// passes them to onAddNewPermission instead.
	/// </summary>
	private List<CheckInPermission> _newPermissions = new List<CheckInPermission>();

	/// <summary>
	/// _newPermission is the one made by AddNewPermission and is cleared once Back sends it;
	/// _currentPermission is the one whose settings or gates are open and is reset to null when a
	/// list page is rebuilt.
	/// </summary>
	private CheckInPermission _newPermission = null;
	private CheckInPermission _currentPermission = null;

	public syvelinIGui3dItem item
	{
		get{ return _base.item;}
	}
	public syvelinIGui3dMeshText text
	{
		get{ return _base.text;}
	}
	/// <summary>
	/// Set to -0.001 at the end of onAwake, the offset the list sits at in front of the panel;
	/// zHeight adds it to the base depth, e.g. a base depth of 0.01 gives 0.009.
	/// </summary>
	private float _zHeight = 0.0f;
	public float zHeight
	{
		get{ return _base.zHeight + _zHeight;}
	}

	/// <summary>
	/// Host callbacks; every one of them is checked for null before it is invoked, so the host may
	/// leave any unset.
	/// </summary>
	private syvelinGui3dEveCheckInProEvent _onClose =null;
	public syvelinGui3dEveCheckInProEvent onClose
	{
		set{ _onClose = value;}
		get{ return _onClose;}
	}
	private syvelinGui3dEveCheckInProEvent _onEnableNewUserOption = null;
	public syvelinGui3dEveCheckInProEvent onEnableNewUserOption
	{
		set{ _onEnableNewUserOption = value;}
		get{ return _onEnableNewUserOption;}
	}
	private syvelinGui3dEveCheckInProEvent _onDisableNewUserOption = null;
	public syvelinGui3dEveCheckInProEvent onDisableNewUserOption
	{
		set{ _onDisableNewUserOption = value;}
		get{ return _onDisableNewUserOption;}
	}
	private syvelinGui3dEveCheckInProEvent _onEnableNewPermissionOption = null;
	public syvelinGui3dEveCheckInProEvent onEnableNewPermissionOption
	{
		set{ _onEnableNewPermissionOption = value;}
		get{ return _onEnableNewPermissionOption;}
	}
	private syvelinGui3dEveCheckInProEvent _onDisableNewPermissionOption = null;
	public syvelinGui3dEveCheckInProEvent onDisableNewPermissionOption
	{
		set{ _onDisableNewPermissionOption = value;}
		get{ return _onDisableNewPermissionOption;}
	}

	/// <summary>
	/// User events receive a new CheckInUser built from the edited fields and carrying the same ID,
	/// not the object the rows edit.
	/// </summary>
	private syvelinGui3dEveCheckInUserProEvent _onAddNewUser = null;
	public syvelinGui3dEveCheckInUserProEvent onAddNewUser
	{
		set{ _onAddNewUser = value;}
		get{ return _onAddNewUser;}
	}
	private syvelinGui3dEveCheckInUserProEvent _onUpdateUser = null;
	public syvelinGui3dEveCheckInUserProEvent onUpdateUser
	{
		set{ _onUpdateUser = value;}
		get{ return _onUpdateUser;}
	}
	private syvelinGui3dEveCheckInUserProEvent _onDeleteUser = null;
	public syvelinGui3dEveCheckInUserProEvent onDeleteUser
	{
		set{ _onDeleteUser = value;}
		get{ return _onDeleteUser;}
	}

	/// <summary>
	/// Permission events receive lists: one copy from the permission settings page, or the filtered
	/// and queued lists from the user settings page.
	/// </summary>
	private syvelinGui3dEveCheckInPermissionProEvent _onAddNewPermission = null;
	public syvelinGui3dEveCheckInPermissionProEvent onAddNewPermission
	{
		set{ _onAddNewPermission = value;}
		get{ return _onAddNewPermission;}
	}
	private syvelinGui3dEveCheckInPermissionProEvent _onUpdatePermission = null;
	public syvelinGui3dEveCheckInPermissionProEvent onUpdatePermission
	{
		set{ _onUpdatePermission = value;}
		get{ return _onUpdatePermission;}
	}
	private syvelinGui3dEveCheckInPermissionProEvent _onDeletePermission = null;
	public syvelinGui3dEveCheckInPermissionProEvent onDeletePermission
	{
		set{ _onDeletePermission = value;}
		get{ return _onDeletePermission;}
	}

	/// <summary>
	/// Raised at the end of ShowAccessCodes so the host can offer AddNewAccessCode while that page
	/// is open.
	/// </summary>
	private syvelinGui3dEveCheckInProEvent _onEnableNewUserAccessCodesOption = null;
	public syvelinGui3dEveCheckInProEvent onEnableNewUserAccessCodesOption
	{
		set{ _onEnableNewUserAccessCodesOption = value;}
		get{ return _onEnableNewUserAccessCodesOption;}
	}
	private syvelinGui3dEveCheckInProEvent _onDisableNewUserAccessCodesOption = null;
	public syvelinGui3dEveCheckInProEvent onDisableNewUserAccessCodesOption
	{
		set{ _onDisableNewUserAccessCodesOption = value;}
		get{ return _onDisableNewUserAccessCodesOption;}
	}

	public ECheckInState state {get{ return _state;}}

	/// <summary>
	/// Runs the base update first, then lays out the list and any open popups again each time it is
	/// called.
	/// </summary>
	public void Update()
	{
		_base.Update ();
		update_presentation ();
	}

	/// <summary>
	/// Subscriptions use item, which is read from _base, so they follow _base.onAwake; every one of
	/// them ends in update_presentation or copies a value onto the list.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour) 
	{
		_base.onAwake (behaviour);
		_base.onGfxStateCallback += onGfxState;
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;

		// The panel background uses the skin's texture and second stripe colour; the caption text
		// starts empty and is only filled with placeholders on empty pages.
		item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		text.text = "";
		text.Update ();

		// Only pos.z is used, as the value stored in _zHeight below.
		var pos = Vector3.zero;
		pos.z = -0.001f;

		// The list gets a fully transparent background so the panel texture shows through, stacks
		// rows vertically with a visible scroll bar, and is parented to the panel so it moves and
		// scales with it.
		_menu = syvelin.Unity.Gui.System.CreateList ();
		_menu.item.transform.parent = _base.item.transform;
		_menu.item.mesh.texture = null;
		_menu.item.mesh.color = new Color (0.0f, 0.0f, 0.0f, 0.0f);
		_menu.item.name = "List";
		_menu.horizontal = false;
		_menu.scrollBar.item.isActive = true;
		_menu.outline = false;
		_menu.centerItems = false;
		_menu.scrollable = true;
		
		// Builds the first page before _zHeight is set, so zHeight still reads the base depth
		// alone while that page is built.
		ShowFirstPage();

		_zHeight = pos.z;
	}

	/// <summary>
	/// Popups are closed before the rows and the base are destroyed, since they are not children of
	/// the list.
	/// </summary>
	public void onDestroy()
	{
		CloseAllWindows ();
		_menu.RemoveAllItems (true);
		_base.onDestroy ();
	}

	void onScreenChanged(float w,float h)
	{
		update_presentation ();
	}

	/// <summary>
	/// Copies the panel's new layer onto the list so both render on the same layer.
	/// </summary>
	void onLayerChanged(GameObject oObj,int previousLayer)
	{
		_menu.item.layer = oObj.layer;
	}

	/// <summary>
	/// Any size change of the panel resizes the list and every row through update_presentation.
	/// </summary>
	void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation ();
	}

	/// <summary>
	/// Passes the panel's transparency on to the list so it fades together with the panel.
	/// </summary>
	void onTransparencyChanged(float transparency)
	{
		_menu.item.transparency = transparency;
	}

	void onGfxState(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
	{

	}

	/// <summary>
	/// Lays out the panel, the list and each open popup from the current sizes; every Show method
	/// and each resize or screen change calls it. The texture scale's y is the panel height counted
	/// in rows, e.g. a panel 3.0 high with a row height of 0.5 gives 6, so the background repeats
	/// once per row.
	/// </summary>
	void update_presentation()
	{
		_base.item.mesh.textureSize = new Vector2 (1.0f, _base.item.size.y / msUtility.CalculateHeightRow (0.0f));
		// The list takes the panel's full size, so the x offset below works out to 0 and the y
		// offset to 0; only the z of -0.001 moves it, in front of the panel.
		_menu.item.size = _base.item.size;
		_menu.item.transform.localPosition = new Vector3 ((_base.item.size.x - _menu.item.size.x) / 2.0f, -(_base.item.size.y - _menu.item.size.y) / 2.0f, -0.001f);
		// The caption font size follows the list size, so placeholder text such as "No users"
		// scales with the panel.
		text.fontSize = msUtility.CalculateFontSize ((Vector2)_menu.item.size,msUtility.EFontSize.small);
		text.Update ();

		// Rows alternate the two skin colours starting with A: rows 0, 2 and 4 get colour A and
		// rows 1 and 3 get colour B, so each rebuild restripes from the top.
		bool bkgColorA = true;
		foreach (syvelinIGui3dBaseController item in _menu.children) 
		{
			// Every row is set to the list width and one row height, whatever size it was created
			// with.
			item.item.size = new Vector3 (_menu.item.size.x, msUtility.CalculateHeightRow (0.0f));
			if(bkgColorA)
			{
				item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			}
			else
			{
				item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
			}
			bkgColorA = !bkgColorA;
		}
		// Reorder runs after all rows are resized so positions are computed from the final
		// heights.
		_menu.Reorder (false);
		_menu.Update ();

		// Scheduler rows are twice the normal row height and sized to the popup width; the popup
		// is then resized to the whole app area, aligned to the screen and pushed to z -0.1.
		if (_schedulerPopUp != null) 
		{
			bkgColorA = true;
			foreach (syvelinIGui3dBaseController item in _schedulerPopUp.list.children) 
			{
				// Double height matches the size given when each scheduler row is created.
				item.item.size = new Vector3 (_schedulerPopUp.item.size.x, msUtility.CalculateHeightRow (0.0f) * 2);
				if (bkgColorA) 
				{
					item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
				} 
				else 
				{
					item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
				}
				bkgColorA = !bkgColorA;
			}
			_schedulerPopUp.list.Reorder (false);
			_schedulerPopUp.list.Update ();
			// The popup is updated once after its list and again after its size and position
			// change.
			_schedulerPopUp.Update ();
			_schedulerPopUp.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
			_schedulerPopUp.item.AlignToScreen (msScreen.AlignmentMode);
			_schedulerPopUp.item.transform.localPosition = new Vector3 (_schedulerPopUp.item.transform.localPosition.x, _schedulerPopUp.item.transform.localPosition.y, -0.1f);
			_schedulerPopUp.Update ();

		}
		// The zones popup goes to z -0.15, a different depth from the scheduler popup at -0.1 that
		// it opens from.
		if (_schedulerZonePopUp != null) 
		{
			bkgColorA = true;
			foreach (syvelinIGui3dBaseController item in _schedulerZonePopUp.list.children) 
			{
				item.item.size = new Vector3 (_schedulerZonePopUp.item.size.x, msUtility.CalculateHeightRow (0.0f) * 2);
				if (bkgColorA) 
				{
					item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
				} 
				else 
				{
					item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
				}
				bkgColorA = !bkgColorA;
			}
			_schedulerZonePopUp.list.Reorder (false);
			_schedulerZonePopUp.list.Update ();
			_schedulerZonePopUp.Update ();
			_schedulerZonePopUp.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
			_schedulerZonePopUp.item.AlignToScreen (msScreen.AlignmentMode);
			_schedulerZonePopUp.item.transform.localPosition = new Vector3 (_schedulerZonePopUp.item.transform.localPosition.x, _schedulerZonePopUp.item.transform.localPosition.y, -0.15f);
			_schedulerZonePopUp.Update ();

		}

		// The date picker only gets the full-screen size, alignment and z -0.1; it has no list to
		// stripe.
		if (_dateTimePicker != null) 
		{
			_dateTimePicker.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
			_dateTimePicker.item.AlignToScreen (msScreen.AlignmentMode);
			_dateTimePicker.item.transform.localPosition = new Vector3 (_dateTimePicker.item.transform.localPosition.x, _dateTimePicker.item.transform.localPosition.y, -0.1f);
			_dateTimePicker.Update ();
		}



		// The participants or gates popup is moved to z -0.1 here, while it is created at -0.05.
		if (_partecipantsPopUp != null) 
		{
			bkgColorA = true;
			foreach (syvelinIGui3dBaseController item in _partecipantsPopUp.list.children) 
			{
				item.item.size = new Vector3 (_partecipantsPopUp.item.size.x, msUtility.CalculateHeightRow (0.0f) * 2);
				if (bkgColorA) 
				{
					item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
				} 
				else 
				{
					item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
				}
				bkgColorA = !bkgColorA;
			}
			_partecipantsPopUp.list.Reorder (false);
			_partecipantsPopUp.list.Update ();
			_partecipantsPopUp.Update ();
			_partecipantsPopUp.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
			_partecipantsPopUp.item.AlignToScreen (msScreen.AlignmentMode);
			_partecipantsPopUp.item.transform.localPosition = new Vector3 (_partecipantsPopUp.item.transform.localPosition.x, _partecipantsPopUp.item.transform.localPosition.y, -0.1f);
			_partecipantsPopUp.Update ();
		}
	}

	/// <summary>
	/// Resets to the top page: hides the host's new user option, closes every popup, empties the
	/// list and the caption, and forgets the current user and permission.
	/// </summary>
	private void ShowFirstPage()
	{
		if (_onDisableNewUserOption != null) 
		{
			_onDisableNewUserOption (this);
		}

		CloseAllWindows ();

		if (_menu != null) 
		{
			_menu.RemoveAllItems (true);
		}
		text.text = "";
		text.Update ();

		_currentUser = null;
		_currentPermission = null;

		// The array lists only Users, so the first page holds a single row that opens the users
		// page.
		foreach (ECheckInRow item in new ECheckInRow[]{ ECheckInRow.Users }) 
		{
			syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow (item.ToString());
			row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));

			switch (item) 
			{
			case ECheckInRow.Users:
				row.text.text = msUtility.Translate ("Users");
				row.isTextEditable = false;
				row.isPassword = false;
				row.isOnlyText = true;
				row.isArrowSubMenuVisible = true;
				// Clicks on the row and on its component both open the users page with the current
				// _users list.
				row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowUsersPage(_users);
				};
				row.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowUsersPage(_users);
				};
				break;
			case ECheckInRow.Permissions:
				row.text.text = msUtility.Translate ("Permissions");
				row.isTextEditable = false;
				row.isPassword = false;
				row.isOnlyText = true;
				row.isArrowSubMenuVisible = true;
				row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowPermissions(_permissions);
				};
				row.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowPermissions(_permissions);
				};
				break;
			}
			row.text.Update ();
			row.Update ();
			_menu.AddItem (row);
		}
		// State is set after layout so Back called from a callback sees the new page.
		update_presentation ();
		_state = ECheckInState.FirstPage;
	}

	/// <summary>
	/// Lists every permission by ID; a click on a row opens its settings. The host's new permission
	/// option is enabled after the state changes.
	/// </summary>
	private void ShowPermissions(List<CheckInPermission> permissions)
	{
		if (_menu != null) 
		{
			_menu.RemoveAllItems (true);
		}
		_currentPermission = null;

		// An empty list shows a faint centred placeholder (white at alpha 0.2) in the panel
		// caption instead of rows.
		if (permissions.Count == 0) 
		{
			text.anchor = TextAnchor.MiddleLeft;
			text.text = "No permissions";
			text.color = new Color(1.0f,1.0f,1.0f,0.2f);
			text.anchor = TextAnchor.MiddleCenter;
			text.Update ();
		} 
		else 
		{
			// With rows present the caption is cleared, so a placeholder from an earlier empty
			// page does not stay.
			text.text = "";
			text.Update ();
			foreach (CheckInPermission permission in permissions) 
			{
				// Row names include the permission ID, e.g. "permission_row_7".
				syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("permission_row_" + permission.ID);
				row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
				row.text.text = permission.ID;
				row.isTextEditable = false;
				row.isPassword = false;
				row.isOnlyText = true;
				row.isArrowSubMenuVisible = true;
				// Each handler captures its own permission, so a click opens the settings of that
				// row's object.
				row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowPermissionSettings(permission);
				};
				row.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowPermissionSettings(permission);
				};
				row.text.Update ();
				row.Update ();
				_menu.AddItem (row);
			}
		}

		update_presentation ();
		_state = ECheckInState.PermissionsPage;
		if (_onEnableNewPermissionOption != null) 
		{
			_onEnableNewPermissionOption (this);
		}
	}

	/// <summary>
	/// Lists users as "name surname"; a click opens that user's settings. The current user and
	/// permission are cleared first, so later edits have no user until one is picked.
	/// </summary>
	private void ShowUsersPage(List<CheckInUser> users)
	{
		if (_menu != null) 
		{
			_menu.RemoveAllItems (true);
		}
		_currentUser = null;
		_currentPermission = null;
		if (users.Count == 0) 
		{
			text.anchor = TextAnchor.MiddleLeft;
			text.text = "No users";
			text.color = new Color(1.0f,1.0f,1.0f,0.2f);
			text.anchor = TextAnchor.MiddleCenter;
			text.Update ();
		} 
		else 
		{
			text.text = "";
			text.Update ();
			foreach (CheckInUser user in users) 
			{
				// Row names are built from name and surname, so two users with the same name give
				// rows with the same name.
				syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("user_row_" + user.name + "_" + user.surname);
				row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
				row.text.text = user.name + " " + user.surname;
				row.isTextEditable = false;
				row.isPassword = false;
				row.isOnlyText = true;
				row.isArrowSubMenuVisible = true;
				row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowUserSettings(user);
				};
				row.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowUserSettings(user);
				};
				row.text.Update ();
				row.Update ();
				_menu.AddItem (row);
			}
		}

		update_presentation ();
		_state = ECheckInState.UsersPage;
		// Enabling the host's new user option last means AddNewUser finds _state already set to
		// UsersPage.
		if (_onEnableNewUserOption != null) 
		{
			_onEnableNewUserOption (this);
		}
	}

	/// <summary>
	/// Builds an edit page for one user; the text rows write into the user object on every change,
	/// so _users holds the edits before Back sends a copy. isNewUser marks name and surname as
	/// required and leaves out the access codes and permissions rows.
	/// </summary>
	private void ShowUserSettings(CheckInUser user,bool isNewUser = false)
	{
		if (_onDisableNewUserOption != null) 
		{
			_onDisableNewUserOption (this);
		}

		if (_menu != null) 
		{
			_menu.RemoveAllItems (true);
		}
		text.text = "";
		text.Update ();
		// Only a user from AddNewUser is recorded in _newUser; Back uses it to choose between
		// adding and updating.
		if(isNewUser)
		{
			_newUser = user;
		}
		_currentUser = user;
		syvelinIGui3dEveCustomRowProController cnt_name = msFactory.CreateCustomRow ("_userName");
		cnt_name.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
		cnt_name.text.text = msUtility.Translate("Name");
		cnt_name.isTextEditable = true;
		cnt_name.isPassword = false;
		// Name and surname are required only for a new user; Back adds a new user only when both
		// are filled.
		cnt_name.isRequiredField = isNewUser;
		cnt_name.setText (user.name,"Name");
		cnt_name.onTextChange += delegate(syvelinIGui3dEveCustomRowProController sender,string value) 
		{
			user.name = value;
		};
		cnt_name.text.Update ();
		cnt_name.Update ();
		_menu.AddItem (cnt_name);

		syvelinIGui3dEveCustomRowProController cnt_surname = msFactory.CreateCustomRow ("_userSurname");
		cnt_surname.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
		cnt_surname.text.text = msUtility.Translate("Surname");
		cnt_surname.isTextEditable = true;
		cnt_surname.isPassword = false;
		cnt_surname.isRequiredField = isNewUser;
		cnt_surname.setText (user.surname,"Surname");
		cnt_surname.onTextChange += delegate(syvelinIGui3dEveCustomRowProController sender,string value) 
		{
			user.surname = value;
		};
		cnt_surname.text.Update ();
		cnt_surname.Update ();
		_menu.AddItem (cnt_surname);

		syvelinIGui3dEveCustomRowProController cnt_email = msFactory.CreateCustomRow ("_userEmail");
		cnt_email.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
		cnt_email.text.text = msUtility.Translate("Email");
		cnt_email.isTextEditable = true;
		cnt_email.isPassword = false;
		cnt_email.setText (user.email,"Email");
		cnt_email.onTextChange += delegate(syvelinIGui3dEveCustomRowProController sender,string value) 
		{
			user.email = value;
		};
		cnt_email.text.Update ();
		cnt_email.Update ();
		_menu.AddItem (cnt_email);

		syvelinIGui3dEveCustomRowProController cnt_phone = msFactory.CreateCustomRow ("_userPhone");
		cnt_phone.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
		cnt_phone.text.text = msUtility.Translate("Phone");
		cnt_phone.isTextEditable = true;
		cnt_phone.isPassword = false;
		cnt_phone.setText (user.phone,"Phone");
		cnt_phone.onTextChange += delegate(syvelinIGui3dEveCustomRowProController sender,string value) 
		{
			user.phone = value;
		};
		cnt_phone.text.Update ();
		cnt_phone.Update ();
		_menu.AddItem (cnt_phone);

		// A new user gets no access codes or scheduler rows, so codes and permissions can only be
		// edited for a user that already exists.
		if (!isNewUser) 
		{
			syvelinIGui3dEveCustomRowProController cnt_accessCodes = msFactory.CreateCustomRow ("_userAccessCodes");
			cnt_accessCodes.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
			cnt_accessCodes.text.text = msUtility.Translate("Access Codes");
			cnt_accessCodes.isTextEditable = false;
			cnt_accessCodes.isPassword = false;
			var icon = new IconModel ();
			icon.Init(syvelin.Unity.Gui.System.skin.evePinTexture,
				Vector3.one,
				Vector3.zero,
				syvelin.Unity.Gui.System.skin.eveDefaultIconColor,
				syvelin.Unity.Gui.System.skin.evePinTexture,
				Vector3.one,
				Vector3.zero,
				syvelin.Unity.Gui.System.skin.selectionColor,EEditMode.Normal);
			cnt_accessCodes.setComponentIcon (icon,0.65f);
			// Both clicks open the access codes page for this user; that page sets _currentUser
			// too.
			cnt_accessCodes.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
			{
				ShowAccessCodes(user);
			};
			cnt_accessCodes.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
			{
				ShowAccessCodes(user);
			};
			cnt_accessCodes.Update ();
			_menu.AddItem (cnt_accessCodes);

			syvelinIGui3dEveCustomRowProController cnt_permissions = msFactory.CreateCustomRow ("_userPermissions");
			cnt_permissions.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
			cnt_permissions.text.text = msUtility.Translate("Permissions");
			cnt_permissions.isTextEditable = false;
			cnt_permissions.isPassword = false;
			var permissionsIcon = new IconModel ();
			permissionsIcon.Init(syvelin.Unity.Gui.System.skin.accessSchedulingTexture,
				Vector3.one,
				Vector3.zero,
				syvelin.Unity.Gui.System.skin.eveDefaultIconColor,
				syvelin.Unity.Gui.System.skin.accessSchedulingTexture,
				Vector3.one,
				Vector3.zero,
				syvelin.Unity.Gui.System.skin.selectionColor,EEditMode.Normal);
			cnt_permissions.setComponentIcon (permissionsIcon,0.65f);
			// Both clicks open the scheduler popup, which lists the permissions of _currentUser
			// set above.
			cnt_permissions.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
			{
				ShowScheduler();
			};
			cnt_permissions.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
			{
				ShowScheduler();
			};
			cnt_permissions.Update ();
			_menu.AddItem (cnt_permissions);
		}

		// The delete row reacts only to its component icon, not to a click on the row itself.
		syvelinIGui3dEveCustomRowProController cnt_delete = msFactory.CreateCustomRow ("_userDelete");
		cnt_delete.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
		cnt_delete.text.text = msUtility.Translate("Delete");
		cnt_delete.isTextEditable = false;
		cnt_delete.isPassword = false;
		cnt_delete.setComponentIcon (IconModel.DeleteIcon,0.65f);
		cnt_delete.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
		{
			// The message box is expected to return its buttons keyed by Ok and Cancel for "Yes"
			// and "No"; if it returns null or either key is missing no handler is attached and
			// nothing is deleted.
			var items = msUtility.showGfxMessage ("Sure ?", msUtility.EMessaggeBoxLogType.Alert,new string[]{"Yes","No"},TextAlignment.Center,false);
			if(items != null && items.ContainsKey(msUtility.EMessaggeBoxButtonType.Ok) && items.ContainsKey(msUtility.EMessaggeBoxButtonType.Cancel))
			{
				var button = items[msUtility.EMessaggeBoxButtonType.Ok];
				button.onClickedCallback += delegate(syvelinIGui3dButtonProController a) 
				{
					msUtility.CloseMessageBox();
					// A new user was never sent to the host, so only an existing user is reported,
					// as a copy carrying its ID.
					if(!isNewUser)
					{
						if(_onDeleteUser != null)
						{
							_onDeleteUser(this,new CheckInUser(user.name,user.surname,user.phone,user.email,user.accessCodes){ID = user.ID});
						}
					}
					// With both fields cleared, Back takes the update branch but finds
					// _currentUser null, sends nothing and rebuilds the first page.
					_currentUser = null;
					_newUser = null;
					_users.Remove(user);
					Back();
				};

				button = items[msUtility.EMessaggeBoxButtonType.Cancel];
				button.onClickedCallback += delegate(syvelinIGui3dButtonProController a) 
				{
					msUtility.CloseMessageBox();
				};
			}
		};
		cnt_delete.Update ();
		_menu.AddItem (cnt_delete);

		update_presentation ();
		_state = ECheckInState.UserSettingsPage;
	}

	/// <summary>
	/// Builds the settings page for one permission: a Rooms row that opens its gates, and From and
	/// To rows that open the date picker. isNewPermission marks the dates as required and records
	/// the permission in _newPermission for Back.
	/// </summary>
	private void ShowPermissionSettings(CheckInPermission permission,bool isNewPermission = false)
	{
		if (_onDisableNewPermissionOption != null) 
		{
			_onDisableNewPermissionOption (this);
		}

		if (_menu != null) 
		{
			_menu.RemoveAllItems (true);
		}
		text.text = "";
		text.Update ();
		if(isNewPermission)
		{
			_newPermission = permission;
		}
		_currentPermission = permission;

		syvelinIGui3dEveCustomRowProController cnt_gates = msFactory.CreateCustomRow ("_userGates");
		cnt_gates.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
		cnt_gates.text.text = msUtility.Translate("Rooms");
		cnt_gates.isTextEditable = false;
		cnt_gates.isPassword = false;
		var icon = new IconModel ();
		icon.Init(syvelin.Unity.Gui.System.skin.accessZoneTexture,
			Vector3.one,
			Vector3.zero,
			syvelin.Unity.Gui.System.skin.eveDefaultIconColor,
			syvelin.Unity.Gui.System.skin.accessZoneTexture,
			Vector3.one,
			Vector3.zero,
			syvelin.Unity.Gui.System.skin.eveDefaultIconColor,EEditMode.Normal);
		cnt_gates.setComponentIcon (icon,0.65f);
		// Opening the gates popup does not change _state, so Back from there still runs the
		// permission settings branch.
		cnt_gates.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
		{
			_currentPermission = permission;
			ShowPermissionGates(permission.Gates);
		};
		cnt_gates.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
		{
			_currentPermission = permission;
			ShowPermissionGates(permission.Gates);
		};
		cnt_gates.Update ();
		_menu.AddItem (cnt_gates);

		syvelinIGui3dEveCustomRowProController cnt_start = msFactory.CreateCustomRow ("_permissionStart");
		cnt_start.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
		cnt_start.text.text = msUtility.Translate("From");
		cnt_start.isTextEditable = false;
		cnt_start.isPassword = false;
		cnt_start.isOnlyText = true;
		cnt_start.isRequiredField = isNewPermission;
		// Dates are shown with the mesh text's locale, formatted for the eve culture type.
		cnt_start.setText (msUtility.ToStringWithCulture(permission.Start,syvelinGui3dMeshText.locale,msUtility.EDateTimeCultureType.eve),"From",TextAnchor.MiddleRight);
		// ShowDateTimePicker closes every other popup first; the OK handler is then assigned with
		// =, replacing any earlier one on that picker.
		cnt_start.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
		{
			ShowDateTimePicker(permission.Start);
			if(_dateTimePicker != null)
			{
				_dateTimePicker.onOkCallback = delegate(syvelinIGui3dEveDateTimePickerProController s) 
				{
					var itemDate = s.GetCurrentDateTime();
					// The new start is kept only if it is strictly before End, e.g. with End at
					// 10:00 picking 11:00 leaves Start and the row text unchanged; the picker is
					// closed either way.
					if(itemDate < permission.End)
					{
						permission.Start = itemDate;
						cnt_start.setText (msUtility.ToStringWithCulture(permission.Start,syvelinGui3dMeshText.locale,msUtility.EDateTimeCultureType.eve),"From",TextAnchor.MiddleRight);
					}
					// The picker is destroyed and the field nulled after OK, whether or not the
					// date was accepted.
					if(_dateTimePicker != null)
					{
						GameObject.Destroy(_dateTimePicker.item.gameObject);
						_dateTimePicker = null;
					}
				};
			}
		};
		cnt_start.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
		{
			ShowDateTimePicker(permission.Start);
			if(_dateTimePicker != null)
			{
				_dateTimePicker.onOkCallback = delegate(syvelinIGui3dEveDateTimePickerProController s) 
				{
					var itemDate = s.GetCurrentDateTime();
					if(itemDate < permission.End)
					{
						permission.Start = itemDate;
						cnt_start.setText (msUtility.ToStringWithCulture(permission.Start,syvelinGui3dMeshText.locale,msUtility.EDateTimeCultureType.eve),"From",TextAnchor.MiddleRight);
					}
					if(_dateTimePicker != null)
					{
						GameObject.Destroy(_dateTimePicker.item.gameObject);
						_dateTimePicker = null;
					}
				};
			}
		};
		cnt_start.text.Update ();
		cnt_start.Update ();
		_menu.AddItem (cnt_start);

		syvelinIGui3dEveCustomRowProController cnt_end = msFactory.CreateCustomRow ("_permissionEnd");
		cnt_end.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
		cnt_end.text.text = msUtility.Translate("To");
		cnt_end.isTextEditable = false;
		cnt_end.isPassword = false;
		cnt_end.isOnlyText = true;
		cnt_end.isRequiredField = isNewPermission;
		cnt_end.setText (msUtility.ToStringWithCulture(permission.End,syvelinGui3dMeshText.locale,msUtility.EDateTimeCultureType.eve),"To",TextAnchor.MiddleRight);
		// Same flow as the From row, with the check reversed for the end date.
		cnt_end.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
		{
			ShowDateTimePicker(permission.End);
			if(_dateTimePicker != null)
			{
				_dateTimePicker.onOkCallback = delegate(syvelinIGui3dEveDateTimePickerProController s) 
				{
					var itemDate = s.GetCurrentDateTime();
					// The new end is kept only if it is strictly after Start, e.g. with Start at
					// 09:00 picking 08:30 is ignored and the picker still closes.
					if(itemDate > permission.Start)
					{
						permission.End = itemDate;
						cnt_end.setText (msUtility.ToStringWithCulture(permission.End,syvelinGui3dMeshText.locale,msUtility.EDateTimeCultureType.eve),"To",TextAnchor.MiddleRight);
					}
					if(_dateTimePicker != null)
					{
						GameObject.Destroy(_dateTimePicker.item.gameObject);
						_dateTimePicker = null;
					}
				};
			}
		};
		cnt_end.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
		{
			ShowDateTimePicker(permission.End);
			if(_dateTimePicker != null)
			{
				_dateTimePicker.onOkCallback = delegate(syvelinIGui3dEveDateTimePickerProController s) 
				{
					var itemDate = s.GetCurrentDateTime();
					if(itemDate > permission.Start)
					{
						permission.End = itemDate;
						cnt_end.setText (msUtility.ToStringWithCulture(permission.End,syvelinGui3dMeshText.locale,msUtility.EDateTimeCultureType.eve),"To",TextAnchor.MiddleRight);
					}
					if(_dateTimePicker != null)
					{
						GameObject.Destroy(_dateTimePicker.item.gameObject);
						_dateTimePicker = null;
					}
				};
			}
		};
		cnt_end.text.Update ();
		cnt_end.Update ();
		_menu.AddItem (cnt_end);

		update_presentation ();
		_state = ECheckInState.PermissionSettingsPage;
	}

	/// <summary>
	/// Lists zones, each with a flag starting unticked and an arrow that opens its gates; ticking
	/// or unticking applies the zone's gates to every permission of _currentUser.
	/// </summary>
	private void ShowZones(List<CheckInZone> zones)
	{
		if (_menu != null) 
		{
			_menu.RemoveAllItems (true);
		}
		if (zones.Count == 0) 
		{
			text.anchor = TextAnchor.MiddleLeft;
			text.text = "No zones";
			text.color = new Color(1.0f,1.0f,1.0f,0.2f);
			text.anchor = TextAnchor.MiddleCenter;
			text.Update ();
		} 
		else 
		{
			text.text = "";
			text.Update ();
			foreach (CheckInZone zone in zones) 
			{
				syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("zone_row_" + zone.name);

				row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
				row.text.text = zone.name;
				row.isTextEditable = false;
				row.isPassword = false;
				row.isOnlyText = true;
				// setFlagValue runs before the handler is attached, so the initial unticked value
				// changes no permission.
				row.flag = true;
				row.setFlagValue (false);
				row.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value) 
				{
					if(value)
					{
						// Each gate is added to each of the user's permissions, so ticking a zone
						// twice adds the same gate twice to a permission's list.
						foreach (CheckInGate item in zone.gates) 
						{
							syvelin.Console.WriteLine("ADD GATE " + item.eve_id + "  TO USER PERMISSIONS");
							// GetAllUserPermissions returns a new list, but its elements are the
							// permissions in _permissions, so the gate changes land on the shared
							// objects.
							foreach(CheckInPermission permission in GetAllUserPermissions(_currentUser,_permissions))
							{
								permission.Gates.Add(item);
							}
						}
					}
					else
					{
						foreach (CheckInGate item in zone.gates) 
						{
							syvelin.Console.WriteLine("REMOVE GATE " + item.eve_id + "  TO USER PERMISSIONS");
							foreach(CheckInPermission permission in GetAllUserPermissions(_currentUser,_permissions))
							{
								// Remove takes out one matching entry per call, the first equal to
								// the gate object.
								permission.Gates.Remove(item);
							}
						}
					}
					// After each change every permission in _permissions is written to the console
					// as JSON.
					foreach(CheckInPermission permission in _permissions)
					{
						syvelin.Console.WriteLine(CheckInPermission.ToJSON(permission));
					}
				};
				row.isArrowSubMenuVisible = true;
				// The arrow opens the zone's gate list, which Back leaves by rebuilding the zones
				// page.
				row.onClickedRow += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowUserGates(zone.gates);
				};
				row.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
				{
					ShowUserGates(zone.gates);
				};
				row.text.Update ();
				row.Update ();
				_menu.AddItem (row);
			}
		}
		update_presentation ();
		_state = ECheckInState.ZonesPage;
	}

	/// <summary>
	/// Lists the user's access codes as editable rows and sets _currentUser, so AddNewAccessCode
	/// and Back act on this user. A null or empty collection shows the placeholder instead.
	/// </summary>
	private void ShowAccessCodes(CheckInUser user)
	{
		if (_menu != null) 
		{
			_menu.RemoveAllItems (true);
		}
		_currentUser = user;
		if (user.accessCodes == null || user.accessCodes.Count == 0) 
		{
			text.anchor = TextAnchor.MiddleLeft;
			text.text = "No access codes";
			text.color = new Color(1.0f,1.0f,1.0f,0.2f);
			text.anchor = TextAnchor.MiddleCenter;
			text.Update ();
		} 
		else 
		{
			text.text = "";
			text.Update ();
			foreach (string accessCode in user.accessCodes) 
			{
				syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("accessCode_row_" + accessCode);
				row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
				row.text.text = "Access Code: ";
				row.isTextEditable = true;
				row.isPassword = false;
				row.isOnlyText = false;
				row.flag = false;
				// Each row keeps its own copy of its current code so later edits remove the value
				// last written, not the one the row was built with.
				string currentCode = accessCode;
				row.setText (accessCode	,"code");
				// An edit removes the old code and appends the new one, e.g. codes ["11","22"]
				// with "11" changed to "33" become ["22","33"]; with duplicate codes Remove drops
				// the first match.
				row.onTextChange += delegate(syvelinIGui3dEveCustomRowProController sender, string value) 
				{
					user.accessCodes.Remove(currentCode);
					user.accessCodes.Add(value);
					currentCode = value;
				};
				row.text.Update ();
				row.Update ();
				_menu.AddItem (row);
			}
		}
		update_presentation ();
		_state = ECheckInState.UserAccessCodes;
		// The host's access code option is enabled only after the state is UserAccessCodes, since
		// AddNewAccessCode checks it.
		if (_onEnableNewUserAccessCodesOption != null) 
		{
			_onEnableNewUserAccessCodesOption (this);
		}
	}

	/// <summary>
	/// Lists gates with a flag each; ticking or unticking adds or removes that gate on every
	/// permission of _currentUser and logs all permissions as JSON.
	/// </summary>
	private void ShowUserGates(List<CheckInGate> gates)
	{
		if (_menu != null) 
		{
			_menu.RemoveAllItems (true);
		}
		if (gates.Count == 0) 
		{
			text.anchor = TextAnchor.MiddleLeft;
			text.text = "No gates";
			text.color = new Color(1.0f,1.0f,1.0f,0.2f);
			text.anchor = TextAnchor.MiddleCenter;
			text.Update ();
		} 
		else 
		{
			text.text = "";
			text.Update ();
			foreach (CheckInGate gate in gates) 
			{
				syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("gate_row_" + gate.name);

				row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
				row.text.text = gate.name;
				row.isTextEditable = false;
				row.isPassword = false;
				row.flag = true;
				row.withoutIcon = true;
				row.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController sender, bool value) 
				{
					if(value)
					{
						foreach(CheckInPermission permission in GetAllUserPermissions(_currentUser,_permissions))
						{
							permission.Gates.Add(gate);
						}
					}
					else
					{
						foreach(CheckInPermission permission in GetAllUserPermissions(_currentUser,_permissions))
						{
							permission.Gates.Remove(gate);
						}
					}
					foreach(CheckInPermission permission in _permissions)
					{
						syvelin.Console.WriteLine(CheckInPermission.ToJSON(permission));
					}
				};
				row.setFlagValue (false);

				row.text.Update ();
				row.Update ();
				_menu.AddItem (row);
			}
		}
		update_presentation ();
		_state = ECheckInState.UserGatesPage;
	}

	/// <summary>
	/// Opens a popup listing the gates of _currentPermission with a delete icon each, and an add
	/// button that opens a selector of gates not yet in it. _currentPermission must be set before
	/// this is called; the gates row click sets it.
	/// </summary>
	private void ShowPermissionGates(List<CheckInGate> gates)
	{
		// Any open popup, including an earlier copy of this one, is destroyed before a new one is
		// made.
		CloseAllWindows ();

		_partecipantsPopUp = msFactory.CreatePopUp ();
		_partecipantsPopUp.closeOnClick = false;
		_partecipantsPopUp.oneItem = false;
		_partecipantsPopUp.showOptionButton = true;
		var icon = new IconModel ();
		var addRect = syvelin.Unity.Gui.System.skin.icons.Get("add");
		icon.Init(syvelin.Unity.Gui.System.skin.icons.texture,
			new Vector3(addRect.x,addRect.y),
			new Vector3(addRect.z,addRect.w),
			Color.white,
			syvelin.Unity.Gui.System.skin.iconsSelected.texture,
			new Vector3(addRect.x,addRect.y),
			new Vector3(addRect.z,addRect.w),
			Color.white
		,EEditMode.Normal);
		_partecipantsPopUp.setOptionIcon (icon);
		_partecipantsPopUp.iconTexture = syvelin.Unity.Gui.System.skin.accessZoneTexture;
		_partecipantsPopUp.iconColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_partecipantsPopUp.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
		_partecipantsPopUp.item.AlignToScreen (msScreen.AlignmentMode);
		// Placed at z -0.05 here; the next update_presentation moves it to -0.1.
		_partecipantsPopUp.item.transform.localPosition = new Vector3 (_partecipantsPopUp.item.transform.localPosition.x, _partecipantsPopUp.item.transform.localPosition.y, -0.05f);
		_partecipantsPopUp.title = "Gates";

		// Back only destroys the popup; the gate changes already made stay on the permission.
		_partecipantsPopUp.onClickBack += delegate(syvelinIGui3dEvePopUpProController a) 
		{
			if(_partecipantsPopUp != null)
			{
				GameObject.Destroy(_partecipantsPopUp.item.gameObject);
				_partecipantsPopUp = null;
			}
		};
		// The selector is a local, not a field, so CloseAllWindows and update_presentation never
		// touch it; its own size and screen callbacks relayout it, and ClosePopUp closes it.
		_partecipantsPopUp.onClickOptionButton += delegate(syvelinIGui3dEvePopUpProController a) 
		{
			var _userSelector = msFactory.CreatePopUp ();
			_userSelector.item.onSizeChangedCallback += delegate(syvelinIGui3dItem f,Vector3 newSize, Vector3 previousSize) 
			{
				UpdateUserSelector(_userSelector);
			};
			_userSelector.item.onScreenChangedCallback += delegate(float z,float y) 
			{
				UpdateUserSelector(_userSelector);
			};
			_userSelector.oneItem = false;
			_userSelector.item.name = "_userSelector";
			_userSelector.item.layer = _partecipantsPopUp.item.layer;
			_userSelector.title = "Add gates";
			_userSelector.iconTexture = syvelin.Unity.Gui.System.skin.accessSchedulingTexture;
			_userSelector.iconColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
			foreach(var zone in _zones)
			{
				foreach (CheckInGate gate in zone.gates) 
				{
					// Gates are compared by eve_id, so a gate whose ID is already in the
					// permission is left out even if it is a different object, e.g. permission
					// gates with IDs 3 and 5 leave every other gate of every zone to pick.
					if(_currentPermission.Gates.Where(x=> x.eve_id == gate.eve_id).Count() == 0)
					{
						syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("partecipant_row_" + gate.eve_id);

						row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
						row.text.text = gate.name;
						row.isTextEditable = false;
						row.isPassword = false;
						row.withoutIcon = false;
						row.isOnlyText = true;
						row.isArrowSubMenuVisible = true;
						// Picking a gate adds it, closes the selector and rebuilds the whole gates
						// popup, which closes the old one through CloseAllWindows.
						row.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
						{
							_currentPermission.Gates.Add(gate);
							_userSelector.ClosePopUp(false);
							ShowPermissionGates(_currentPermission.Gates);

						};
						row.text.Update ();
						row.Update ();
						_userSelector.list.AddItem (row);
					}
				}	
			}
			_userSelector.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
			_userSelector.item.AlignToScreen (msScreen.AlignmentMode);
			// The selector sits at z -0.2, a different depth from every other popup here.
			_userSelector.item.transform.localPosition = new Vector3 (_userSelector.item.transform.localPosition.x, _userSelector.item.transform.localPosition.y, -0.2f);
			_userSelector.list.Reorder (false);
			_userSelector.list.Update ();
			_userSelector.Update ();
			UpdateUserSelector(_userSelector);
			update_presentation ();
		};
		foreach (CheckInGate gate in gates) 
		{
			syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("partecipant_row_" + gate.name);

			row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
			row.text.text = gate.name;
			row.isTextEditable = false;
			row.isPassword = false;
			row.withoutIcon = false;
			row.setComponentIcon (IconModel.DeleteIcon,0.65f);
			// The delete icon removes the gate from _currentPermission and its row from the popup,
			// then relays out.
			row.onClickedComponent = delegate(syvelinIGui3dEveCustomRowProController sender) 
			{
				_currentPermission.Gates.Remove(gate);
				_partecipantsPopUp.list.RemoveItem(sender,true);
				update_presentation ();
			};
			row.text.Update ();
			row.Update ();
			_partecipantsPopUp.list.AddItem (row);
		}

		// The popup is shown through the GUI system's popup layer before the final layout pass.
		syvelin.Unity.Gui.System.ShowLayerPopUp (_partecipantsPopUp);
		update_presentation ();
	}

	/// <summary>
	/// Opens a popup with one scheduler row per permission of _currentUser; the add button creates
	/// new rows and permissions. Each row can delete its permission, edit its dates, day mask and
	/// daily interval, and open a zones popup for choosing its gates.
	/// </summary>
	private void ShowScheduler()
	{
		CloseAllWindows ();

		_schedulerPopUp = msFactory.CreatePopUp ();
		_schedulerPopUp.closeOnClick = false;
		_schedulerPopUp.oneItem = false;
		_schedulerPopUp.showOptionButton = true;
		var icon = new IconModel ();
		var addRect = syvelin.Unity.Gui.System.skin.icons.Get ("add");
		icon.Init (syvelin.Unity.Gui.System.skin.icons.texture,
			new Vector3 (addRect.x, addRect.y),
			new Vector3 (addRect.z, addRect.w),
			Color.white,
			syvelin.Unity.Gui.System.skin.iconsSelected.texture,
			new Vector3 (addRect.x, addRect.y),
			new Vector3 (addRect.z, addRect.w),
			Color.white
			,EEditMode.Normal);
		_schedulerPopUp.setOptionIcon (icon);
		_schedulerPopUp.iconTexture = syvelin.Unity.Gui.System.skin.accessSchedulingTexture;
		_schedulerPopUp.iconColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;

		_schedulerPopUp.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
		_schedulerPopUp.item.AlignToScreen (msScreen.AlignmentMode);
		_schedulerPopUp.item.transform.localPosition = new Vector3 (_schedulerPopUp.item.transform.localPosition.x, _schedulerPopUp.item.transform.localPosition.y, -0.1f);
		_schedulerPopUp.title = "Scheduler";
		
		_schedulerPopUp.onClickBack += delegate(syvelinIGui3dEvePopUpProController a) 
		{
			if(_schedulerPopUp != null)
			{
				GameObject.Destroy(_schedulerPopUp.item.gameObject);
				_schedulerPopUp = null;
			}
		};
		// Each press creates both a row and a new permission, so a permission exists for every
		// added row even if nothing is edited.
		_schedulerPopUp.onClickOptionButton += delegate(syvelinIGui3dEvePopUpProController a) 
		{
			var row = msFactory.CreateRowScheduler ("_scheduler_row");
			row.item.size = new Vector3 (_schedulerPopUp.item.size.x, msUtility.CalculateHeightRow (0.0f) * 2);
			// A new row starts one minute from now and lasts one hour, e.g. pressed at 14:00 it
			// spans 14:01 to 15:01.
			row.startDateTime = DateTime.Now.AddMinutes(1);
			row.endDateTime = DateTime.Now.AddHours(1).AddMinutes(1);
			row.dayMask = 127;
			row.SetOptionIcon(IconModel.ZoneIcon);
			// The permission is added to _permissions, so the user's list shows it, and to
			// _newPermissions, so Back sends it as new and leaves it out of the updates.
			var permission = new CheckInPermission (_currentUser,row.startDateTime,row.endDateTime,row.dayMask,row.isDailyInterval,new List<CheckInGate>());
			_permissions.Add(permission);
			_newPermissions.Add(permission);
			// Each press of the zone icon replaces any open zones popup with a new one built from
			// _zones and this row's permission.
			row.onOptionButtonCallback += delegate(syvelinIGui3dEveRowSchedulerProController sender) 
			{
				if(_schedulerZonePopUp != null)
				{
					GameObject.Destroy(_schedulerZonePopUp.item.gameObject);
					_schedulerZonePopUp = null;
				}
				_schedulerZonePopUp = msFactory.CreatePopUp();
				_schedulerZonePopUp.closeOnClick = false;
				_schedulerZonePopUp.oneItem = false;
				_schedulerZonePopUp.showOptionButton = false;
				_schedulerZonePopUp.iconTexture = syvelin.Unity.Gui.System.skin.accessZoneTexture;
				_schedulerZonePopUp.iconColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				_schedulerZonePopUp.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
				_schedulerZonePopUp.item.AlignToScreen (msScreen.AlignmentMode);
				_schedulerZonePopUp.item.transform.localPosition = new Vector3 (_schedulerZonePopUp.item.transform.localPosition.x, _schedulerZonePopUp.item.transform.localPosition.y, -0.15f);
				_schedulerZonePopUp.title = "Zones";
				
				_schedulerZonePopUp.onClickBack += delegate(syvelinIGui3dEvePopUpProController popUp) 
				{
					if(_schedulerZonePopUp != null)
					{
						GameObject.Destroy(_schedulerZonePopUp.item.gameObject);
						_schedulerZonePopUp = null;
					}
				};
				// The zones popup takes the scheduler popup's layer, so _schedulerPopUp must still
				// be open when the icon is pressed.
				_schedulerZonePopUp.item.layer = _schedulerPopUp.item.layer;
				if(_zones.Count == 0)
				{
					text.anchor = TextAnchor.MiddleLeft;
					text.text = "No zones";
					text.color = new Color(1.0f,1.0f,1.0f,0.2f);
					text.anchor = TextAnchor.MiddleCenter;
					text.Update ();
				}
				else 
				{
					text.text = "";
					text.Update ();
					// Rows are cleared before the zones and their gates are added below each
					// other: one zone row, then its gate rows indented by three spaces.
					_schedulerZonePopUp.list.RemoveAllItems(true);
					foreach (CheckInZone zone in _zones) 
					{
						var l_subItems = new List<syvelinIGui3dEveCustomRowProController>();
						syvelinIGui3dEveCustomRowProController cnt = msFactory.CreateCustomRow ("zone_row_" + zone.name);
						cnt.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
						cnt.text.text = zone.name;
						cnt.isTextEditable = false;
						cnt.isPassword = false;
						cnt.isOnlyText = true;
						cnt.flag = true;
						cnt.isArrowSubMenuVisible = true;
						// The zone flag is on only if every gate of the zone is in the permission
						// by eve_id, e.g. zone gates 1 and 2 with the permission holding only 1
						// give off; a zone with no gates also gives off.
						bool isActive = false;
						foreach (CheckInGate gate in zone.gates) 
						{
							isActive = permission.Gates.Where(x=> x.eve_id == gate.eve_id).Count() > 0;
							if(isActive == false)
								break;
						}
						cnt.setFlagValue(isActive);
						// Ticking a zone adds all its gates and ticks its gate rows; unticking
						// removes them by eve_id and unticks the rows.
						cnt.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController senders,bool value) 
						{
							if(value)
							{
								permission.Gates.AddRange(zone.gates);
								foreach (var item in l_subItems) 
								{
									item.setFlagValue(true);
								}
							}
							else
							{
								foreach (CheckInGate gate in zone.gates) 
								{
									try
									{
										// First throws when no gate with that eve_id is left; the
										// empty catch skips that gate, so unticking never fails on
										// a missing gate.
										permission.Gates.Remove((from x in permission.Gates where x.eve_id == gate.eve_id select x).First());
									}
									catch{
									}
								}
								foreach (var item in l_subItems) 
								{
									item.setFlagValue(false);
								}
							}
							// Duplicates from AddRange are dropped by keeping the first gate per
							// eve_id, e.g. gates [1] plus zone [1,2] give [1,1,2] and then [1,2];
							// permission.Gates then refers to a new list.
							permission.Gates = (from x in permission.Gates group x by x.eve_id into g select g.First()).ToList();
							string dumpGates = "";
							permission.Gates.ForEach(x=>
							{
								dumpGates += "|" + x.eve_id;
							});
							syvelin.Console.WriteLine(dumpGates);
						};
						cnt.text.Update ();
						cnt.Update ();
						_schedulerZonePopUp.list.AddItem (cnt);

						foreach (CheckInGate gate in zone.gates) 
						{
							syvelinIGui3dEveCustomRowProController gateRow = msFactory.CreateCustomRow ("gate_row_" + gate.name);

							gateRow.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
							gateRow.text.text = "   " + gate.name;
							gateRow.isTextEditable = false;
							gateRow.isPassword = false;
							gateRow.isOnlyText = true;
							gateRow.flag = true;
							gateRow.setFlagValue(permission.Gates.Where(x=> x.eve_id == gate.eve_id).Count() > 0);
							// A gate row adds or removes that one gate object, logs the IDs joined
							// with "|", then recomputes the zone flag from all the zone's gates.
							gateRow.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController senders,bool value) 
							{
								if(value)
								{
									permission.Gates.Add(gate);
								}
								else
								{
									permission.Gates.Remove(gate);
								}
								string dumpGates = "";
								permission.Gates.ForEach(x=>
								{
									dumpGates += "|" + x.eve_id;
								});
								syvelin.Console.WriteLine(dumpGates);
								// isActive is the variable of this row's zone, so it is recomputed
								// here from the current gates before the zone flag is set.
								isActive = false;
								foreach (CheckInGate zoneGate in zone.gates) 
								{
									isActive = permission.Gates.Where(x=> x.eve_id == zoneGate.eve_id).Count() > 0;
									if(isActive == false)
										break;
								}
								cnt.setFlagValue(isActive);
							};
							gateRow.text.Update ();
							gateRow.Update ();
							_schedulerZonePopUp.list.AddItem (gateRow);
							l_subItems.Add(gateRow);
						}
					}
				}
				update_presentation();
			};
			// A row added in this popup was never sent, so deleting it drops the permission from
			// both lists without queueing a delete.
			row.onDeleteCallback += delegate(syvelinIGui3dEveRowSchedulerProController sender) 
			{
				_schedulerPopUp.list.RemoveItem(sender,true);
				_permissions.Remove(permission);
				_newPermissions.Remove(permission);
				update_presentation ();
			};
			// The daily interval and the date, time and day mask of the row are copied onto the
			// permission as soon as they change, so Back sends the edited values.
			row.onDailyIntervalValueChangeCallback += delegate(syvelinIGui3dEveRowSchedulerProController sender) 
			{
				permission.isDailyInterval = sender.isDailyInterval;
			};
			row.onDateTimeValueChangeCallback += delegate(syvelinIGui3dEveRowSchedulerProController sender) 
			{
				permission.Start = sender.startDateTime;
				permission.End = sender.endDateTime;
				permission.DayMask = sender.dayMask;
			};
			_schedulerPopUp.list.AddItem (row);

			update_presentation ();
		};
		// GetAllUserPermissions returns an empty list if any permission has no user, in which case
		// no existing rows are shown.
		foreach (CheckInPermission permission in GetAllUserPermissions(_currentUser,_permissions)) 
		{
			var row = msFactory.CreateRowScheduler ("_scheduler_row");
			row.item.size = new Vector3 (_schedulerPopUp.item.size.x, msUtility.CalculateHeightRow (0.0f) * 2);
			row.startDateTime = permission.Start;
			row.endDateTime = permission.End;
			row.dayMask = permission.DayMask;
			// The row carries the permission's ID; rows added with the button get none.
			row.ID = permission.ID;
			row.SetOptionIcon(IconModel.ZoneIcon);
			row.isDailyInterval = permission.isDailyInterval;
			row.onOptionButtonCallback += delegate(syvelinIGui3dEveRowSchedulerProController sender) 
			{
				if(_schedulerZonePopUp != null)
				{
					GameObject.Destroy(_schedulerZonePopUp.item.gameObject);
					_schedulerZonePopUp = null;
				}
				_schedulerZonePopUp = msFactory.CreatePopUp();
				_schedulerZonePopUp.closeOnClick = false;
				_schedulerZonePopUp.oneItem = false;
				_schedulerZonePopUp.showOptionButton = false;
				_schedulerZonePopUp.iconTexture = syvelin.Unity.Gui.System.skin.accessZoneTexture;
				_schedulerZonePopUp.iconColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				_schedulerZonePopUp.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
				_schedulerZonePopUp.item.AlignToScreen (msScreen.AlignmentMode);
				_schedulerZonePopUp.item.transform.localPosition = new Vector3 (_schedulerZonePopUp.item.transform.localPosition.x, _schedulerZonePopUp.item.transform.localPosition.y, -0.15f);
				_schedulerZonePopUp.title = "Zones";
				
				_schedulerZonePopUp.onClickBack += delegate(syvelinIGui3dEvePopUpProController a) 
				{
					if(_schedulerZonePopUp != null)
					{
						GameObject.Destroy(_schedulerZonePopUp.item.gameObject);
						_schedulerZonePopUp = null;
					}
				};
				_schedulerZonePopUp.item.layer = _schedulerPopUp.item.layer;
				if(_zones.Count == 0)
				{
					// With no zones the placeholder is written into the zones popup's own text
					// rather than the panel caption.
					_schedulerZonePopUp.text.anchor = TextAnchor.MiddleLeft;
					_schedulerZonePopUp.text.text = "No zones";
					_schedulerZonePopUp.text.color = new Color(1.0f,1.0f,1.0f,0.2f);
					_schedulerZonePopUp.text.anchor = TextAnchor.MiddleCenter;
					_schedulerZonePopUp.text.Update ();
				}
				else 
				{
					text.text = "";
					text.Update ();
					_schedulerZonePopUp.list.RemoveAllItems(true);
					foreach (CheckInZone zone in _zones) 
					{
						var l_subItems = new List<syvelinIGui3dEveCustomRowProController>();
						syvelinIGui3dEveCustomRowProController cnt = msFactory.CreateCustomRow ("zone_row_" + zone.name);
						cnt.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
						cnt.text.text = zone.name;
						cnt.isTextEditable = false;
						cnt.isPassword = false;
						cnt.isOnlyText = true;
						cnt.flag = true;
						cnt.isArrowSubMenuVisible = true;
						bool isActive = false;
						foreach (CheckInGate gate in zone.gates) 
						{
							isActive = permission.Gates.Where(x=> x.eve_id == gate.eve_id).Count() > 0;
							if(isActive == false)
								break;
						}
						cnt.setFlagValue(isActive);
						cnt.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController senders,bool value) 
						{
							if(value)
							{
								permission.Gates.AddRange(zone.gates);
								foreach (var item in l_subItems) 
								{
									item.setFlagValue(true);
								}
							}
							else
							{
								foreach (CheckInGate gate in zone.gates) 
								{
									try
									{
										permission.Gates.Remove((from x in permission.Gates where x.eve_id == gate.eve_id select x).First());
									}
									catch{
									}
								}
								foreach (var item in l_subItems) 
								{
									item.setFlagValue(false);
								}
							}
							permission.Gates = (from x in permission.Gates group x by x.eve_id into g select g.First()).ToList();
							string dumpGates = "";
							permission.Gates.ForEach(x=>
							{
								dumpGates += "|" + x.eve_id;
							});
							syvelin.Console.WriteLine(dumpGates);
						};
						cnt.text.Update ();
						cnt.Update ();
						_schedulerZonePopUp.list.AddItem (cnt);
						
						foreach (CheckInGate gate in zone.gates) 
						{
							syvelinIGui3dEveCustomRowProController gateRow = msFactory.CreateCustomRow ("gate_row_" + gate.name);
							
							gateRow.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
							gateRow.text.text = "   " + gate.name;
							gateRow.isTextEditable = false;
							gateRow.isPassword = false;
							gateRow.isOnlyText = true;
							gateRow.flag = true;
							gateRow.setFlagValue(permission.Gates.Where(x=> x.eve_id == gate.eve_id).Count() > 0);
							gateRow.onFlagValueChange += delegate(syvelinIGui3dEveCustomRowProController senders,bool value) 
							{
								if(value)
								{
									permission.Gates.Add(gate);
								}
								else
								{
									// Removes this gate object, then the first remaining gate with
									// the same eve_id if there is one; the empty catch skips the
									// case where none is left.
									permission.Gates.Remove(gate);
									try
									{
										permission.Gates.Remove((from x in permission.Gates where x.eve_id == gate.eve_id select x).First());
									}
									catch{
									}
								}
								isActive = false;
								foreach (CheckInGate zoneGate in zone.gates) 
								{
									isActive = permission.Gates.Where(x=> x.eve_id == zoneGate.eve_id).Count() > 0;
									if(isActive == false)
										break;
								}
								cnt.setFlagValue(isActive);
								// The zone flag is set from the gates before duplicates are
								// dropped; dropping them by eve_id does not change which IDs are
								// present.
								permission.Gates = (from x in permission.Gates group x by x.eve_id into g select g.First()).ToList();
								string dumpGates = "";
								permission.Gates.ForEach(x=>
								{
									dumpGates += "|" + x.eve_id;
								});
								syvelin.Console.WriteLine(dumpGates);
							};
							gateRow.text.Update ();
							gateRow.Update ();
							_schedulerZonePopUp.list.AddItem (gateRow);
							l_subItems.Add(gateRow);
						}
					}
				}
				update_presentation();
			};
			row.onDeleteCallback += delegate(syvelinIGui3dEveRowSchedulerProController sender) 
			{
				_schedulerPopUp.list.RemoveItem(sender,true);
				_permissions.Remove(permission);
				// Only permissions that already existed are queued in _permissionsToRemove for the
				// host. A new one not yet sent (the scheduler opened again) is just dropped from
				// _newPermissions, as rows added in this popup are.
				if(!_newPermissions.Remove(permission))
					_permissionsToRemove.Add(permission);
				update_presentation ();
			};
			row.onDailyIntervalValueChangeCallback += delegate(syvelinIGui3dEveRowSchedulerProController sender) 
			{
				permission.isDailyInterval = sender.isDailyInterval;
			};
			row.onDateTimeValueChangeCallback += delegate(syvelinIGui3dEveRowSchedulerProController sender) 
			{
				permission.Start = sender.startDateTime;
				permission.End = sender.endDateTime;
				permission.DayMask = sender.dayMask;
			};
			_schedulerPopUp.list.AddItem (row);
		}

		// The scheduler popup is shown through the popup layer, then laid out with all its rows.
		syvelin.Unity.Gui.System.ShowLayerPopUp (_schedulerPopUp);
		update_presentation ();
	}

	/// <summary>
	/// Closes every popup, opens a picker set to the given date and destroys it on Cancel; the
	/// caller attaches the OK handler after this returns.
	/// </summary>
	private void ShowDateTimePicker(DateTime date)
	{
		CloseAllWindows ();
		_dateTimePicker = msFactory.CreateDateTimePicker ("_dateTimePicker");
		// SetValue is given the date with true, before the first Update of the picker.
		_dateTimePicker.SetValue (date, true);
		_dateTimePicker.Update ();
		_dateTimePicker.onCancelCallback += delegate(syvelinIGui3dEveDateTimePickerProController a) 
		{
			if(_dateTimePicker != null)
			{
				GameObject.Destroy(_dateTimePicker.item.gameObject);
				_dateTimePicker = null;
			}
		};
		syvelin.Unity.Gui.System.ShowLayerPopUp (_dateTimePicker);
		update_presentation ();
	}

	/// <summary>
	/// Opens a popup listing the given users with a delete icon each and an add button that opens a
	/// selector of users whose ID is not yet among them.
	/// </summary>
	private void ShowPartecipants(List<CheckInUser> partecipants)
	{
		CloseAllWindows ();

		_partecipantsPopUp = msFactory.CreatePopUp ();
		_partecipantsPopUp.closeOnClick = false;
		_partecipantsPopUp.oneItem = false;
		_partecipantsPopUp.showOptionButton = true;
		var icon = new IconModel ();
		var addRect = syvelin.Unity.Gui.System.skin.icons.Get("add");
		icon.Init(syvelin.Unity.Gui.System.skin.icons.texture,
			new Vector3(addRect.x,addRect.y),
			new Vector3(addRect.z,addRect.w),
			Color.white,
			syvelin.Unity.Gui.System.skin.iconsSelected.texture,
			new Vector3(addRect.x,addRect.y),
			new Vector3(addRect.z,addRect.w),
			Color.white
			,EEditMode.Normal);
		_partecipantsPopUp.setOptionIcon (icon);
		_partecipantsPopUp.iconTexture = syvelin.Unity.Gui.System.skin.accessSchedulingTexture;
		_partecipantsPopUp.iconColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_partecipantsPopUp.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
		_partecipantsPopUp.item.AlignToScreen (msScreen.AlignmentMode);
		_partecipantsPopUp.item.transform.localPosition = new Vector3 (_partecipantsPopUp.item.transform.localPosition.x, _partecipantsPopUp.item.transform.localPosition.y, -0.05f);
		_partecipantsPopUp.title = "Partecipants";

		_partecipantsPopUp.onClickBack += delegate(syvelinIGui3dEvePopUpProController a) 
		{
			if(_partecipantsPopUp != null)
			{
				GameObject.Destroy(_partecipantsPopUp.item.gameObject);
				_partecipantsPopUp = null;
			}
		};
		_partecipantsPopUp.onClickOptionButton += delegate(syvelinIGui3dEvePopUpProController a) 
		{
			var _userSelector = msFactory.CreatePopUp ();
			_userSelector.item.onSizeChangedCallback += delegate(syvelinIGui3dItem f,Vector3 newSize, Vector3 previousSize) 
			{
				UpdateUserSelector(_userSelector);
			};
			_userSelector.item.onScreenChangedCallback += delegate(float z,float y) 
			{
				UpdateUserSelector(_userSelector);
			};
			_userSelector.oneItem = false;
			_userSelector.item.name = "_userSelector";
			_userSelector.item.layer = _partecipantsPopUp.item.layer;
			_userSelector.title = "Add partecipant";
			_userSelector.iconTexture = syvelin.Unity.Gui.System.skin.accessSchedulingTexture;
			_userSelector.iconColor = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
			foreach (CheckInUser user in _users) 
			{
				// Users are matched by ID, so any user already listed, even as another object, is
				// left out of the selector.
				if(partecipants.Where(x=> x.ID == user.ID).Count() == 0)
				{
					syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("partecipant_row_" + user.name);

					row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
					row.text.text = user.name + " " + user.surname + " (" + user.email + ")";
					row.isTextEditable = false;
					row.isPassword = false;
					row.withoutIcon = false;
					row.isOnlyText = true;
					row.isArrowSubMenuVisible = true;
					row.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
					{
						_userSelector.ClosePopUp(false);
						ShowPartecipants(partecipants);

					};
					row.text.Update ();
					row.Update ();
					_userSelector.list.AddItem (row);
				}	
			}
			_userSelector.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
			_userSelector.item.AlignToScreen (msScreen.AlignmentMode);
			_userSelector.item.transform.localPosition = new Vector3 (_userSelector.item.transform.localPosition.x, _userSelector.item.transform.localPosition.y, -0.2f);
			_userSelector.list.Reorder (false);
			_userSelector.list.Update ();
			_userSelector.Update ();
			UpdateUserSelector(_userSelector);
			update_presentation ();
		};
		foreach (CheckInUser partecipant in partecipants) 
		{
			syvelinIGui3dEveCustomRowProController row = msFactory.CreateCustomRow ("partecipant_row_" + partecipant.name);

			row.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow (0.0f));
			row.text.text = partecipant.name + " " + partecipant.surname + " (" + partecipant.email + ")";
			row.isTextEditable = false;
			row.isPassword = false;
			row.withoutIcon = false;
			row.setComponentIcon (IconModel.DeleteIcon,0.65f);
			row.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender) 
			{
				// The delete icon removes the row from the popup and relays out; the partecipants
				// list passed in is not touched here.
				_partecipantsPopUp.list.RemoveItem(sender,true);
				update_presentation ();
			};
			row.text.Update ();
			row.Update ();
			_partecipantsPopUp.list.AddItem (row);
		}

		// The popup is shown on the popup layer before the final layout.
		syvelin.Unity.Gui.System.ShowLayerPopUp (_partecipantsPopUp);
		update_presentation ();
	}


	/// <summary>
	/// Destroys the partecipants popup, the date picker, the scheduler popup and the zones popup, then nulls the
	/// fields so later null checks skip them.
	/// </summary>
	private void CloseAllWindows()
	{

		if (_partecipantsPopUp != null) 
		{
			GameObject.Destroy(_partecipantsPopUp.item.gameObject);
			_partecipantsPopUp = null;
		}

		if (_dateTimePicker != null) 
		{
			GameObject.Destroy(_dateTimePicker.item.gameObject);
			_dateTimePicker= null;
		}

		if (_schedulerPopUp != null) 
		{
			GameObject.Destroy(_schedulerPopUp.item.gameObject);
			_schedulerPopUp= null;
		}

		if (_schedulerZonePopUp != null)
		{
			GameObject.Destroy(_schedulerZonePopUp.item.gameObject);
			_schedulerZonePopUp = null;
		}
	}

	/// <summary>
	/// Lays out a selector popup: rows take the popup width and one row height, stripe from colour
	/// A, and the popup fills the app area at z -0.2. A null selector is ignored.
	/// </summary>
	private void UpdateUserSelector(syvelinIGui3dEvePopUpProController userSelector)
	{
		bool bkgColorA = true;
		if (userSelector != null) 
		{
			bkgColorA = true;
			foreach (syvelinIGui3dBaseController item in userSelector.list.children) 
			{
				item.item.size = new Vector3 (userSelector.item.size.x, msUtility.CalculateHeightRow (0.0f));
				if (bkgColorA) 
				{
					item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
				} 
				else 
				{
					item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
				}
				bkgColorA = !bkgColorA;
				item.Update ();
			}
			userSelector.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
			userSelector.item.AlignToScreen (msScreen.AlignmentMode);
			userSelector.item.transform.localPosition = new Vector3 (userSelector.item.transform.localPosition.x, userSelector.item.transform.localPosition.y, -0.2f);
			userSelector.Update ();
		}
	}

	/// <summary>
	/// Returns a new list with the permissions whose user ID matches the given user, e.g. three
	/// permissions with two for ID 5 give those two. A null user, a null list or any permission
	/// with no user gives an empty list.
	/// </summary>
	private List<CheckInPermission> GetAllUserPermissions(CheckInUser user,List<CheckInPermission> permissions)
	{
		if (user != null && permissions != null) 
		{
			// TrueForAll guards the x.User.ID read in the query; one permission with a null user
			// makes the whole result empty rather than skipping that permission.
			if(permissions.TrueForAll(x=> x.User != null))
				return (from x in permissions where (x.User.ID == user.ID) select x).ToList();
		}
		return new List<CheckInPermission> ();
	}

	/// <summary>
	/// Collects the gates of every permission belonging to the user into one list, keeping
	/// duplicates, e.g. two permissions each with gate 4 give gate 4 twice; permissions with no
	/// user are skipped.
	/// </summary>
	private List<CheckInGate> GetAllGatesInUserPermissions(CheckInUser user,List<CheckInPermission> permissions)
	{
		var gates = new List<CheckInGate>();

		if (permissions != null && user != null) 
		{
			foreach (CheckInPermission permission in permissions) 
			{
				if(permission.User != null && permission.User.ID == user.ID)
				{
					gates.AddRange(permission.Gates);
				}
			}
		}
		return gates;
	}

	/// <summary>
	/// Returns true only if every gate of the zone appears in the list by eve_id; it stops at the
	/// first missing gate, and a zone with no gates returns false.
	/// </summary>
	private bool isAllGatesEnabledInAZone(CheckInZone zone,List<CheckInGate> gates)
	{
		var isEnabled = false;
		foreach (CheckInGate gate in zone.gates) 
		{
			isEnabled = gates.Exists(delegate(CheckInGate x) 
			{
				return x.eve_id == gate.eve_id;
			});
			if(isEnabled == false)
				break;
		}
		return isEnabled;
	}

	/// <summary>
	/// Steps back one page from _state and sends that page's changes to the host first; for a state
	/// with no case it does nothing.
	/// </summary>
	public void Back()
	{
		switch(_state)
		{
		// On the first page, or before any page was built, Back closes the whole panel through
		// onClose.
		case ECheckInState.Unknown:
		case ECheckInState.FirstPage:
			if(_onClose != null)
			{
				_onClose(this);
			}
			break;
		// The list pages send nothing; their edits are made on other pages.
		case ECheckInState.UsersPage:
		case ECheckInState.PermissionsPage:
			ShowFirstPage ();
			break;
		case ECheckInState.UserSettingsPage:
			// Only the new user's own page takes this branch; a new user left incomplete stays
			// new until it is completed, and the other users' pages still send their updates.
			if(_newUser != null && _newUser == _currentUser)
			{
				if(_onAddNewUser != null && !String.IsNullOrEmpty(_newUser.name) && !String.IsNullOrEmpty(_newUser.surname))
				{
					var user = new CheckInUser(_newUser.name,_newUser.surname,_newUser.phone,_newUser.email,_newUser.accessCodes){ID = _newUser.ID};
					_newUser = null;
					_onAddNewUser (this,user);
				} 
				else if(String.IsNullOrEmpty(_newUser.name) && String.IsNullOrEmpty(_newUser.surname))
				{
					_users.Remove(_newUser);
				}
			}
			else
			{
				// Sends the user as a copy with its ID, then the scheduler changes in this order:
				// updates, deletes, new permissions.
				if(_onUpdateUser != null && _currentUser != null)
				{
					_onUpdateUser (this,new CheckInUser (_currentUser.name, _currentUser.surname, _currentUser.phone, _currentUser.email,_currentUser.accessCodes){ID = _currentUser.ID});
				}
				if(_currentUser != null)
				{
					// Except leaves out the permissions created in this visit, so a new permission
					// is reported only through onAddNewPermission and not also as an update.
					var permissions = GetAllUserPermissions(_currentUser,_permissions).Except(_newPermissions).ToList();
					if(_onUpdatePermission != null && permissions != null && permissions.Count > 0)
					{
						_onUpdatePermission(this,permissions);
					}
					if(_onDeletePermission != null && _permissionsToRemove != null && _permissionsToRemove.Count > 0)
					{
						// The queue lists are passed themselves, not copies, and are cleared right
						// below, so a handler that keeps them sees them emptied.
						_onDeletePermission(this,_permissionsToRemove);
					}
					if(_onAddNewPermission != null && _newPermissions != null && _newPermissions.Count > 0)
					{
						_onAddNewPermission(this, _newPermissions);
					}
					_permissionsToRemove.Clear();
					_newPermissions.Clear();
				}
			}
			// Any user settings page returns to the first page, not to the users list.
			ShowFirstPage ();
			break;
		// Both pages return to the current user's settings, rebuilt as an existing user; without a
		// current user they return to the users list.
		case ECheckInState.ZonesPage:
		case ECheckInState.UserAccessCodes:
			if(_currentUser != null)
				ShowUserSettings (_currentUser);
			else
				ShowUsersPage(_users);
			break;
		// A zone's gate list returns to the zones page built from _zones.
		case ECheckInState.UserGatesPage:
			ShowZones(_zones);
			break;
		case ECheckInState.PermissionGatesPage:
			ShowPermissionSettings(_currentPermission);
			break;
		case ECheckInState.PermissionSettingsPage:
			if(_newPermission != null)
			{
				if(_onAddNewPermission != null)
				{
					// A new permission is sent to the host once, as a copy carrying the same ID, and
					// taken out of _newPermissions so leaving a user's settings does not send it again.
					// It uses the same Gates list instance as _newPermission.
					var permission = new CheckInPermission(_newPermission.User,_newPermission.Start,_newPermission.End,_newPermission.DayMask,_newPermission.isDailyInterval,_newPermission.Gates){ID = _newPermission.ID};
					_newPermissions.Remove(_newPermission);
					_newPermission = null;
					_onAddNewPermission (this, new List<CheckInPermission>{permission});
				}
			} 
			else if(_onUpdatePermission != null && _currentPermission != null)
			{
				// An edited permission is sent as a one-element list holding a copy with its ID
				// that uses the same Gates list.
				_onUpdatePermission (this,new List<CheckInPermission>{new CheckInPermission (_currentPermission.User, _currentPermission.Start, _currentPermission.End,_currentPermission.DayMask,_currentPermission.isDailyInterval,_currentPermission.Gates){ID = _currentPermission.ID}});
			}
			// Rebuilding the permissions list clears _currentPermission.
			ShowPermissions(_permissions);
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Jumps to the first page from any state without sending the current page's changes.
	/// </summary>
	public void BackToFirstPage()
	{
		ShowFirstPage ();
	}

	/// <summary>
	/// Does nothing outside the users page. The blank user is added to _users before its page
	/// opens, so Back removes it again if both name and surname are still empty.
	/// </summary>
	public void AddNewUser()
	{
		if(_state == ECheckInState.UsersPage)
		{
			var user = new CheckInUser ();
			_users.Add (user);
			ShowUserSettings (user,true);
		}
	}

	/// <summary>
	/// Does nothing outside the permissions page. The new permission starts now and ends one hour
	/// later, e.g. 09:15 to 10:15, and goes into _newPermissions only, not _permissions.
	/// </summary>
	public void AddNewPermission()
	{
		if(_state == ECheckInState.PermissionsPage)
		{
			var permission = new CheckInPermission ();
			permission.Start = DateTime.Now;
			permission.End = DateTime.Now.AddHours(1.0);
			_newPermissions.Add (permission);
			ShowPermissionSettings (permission,true);
		}
	}

	/// <summary>
	/// Does nothing outside the access codes page. Appends an empty code and rebuilds the page so
	/// the new row can be edited; a user with a null collection gets nothing.
	/// </summary>
	public void AddNewAccessCode()
	{
		if(_state == ECheckInState.UserAccessCodes)
		{
			if(_currentUser != null && _currentUser.accessCodes != null)
			{
				_currentUser.accessCodes.Add("");
				ShowAccessCodes(_currentUser);
			}
		}
	}

	/// <summary>
	/// Each setter keeps the list it is given and returns to the first page, dropping the page in
	/// progress without sending its changes.
	/// </summary>
	public void SetUsers(List<CheckInUser> users)
	{
		_users = users;
		BackToFirstPage ();
	}

	public void SetZones(List<CheckInZone> zones)
	{
		_zones = zones;
		BackToFirstPage();
	}

	public void SetPermissions(List<CheckInPermission> permissions)
	{
		_permissions = permissions;
		BackToFirstPage();
	}
}
