/*
 * Builds and lays out a scheduler panel on top of a button controller that supplies its background
 * item and text. onAwake creates a scrolling list, a title bar with back, add, option and command
 * buttons, and a row of day toggles with today preselected. Screen and size events, item changes,
 * the icon setters and Update all call update_presentation, which stacks the title bar, the days
 * row and the list from the top and restyles the rows. onAwake must run before Update, label or
 * the item and icon methods, since the list, title bar and days are null until then. Button clicks
 * are passed to the assignable callbacks with this controller as sender.
 */
using System.Collections.Generic;
using syvelin.Unity;
using UnityEngine;

[System.Serializable]
public class syvelinGui3dTimingSchedulerProController : syvelinIGui3dTimingSchedulerProController
{
	/// <summary>
	/// Setting this goes through setCurrentOptionSelected, so an index at or past the icon count
	/// wraps to 0 and the option button's icon is swapped to match.
	/// </summary>
	public int optionsSelected
	{
		get
		{
			return _currentOptionsSelected;
		}
		set
		{
			_currentOptionsSelected = value;
			setCurrentOptionSelected(_currentOptionsSelected);
		}
	}

	public syvelinIGui3dItem item
	{
		get
		{
			return _base.item;
		}
	}

	public syvelinIGui3dMeshText text
	{
		get
		{
			return _base.text;
		}
	}

	/// <summary>
	/// Adds the offset stored at the end of onAwake, about -0.001, so the result sits just below
	/// the base depth.
	/// </summary>
	public float zHeight
	{
		get
		{
			return _base.zHeight +_zHeight;
		}
	}

	public string label
	{
		get
		{
			return _titleBar.label;
		}
		set
		{
			_titleBar.label = value;
		}
	}

	public syvelinGui3dTimingSchedulerProControllerEvent onBackCallback
	{
		get
		{
			return _onBackCallback;
		}
		set
		{
			_onBackCallback = value;
		}
	}

	public syvelinGui3dTimingSchedulerProControllerEvent onOptionBarButtonClickedCallback
	{
		get
		{
			return _onOptionBarButtonClickedCallback;
		}
		set
		{
			_onOptionBarButtonClickedCallback = value;
		}
	}

	public syvelinGui3dTimingSchedulerProControllerEvent onOptionsButtonClickedCallback
	{
		get
		{
			return _onOptionsButtonClickedCallback;
		}
		set
		{
			_onOptionsButtonClickedCallback = value;
		}
	}

	public syvelinGui3dTimingSchedulerProControllerEvent onCommandsButtonClickedCallback
	{
		get
		{
			return _onCommandsButtonClickedCallback;
		}
		set
		{
			_onCommandsButtonClickedCallback = value;
		}
	}

    public bool useCustomRowStyle
    {
        get
        {
            return _useCustomRowStyle;
        }
        set
        {
            _useCustomRowStyle = value;
        }
    }
    

    /// <summary>
    /// Shows or hides the days row; update_presentation reads the same flag to decide whether the
    /// list starts below the days or directly below the title bar. Setting it does not relayout by
    /// itself.
    /// </summary>
    public bool enableDays
    {
        get
        {
            return _days.item.isActive;
        }
        
        set
        {
            _days.item.isActive = value;
        }
    }
    
	/// <summary>
	/// Runs the base update and then the full relayout on every call.
	/// </summary>
	public void Update()
	{
		_base.Update();

		update_presentation();
	}

