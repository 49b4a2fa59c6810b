/*
 * Builds a composite GUI form on top of a wrapped button controller. onAwake creates a list and
 * three buttons as children of the wrapped item. update_presentation lays the active buttons out
 * in one row along the bottom edge and lets the list fill the height above them. Size and screen
 * changes, SetButtons, addItemToList and every Update call rerun that layout, while layer and
 * transparency changes are copied straight onto the four children. A click on a child button is
 * passed on through the matching onButtonNClicked event with the form itself as sender. onAwake
 * must run before the other members, because the child controls exist only after it.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class
syvelinGui3dEveFormProController :
syvelinIGui3dEveFormProController, syvelinIGui3dBaseController
{

	#region syvelinIGui3dEveFormProController
	/// <summary>
	/// Raised with this form as argument when the first button is clicked; while it is null, clicks
	/// on that button are ignored.
	/// </summary>
	public syvelinGui3dEveFormProControllerEvent onButton1Clicked
    {
        get { return _onButton1Clicked; }
        set { _onButton1Clicked = value; }
    }

    /// <summary>
    /// Same pattern as onButton1Clicked, for the second button.
    /// </summary>
    public syvelinGui3dEveFormProControllerEvent onButton2Clicked
    {
        get { return _onButton2Clicked; }
        set { _onButton2Clicked = value; }
    }

    /// <summary>
    /// Same pattern as onButton1Clicked, for the third button.
    /// </summary>
    public syvelinGui3dEveFormProControllerEvent onButton3Clicked
    {
        get { return _onButton3Clicked; }
        set { _onButton3Clicked = value; }
    }
	#endregion

	#region syvelinIGui3dButtonProController

	/// <summary>
	/// The wrapped button's item; it parents the list and the three buttons, and its size drives
	/// the whole layout.
	/// </summary>
	public syvelinIGui3dItem item
	{
		get { return this._base.item; }
	}

	/// <summary>
	/// The wrapped button's own text, which onAwake anchors middle-left.
	/// </summary>
	public syvelinIGui3dMeshText text
	{
		get { return this._base.text; }
	}

	#endregion

	#region syvelinIGui3dBaseController
	public float
	zHeight
	{
		// Adds this form's own offset to the wrapped controller's height; after onAwake that
		// offset is -0.001, so the result is 0.001 less than the wrapped value.
		get{ return this._base.zHeight + this._zHeight; }
	}
	#endregion

	#region
	/// <summary>
	/// Runs the wrapped controller's per-frame update, then recomputes the full layout, so the
	/// layout is redone on every call even when nothing changed.
	/// </summary>
	public void
	Update()
	{
		this._base.Update();
		this.update_presentation();
	}
    #endregion

    #region ctor
    public void
    onAwake(MonoBehaviour behaviour)
    {
        // Must come first, because item and text are read from the wrapped controller and every
        // later step uses them.
        this._base.onAwake(behaviour);

        this._base.onGfxStateCallback += this.onGfxState;

        // These hooks keep the children in step with the form: screen and size changes rerun the
        // layout, and layer and transparency changes are copied onto the children.
        this.item.onScreenChangedCallback += this.onScreenChanged;
        this.item.onLayerChangedCallback += this.onLayerChanged;
        this.item.onSizeChangedCallback += this.onSizeChanged;
        this.item.onTransparencyCallback += this.onTransparencyChanged;

        this.text.anchor = TextAnchor.MiddleLeft;
        this.text.Update();

        Vector3 vPos = Vector3.zero;
        vPos.z = -0.001f;

        // Selection notifications from children are parsed with the wrapped item's selection
        // callbacks and its own game object, not the child's.
        item.selectable.onChildrenNotify += delegate (syvelinSelectionManager.SelectionData oData)
        {
            //do not trigger inherits method
            this._base.item.selectionCallbacks.Parse(oData, this._base.item.gameObject);
        };

        //label
        this._list = syvelin.Unity.Gui.System.CreateList();
        // The list gets no texture, skin colour C, no outline, uncentred items and the form's
        // current layer; later layer changes reach it through onLayerChanged.
        this._list.item.name = "_list";
        this._list.item.transform.parent = this._base.item.transform;
        this._list.item.mesh.texture = null;
        this._list.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        this._list.item.mesh.Update();
        this._list.text.text = "";
        this._list.text.Update();
        this._list.outline = false;
        this._list.item.layer = this._base.item.layer;
        this._list.centerItems = false;
        this._list.Update();

        this._button1 = syvelin.Unity.Gui.System.CreateButton();
        this._button1.item.name = "_button1";
        this._button1.item.transform.parent = this._base.item.transform;
        // The Selected state uses skin colour A and every other state uses colour C. Each button
        // repeats this pattern.
        this._button1.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                this._button1.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            else
            {
                this._button1.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
            return;
        };
        // Forwards the click with the form, not the button, as sender; nothing happens while the
        // form's event is null.
        this._button1.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
        {
            if(this._onButton1Clicked != null)
            {
                this._onButton1Clicked(this);
            }
            return;
        };
        // Starting colour matches the non-Selected state, so the button has it before any gfx
        // state callback has run.
        this._button1.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        this._button1.item.mesh.texture = null;

        // The second and third buttons repeat the first button's setup with their own names and
        // events.
        this._button2 = syvelin.Unity.Gui.System.CreateButton();
        this._button2.item.name = "_button2";
        this._button2.item.transform.parent = this._base.item.transform;
        this._button2.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                this._button2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            else
            {
                this._button2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
            return;
        };
        this._button2.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
        {
            if (this._onButton2Clicked != null)
            {
                this._onButton2Clicked(this);
            }
            return;
        };
        this._button2.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        this._button2.item.mesh.texture = null;

        this._button3 = syvelin.Unity.Gui.System.CreateButton();
        this._button3.item.name = "_button3";
        this._button3.item.transform.parent = this._base.item.transform;
        this._button3.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                this._button3.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            else
            {
                this._button3.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
            return;
        };
        this._button3.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
        {
            if (this._onButton3Clicked != null)
            {
                this._onButton3Clicked(this);
            }
            return;
        };
        this._button3.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        this._button3.item.mesh.texture = null;

        // Stored only after all children exist; zHeight adds this -0.001 to the wrapped
        // controller's height.
        this._zHeight = vPos.z;
    }

    public void
    onDestroy()
    {
        // Teardown is passed to the wrapped controller only.
        this._base.onDestroy();
    }
	#endregion

	#region callback
	private void
	onScreenChanged(float w, float h)
	{
        this.update_presentation();
    }

    private void
    onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Chained assignment gives all four children the item's new layer; previousLayer is not
        // read.
        this._button1.item.layer = this._button2.item.layer = this._button3.item.layer = this._list.item.layer = oObj.layer;
    }

    private void
    onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        this.update_presentation();
    }

    private void
    onTransparencyChanged(float transparency)
    {
        // Chained assignment gives all four children the same transparency value.
        this._button1.item.transparency = this._button2.item.transparency = this._button3.item.transparency = this._list.item.transparency = transparency;
    }

    private void
    onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
        // Returns at once, so gfx state changes of the wrapped button leave the children
        // untouched.
        return;
    }
    #endregion

    #region aux_methods
    /// <summary>
    /// Row height comes from CalculateHeightRow(0) and the width is split by the number of active
    /// buttons. Each button's y is -(form height - row height). Example: with a 300x200 form, a row
    /// height of 30 and all three buttons active, each button is 100 wide at x 0, 100 and 200 and y
    /// -170, and the list becomes 300x170.
    /// </summary>
    private void update_presentation()
    {
        float width = this._base.item.size.x / 3.0f;
        float height = msUtility.CalculateHeightRow(0.0f);
        // With no active button the list takes the full form height; otherwise it leaves room for
        // the button row.
        float listHeight = ((this._button1.item.isActive == false) && (this._button2.item.isActive == false) && (this._button3.item.isActive == false)) ? this._base.item.size.y : (this._base.item.size.y - height);

        if((this._button1.item.isActive == true) && 
            (this._button2.item.isActive == true) && 
            (this._button3.item.isActive == true))
        {
            this._button1.item.size = new Vector3(width, height);
            this._button1.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button1.item.size.y), -0.01f);

            this._button2.item.size = new Vector3(width, height);
            this._button2.item.transform.localPosition = new Vector3(this._button1.item.transform.localPosition.x + this._button1.item.size.x, -(this._base.item.size.y - this._button2.item.size.y), -0.01f);

            this._button3.item.size = new Vector3(width, height);
            this._button3.item.transform.localPosition = new Vector3(this._button2.item.transform.localPosition.x + this._button2.item.size.x , -(this._base.item.size.y - this._button3.item.size.y), -0.01f);

        }
        else if((this._button1.item.isActive == true) &&
            (this._button2.item.isActive == true) &&
            (this._button3.item.isActive == false))
        {
            // With two active buttons each one takes half the width; the inactive third is still
            // sized and lands at x = 2 * width, which is the form's right edge.
            width = this._base.item.size.x / 2.0f;

            this._button1.item.size = new Vector3(width, height);
            this._button1.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button1.item.size.y), -0.01f);

            this._button2.item.size = new Vector3(width, height);
            this._button2.item.transform.localPosition = new Vector3(this._button1.item.transform.localPosition.x + this._button1.item.size.x, -(this._base.item.size.y - this._button2.item.size.y), -0.01f);

            this._button3.item.size = new Vector3(width, height);
            this._button3.item.transform.localPosition = new Vector3(this._button2.item.transform.localPosition.x + this._button2.item.size.x, -(this._base.item.size.y - this._button3.item.size.y), -0.01f);
        }
        else if ((this._button1.item.isActive == false) &&
            (this._button2.item.isActive == true) &&
            (this._button3.item.isActive == true))
        {
            // Button1 is inactive, so button2 starts at x 0 and button3 follows it; button1 is
            // also placed at x 0.
            width = this._base.item.size.x / 2.0f;

            this._button1.item.size = new Vector3(width, height);
            this._button1.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button1.item.size.y), -0.01f);

            this._button2.item.size = new Vector3(width, height);
            this._button2.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button2.item.size.y), -0.01f);

            this._button3.item.size = new Vector3(width, height);
            this._button3.item.transform.localPosition = new Vector3(this._button2.item.transform.localPosition.x + this._button2.item.size.x, -(this._base.item.size.y - this._button3.item.size.y), -0.01f);
        }
        else if ((this._button1.item.isActive == true) &&
            (this._button2.item.isActive == false) &&
            (this._button3.item.isActive == true))
        {
            // Button2 is inactive, so button3 is placed at button1.x plus one width, right after
            // button1. On a 300-wide form that gives x 0 and 150, and button2 shares button3's x.
            width = this._base.item.size.x / 2.0f;

            this._button1.item.size = new Vector3(width, height);
            this._button1.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button1.item.size.y), -0.01f);

            this._button2.item.size = new Vector3(width, height);
            this._button2.item.transform.localPosition = new Vector3(this._button1.item.transform.localPosition.x + this._button1.item.size.x, -(this._base.item.size.y - this._button2.item.size.y), -0.01f);

            this._button3.item.size = new Vector3(width, height);
            this._button3.item.transform.localPosition = new Vector3(this._button1.item.transform.localPosition.x + this._button2.item.size.x, -(this._base.item.size.y - this._button3.item.size.y), -0.01f);
        }
        else if ((this._button1.item.isActive == true) &&
            (this._button2.item.isActive == false) &&
            (this._button3.item.isActive == false))
        {
            // A single active button spans the full form width; the inactive ones get the same
            // size and are placed further right at multiples of that width.
            width = (this._base.item.size.x);

            this._button1.item.size = new Vector3(width, height);
            this._button1.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button1.item.size.y), -0.01f);

            this._button2.item.size = new Vector3(width, height);
            this._button2.item.transform.localPosition = new Vector3(this._button1.item.transform.localPosition.x + this._button1.item.size.x, -(this._base.item.size.y - this._button2.item.size.y), -0.01f);

            this._button3.item.size = new Vector3(width, height);
            this._button3.item.transform.localPosition = new Vector3(this._button2.item.transform.localPosition.x + this._button2.item.size.x, -(this._base.item.size.y - this._button3.item.size.y), -0.01f);
        }
        else if ((this._button1.item.isActive == false) &&
            (this._button2.item.isActive == true) &&
            (this._button3.item.isActive == false))
        {
            // Only button2 is active, so it sits at x 0 with full width.
            width = (this._base.item.size.x);

            this._button1.item.size = new Vector3(width, height);
            this._button1.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button1.item.size.y), -0.01f);

            this._button2.item.size = new Vector3(width, height);
            this._button2.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button2.item.size.y), -0.01f);

            this._button3.item.size = new Vector3(width, height);
            this._button3.item.transform.localPosition = new Vector3(this._button2.item.transform.localPosition.x + this._button2.item.size.x, -(this._base.item.size.y - this._button3.item.size.y), -0.01f);
        }
        else if ((this._button1.item.isActive == false) &&
            (this._button2.item.isActive == false) &&
            (this._button3.item.isActive == true))
        {
            // Only button3 is active, so it sits at x 0 with full width.
            width = (this._base.item.size.x);

            this._button1.item.size = new Vector3(width, height);
            this._button1.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button1.item.size.y), -0.01f);

            this._button2.item.size = new Vector3(width, height);
            this._button2.item.transform.localPosition = new Vector3(this._button1.item.transform.localPosition.x + this._button1.item.size.x, -(this._base.item.size.y - this._button2.item.size.y), -0.01f);

            this._button3.item.size = new Vector3(width, height);
            this._button3.item.transform.localPosition = new Vector3(0.0f, -(this._base.item.size.y - this._button3.item.size.y), -0.01f);
        }

        // Font sizes come from the sizes just set, so this must follow the branches. When no
        // button is active, no branch matches and the previous sizes are reused.
        this._button1.text.fontSize = msUtility.CalculateFontSize(this._button1.item.size, msUtility.EFontSize.medium, 1.0f);
        this._button2.text.fontSize = msUtility.CalculateFontSize(this._button2.item.size, msUtility.EFontSize.medium, 1.0f);
        this._button3.text.fontSize = msUtility.CalculateFontSize(this._button3.item.size, msUtility.EFontSize.medium, 1.0f);

        this._button1.text.Update();
        this._button2.text.Update();
        this._button3.text.Update();

        // The list spans the form width at y 0; its x expression is always 0 because the list
        // width equals the form width.
        this._list.item.size = new Vector3(this._base.item.size.x, listHeight);
        this._list.item.transform.localPosition = new Vector3((this._base.item.size.x - this._list.item.size.x)/2.0f, 0.0f, -0.001f);
        // The list's items are reordered after the resize, then the list is refreshed.
        this._list.Reorder(true);
        this._list.Update();
    }

    /// <summary>
    /// A null or empty text deactivates that button, and any other text activates it and replaces
    /// its label. The layout is then redone, so the widths follow the new set of active buttons.
    /// </summary>
    public void
    SetButtons(string button1Text, string button2Text, string button3Text)
    {
        if (string.IsNullOrEmpty(button1Text) == false)
        {
            this._button1.item.isActive = true;
            this._button1.text.text = button1Text;
            this._button1.text.overflow = false;
            this._button1.text.Update();
        }
        else
        {
            this._button1.item.isActive = false;
        }

        if (string.IsNullOrEmpty(button2Text) == false)
        {
            this._button2.item.isActive = true;
            this._button2.text.text = button2Text;
            this._button2.text.overflow = false;
            this._button2.text.Update();
        }
        else
        {
            this._button2.item.isActive = false;
        }

        if (string.IsNullOrEmpty(button3Text) == false)
        {
            this._button3.item.isActive = true;
            this._button3.text.text = button3Text;
            this._button3.text.overflow = false;
            this._button3.text.Update();
        }
        else
        {
            this._button3.item.isActive = false;
        }

        this.update_presentation();
    }

    public void
    addItemToList(syvelinIGui3dBaseController item)
    {
        // The item goes into the inner list, and the layout is rerun straight away so the list is
        // refreshed.
        this._list.AddItem(item, null, false);
        this.update_presentation();
    }
    #endregion

    #region var
    /// <summary>
    /// Null until onAwake creates the list and buttons; SetButtons, addItemToList and
    /// update_presentation need them.
    /// </summary>
    private syvelinIGui3dListProController _list = null;
    private syvelinIGui3dButtonProController _button1 = null;
    private syvelinIGui3dButtonProController _button2 = null;
    private syvelinIGui3dButtonProController _button3 = null;
	/// <summary>
	/// Created with the form; supplies item, text and the base of zHeight.
	/// </summary>
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	private syvelinGui3dEveFormProControllerEvent _onButton1Clicked = null;
    private syvelinGui3dEveFormProControllerEvent _onButton2Clicked = null;
    private syvelinGui3dEveFormProControllerEvent _onButton3Clicked = null;
    /// <summary>
    /// Set to -0.001 at the end of onAwake.
    /// </summary>
    private float _zHeight = 0.0f;
    #endregion
}
