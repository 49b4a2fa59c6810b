/*
 * Builds and runs a 3D weekly temperature-schedule widget with a day selector, a footer bar
 * holding switch, copy, paste and edit buttons, and a vertical list of 24 hour sliders. The
 * schedule is kept as seven rows of 24 floats in chrValues. Picking a day reloads the sliders from
 * that day's row, and releasing a slider writes its rounded value back into the current day's row.
 * SetValue(float[]) loads a flat day-major array and GetTemperaturesValue flattens the rows back
 * out; copy and paste exchange that array through msUtility.chronotermostatCopy. onAwake must run
 * before Update, SetIcon or either SetValue, because those use the children it creates.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace syvelin.Unity.Gui {
  /**
  * \brief Controller class.
  */
  public class syvelinGui3dEveChronothermostatProController : syvelinIGui3dEveChronothermostatProController, syvelinIGui3dBaseController {
    /// <summary>
    /// Supplies this widget's own item, text and base z height; the base properties below forward
    /// to it, and every child is parented under its transform.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dEveDaysProController _days;
    private syvelinIGui3dButtonProController _containerSwitch;
    private syvelinIGui3dButtonProController _copyButton;
    private syvelinIGui3dButtonProController _pasteButton;
    private syvelinIGui3dButtonProController _editButton;
    private syvelinIGui3dButtonProController _switch;
    private syvelinIGui3dListProController _list;
    /// <summary>
    /// On/off flag flipped by the switch button or set by SetValue(bool); it decides whether the
    /// switch shows the selected or the normal icon.
    /// </summary>
    private bool switchState;
    /// <summary>
    /// One float[24] per day, indexed day 0..6 then hour 0..23. The capacity of 7 only
    /// preallocates, so the list has no rows until SetValue(float[]) adds them, and code that
    /// indexes it needs that call first.
    /// </summary>
    private List<float[]> chrValues = new List<float[]>(7);

    /// <summary>
    /// Day whose row the sliders show; slider releases write into chrValues[currentDay], and
    /// SetValue(float[]) pushes only this day's values into the sliders.
    /// </summary>
    private int currentDay;
    private syvelinGui3dEveChronothermostatTemperaturesChangeProEvent _onTemperaturesChangeCallback;
    private syvelinGui3dEveChronothermostatTemperatureChangeProEvent _onTemperatureChangeCallback;
    private syvelinGui3dEveChronothermostatStateChangeProEvent _onStateChangeCallback;
    /// <summary>
    /// With the defaults, each slider runs from 0 to 1 in steps of 0.1; onAwake copies these limits
    /// onto each slider as it creates it.
    /// </summary>
    private float _valueMin = 0f;
    private float _valueMax = 1f;
    private float _valueStep = 0.1f;
    /// <summary>
    /// Depth offset added to the base z height. onAwake sets it from pos.z, which ends at -0.006.
    /// </summary>
    private float _zHeight = 0.0f;
    /// <summary>
    /// Icons start as empty models until SetIcon replaces them.
    /// </summary>
    private IconModel _iconEdit = new IconModel();
    private IconModel _iconCopy = new IconModel();
    private IconModel _iconPaste = new IconModel();
    private IconModel _iconSwitch = new IconModel();

    //=============================================================================================================
    // PROPERTIES
    //=============================================================================================================
    public syvelinGui3dEveChronothermostatTemperaturesChangeProEvent onTemperaturesChangeCallback {
      get { return _onTemperaturesChangeCallback; }
      set { _onTemperaturesChangeCallback = value; }
    }
    
    public syvelinGui3dEveChronothermostatTemperatureChangeProEvent onTemperatureChangeCallback {
      get { return _onTemperatureChangeCallback; }
      set { _onTemperatureChangeCallback = value; }
    }

    public syvelinGui3dEveChronothermostatStateChangeProEvent onStateChangeCallback {
      get { return _onStateChangeCallback; }
      set { _onStateChangeCallback = value; }
    }

    /// <summary>
    /// The setter pushes all three limits, not only the minimum, to every slider already in the
    /// list. Before onAwake _list is null, so only the field changes and onAwake applies it later.
    /// onAwake fills the list only with chronothermostat sliders, and the cast depends on that.
    /// </summary>
    public float valueMin {
      get { return _valueMin; }
      set { 
        _valueMin = value;
        if(_list!=null && _list.children.Count > 0) {
          foreach(syvelinIGui3dBaseController child in _list.children) {
            syvelinIGui3dSliderProController slider = (child as syvelinIGui3dEveChronothermostatSliderProController).Slider;
            slider.min = _valueMin;
            slider.max = _valueMax;
            slider.step = _valueStep;
          }
        }
      }
    }

    /// <summary>
    /// Like valueMin, this rewrites min, max and step on every existing slider.
    /// </summary>
    public float valueMax {
      get { return _valueMax; }
      set { 
        _valueMax = value;
        if(_list!=null && _list.children.Count > 0) {
          foreach(syvelinIGui3dBaseController child in _list.children) {
            syvelinIGui3dSliderProController slider = (child as syvelinIGui3dEveChronothermostatSliderProController).Slider;
            slider.min = _valueMin;
            slider.max = _valueMax;
            slider.step = _valueStep;
          }
        }
      }
    }

    /// <summary>
    /// Like valueMin, this rewrites min, max and step on every existing slider.
    /// </summary>
    public float valueStep {
      get { return _valueStep; }
      set { 
        _valueStep = value;
        if(_list!=null && _list.children.Count > 0) {
          foreach(syvelinIGui3dBaseController child in _list.children) {
            syvelinIGui3dSliderProController slider = (child as syvelinIGui3dEveChronothermostatSliderProController).Slider;
            slider.min = _valueMin;
            slider.max = _valueMax;
            slider.step = _valueStep;
          }
        }
      }
    }

    //=============================================================================================================
    // BASE PROPERTIES
    //=============================================================================================================
    /**
    * \brief Property that returns the base item of the object
    */
    public syvelinIGui3dItem item {
      get { return _base.item; }
    }

    /**
    * \brief Property that returns the base text of the object
    */
    public syvelinIGui3dMeshText text {
      get { return _base.text; }
    }

    /**
    * \brief Z height offset from zero from "nodes" system.
    */
    public float zHeight {
      // Worked example: with a base z height of 0, this returns 0 + (-0.006) = -0.006 once onAwake
      // has run.
      get { return _base.zHeight + _zHeight; }
    }

    /**
    * \brief Property that returns the text content.
    */
    public string label {
      // onAwake sets the base text to an empty string, so this reads "" until it is assigned.
      get { return _base.text.text; }
      set { _base.text.text = value; }
    }

    
    /**
    * \brief Method executed in the main thread that updates the status settings.
    */
    public void Update() {
      // Runs the base update first and then recomputes the whole layout on every call.
      _base.Update();
      update_presentation();
    }


    //=============================================================================================================
    // CTOR
    //=============================================================================================================
    /**
    * \brief Method called to initialize the object
    */
    public void onAwake( MonoBehaviour behaviour ) {
      // The base must wake first, because item and text below come from it and the callbacks are
      // attached to its item.
      _base.onAwake( behaviour );

      // Base
      _base.onGfxStateCallback += onGfxState;

      // Item Modifications
      item.onScreenChangedCallback+=onScreenChanged;
      // These item callbacks keep the children's layer, transparency and layout in step with the
      // base item.
      item.onLayerChangedCallback+=onLayerChanged;
      item.onSizeChangedCallback+=onSizeChanged;
      item.onTransparencyCallback += onTransparencyChanged;
      _base.text.text = "";
      _base.item.name = "eveChronothermostat";
      Vector3 pos = Vector3.zero;

      // pos.z is a depth counter. It is set to -0.002 here, then decreased by 0.001 after each of
      // the four buttons, ending at -0.006, which becomes _zHeight.
      pos.z = -0.001f; pos.z-=0.001f;
      // Days
      _days = msFactory.CreateDay();
      _days.item.transform.parent = _base.item.transform;
      _days.item.transform.localPosition = new Vector3(0, 0, -0.006f);
      // When a day is picked, the sliders reload from that day's row before currentDay moves to
      // it. RefreshSliders reads chrValues[day], so it relies on SetValue(float[]) having filled
      // the rows.
      _days.onDayChangeCallback = (sender) => {
        RefreshSliders(sender.selectedDay);
        currentDay = sender.selectedDay;
      };

      _days.onDaysChangeCallback = (syvelinIGui3dEveDaysProController sender) => {
      };

      // The button is the background container
      _containerSwitch = syvelin.Unity.Gui.System.CreateButton();
      _containerSwitch.item.transform.parent = _base.item.transform;
      _containerSwitch.item.transform.localPosition = new Vector3(_containerSwitch.item.transform.localPosition.x,_containerSwitch.item.transform.localPosition.y,-0.005f);
      _containerSwitch.item.mesh.texture = null;
      _containerSwitch.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
      _containerSwitch.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {};
      _containerSwitch.item.name = "_containerSwitch";
      _containerSwitch.text.text = "";
      // Switch button
      _switch = syvelin.Unity.Gui.System.CreateButton();
      _switch.item.transform.parent = _containerSwitch.item.transform;
      _switch.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x,_switch.item.transform.localPosition.y,_containerSwitch.item.transform.localPosition.z-0.001f);
      _switch.toggle = true;
      _switch.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {};
      // A click flips switchState and fires the state callback before the icon changes, so a
      // listener calling GetStateValue sees the new state. Unlike SetValue(bool), this handler
      // leaves the slider fill colors as they are.
      _switch.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
        switchState = !switchState;
        if(_onStateChangeCallback!=null) _onStateChangeCallback(this);
        if(switchState) {
          _switch.item.mesh.texture = _iconSwitch.IconSelected;
          _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
          _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
          _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
          _switch.item.mesh.Update();
        }
        else {
          _switch.item.mesh.texture = _iconSwitch.Icon;
          _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
          _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
          _switch.item.mesh.color = _iconSwitch.IconTextureColor;
          _switch.item.mesh.Update();
        }
      };
      pos.z+=-0.001f; 
      _switch.item.name = "buttomContainer";
      _switch.text.text = "";
      _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
      // The Vector4 from the skin's icon atlas holds the region size in x,y and its offset in z,w,
      // as the next two lines unpack. The "circle" region is the switch's look until SetIcon or a
      // click replaces it.
      Vector4 v = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
      _switch.item.mesh.textureSize = new Vector2(v.x, v.y);
      _switch.item.mesh.textureOffset = new Vector2(v.z, v.w);
      _switch.item.mesh.color = Color.white;
      _switch.toggle = true;

      // Copy Buttom
      _copyButton = syvelin.Unity.Gui.System.CreateButton();
      _copyButton.item.transform.parent = _containerSwitch.item.transform;
      _copyButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x,_switch.item.transform.localPosition.y,_containerSwitch.item.transform.localPosition.z-0.001f);
      _copyButton.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {};
      // The press handler swaps in the selection color and the release handler restores the icon's
      // own color, which gives visual feedback while the button is held.
      _copyButton.onDownCallback += (syvelinIGui3dButtonProController sender) => {
        _copyButton.item.mesh.texture = _iconCopy.Icon;
        _copyButton.item.mesh.textureSize = _iconCopy.IconTextureSize;
        _copyButton.item.mesh.textureOffset = _iconCopy.IconTextureOffset;
        _copyButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        _copyButton.item.mesh.Update();
      };
      _copyButton.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
        // Copies the flattened 168-value schedule into the shared msUtility buffer, where any
        // instance's paste button can read it.
        msUtility.chronotermostatCopy = GetTemperaturesValue();
      };
      _copyButton.onUpCallback += (syvelinIGui3dButtonProController sender) => {
        _copyButton.item.mesh.texture = _iconCopy.Icon;
        _copyButton.item.mesh.textureSize = _iconCopy.IconTextureSize;
        _copyButton.item.mesh.textureOffset = _iconCopy.IconTextureOffset;
        _copyButton.item.mesh.color = _iconCopy.IconTextureColor;
        _copyButton.item.mesh.Update();
      };
      pos.z+=-0.001f;
      _copyButton.item.name = "copyButton";
      _copyButton.text.text = "";
      _copyButton.item.mesh.color = Color.white;
      _copyButton.item.mesh.scale = new Vector3(0.7f,0.7f);

      // Paste Buttom
      _pasteButton = syvelin.Unity.Gui.System.CreateButton();
      _pasteButton.item.transform.parent = _containerSwitch.item.transform;
      _pasteButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x,_switch.item.transform.localPosition.y,_containerSwitch.item.transform.localPosition.z-0.001f);
      _pasteButton.item.mesh.scale = new Vector3(0.7f,0.7f);
      _pasteButton.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {};
      _pasteButton.onDownCallback += (syvelinIGui3dButtonProController sender) => {
        _pasteButton.item.mesh.texture = _iconPaste.Icon;
        _pasteButton.item.mesh.textureSize = _iconPaste.IconTextureSize;
        _pasteButton.item.mesh.textureOffset = _iconPaste.IconTextureOffset;
        _pasteButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        _pasteButton.item.mesh.Update();
      };
      // An empty copy buffer leaves the schedule unchanged. A non-empty one is loaded through
      // SetValue, which also fires the temperatures callback.
      _pasteButton.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
        if(msUtility.chronotermostatCopy.Length!=0) {
          SetValue(msUtility.chronotermostatCopy);
        }
      };
      _pasteButton.onUpCallback += (syvelinIGui3dButtonProController sender) => {
        _pasteButton.item.mesh.texture = _iconPaste.Icon;
        _pasteButton.item.mesh.textureSize = _iconPaste.IconTextureSize;
        _pasteButton.item.mesh.textureOffset = _iconPaste.IconTextureOffset;
        _pasteButton.item.mesh.color = _iconPaste.IconTextureColor;
        _pasteButton.item.mesh.Update();
      };
      pos.z+=-0.001f;
      _pasteButton.item.name = "pasteButton";
      _pasteButton.text.text = "";
      _pasteButton.item.mesh.color = Color.white;

      // Edit Button
      _editButton = syvelin.Unity.Gui.System.CreateButton();
      _editButton.item.transform.parent = _containerSwitch.item.transform;
      _editButton.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x,_switch.item.transform.localPosition.y,_containerSwitch.item.transform.localPosition.z-0.001f);
      _editButton.onGfxStateCallback = (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {};
      // The first click enters the days' edit mode and highlights the button. The second click
      // builds a full 168-value array and leaves edit mode. Worked example: with days 0 and 2
      // selected, entries 0..23 and 48..71 take the current slider values, and every other entry
      // keeps its chrValues value. The array goes through SetValue, then the days selector is
      // returned to currentDay.
      _editButton.onClickedCallback = (syvelinIGui3dButtonProController sender) => {
        if(_days.editMode) {
          _editButton.item.mesh.color = Color.white;
          float[] value = new float[24*7];
          // apply changes to selected days
          for(int d=0; d<7; d++) {
            if(_days.GetSelectedDayList.Contains(d)) {
              for(int i=0; i<24; i++) {
                value[d*24+i] = (_list.children[i] as syvelinIGui3dEveChronothermostatSliderProController).Slider.value;
              }
            }
            else {
              for(int i=0; i<24; i++) {
                value[d*24+i] = chrValues[d][i];
              }
            }
          }

          SetValue(value);
          _days.editMode = false;
          _days.selectedDay = currentDay;
        }
        else {
          _days.editMode = true;
          _editButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        }
      };
      pos.z+=-0.001f;
      _editButton.item.name = "editButton";
      _editButton.text.text = "";
      _editButton.item.mesh.color = Color.white;
      _editButton.item.mesh.scale = new Vector3(0.7f,0.7f);

      // List of lists
      _list = syvelin.Unity.Gui.System.CreateList();
      _list.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
      _list.horizontal = false;
      _list.scrollBar.item.isActive = true;
      _list.outline = false;
      _list.item.name = "list";
      _list.item.transform.parent = _base.item.transform;
      _list.item.transform.localPosition = new Vector3(pos.x,pos.y,-0.001f);
      _list.item.selectable.parentNotify = false;
      
      string hourLabel = "";
      // Sliders
      for(int i=0; i<24; i++) {
        syvelinIGui3dEveChronothermostatSliderProController slider = msFactory.CreateChronothermostatSlider();
        // Hours below 10 get a leading zero, so hour 7 is labelled "07" and hour 15 is labelled
        // "15". TimeSpan.FromHours(i).Hours equals i for 0..23.
        if(i < 10) {
          hourLabel = "0";
          hourLabel += TimeSpan.FromHours(i).Hours.ToString();
        }
        else {
          hourLabel = TimeSpan.FromHours(i).Hours.ToString();
        }
        // Time structure
        slider.text.text = hourLabel;
        // Slider limit values
        slider.Slider.min = _valueMin;
        slider.Slider.max = _valueMax;
        slider.Slider.step = _valueStep;
        // sliderID is the hour index the release handler uses to address chrValues.
        slider.sliderID = i;
        // Slider callback
        slider.Slider.handler.onUpCallback = (syvelinIGui3dButtonProController sender) => {
          // Update the value into the values array
          chrValues[currentDay][slider.sliderID] = (float)msUtility.RoundWithStep(slider.Slider.value, slider.Slider.step, 1);
          if(_onTemperatureChangeCallback!=null) 
            _onTemperatureChangeCallback(this, currentDay, slider.sliderID, (float)msUtility.RoundWithStep(slider.Slider.value, slider.Slider.step, 1));
        };
        // Sliders are added in hour order 0..23, and RefreshSliders and SetValue rely on that list
        // order matching the hour index.
        _list.AddItem(slider,null,false);
      }

      // Starts on whatever day the selector reports as selected after creation.
      currentDay = _days.selectedDay;
      _zHeight = pos.z;
    }


    /**
    * \brief Method called to freed resources
    */
    public void onDestroy() {
      _base.onDestroy();
    }

    //=============================================================================================================
    // INTERNAL METHODS
    //=============================================================================================================
    private void onScreenChanged( float w, float h ) {
      update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {
      // The chained assignment gives the base, the day selector, the footer, its four buttons and
      // the list the layer that oObj now has.
      _editButton.item.layer =  
        _base.item.layer = 
        _days.item.layer = 
        _containerSwitch.item.layer =
        _copyButton.item.layer = 
        _pasteButton.item.layer = 
        _switch.item.layer = 
        _list.item.layer = oObj.layer;
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
      update_presentation();
    }

    private void onTransparencyChanged( float transparency ) {
      // The chained assignment applies one transparency value to the base and all seven child
      // items.
      _editButton.item.transparency = 
        _base.item.transparency = 
        _days.item.transparency = 
        _containerSwitch.item.transparency =
        _copyButton.item.transparency =
        _pasteButton.item.transparency = 
        _switch.item.transparency = 
        _list.item.transparency = transparency;
    }

    private void onGfxState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) {
    }

    /// <summary>
    /// Lays out the children from the base size, taking row heights from
    /// msUtility.CalculateHeightRow(0). The day strip is half a row high at the top. The footer is
    /// 0.8 of a row high and its y offset is -(base height - footer height), so its top edge meets
    /// the base's bottom. The list fills the height left between the two.
    /// </summary>
    private void update_presentation() {

      // Days
      _days.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0)/2, 0);
      _days.item.transform.localPosition = new Vector3(0, 0, -0.006f);
      _days.Update();

      // Switch container
      _containerSwitch.item.size = new Vector3(_base.item.size.x,msUtility.CalculateHeightRow(0)*0.8f,_base.item.size.z);
      _containerSwitch.item.transform.localPosition = new Vector3(0,-(_base.item.size.y - _containerSwitch.item.size.y),-0.01f);

      // Switch
      _switch.item.size = new Vector3(_containerSwitch.item.size.y,_containerSwitch.item.size.y,_base.item.size.z);
      _switch.item.transform.localPosition = new Vector3((_containerSwitch.item.size.x - _switch.item.size.x)/2,-(_containerSwitch.item.size.y - _switch.item.size.y)/2,_switch.item.transform.localPosition.z);

      // Paste Button
      _pasteButton.item.size = new Vector3(_containerSwitch.item.size.y,_containerSwitch.item.size.y,_base.item.size.z);
      _pasteButton.item.transform.localPosition = new Vector3(_containerSwitch.item.size.x - _pasteButton.item.size.x,0,_switch.item.transform.localPosition.z);

      // Copy Button
      _copyButton.item.size = new Vector3(_containerSwitch.item.size.y,_containerSwitch.item.size.y,_base.item.size.z);
      _copyButton.item.transform.localPosition = new Vector3(_containerSwitch.item.size.x - _pasteButton.item.size.x - _copyButton.item.size.x,0,_switch.item.transform.localPosition.z);

      // Edit Button
      _editButton.item.size = new Vector3(_containerSwitch.item.size.y,_containerSwitch.item.size.y,_base.item.size.z);
      _editButton.item.transform.localPosition = new Vector3(_containerSwitch.item.size.x - _pasteButton.item.size.x - _copyButton.item.size.x - _editButton.item.size.x,0,_switch.item.transform.localPosition.z);

      // List
      _list.item.size = new Vector3(_base.item.size.x,_base.item.size.y - _days.item.size.y - _containerSwitch.item.size.y,_base.item.size.z);
      _list.item.transform.localPosition = new Vector3(0,-_days.item.size.y,_list.item.transform.localPosition.z);

      // Sliders
      int i=0;
      // Each slider is stretched to the list's width and kept at a depth of -0.001 before it
      // updates; the list updates after all its children.
      foreach(syvelinIGui3dBaseController child in _list.children) {
        child.item.size = new Vector3(_list.item.size.x,child.item.size.y,_list.item.size.z);
        child.item.transform.localPosition = new Vector3(child.item.transform.localPosition.x,child.item.transform.localPosition.y,-0.001f);
        i++;
        child.Update();
      }
      _list.Update();
    }

    //=============================================================================================================
    // PUBLIC METHODS
    //=============================================================================================================
    public void SetValue( float[] values ) {
      // Clear values
      chrValues.Clear();      
      // Check if the array is correct
      if(values.Length < (24*7+1)) {
        // Only arrays of at most 168 entries reach this branch. A longer array leaves chrValues
        // cleared with no rows, but the callback below still fires.
        int d=0;
        int h=0;
        // Fill the chronothermostat temperature array
        for(int i=0; i<7; i++) chrValues.Add(new float[24]);
        // Values are read day-major. When h reaches 23, d advances and h is set to -1 so that the
        // following increment returns it to 0. For example, i = 24 gives d = 1, h = 0. A shorter
        // array leaves the remaining hours at 0.
        for(int i=0; i<values.Length; i++) {
          // Get the temperature per hour
          chrValues[d][h] = values[i];
          // Only the displayed day's hours are pushed into the sliders; the other days exist only
          // in chrValues.
          if(d==currentDay) (_list.children[h] as syvelinIGui3dEveChronothermostatSliderProController).Slider.SetValue(values[i]);

          if(h==23) { d++; h=-1; }
          h++;
        }
      }

      // This fires after every call, whether or not any rows were loaded.
      if(_onTemperaturesChangeCallback!=null) _onTemperaturesChangeCallback(this);
    }

    /// <summary>
    /// Sets the state without firing the state callback. Besides the switch icon, it recolors every
    /// slider's filled area: the skin's selection color when on, gray when off.
    /// </summary>
    public void SetValue( bool newState ) {
      switchState = newState;
      if(switchState) {
        _switch.item.mesh.texture = _iconSwitch.IconSelected;
        _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
        _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
        _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
        _switch.item.mesh.Update();
      }
      else {
        _switch.item.mesh.texture = _iconSwitch.Icon;
        _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
        _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
        _switch.item.mesh.color = _iconSwitch.IconTextureColor;
        _switch.item.mesh.Update();
      }
      foreach(syvelinIGui3dEveChronothermostatSliderProController slider in _list.children) {
        if(switchState) slider.Slider.filledAreaColor = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        else slider.Slider.filledAreaColor = Color.gray;
      }
    }

    /// <summary>
    /// Flattens the seven rows into one day-major array of 168 values, growing it by one element
    /// per hour. d is the running output index and h is the hour within the current day, so
    /// value[25] = tue[1]. The method needs chrValues to hold all seven rows.
    /// </summary>
    public float[] GetTemperaturesValue() {
      int d=0;
      int h=0;
      float[] value = new float[0];

      float[] mon = chrValues[0];
      float[] tue = chrValues[1];
      float[] wed = chrValues[2];
      float[] thu = chrValues[3];
      float[] fri = chrValues[4];
      float[] sat = chrValues[5];
      float[] sun = chrValues[6];

      //MON
      for(int i=0; i<24; i++) {
        Array.Resize<float>(ref value, value.Length+1);
        value[d] = mon[h];
        h++; d++;
      }
      //TUE
      h=0;
      for(int i=0; i<24; i++) {
        Array.Resize<float>(ref value, value.Length+1);
        value[d] = tue[h];
        h++; d++;
      }
      //WED
      h=0;
      for(int i=0; i<24; i++) {
        Array.Resize<float>(ref value, value.Length+1);
        value[d] = wed[h];
        h++; d++;
      }
      //THU
      h=0;
      for(int i=0; i<24; i++) {
        Array.Resize<float>(ref value, value.Length+1);
        value[d] = thu[h];
        h++; d++;
      }
      //FRI
      h=0;
      for(int i=0; i<24; i++) {
        Array.Resize<float>(ref value, value.Length+1);
        value[d] = fri[h];
        h++; d++;
      }
      //SAT
      h=0;
      for(int i=0; i<24; i++) {
        Array.Resize<float>(ref value, value.Length+1);
        value[d] = sat[h];
        h++; d++;
      }
      //SUN
      h=0;
      for(int i=0; i<24; i++) {
        Array.Resize<float>(ref value, value.Length+1);
        value[d] = sun[h];
        h++; d++;
      }

      return value;
    }

    public bool GetStateValue() {
      return switchState;
    }

    //=============================================================================================================
    // PRIVATE METHODS
    //=============================================================================================================

    void RefreshSliders(int day) {
      // Copies the day's row onto the sliders in list order, which matches hour order because
      // onAwake adds the hours 0..23 in sequence.
      int i=0;
      foreach(syvelinIGui3dEveChronothermostatSliderProController child in _list.children) {
        child.Slider.SetValue(chrValues[day][i]);
        i++;
      }
    }
       

    /// <summary>
    /// All four icons are stored even when null, but only the non-null ones are applied. The switch
    /// always gets its unselected icon here, whatever switchState holds, until the next click or
    /// SetValue(bool).
    /// </summary>
    public void SetIcon( IconModel iconEdit, IconModel iconCopy, IconModel iconPaste, IconModel iconSwitch ) {
      _iconEdit = iconEdit;
      _iconCopy = iconCopy;
      _iconPaste = iconPaste;
      _iconSwitch = iconSwitch;

      if(iconEdit!=null) {
        _editButton.item.mesh.texture = _iconEdit.Icon;
        _editButton.item.mesh.textureSize = _iconEdit.IconTextureSize;
        _editButton.item.mesh.textureOffset = _iconEdit.IconTextureOffset;
        _editButton.item.mesh.color = _iconEdit.IconTextureColor;
        _editButton.item.mesh.Update();
      }
      if(_iconCopy!=null) {
        _copyButton.item.mesh.texture = _iconCopy.Icon;
        _copyButton.item.mesh.textureSize = _iconCopy.IconTextureSize;
        _copyButton.item.mesh.textureOffset = _iconCopy.IconTextureOffset;
        _copyButton.item.mesh.color = _iconCopy.IconTextureColor;
        _copyButton.item.mesh.Update();
      }
      if(_iconPaste!=null) {
        _pasteButton.item.mesh.texture = _iconPaste.Icon;
        _pasteButton.item.mesh.textureSize = _iconPaste.IconTextureSize;
        _pasteButton.item.mesh.textureOffset = _iconPaste.IconTextureOffset;
        _pasteButton.item.mesh.color = _iconPaste.IconTextureColor;
        _pasteButton.item.mesh.Update();
      }
      if(iconSwitch!=null) {
        _switch.item.mesh.texture = _iconSwitch.Icon;
        _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
        _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
        _switch.item.mesh.color = _iconSwitch.IconTextureColor;
        _switch.item.mesh.Update();
      }
    }
   
  }

} // namespace syvelin.Unity.Gui