	public void onAwake(MonoBehaviour behaviour)
	{
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        // The y of the texture size is the app height divided by one row height, the number of
        // rows that fit on screen; an app height of 800 with rows of 40 gives 20.
        _base.item.mesh.textureSize = new Vector2(1,msScreen.AppHeight/msUtility.CalculateHeightRow(0));

		item.onScreenChangedCallback += this.onScreenChanged;
		item.onLayerChangedCallback += this.onLayerChanged;
		item.onSizeChangedCallback += this.onSizeChanged;
		item.onTransparencyCallback += this.onTransparencyChanged;

		text.anchor = TextAnchor.MiddleLeft;
		text.text = "";
		text.Update();
            
        Vector3 origin = Vector3.zero;
        // Children start 0.001 below the base depth; the same origin gives the title bar and days
        // their starting position and later yields the stored _zHeight offset.
        origin.z = _base.zHeight - 0.001f;
		
		// LIST
		{
			_list = syvelin.Unity.Gui.System.CreateList();
			_list.horizontal= false;
			_list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
			_list.scrollBar.item.isActive = true;
			_list.outline = false;
			_list.item.name = "list";
			_list.item.transform.parent = _base.item.transform;
			// The list mesh is untextured and clear, so the rows show over the panel background
			// instead of over a list fill.
			_list.item.transform.localPosition = new Vector3(origin.x,origin.y,-0.001f);
			_list.item.mesh.texture = null;
			_list.item.mesh.color = Color.clear;
			_list.item.mesh.Update();
		}
		
		// TITLEBAR		
		{
			_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
			_titleBar.label = "TIMING SCHEDULER";
			_titleBar.item.name = "_titleBar";
			_titleBar.item.transform.parent = _base.item.transform;
			_titleBar.item.transform.localPosition = origin;
			_titleBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBarColor;
			_titleBar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
			_titleBar.text.overflow = false;
			_titleBar.item.mesh.Update();

			// + LEFT 
			{
				syvelinIGui3dButtonProController o = _titleBar.buttonLeft;
				o.item.isActive = true;
				o.toggle = false;
				// Added with +=, so it runs alongside any handler the title bar already
				// registered; the right and option buttons below assign with = and replace theirs.
				o.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
				{
					if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
					{
						// The Selected state shows the selected icon sheet and every other state
						// shows the plain sheet.
						o.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
					}
					else
					{
						o.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					}
				};
				// Get returns the icon's rectangle in the sheet, with x,y as size and z,w as
				// offset, which the next lines unpack.
				Vector4 textureSize = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
				o.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				o.item.mesh.textureSize = new Vector3(textureSize.x,textureSize.y);
				o.item.mesh.textureOffset = new Vector3(textureSize.z,textureSize.w);
				o.item.mesh.scale = new Vector3(0.5f,0.5f,0);
				o.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				o.onClickedCallback += (syvelinIGui3dButtonProController sender)=>
				{
					if(_onBackCallback != null)
					{
						_onBackCallback(this);
					}
				};
			}
			
			// + RIGHT 
			{
				syvelinIGui3dButtonProController o = _titleBar.buttonRight;
				o.item.isActive = true;
				o.toggle = false;
				// Assigned with =; setOptionIcon later replaces this handler with one that uses
				// the given icon.
				o.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
				{
					if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
					{
						o.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
					}
					else
					{
						o.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
					}
				};
				Vector4 textureSize = syvelin.Unity.Gui.System.skin.icons.Get("add");
				o.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				o.item.mesh.textureSize = new Vector3(textureSize.x,textureSize.y);
				o.item.mesh.textureOffset = new Vector3(textureSize.z,textureSize.w);
				o.item.mesh.scale = new Vector3(0.5f,0.5f,0);
				o.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				o.onClickedCallback += (syvelinIGui3dButtonProController sender)=>
				{
					if(_onOptionBarButtonClickedCallback != null)
					{
						_onOptionBarButtonClickedCallback(this);
					}
				};
			}
			
			// + OPTION 
			{
				syvelinIGui3dButtonProController o = _titleBar.buttonOption;
				// Hidden and blank until setOptionsIcon supplies icons.
				o.item.isActive = false;
				o.toggle = false;
				o.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
				{
				};
				o.item.mesh.texture = null;
				o.item.mesh.color = Color.clear;
			}
		}

		// DAYS
		{
			_days = syvelin.Unity.Gui.System.CreateDays();
			_days.toggle = true;
			_days.multiSelection = false;
			_days.alwaysOneSelected = true;
			_days.item.gameObject.name = "_days";
			_days.item.gameObject.transform.parent = _base.item.transform;
			_days.item.gameObject.transform.localPosition = origin;
			_days.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
			_days.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;

            // DayOfWeek counts Sunday as 0, so adding 6 and taking the remainder by 7 makes Monday
            // 0 and Sunday 6. Wednesday gives (3+6)%7 = 2, so the mask is 1<<2 = 4 and only that
            // day is selected.
            int this_day = ((int)System.DateTime.Now.DayOfWeek + 6);
			_days.maskDays = 1 << (this_day % 7);
		}

		// Stores origin.z minus the base depth, about -0.001, which the zHeight property adds back
		// to the base value.
		_zHeight = origin.z - _base.zHeight;
	}

