/*
 * Shows a scrolling log panel with a row of three toggle and action buttons above a vertical list.
 * onAwake creates the list and the PAUSE, CLEAR and AUTOSCROLL buttons under a base button, and
 * subscribes update_presentation to screen and size changes. addLogToList builds one row per
 * message with alternating background colours. Once the list holds 100 rows it drops the oldest
 * ten before adding the new row, and then relays out every row. The pause toggle reports its state
 * through the onPause and onResume events.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


#region Generic class.
/// <summary>
/// Unity component whose only job is to forward Awake and OnDestroy to the controller it owns.
/// </summary>
public class syvelinGui3dEveMonitorPro : MonoBehaviour
{    
    /// <summary>Returns controller interface (Only readonly).</summary>
    public syvelinIGui3dEveMonitorProController syvelinController
    {    
        get
        {
            return _controller;
        }
    }

    /// <summary>Awake. Please, don't change the code only re-write in your code.</summary>
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake (this);
    }

    /// <summary>Destroy. Please, don't change the code only re-write in your code.</summary>
    void OnDestroy()
    {
        _controller.onDestroy ();
    }

    private syvelinGui3dEveMonitorProController _controller = new syvelinGui3dEveMonitorProController();
}
#endregion

#region Class.
public class syvelinGui3dEveMonitorProController : syvelinIGui3dEveMonitorProController
{
    #region Component declaration.
    // ** COMPONENT.
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dButtonProController _pauseButton;	
    private syvelinIGui3dButtonProController _clearButton;
    private syvelinIGui3dButtonProController _autoScroll;
    private syvelinIGui3dTextProController _searchText;	
    private syvelinIGui3dListProController _list;
    #endregion

    #region Attribute definition.
    // ** ATTRIBUTE.	        
    private double lastIndex = -1;
    /// <summary>
    /// Flips after every added row so that backgrounds alternate between colour A and colour B,
    /// starting with A.
    /// </summary>
    private bool bkgColorA = true;
    private float _zHeight = 0f;

    // ** EVENT.    
    private syvelinGui3dEveMonitorProEvent _onPause;
    private syvelinGui3dEveMonitorProEvent _onResume;
    #endregion
        
    #region Properties interface.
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

    public float zHeight
    {    
        get
        {                                                                                             
            // onAwake stores pos.z in _zHeight, which already includes the base height. With a
            // base of 0.5, _zHeight is 0.499 and this returns 0.999.
            return _base.zHeight + _zHeight;
        }
    }
     
    public void Update()
    {     
        _base.Update ();
        update_presentation();
    }
    
    public syvelinGui3dEveMonitorProEvent onPause
    {    
        set
        {
            _onPause = value;   
        }
        
        get 
        {
            return _onPause;
        }
    }

    public syvelinGui3dEveMonitorProEvent onResume
    {    
        set
        {
            _onResume = value;   
        }
        
        get 
        {
            return _onResume;
        }
    }
    #endregion

    #region Awake behaviour interface.
    public void onAwake(MonoBehaviour behaviour)
    {     
        _base.onAwake (behaviour);     
        _base.onGfxStateCallback += onGfxState;	
        // The background texture is tiled vertically once per row height in update_presentation.
        _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;    
        item.onScreenChangedCallback    += onScreenChanged;
        item.onLayerChangedCallback     += onLayerChanged;
        item.onSizeChangedCallback      += onSizeChanged;
        item.onTransparencyCallback     += onTransparencyChanged;  
        
        text.anchor = TextAnchor.MiddleLeft;
        text.text = "";        
        text.Update();
                
        _list = syvelin.Unity.Gui.System.CreateList();
        _list.item.name = "_list";
        _list.item.transform.parent = _base.item.transform;		            
        // The list scrolls vertically with a visible scroll bar and no border drawn.
        _list.horizontal = false;		   
        _list.scrollable = true;      
        _list.scrollBar.item.isActive = true;
        _list.border.isEmpty = true;
             
        _pauseButton = syvelin.Unity.Gui.System.CreateButton();
        _pauseButton.item.name = "_pauseButton";	
        _pauseButton.item.transform.parent = _base.item.transform;
        // Each button shows the selection colour while it is in the Selected state and colour C
        // otherwise; the other two buttons use the same rule.
        _pauseButton.onGfxStateCallback += (sender, eState) =>
        {
            if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {                
                _pauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;                
            }
            else
            {               
                _pauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
        };
        _pauseButton.item.mesh.texture = null;      
        _pauseButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;        
        _pauseButton.text.text = msUtility.Translate("PAUSE");
        _pauseButton.text.Update();
        // As a toggle, the button's selected state after a click decides which event fires:
        // selected raises onPause, and deselected raises onResume.
        _pauseButton.toggle = true;
        _pauseButton.onClickedCallback += (sender) =>
        {        
            if(sender.selected)
            {
                if(_onPause != null)
                {
                    _onPause(this);
                }
            }
            else
            {         
                if(_onResume != null)
                {
                    _onResume(this);
                }
            }
        };
        
        _clearButton = syvelin.Unity.Gui.System.CreateButton();
        _clearButton.item.name = "_clearButton";	
        _clearButton.item.transform.parent = _base.item.transform;
        _clearButton.onGfxStateCallback += (sender, eState) =>
        {
            if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _clearButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else
            {
                _clearButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
        };
        _clearButton.onClickedCallback += (sender) =>
        {                        
            // Clears every log row from the list. The list layout is not recomputed here.
            _list.RemoveAllItems(true);
        };
        _clearButton.item.mesh.texture = null;        
        _clearButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
        _clearButton.text.text = msUtility.Translate("CLEAR");
        _clearButton.text.Update();
        
        _autoScroll = syvelin.Unity.Gui.System.CreateButton();
        _autoScroll.item.name = "_autoScroll";	
        _autoScroll.item.transform.parent = _base.item.transform;	
        _autoScroll.onGfxStateCallback += (sender, eState) =>
        {            
            if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                _autoScroll.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
            }
            else
            {
                _autoScroll.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
            }
        };				
        _autoScroll.item.mesh.texture = null;      
        _autoScroll.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;     
        // AUTOSCROLL is also a toggle; its state is shown only through the colour handler above.
        _autoScroll.toggle = true;
        _autoScroll.text.text = msUtility.Translate("AUTOSCROLL");
        _autoScroll.text.Update();
        
        Vector3 pos = Vector3.zero;
        pos.z = _base.zHeight + -0.001f;
        // This keeps pos.z, which is the base height minus 0.001, so _zHeight includes the base
        // height itself.
        _zHeight = pos.z;
    }
    #endregion
    
    #region Destroy Behaviour interface.
    public void onDestroy()
    {    
        _base.onDestroy ();     
    }
    #endregion

    #region Events interface.
    private void onScreenChanged(float w, float h)
    {      
        update_presentation();       
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {                
        _autoScroll.item.layer = oObj.layer;  
        _clearButton.item.layer = oObj.layer;      
        // The chained assignment gives both the pause button and the list the base object's layer.
        _pauseButton.item.layer = _list.item.layer = oObj.layer;        
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {        
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {   
        // A transparency change on the base is copied to the three buttons and the list.
        _autoScroll.item.transparency = _clearButton.item.transparency = _pauseButton.item.transparency = _list.item.transparency = transparency;          
    }
    
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {      
    }
    #endregion

    #region Update presentation interface.
    private void update_presentation()
    {        
        // The texture repeats once per row height; a 300-unit base with 20-unit rows gives a
        // texture scale of 15.
        _base.item.mesh.textureSize = new Vector2(1, _base.item.size.y / (msUtility.CalculateHeightRow(0f)));
        _base.item.mesh.Update();
        
        // Each of the three buttons takes a third of the base width and one row of height. They
        // sit side by side at x = 0, w/3 and 2w/3.
        _pauseButton.item.size = new Vector3(_base.item.size.x / 3f, msUtility.CalculateHeightRow(0f));
		_pauseButton.item.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        
        _clearButton.item.size = _pauseButton.item.size;
		_clearButton.item.transform.localPosition = new Vector3(_pauseButton.item.size.x, 0f, -0.1f);
        
        _autoScroll.item.size = _pauseButton.item.size;
		_autoScroll.item.transform.localPosition = new Vector3(_pauseButton.item.size.x * 2f, 0f, -0.1f);
        
        // The list fills the rest of the base height and starts directly below the button row.
        _list.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _pauseButton.item.size.y);
        _list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x) / 2f, -_pauseButton.item.size.y, -0.005f);

		// j starts at -1 and is incremented first, so the first child gets index 0 at y 0. Each
		// row is 1.5 row heights tall, and the rows stack downward.
		int j = -1;
		foreach(syvelinIGui3dBaseController item in _list.children)
        {
			j++;
			item.item.size = new Vector3(_list.item.size.x, (msUtility.CalculateHeightRow(0f) * 1.5f));
            item.item.transform.localPosition = new Vector3(0f, -item.item.size.y * j, -0.001f);
		}

        _list.Update();
    }
    #endregion

    #region Add item.
    public void addLogToList(string text, ELogType logType)
    {                 
    	// Before onAwake has created the list, the message is dropped.
    	if(_list != null)
        {
            try
            {
                lastIndex = lastIndex + 1;
            }
            catch
            {
                lastIndex  = 0;
            }
            
            syvelinIGui3dEveRowUserProController row;
            // The row count is checked for exactly 100. Adding one row per call means that the
            // 101st message first trims the list to 90 and then adds one row, for 91.
            if(_list.children.Count == 100)
    		{            
                // This holds a copy of the live list, so children[i] keeps referring to the
                // original rows while they are removed.
                List<syvelinIGui3dBaseController> children = new List<syvelinIGui3dBaseController>(_list.children);
                   
    			for(int i = 0; i < 10; i++)
                {                                            
                    _list.RemoveItem(children[i], true);
                }
                
                // Reorder runs after the ten removals so that the remaining rows close up before
                // the new one is added.
                _list.Reorder(false);
    		}

            row = msFactory.CreateRowUser("logRow_" + lastIndex);
            // Long messages wrap onto new lines instead of overflowing the row.
            row.text.overflow = false;
            row.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;   
            row.text.text = text;
            row.text.Update();
			row.item.size = new Vector3(_base.item.size.x, (msUtility.CalculateHeightRow(0f) * 1.5f));            
            // The row's texture is tiled once per row height; with rows 1.5 heights tall, this
            // gives a scale of 1.5.
            row.item.mesh.textureSize = new Vector2(1, row.item.size.y / (msUtility.CalculateHeightRow(0f)));
            row.item.mesh.Update();
            if(bkgColorA)
            {
                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA; 
            }
            else
            {
                row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB; 
            }
            bkgColorA = !bkgColorA;
            // The row is added without a reorder, because update_presentation then sets the size
            // and y position of every child.
            _list.AddItem(row, null, false);
            update_presentation();
    	}
    }
    #endregion
}
#endregion

