/*
 * Builds a framed panel that places child GUI items at positions and sizes given relative to a
 * canvas. The MonoBehaviour only forwards Awake and OnDestroy to its controller. The controller's
 * onAwake creates three children under a base button: a coloured canvas button, a line border, and
 * a full-size overlay button. update_presentation recomputes their geometry whenever the screen
 * size, item size, canvas settings or read-only flag change, and then rescales every added
 * component. Items added with addItemToList are kept in three parallel lists that share one index
 * and are laid out on the next presentation update.
 */
using System;
using syvelin.Unity;
using System.Collections.Generic;

using UnityEngine;


#region Generic class.
/// <summary>
/// Unity component that owns one controller for its whole lifetime and exposes it only through the
/// read-only syvelinController property.
/// </summary>
public class syvelinGui3dEveMapTemplatePro : MonoBehaviour
{    
    /// <summary>Returns controller interface (Only readonly).</summary>
    public syvelinIGui3dEveMapTemplateProController syvelinController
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
        // The controller already exists because of the field initializer, so onAwake can build the
        // child objects before any other script reads syvelinController.
        _controller.onAwake (this);
    }

    /// <summary>Destroy. Please, don't change the code only re-write in your code.</summary>
    void OnDestroy()
    {
        _controller.onDestroy ();
    }

    private syvelinGui3dEveMapTemplateProController _controller = new syvelinGui3dEveMapTemplateProController();
}
#endregion

#region Class.
/// <summary>
/// Wraps a base button and lays out the canvas, border, overlay and user components on top of it;
/// onAwake must run before any setter here, because most setters call update_presentation, which
/// uses the child objects.
/// </summary>
public class syvelinGui3dEveMapTemplateProController : syvelinIGui3dEveMapTemplateProController
{  
    #region Component declaration.
    // ** COMPONENT.
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dButtonProController _canvas;	
    private syvelinIGui3dButtonProController _overlayButton;	
    private syvelinIGui3dLineBorderProController _lineBorder;	
    /// <summary>
    /// These three lists share one index: entry i of _componentsPosition and _componentsSize
    /// belongs to _components[i]. addItemToList and removeAllItemToList keep them in step.
    /// </summary>
    private List<syvelinIGui3dBaseController> _components = new List<syvelinIGui3dBaseController>();
    private List<Vector3> _componentsPosition = new List<Vector3>();
    private List<Vector3> _componentsSize = new List<Vector3>();
    #endregion

    #region Attribute definition.
    // ** ATTRIBUTE.	
    private float _zHeight = 0f;

    // ** VALUE.	
    private Vector2 _canvasSize = Vector2.one;	
    private Vector2 _canvasPosition = Vector2.one;	
    private Color32 _canvasColor = Color.clear;
    private Color32 _lineColor = Color.gray;
    private bool _roundedCorner = true;	
    private bool _isReadOnly = false;