	public void onDestroy()
	{
		// Removes every list row before the base controller is destroyed; the null check covers
		// destruction before onAwake built the list.
		if(_list != null)
		{
			_list.RemoveAllItems(true);
		}
		
		_base.onDestroy();
	}
	
	//
	// callbacks
	//	
	void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Copies the new layer to the title bar and the list only.
		_titleBar.item.layer = _list.item.layer = oObj.layer;
	}
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	void onTransparencyChanged(float transparency)
	{
		_titleBar.item.transparency = _list.item.transparency = transparency;
	}
	void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
	}
	
	/// <summary>
	/// Lays out from top to bottom: the title bar at y 0, the days row below it, then the list
	/// filling the remaining height. With a base height of 10 and a row height of 1, the list is 8
	/// high when the days are shown and 9 when they are hidden.
	/// </summary>
	void update_presentation()
	{
		// + titlebar description
		_titleBar.item.size = new Vector3(_base.item.size.x,msUtility.CalculateHeightRow());
        // Centres horizontally; because the bar is as wide as the base, the x offset works out to
        // 0.
        _titleBar.item.transform.localPosition = new Vector3((_base.item.size.x - _titleBar.item.size.x)/2.0f,0.0f,-0.05f);
		_titleBar.text.fontSize = msUtility.CalculateFontSize(_titleBar.item.size,msUtility.EFontSize.large);
		_titleBar.text.Update();
		_titleBar.Update ();
        
		// + DAYS
		_days.item.size = new Vector3(_base.item.size.x,msUtility.CalculateHeightRow());
        _days.item.transform.localPosition = new Vector3((_base.item.size.x - _days.item.size.x)/2.0f,(_titleBar.item.transform.localPosition.y - _titleBar.item.size.y),-0.05f);
		// Each day button's icon scale and font size are recomputed from its current size.
		foreach(syvelinIGui3dButtonProController day in _days.days)
		{
			day.item.mesh.scale = msUtility.CalculateScale(day.item.size,0.75f);
            day.item.mesh.Update();
			day.text.fontSize = msUtility.CalculateFontSize(day.item.size,msUtility.EFontSize.medium,1.2f);
			day.text.Update();
		}

		if(_days.item.isActive)
		{
            _list.item.size = new Vector3(_base.item.size.x,(_base.item.size.y-_titleBar.item.size.y-_days.item.size.y));
            _list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x)/2.0f,(_days.item.transform.localPosition.y-_days.item.size.y),-0.001f);
        }
        else
        {
            _list.item.size = new Vector3(_base.item.size.x,(_base.item.size.y-_titleBar.item.size.y));
            _list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x)/2.0f,(_titleBar.item.transform.localPosition.y-_titleBar.item.size.y),-0.001f);
        }


        // The vertical texture size is the list's height in rows, for example 8 for a list 8 high
        // with rows of 1.
        _list.item.mesh.textureSize = new Vector2(1,_list.item.size.y/msUtility.CalculateHeightRow());
        _list.item.mesh.Update();
		// With the custom row style on, rows alternate colours starting with A on the first child,
		// then C, A, C; with it off the flag never flips and rows are not recoloured.
		bool odd = true;
		foreach(syvelinIGui3dBaseController oItem in _list.children)
		{
			oItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
			oItem.item.size = new Vector3(_base.item.size.x,oItem.item.size.y);
            // Every row gets the same local position; placing it along the list is left to the
            // Reorder calls below.
            oItem.item.transform.localPosition = new Vector3(0,0,-0.01f);
            
            if (useCustomRowStyle)
            {
                if (odd)
                {
                    oItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                }
                else
                {
                    oItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
                }
                oItem.item.mesh.Update();
                odd = !odd;
            }

			oItem.Update();
		}
		
		// Recomputes the list from its content size, then reorders and redraws it once all rows
		// have been restyled.
		_list.ReorderFromContentSize();
		_list.Reorder(false);
		_list.Update();
	}

	/// <summary>
	/// Wraps any index at or past the icon count back to 0, stores it, and copies that icon's
	/// texture, size, offset and colour onto the option button. With three icons, index 3 becomes
	/// 0.
	/// </summary>
	void setCurrentOptionSelected(int optionIndex)
	{
		if(optionIndex >= _optionsIcons.Count)
		{
			optionIndex = 0;
		}

		_currentOptionsSelected = optionIndex;

		_titleBar.buttonOption.item.mesh.texture = _optionsIcons[optionIndex].Icon;
		_titleBar.buttonOption.item.mesh.textureSize = _optionsIcons[optionIndex].IconTextureSize;
		_titleBar.buttonOption.item.mesh.textureOffset = _optionsIcons[optionIndex].IconTextureOffset;
		_titleBar.buttonOption.item.mesh.color = _optionsIcons[optionIndex].IconTextureColor;
		_titleBar.buttonOption.item.mesh.Update();
	}

	public void addItem(syvelinIGui3dBaseController item)
	{
		// A null item is not added, but the layout is still refreshed.
		if(item != null)
		{
			_list.AddItem(item);
			_list.Reorder(true);
			_list.Update();
		}
		update_presentation();
	}
	public void removeItem(syvelinIGui3dBaseController item)
	{
		_list.RemoveItem(item);
		update_presentation();
	}
	public void removeItems()
	{
		_list.RemoveAllItems(true);
		update_presentation();
	}

	/// <summary>
	/// Replaces the right button's state handler with one that shows the icon's selected variant
	/// while Selected and its normal variant otherwise, then draws the normal variant at once. The
	/// click handler set in onAwake is kept.
	/// </summary>
	public void setOptionIcon(IconModel icon)
	{
		syvelinIGui3dButtonProController o = _titleBar.buttonRight;
		o.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
			if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
			{
				o.item.mesh.texture = icon.IconSelected;
				o.item.mesh.textureSize = icon.IconSelectedTextureSize;
				o.item.mesh.textureOffset = icon.IconSelectedTextureOffset;
				o.item.mesh.color = icon.IconSelectedTextureColor;
				o.item.mesh.Update();
			}
			else
			{
				o.item.mesh.texture = icon.Icon;
				o.item.mesh.textureSize = icon.IconTextureSize;
				o.item.mesh.textureOffset = icon.IconTextureOffset;
				o.item.mesh.color = icon.IconTextureColor;
				o.item.mesh.Update();
			}
		};
		o.item.mesh.texture = icon.Icon;
		o.item.mesh.textureSize = icon.IconTextureSize;	
		o.item.mesh.textureOffset = icon.IconTextureOffset;	
		o.item.mesh.color = icon.IconTextureColor;
		o.item.mesh.Update();
	}
	/// <summary>
	/// Called before onAwake, or with a null or empty list, this does nothing but relayout.
	/// Otherwise it keeps the list, shows the option button with the first icon, and makes each
	/// click advance to the next icon, wrapping to the first, before raising the options callback.
	/// </summary>
	public void setOptionsIcon(List<IconModel> icons)
	{
		if(_titleBar != null)
		{
			if((icons != null) && (icons.Count > 0))
			{
				_optionsIcons = icons;
				syvelinIGui3dButtonProController o = _titleBar.buttonOption;
				o.item.isActive = true;
				o.toggle = false;
				o.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
				{
				};
				o.item.mesh.texture = _optionsIcons[0].Icon;
				o.item.mesh.textureSize = _optionsIcons[0].IconTextureSize;
				o.item.mesh.textureOffset = _optionsIcons[0].IconTextureOffset;
				o.item.mesh.color = _optionsIcons[0].IconTextureColor;
				o.item.mesh.scale = msUtility.CalculateScale(o.item.size,0.75f);
				o.item.mesh.Update();
				// Assigned with =, so calling this again replaces the earlier click handler rather
				// than adding another.
				o.onClickedCallback = (syvelinIGui3dButtonProController sender)=>
				{
					_currentOptionsSelected++;
					setCurrentOptionSelected(_currentOptionsSelected);
					if(_onOptionsButtonClickedCallback != null)
					{
						_onOptionsButtonClickedCallback(this);
					}
				};
			}
		}
		update_presentation();
	}
	/// <summary>
	/// Shows the command button with the icon, switches to its selected variant in the Selected
	/// state, and passes clicks to the commands callback; both handlers replace any earlier ones.
	/// </summary>
	public void setCommandIcon(IconModel icon)
	{
		syvelinIGui3dButtonProController o = _titleBar.buttonCommand;
		o.item.isActive = true;
		o.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
		{
			if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
			{
				o.item.mesh.texture = icon.IconSelected;
				o.item.mesh.textureSize = icon.IconSelectedTextureSize;
				o.item.mesh.textureOffset = icon.IconSelectedTextureOffset;
				o.item.mesh.color = icon.IconSelectedTextureColor;
				o.item.mesh.Update();
			}
			else
			{
				o.item.mesh.texture = icon.Icon;
				o.item.mesh.textureSize = icon.IconTextureSize;
				o.item.mesh.textureOffset = icon.IconTextureOffset;
				o.item.mesh.color = icon.IconTextureColor;
				o.item.mesh.Update();
			}
		};
		o.item.mesh.texture = icon.Icon;
		o.item.mesh.textureSize = icon.IconTextureSize;	
		o.item.mesh.textureOffset = icon.IconTextureOffset;	
		o.item.mesh.color = icon.IconTextureColor;
		o.item.mesh.Update();
		o.onClickedCallback = (syvelinIGui3dButtonProController sender)=>
		{
			if(_onCommandsButtonClickedCallback != null)
			{
				_onCommandsButtonClickedCallback(this);
			}
		};
		update_presentation();
	}

    /// <summary>
    /// Returns the list's own children collection, or null before onAwake has created the list.
    /// </summary>
    public List<syvelinIGui3dBaseController> GetItems()
    {
        if (_list != null)
            return _list.children;

        return null;
    }
	
	//
	// members
	//
	syvelinGui3dButtonProController _base          = new syvelinGui3dButtonProController();

	// + contents types
	[SerializeField]
	syvelinIGui3dListProController _list           = null;
	
	// + title bar
	[SerializeField]
	syvelinIGui3dTitleBarProController _titleBar        = null;

	// + title bar days
	[SerializeField]
	syvelinIGui3dDaysProController _days        = null;
	/// <summary>
	/// Index of the icon shown on the option button; setCurrentOptionSelected wraps it back to 0
	/// when it reaches the icon count.
	/// </summary>
	[SerializeField]
	int _currentOptionsSelected    = 0;
	/// <summary>
	/// Icons the option button cycles through, set by setOptionsIcon.
	/// </summary>
	[SerializeField]
	List<IconModel> _optionsIcons = new List<IconModel>();
	
	/// <summary>
	/// Depth offset that zHeight adds to the base depth, computed in onAwake.
	/// </summary>
	[SerializeField]
	float _zHeight = 0;

	//
	// callbacks
	//
	[SerializeField]
	syvelinGui3dTimingSchedulerProControllerEvent _onBackCallback = null;
	/// <summary>
	/// Raised by the right title bar button.
	/// </summary>
	[SerializeField]
	syvelinGui3dTimingSchedulerProControllerEvent _onOptionBarButtonClickedCallback = null;
	/// <summary>
	/// Raised after the option button has advanced to its next icon.
	/// </summary>
	[SerializeField]
	syvelinGui3dTimingSchedulerProControllerEvent _onOptionsButtonClickedCallback = null;
	/// <summary>
	/// Raised by the command button once setCommandIcon has enabled it.
	/// </summary>
	[SerializeField]
	syvelinGui3dTimingSchedulerProControllerEvent _onCommandsButtonClickedCallback = null;
    /// <summary>
    /// When true, update_presentation alternates the row background colours.
    /// </summary>
    [SerializeField]
    bool _useCustomRowStyle = true;
}
