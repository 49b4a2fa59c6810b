/*
 * Shows parameter data as a 3D chart. Each frame from the parameter controller is parsed as JSON
 * into a chart that is created in Awake and parented to this object. The chart's size tracks the
 * size of the button on this object, and the button itself serves only as a transparent,
 * non-interactive frame. Incoming data and view callbacks both end in refresh_status, which does
 * nothing while a response is pending and otherwise sets whether the button is active from the
 * view mode and the hide flag.
 */
using syvelin.Unity;
using System;
using syvelin;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinEdenChart : MonoBehaviour {
  /// <summary>
  /// Delivers incoming frames through onDataCallback, which Awake subscribes to
  /// syvelin_eden_OnData.
  /// </summary>
  syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
  /// <summary>
  /// Holds the view mode and the hide and interactive flags that refresh_gui reads.
  /// </summary>
  syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
  public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
  public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

  private syvelinIGui3dButtonController _btn;
  private syvelinIGui3dChartController _chart;
  public syvelinIGui3dChartController syvelinIGui3dChartController { get { return _chart; } }

  /// <summary>
  /// Everything is wired here, so _btn and _chart are null until Awake has run; the button
  /// component must already be on this object.
  /// </summary>
  void Awake() {
    useGUILayout = false;
    _edenController.onDataCallback += syvelin_eden_OnData;
    _btn = GetComponent<syvelinGui3dButton>().syvelinController;
    // The button only provides size and selection, so it takes no input and its mesh is
    // transparent.
    _btn.item.isInteractive = false;
    _btn.item.onSizeChangedCallback += syvelin_on_button_size;
    _btn.item.mesh.isTrasparent = true;

    // The new chart sits at this object's local origin, so it overlaps the button whose size it
    // copies.
    _chart = syvelinGui3dSystem.Create3dChart().syvelinController;
    _chart.item.transform.parent = transform;
    _chart.item.transform.localPosition = new Vector3(0, 0, 0);
    // Drag gestures on the chart are not counted as clicks.
    _chart.item.selectionCallbacks.lostClickIfDragged = true;
    // Turns on parent notification for the button's selectable; the handler below relays those
    // events one level further up.
    _btn.item.selectable.parentNotify = true;
    // Passes selection from the button up to the parent's syvelinSelectable, if the parent has one
    // with a handler; otherwise the event is dropped.
    _btn.item.selectable.onChildrenNotify += delegate(syvelinSelectionManager.SelectionData oData) {
      GameObject oParent = transform.parent != null ? transform.parent.gameObject : null;
      if(oParent!=null) {
        syvelinSelectable oSelectable = oParent.GetComponent<syvelinSelectable>();
        if(oSelectable!=null&&oSelectable.onChildrenNotify!=null)
          oSelectable.onChildrenNotify(oData);
      }
    };
    // A view-parameter change updates the hide and interactive data for that parameter id, then
    // redraws.
    _componentGui.onViewCallback += delegate (uint prmID, object value) {
      _componentGui.SetHideData(prmID,value);
      _componentGui.SetInteractiveData(prmID,value);
      refresh_status();
    };
  }

	// Use this for initialization
	void Start () {
  }
	
	// Update is called once per frame
	void Update () {
  }

  void Destroy() {
  }

  /// <summary>
  /// Copies the button's new size to the chart unchanged, e.g. a button resized to (2,1,0) gives a
  /// chart of (2,1,0).
  /// </summary>
  void syvelin_on_button_size(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize) {
    _chart.item.size = newSize;
  }

  /// <summary>
  /// A frame that fails to read or parse is logged and dropped, so the chart keeps its previous
  /// content; the status is refreshed either way.
  /// </summary>
  void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame) {
    try{
      _chart.BuildFromJsonData(iFrame.GetAsString());
    }
    catch(Exception e) {
      syvelin.Console.WriteLine(e);
    }
    
    refresh_status();
  }

  void waiting_state() {
  }

  /// <summary>
  /// Resets the button to graphic state 0 first, so the state is the same whatever was set before.
  /// </summary>
  void refresh_gui() {
    _btn.item.mesh.SetGraphicState(0);
    switch(_componentGui.viewMode) {
      // Hidden mode always deactivates the button, whatever isHide says.
      case syvelinEEdenConponentGuiViewMode.Hidden: {
        _btn.item.isActive = false;
        return;
      }
    }
    _btn.item.isActive = !_componentGui.isHide;
  }
  /// <summary>
  /// waiting_state is empty in this class, so while a response is pending the display is left as it
  /// is.
  /// </summary>
  void refresh_status() {
    if(_edenController.waitingResponse) {
      waiting_state();
      return;
    }
    refresh_gui();
  }

  /// <summary>
  /// Builds a random column chart with three segments per column. Each column is 1/(2*bars) thick,
  /// e.g. 7 bars gives 1/14, about 0.071. Segment values are drawn between 0.05 and 0.4, on a 0 to
  /// 1 scale.
  /// </summary>
  void demo_ramdom(int bars=7) {
    int[] oBarsCount = new int[bars];
    float[] oThicknessA = new float[bars];
    float[] oThicknessB = new float[bars];

    float[] oColors = new float[] { };
    Color[] oThicknessC = new Color[] { };


    float oBarThick = 1.0f / (float)(bars * 2.0f);
    // Running offset of the first segment of the current column in the flat value and colour
    // arrays.
    int index = 0;

    for(int i = 0; i < bars; ++i) {
      oThicknessA[i] = oThicknessB[i] = oBarThick;

      oBarsCount[i] = 3;
      // The flat arrays grow by this column's segment count before its segments are written.
      System.Array.Resize(ref oColors,oColors.Length+oBarsCount[i]);
      System.Array.Resize(ref oThicknessC,oColors.Length+oBarsCount[i]);
      for(int k = 0; k < oBarsCount[i]; ++k) {
        Color oColor = Color.black;
        switch(k) {
          case 0:
            oColor = Color.green;
            break;
          case 1:
            // Each factor multiplies back to its plain value, so this colour is (1, 0.5, 0, 1).
            oColor = new Color(1f/255f*255f,0.5f/255f*255f,0f,1.0f);
            break;
          case 2:
            oColor = Color.red;
            break;
          case 3:
            oColor = Color.green;
            break;
        }
        oColors[index + k] = syvelinMathUtility.CreateRandom(0.05f,0.4f);
        oThicknessC[index + k] = oColor;
        // All segment colours are drawn at 0.8 alpha.
        oThicknessC[index + k].a = 0.8f;

      }
      index += oBarsCount[i];

    }

    _chart.min = 0.0f;
    _chart.max = 1.0f;
    _chart.meshChart.eType = EChartType.Column;
    _chart.meshChart.SetColumn(bars,oBarsCount,oThicknessA,oThicknessB,oColors,oThicknessC);
    // Black times zero is all zeros, which gives a fully transparent background.
    _chart.backgroundColor = Color.black * 0.0f;

    _chart.meshChart.Update();
    _chart.Update();

  }


}