    // ** EVENT.    
    private syvelinGui3dEveMapTemplateProEvent _onCloseClicked;
    private syvelinGui3dEveMapTemplateProEvent _onOverlayClicked;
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
            // onAwake sets _zHeight to -0.001, so for a base zHeight of 0.5 this returns 0.499.
            return _base.zHeight + _zHeight;
        }
    }

    /// <summary>Setter and getter of label.</summary> 
    /// <param name="value">is the text to send to label.</param>
    public string label
    {    
        set
        {    
            _base.text.text = value;
        }

        get 
        {
            return _base.text.text;
        }
    }
     
    public void Update()
    {     
        // The base is refreshed first so that update_presentation reads its current size.
        _base.Update ();
        update_presentation();
    }

    public Vector2 CanvasSize
    {    
        set
        {
            _canvasSize = value;   
            update_presentation();   
        }

        get 
        {
            return _canvasSize;
        }
    }
    
    public Vector2 CanvasPosition
    {    
        set
        {
            _canvasPosition = value;   
            update_presentation();   
        }

        get 
        {
            return _canvasPosition;
        }
    }
    
    public Color32 CanvasColor
    {    
        set
        {
            _canvasColor = value;   
            update_presentation();   
        }

        get 
        {
            return _canvasColor;
        }
    }
    
    public Color32 BorderColor
    {
        set
        {    
            // Writes straight to the border and redraws it at once; unlike lineColor, it does not
            // update _lineColor.
            _lineBorder.lineColor = value;
            _lineBorder.Update();
        }

        get 
        {
            return _lineBorder.lineColor;
        }
    }
    
    public syvelinGui3dEveMapTemplateProEvent onCloseClicked
    {    
        set
        {
            _onCloseClicked = value;   
        }
        
        get 
        {
            return _onCloseClicked;
        }
    }

    public syvelinGui3dEveMapTemplateProEvent onOverlayClicked
    {    
        set
        {
            _onOverlayClicked = value;   
        }
        
        get 
        {
            return _onOverlayClicked;
        }
    }
    
    public Color32 lineColor
    {
        set
        {    
            // Stores the colour and passes it to the border; the border is only redrawn by the
            // next _lineBorder.Update call, for example from update_presentation.
            _lineColor = value;   
            _lineBorder.lineColor = value;
        }
        
        get 
        {
            return _lineColor;
        }
    }    
          
    public bool roundedCorner
    {    
        set
        {
            _roundedCorner = value;   
            // Switches the rounded corners of both the canvas and the border; update_presentation
            // picks the radius and steps from this flag.
            update_presentation();   
        }

        get 
        {
            return _roundedCorner;
        }
    }
    
    public bool isReadOnly
    {    
        set
        {
            _isReadOnly = value;   
            // Besides controlling the overlay's click event, this flag switches the overlay button
            // on or off in update_presentation.
            update_presentation();   
        }

        get 
        {
            return _isReadOnly;
        }
    }
    
    public syvelinIGui3dButtonProController canvas
    {    
        get
        {
            return _canvas;
        }
    }    
    #endregion

    #region Awake behaviour interface.
    public void onAwake(MonoBehaviour behaviour)
    {     
        _base.onAwake (behaviour);         
        // The base's handler is subscribed here, and update_presentation and the other change
        // handlers are subscribed below, only after _base.onAwake has initialised the base item.
        _base.onGfxStateCallback += onGfxState;

        // The base mesh is made transparent and marked empty. Lines further down reset its colour
        // to white and clear its texture, but they leave the empty flag as it is.
        _base.item.mesh.color = Color.clear;
        _base.item.mesh.isEmpty = true;
        _base.item.mesh.Update();
            
        item.onScreenChangedCallback    += onScreenChanged;
        item.onLayerChangedCallback     += onLayerChanged;
        item.onSizeChangedCallback      += onSizeChanged;
        item.onTransparencyCallback     += onTransparencyChanged;  

        text.text = "";
        text.Update();
        
        item.mesh.color = Color.white;
        item.mesh.texture = null;
        item.mesh.Update();

        Vector3 pos = Vector3.zero;
        pos.z = _base.zHeight + -0.001f;
        // Because pos.z = base + (-0.001), subtracting the base height again leaves _zHeight at
        // -0.001 whatever the base height is.
        _zHeight = pos.z - _base.zHeight;
        
        _canvas = syvelin.Unity.Gui.System.CreateButton();
        _canvas.item.name = "_canvas";					
        // On every button state change this handler puts back the null texture and _canvasColor,
        // so the canvas keeps its chosen colour instead of showing the button's state visuals.
        _canvas.onGfxStateCallback += (a, b) =>
        {
            _canvas.item.mesh.texture = null;
            _canvas.item.mesh.color = _canvasColor;
            _canvas.item.mesh.Update();
        };				
        _canvas.onClickedCallback += (a) => 
        {                      
            // A click on the canvas raises onCloseClicked, with the controller as sender.
            if(_onCloseClicked != null)
            {
                _onCloseClicked(this);
            }  
        };

        _canvas.item.gameObject.transform.parent = _base.item.transform;
        // The canvas keeps its local x and y and moves only in z, to just in front of the base.
        _canvas.item.gameObject.transform.localPosition = new Vector3(_canvas.item.gameObject.transform.localPosition.x, _canvas.item.gameObject.transform.localPosition.y, pos.z);
        _canvas.text.text = "";
        _canvas.item.mesh.texture = null;
        _canvas.item.mesh.color = _canvasColor;
        _canvas.item.mesh.cornerRadius = 0.01f;
        _canvas.item.mesh.cornerResolution = 30;
        _canvas.item.mesh.Update();
        
        // The border is a child of the base and starts with the same 0.01 radius and 30 steps as
        // the canvas corners.
        _lineBorder = syvelin.Unity.Gui.System.CreateLineBorder();
        _lineBorder.item.gameObject.name = "_lineBorder"; 
        _lineBorder.item.gameObject.transform.parent = _base.item.transform;
        _lineBorder.item.gameObject.transform.localPosition = pos;
        _lineBorder.text.text = "";
        _lineBorder.text.Update();
        _lineBorder.lineColor = _lineColor;
        _lineBorder.radius = 0.01f;
        _lineBorder.steps = 30;
        _lineBorder.Update();
        
        _overlayButton = syvelin.Unity.Gui.System.CreateButton();
        _overlayButton.item.name = "_overlayButton";	
        _overlayButton.item.transform.parent = _base.item.transform;
        _overlayButton.onGfxStateCallback += (a, b) => {};				
        // The overlay raises onOverlayClicked only while the panel is read-only.
        _overlayButton.onClickedCallback += (a) => 
        {    
            if(_isReadOnly && _onOverlayClicked != null)
            {
                _onOverlayClicked(this);   
            }
        };
        _overlayButton.item.mesh.isEmpty = true;
        _overlayButton.item.mesh.Update();
        _overlayButton.text.text = "";
        _overlayButton.text.Update();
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

    /// <summary>
    /// Every added component and the canvas follow the layer of the base object. The border and the
    /// overlay button are not moved here.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {                  
        if(_components != null)
        {
            foreach (syvelinIGui3dBaseController item in _components)
            {
                item.item.layer = oObj.layer;      
            }
        }

        _canvas.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {       
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {    
    }
    
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {      
    }
    #endregion

    #region Update presentation interface.
    private void update_presentation()
    {        
        // _canvasSize is a fraction of the camera's pixel size. For example, (0.5, 0.25) on a
        // 1920x1080 camera gives (960, 270) before LetterBox combines it with the base size.
        Vector2 newCanvasSize = new Vector2(_canvasSize.x * syvelin.Unity.Gui.System.mainCamera.pixelSize.x, _canvasSize.y * syvelin.Unity.Gui.System.mainCamera.pixelSize.y);
        _canvas.item.size = syvelinMathUtility.LetterBox(_base.item.size, newCanvasSize);        
        // The canvas is centred inside the base; y is negated because layout runs downward. A
        // 600x300 canvas in an 800x600 base lands at (100, -150).
        _canvas.item.transform.localPosition = new Vector3((_base.item.size.x - _canvas.item.size.x) / 2, -(_base.item.size.y - _canvas.item.size.y) / 2, -0.001f);
        if(_roundedCorner)
        {
            _canvas.item.mesh.cornerRadius = 0.01f;
            _canvas.item.mesh.cornerResolution = 30;
            _lineBorder.radius = 0.01f;
            _lineBorder.steps = 30;
        }
        else
        {     
            _canvas.item.mesh.cornerRadius = 0f;
            _canvas.item.mesh.cornerResolution = 0;
            _lineBorder.radius = 0f;
            _lineBorder.steps = 0;
        }
        _canvas.item.mesh.color = _canvasColor;        		
        _canvas.item.mesh.Update();
        
        // maxZ starts at 0, so it ends as the largest component z, or 0 if that is larger.
        float maxZ = 0f;
        if(_components.Count == _componentsPosition.Count && _components.Count == _componentsPosition.Count)
        {
            for(int i = 0; i < _components.Count; i++)
            {      
                // Component sizes and positions use the same units as CanvasSize, and the factor
                // canvas.size / _canvasSize turns them into canvas units. With _canvasSize.x = 0.5
                // and a canvas width of 600, the factor is 1200, so a width of 0.1 becomes 120.
                _components[i].item.size = new Vector2(_componentsSize[i].x * _canvas.item.size.x / _canvasSize.x, _componentsSize[i].y * _canvas.item.size.y / _canvasSize.y);
                // y is negated so that a positive position moves the component down; z is used as
                // given.
                _components[i].item.transform.localPosition = new Vector3(_componentsPosition[i].x * _canvas.item.size.x / _canvasSize.x, -_componentsPosition[i].y * _canvas.item.size.y / _canvasSize.y, _componentsPosition[i].z);
                if(maxZ < _componentsPosition[i].z)
                {
                    maxZ = _componentsPosition[i].z;
                }
                _components[i].Update();        
            }
        }

        // The border matches the canvas rectangle and sits slightly further forward, at z -0.005.
        _lineBorder.item.size = _canvas.item.size;
        _lineBorder.item.transform.localPosition = new Vector3(_canvas.item.transform.localPosition.x, _canvas.item.transform.localPosition.y, -0.005f);
        _lineBorder.Update();
                       
        _overlayButton.item.size = _base.item.size;
        // The overlay covers the whole base and sits 0.05 from the largest component z, so its z
        // is never above -0.05.
        _overlayButton.item.transform.localPosition = new Vector3(0f, 0f, maxZ - 0.050f);
        _overlayButton.item.gameObject.SetActive(_isReadOnly);
    }
    #endregion

    #region Add item.
    public void addItemToList(syvelinIGui3dBaseController item, Vector3 position, Vector3 size)
    {        
        // A null item is ignored, so nothing is added and the three lists stay the same length.
        if(item != null)
        {  
            // Parenting to the canvas makes the stored position local to the canvas; the actual
            // layout waits for the next update_presentation.
            item.item.transform.parent = _canvas.item.transform;
            _components.Add(item);
            _componentsPosition.Add(position);                
            _componentsSize.Add(size);
        }
    }
    #endregion
    
    #region Remove item.
    /// <summary>
    /// Destroys every added component's GameObject, which Unity performs at the end of the frame,
    /// and then empties all three parallel lists together so that the index pairing survives.
    /// </summary>
    public void removeAllItemToList()
    {        
        foreach (syvelinIGui3dBaseController item in _components)
        {
            UnityEngine.Object.Destroy(item.item.gameObject);
        }
                
        _components.Clear();
        _componentsPosition.Clear();
        _componentsSize.Clear();          
    }
    #endregion
}
#endregion

