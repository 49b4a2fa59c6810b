/*
 * Drives a stack of chart meshes and free-floating text labels inside one GUI item, and lets the
 * user pan and zoom the charts horizontally. onAwake builds the base item, a title text, a child
 * container holding every chart and label, an optional mask, and wires selection and manipulator
 * events. BuildFromJsonData turns a JSON description into text labels and one chart per data
 * entry. update_presentation then lays out each chart from its min/max range and stacks charts,
 * labels and title in depth. Most public properties act only on the chart selected by
 * SetCurrentChart, so select a chart before setting min, max, scale or orientation.
 */
using UnityEngine;
using syvelin.Unity;
using System;
using System.Collections.Generic;
using System.Globalization;

public class syvelinGui3dChartProController : syvelinIGui3dChartProController, syvelinIGui3dBaseController {
  private MonoBehaviour              _behaviour           = null;
  private syvelinGui3dItem               _baseItem            = null;
  private syvelinGui3dMeshText           _textItem            = null;
  private syvelinImageManipulatorCallbacks _manipulator = null;

  /// <summary>
  /// When true, BuildFromJsonData skips the "text" array and keeps only data entries typed column,
  /// arealine or line.
  /// </summary>
  private bool                       _doNotBuildMixedLineAndText = false;
  /// <summary>
  /// Gates the three selection handlers wired in onAwake, so while false no pointer input reaches
  /// the manipulator.
  /// </summary>
  private bool                       _isManipulable       = false;
  /// <summary>
  /// Receives the controller and the new visible window whenever update_xmin_xmax sees the window
  /// change.
  /// </summary>
  private syvelinGui3dChartProManipulationEvent _onManipulationCallback = null;
  /// <summary>
  /// Per-chart state. min and max give the value range that update_presentation uses to size and
  /// offset the mesh, and eOrientation chooses between the two layouts there.
  /// </summary>
  private class ChartData {
    public syvelinGui3dMeshChart mesh = null;
    public EChartOrientation eOrientation = EChartOrientation.Horizontal;
    public string name="";
    public float scale = 1.0f;
    public float min = 0.0f;
    public float max = 1.0f;

      /// <summary>
      /// Creates and initialises the chart mesh, parents it under oParent and places it at the
      /// given local position. Callers pass a z that sets the chart's depth.
      /// </summary>
      public ChartData(GameObject oParent, Vector3 position, int stencil) {
        mesh = new syvelinGui3dMeshChart(stencil);
        mesh.Init();
        mesh.color = Color.white;
        mesh.gameObject.transform.parent = oParent.transform;
        mesh.gameObject.transform.localPosition = position;
      }
      /// <summary>
      /// Releases the mesh and destroys its GameObject. The ChartData must not be used afterwards
      /// because mesh is nulled.
      /// </summary>
      public void Term() {
        mesh.Term();
        UnityEngine.Object.Destroy(mesh.gameObject);
        mesh = null;
      }
  };

  /// <summary>
  /// A text label. position is a fraction of the item size, scaled to local units in
  /// update_presentation, and rotation holds Euler angles applied after the label's rotation is
  /// reset.
  /// </summary>
  private class ChartTextData {
    public syvelinGui3dMeshText text = null;
    public Vector3 position = Vector3.zero;
    public Vector3 rotation = Vector3.zero;

      /// <summary>
      /// Sizing the container to the current text bounds lets the label box fit its text rather
      /// than a default size.
      /// </summary>
      public ChartTextData(GameObject oParent, Vector3 vPosition, Vector3 vRotation, int stencil) {
        position = vPosition;
        rotation = vRotation;
        text = new syvelinGui3dMeshText(stencil);
        text.Init();
        text.transform.parent = oParent.transform;
        text.containerSize      = text.textBounds.size;
      }

      /// <summary>
      /// Destroys the label's GameObject and nulls the reference, so this instance cannot be
      /// reused.
      /// </summary>
      public void Term() {
        UnityEngine.Object.Destroy(text.gameObject);
        text = null;
      }
  };

  /// <summary>
  /// Parent of every chart mesh and label. The manipulator moves and scales this object, which is
  /// how panning and zooming reach all charts at once.
  /// </summary>
  private GameObject                            _container           = null;
  /// <summary>
  /// Only created when a non-zero stencil is given; all uses null-check it.
  /// </summary>
  private syvelinGui3dMesh                          _mask                = null;
  /// <summary>
  /// Always holds at least one entry after onAwake, because SetChartsCount never goes below one;
  /// the indexed properties rely on this.
  /// </summary>
  private List<ChartData>                       _charts              = new List<ChartData>();
  private List<ChartTextData>                    _texts              = new List<ChartTextData>();
  /// <summary>
  /// Local z of the frontmost layer (the title text) after the last layout pass.
  /// </summary>
  private float                                 _zHeight             = 0.0f;
  private int                                   _stencil             = 0;

  /// <summary>
  /// Visible horizontal window as fractions of the chart width: 0 and 1 mean the whole chart is
  /// shown.
  /// </summary>
  private float                                 _visibleXmin         = 0.0f;
  private float                                 _visibleXmax         = 1.0f;
  /// <summary>
  /// Index that meshChart, eOrientation, scale, min and max read and write.
  /// </summary>
  private int                                   _currentChart        = 0;

  /// <summary>
  /// Only stores the stencil and creates the manipulator; nothing is usable until onAwake builds
  /// the scene objects.
  /// </summary>
  public syvelinGui3dChartProController(int stencil = 0) {
    _stencil = stencil;
    _manipulator = new syvelinImageManipulatorCallbacks();
  }

  /// <summary>
  /// Order matters here: _baseItem and _container must exist before SetChartsCount, because new
  /// charts are parented to the container and copy the base item's layer. The mask is only added
  /// when the stencil is non-zero.
  /// </summary>
  public void onAwake(MonoBehaviour behaviour) {
    _behaviour = behaviour;
    GameObject container = _behaviour.gameObject;
    //Base Item.
    _baseItem         = new syvelinGui3dItem();
    _baseItem.Init(container, container.GetComponent<BoxCollider>(), this, _stencil);
    _baseItem.mesh.color = Color.clear;
    _baseItem.mesh.Update();
    _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
    _baseItem.onLayerChangedCallback  += new syvelinOnLayerChangedCallback(onLayerChanged);
    _baseItem.onSizeChangedCallback   += new syvelinOnSizeChangedCallback(onSizeChanged);

    //Text item.
    _textItem                       = new syvelinGui3dMeshText(_stencil);
    _textItem.Init();
    _textItem.color                 = syvelinGui3dSystem.fontColor;
    _textItem.gameObject.transform.parent = container.transform;
    // Slightly in front of the base item. update_presentation later replaces this z with one in
    // front of all charts and labels.
    _textItem.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);

    _container = new GameObject("_container");
    _container.transform.parent = container.transform;
    _container.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

    // Selection events and child notifications are both fed to the manipulator, so drags that
    // start on a chart mesh or label still pan the container.
    _baseItem.selectable.onSelectionCallBack += (syvelinSelectionManager.SelectionData oData) => {
        if (_isManipulable == false) {
            return;
        }
        _manipulator.Parse( oData );
    };
    // A click resets the manipulator's gesture state rather than the container transform;
    // ResetManipulator is what restores the transform.
    _baseItem.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) => {
        if (_isManipulable == false) {
            return;
        }
        _manipulator.Reset();
    };
    _baseItem.selectable.onChildrenNotify += (syvelinSelectionManager.SelectionData oData) => {
        if (_isManipulable == false) {
            return;
        }
        _manipulator.Parse( oData );
    };

    // The manipulator acts on _container, so all charts and labels move together.
    _manipulator.Init( _container );
    _manipulator.onStartMoveCallback += delegate ( syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position ) {};
    // Only x follows the drag: y and z are copied back from the container, giving horizontal-only
    // panning. update_xmin_xmax then clamps the position and reports the new window.
    _manipulator.onMoveCallback += delegate ( syvelinImageManipulatorCallbacks sender, Vector3 position ) {
      position.y = _container.transform.position.y;
      position.z = _container.transform.position.z;
      _container.transform.position = position;
      update_xmin_xmax(true);
    };

    // Scale, rotation and position are applied, but y and z of both scale and position are held,
    // so only horizontal zoom and pan take effect. Rotation is passed through unchanged.
    _manipulator.onStartTransformCallback += delegate ( syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position ) {
      localScale.y = _container.transform.localScale.y;
      localScale.z = _container.transform.localScale.z;

      position.y = _container.transform.position.y;
      position.z = _container.transform.position.z;
      _container.transform.localScale = localScale;
      _container.transform.rotation = rot;
      _container.transform.position = position;
      update_xmin_xmax(true);
    };
    // Same handling as the start of a transform: only horizontal scale and position change, and
    // the window is recomputed and dispatched.
    _manipulator.onTransformCallback += delegate ( syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position ) {
      localScale.y = _container.transform.localScale.y;
      localScale.z = _container.transform.localScale.z;

      position.y = _container.transform.position.y;
      position.z = _container.transform.position.z;
      _container.transform.localScale = localScale;
      _container.transform.rotation = rot;
      _container.transform.position = position;
      update_xmin_xmax(true);
    };

    // The mask is sized and positioned in update_presentation.
    if (_stencil != 0) {
      //Mask.
      GameObject goMask = new GameObject( "_mask" );
      _mask = new syvelinGui3dMesh(-1);//Do not set masking, else we would have a very thin border when scaling (due to masking).
      _mask.Init( goMask );
      _mask.gameObject.transform.parent = container.transform;
      _mask.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    }
    // Guarantees one chart exists so the indexed properties work before any data is loaded.
    SetChartsCount( 1 );
    SetCurrentChart( 0 );
  }
  /// <summary>
  /// Terminates every chart, the base item, the mask if present, and every label. Lists are cleared
  /// so their counts drop to zero.
  /// </summary>
  public void onDestroy() {
    for(int i=0; i<_charts.Count; i++) {
      _charts[i].Term();
      _charts[i] = null;
    }
    _charts.Clear();
    _baseItem.Term();
    if (_mask != null) {
      _mask.Term();
    }
    ClearText();
  }
  public void Update() {
    update_presentation();
  }

  /// <summary>
  /// Grows or shrinks _charts to the requested count. New charts are appended and extra charts are
  /// removed from the end, so existing charts at lower indexes keep their data.
  /// </summary>
  public void SetChartsCount(int count) {
    // Zero or negative counts become one, so at least one chart always remains.
    if (count < 2) {
      count = 1;
    }
    if (_charts.Count != count) {

      // Appends charts from the current count up to the target. Each one copies the base item's
      // layer so it renders with the rest of the item.
      if (count > _charts.Count) {
        for(int i=_charts.Count; i<count; i++) {
          // Each chart sits one millimetre further toward negative z than the previous one. Index
          // 0 is at -0.02 and index 2 at -0.022, which keeps overlapping charts from z-fighting.
          ChartData cd = new ChartData( _container, new Vector3(0.0f, 0.0f, -(0.02f+(((float)i)*0.001f)) ), _stencil );
          cd.mesh.gameObject.name += i;
          cd.mesh.gameObject.layer = _baseItem.layer;
          _charts.Add( cd );
        }
      }else{
        // Terminates charts from the last index backwards. Example: 5 charts trimmed to 2 gives
        // trim 3, so indexes 4, 3 and 2 are terminated and then RemoveRange(2, 3) drops them.
        int trim = _charts.Count-count;
        int id = _charts.Count-1;
        for(int i=0; i<trim; i++) {
          _charts[id].Term();
          _charts[id] = null;
          id--;
        }
        _charts.RemoveRange( count, trim );
      }
    }
    // Any resize moves the selection back to chart 0.
    SetCurrentChart( 0 );
  }
  
  /// <summary>
  /// Creates a label in the container. Its position is stored as a fraction and only turned into
  /// local units by the next update_presentation, so call Update after adding labels.
  /// </summary>
  public void AddText(string strText, Vector3 position, Color color, Vector3 rotation, TextAnchor eAnchor, FontStyle eStyle, int fontSize = -1) {
    ChartTextData textItem = new ChartTextData( _container, position, rotation, _stencil );
    textItem.text.editable          = false;
    textItem.text.color             = color;
    textItem.text.fontStyle         = eStyle;
    textItem.text.anchor            = eAnchor;
    textItem.text.text              = strText;
    // Renders glyphs at one and a half times the default resolution.
    textItem.text.fontResolution   *= 1.5f;
    if (fontSize > 0) {
      // fontSize is relative to 17 points: a value of 17 leaves the default size unchanged and 34
      // doubles it. Zero or negative values keep the default.
      textItem.text.fontSize         *= (((float)fontSize) / 17.0f);
    }
    textItem.text.Update();
    // Resized after Update so the container matches the bounds of the text just set.
    textItem.text.containerSize      = textItem.text.textBounds.size;
    textItem.text.gameObject.layer = _baseItem.layer;
    _texts.Add( textItem );
  }
  
  public void ClearText() {
    for(int i=0; i<_texts.Count; i++) {
      _texts[i].Term();
      _texts[i] = null;
    }
    _texts.Clear();
  }
  
  /// <summary>
  /// Ids at or above the chart count select the last chart.
  /// </summary>
  public void SetCurrentChart(int id) {
    if (id == 0) {
      _currentChart = id;
    }else{
      if (id >= _charts.Count) {
        _currentChart = _charts.Count-1;
        return;
      }
    }
    _currentChart = id;
  }

  /// <summary>
  /// The mesh of the selected chart. BuildFromJsonData fills charts through this property after
  /// calling SetCurrentChart.
  /// </summary>
  public syvelinIGui3dMeshChart meshChart {
    get {
      return _charts[ _currentChart ].mesh;
    }
  }
  public EChartOrientation eOrientation {
    get {
      return _charts[ _currentChart ].eOrientation;
    }
    set {
      _charts[ _currentChart ].eOrientation = value;
    }
  }
  public syvelinIGui3dItem item {
    get {
      return _baseItem;
    }
  }
  public syvelinIGui3dMeshText text {
    get {
      return _textItem;
    }
  }
  public Color backgroundColor {
    get {
      return _baseItem.mesh.color;
    }
    set {
      _baseItem.mesh.color = value;
    }
  }
  /// <summary>
  /// Values are clamped to the range 0 to 1. For example 1.5 is stored as 1 and -0.2 as 0.
  /// </summary>
  public float scale {
    get {
      return _charts[ _currentChart ].scale;
    }
    set {
      _charts[ _currentChart ].scale = value;
      if (_charts[ _currentChart ].scale > 1.0f) {
          _charts[ _currentChart ].scale = 1.0f;
      }
      if (_charts[ _currentChart ].scale < 0.0f) {
          _charts[ _currentChart ].scale = 0.0f;
      }
    }
  }
  public int chartsCount {
    get {
      return _charts.Count;
    }
  }
  /// <summary>
  /// Together with max, sets the value range used by update_presentation: the chart is scaled by
  /// max-min and offset by min/(max-min). Equal values would make that a division by zero.
  /// </summary>
  public float min {
    get {
      return _charts[ _currentChart ].min;
    }
    set {
      _charts[ _currentChart ].min = value;
    }
  }
  public float max {
    get {
      return _charts[ _currentChart ].max;
    }
    set {
      _charts[ _currentChart ].max = value;
    }
  }
  /// <summary>
  /// Read after a layout pass; stays 0 until update_presentation has run.
  /// </summary>
  public float zHeight {
    get {
      return _zHeight;
    }
  }
  /// <summary>
  /// Left edge of the visible window as a fraction of the chart width. maxZoom is the right edge.
  /// </summary>
  public float minZoom {
    get {
      return _visibleXmin;
    }
  }
  public float maxZoom {
    get {
      return _visibleXmax;
    }
  }
  /// <summary>
  /// Restores the full 0 to 1 window and the container's identity transform. It does not call
  /// onManipulationCallback.
  /// </summary>
  public void ResetManipulator() {
    _visibleXmin = 0.0f;
    _visibleXmax = 1.0f;
    _container.transform.localPosition = Vector3.zero;
    _container.transform.localScale = Vector3.one;
    _container.transform.localRotation = Quaternion.identity;
  }
  public bool doNotBuildMixedLineAndText {
    get {
      return _doNotBuildMixedLineAndText;
    }
    set {
      _doNotBuildMixedLineAndText = value;
    }
  }
  public bool isManipulable {
    get {
      return _isManipulable;
    }
    set {
      _isManipulable = value;
    }
  }
  /// <summary>
  /// Invoked from update_xmin_xmax with the new minimum and maximum visible fractions.
  /// </summary>
  public syvelinGui3dChartProManipulationEvent onManipulationCallback {
    get {
      return _onManipulationCallback;
    }
    set {
      _onManipulationCallback = value;
    }
  }
  /// <summary>
  /// Asks the selected chart's mesh for its values at the given delta. An empty list is returned
  /// only if there are no charts at all.
  /// </summary>
  public List<syvelinGui3dMeshChartData> GetChartValueAtDelta(float delta) {
    if (_charts.Count == 0) {
        return new List<syvelinGui3dMeshChartData>();
    }
    return ((syvelinIGui3dMeshChart)_charts[_currentChart].mesh).GetChartValueAtDelta(delta);
  }
  private void onScreenChanged(float w, float h) {
    update_presentation();
  }

  /// <summary>
  /// Copies the base item's new layer to the mask, container, title text, every chart and every
  /// label, so the whole item stays on one rendering layer.
  /// </summary>
  private void onLayerChanged(GameObject oObj, int previousLayer) {
    if (_mask != null) {
      _mask.gameObject.layer = oObj.layer;
    }
    _container.layer                = _textItem.gameObject.layer = oObj.layer;
    for(int i=0; i<_charts.Count; i++) {
      _charts[i].mesh.gameObject.layer = oObj.layer;
    }
    for(int i=0; i<_texts.Count; i++) {
      _texts[i].text.gameObject.layer = oObj.layer;
    }
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
    update_presentation();
  }

  /// <summary>
  /// Converts the container's local x offset and x scale into the visible fraction of the chart
  /// width. It first clamps the position so the chart edges never move inside the item, then stores
  /// the window and optionally reports it.
  /// </summary>
  private void update_xmin_xmax(bool bDispatchEvent) {
    Vector3 size = _baseItem.size;
    Vector3 containerScale      = _container.transform.localScale;
    Vector3 containerPos      = _container.transform.localPosition;
    // Scales at or below 1 are forced back to 1, so the chart cannot be zoomed out past its
    // natural width.
    if (containerScale.x <= 1.0f) {
      containerScale.x = 1.0f;
      _container.transform.localScale = containerScale;
    }
    // Example with item width 10 and scale 2: position -5 gives visibleXmin 0.25 and visibleXmax
    // 0.75, meaning the middle half of the chart is visible.
    float visibleXmin = -(containerPos.x/containerScale.x/size.x);
    float visibleXmax = -((containerPos.x-size.x)/containerScale.x/size.x);
    bool  clamped=false;
    // A positive offset would reveal empty space on the left. With width 10, scale 2 and position
    // 3, visibleXmin is -0.15, so the position snaps to 0 and the window becomes 0 to 0.5.
    if (visibleXmin <= 0.0f) {
      containerPos.x = 0.0f;
      clamped=true;
    }
    // Pins the right edge of the chart to the right edge of the item. With width 10, scale 2 and
    // position -15, visibleXmax is 1.25, so the position becomes -10 and the window becomes 0.5 to
    // 1.
    if (visibleXmax >= 1.0f) {
      containerPos.x = -((containerScale.x*size.x) - size.x);
      clamped=true;
    }
    // Recomputed from the clamped position so the stored window matches what is actually shown.
    if (clamped) {
      _container.transform.localPosition = containerPos;
      visibleXmin = -(containerPos.x/containerScale.x/size.x);
      visibleXmax = -((containerPos.x-size.x)/containerScale.x/size.x);
    }

    // Only a real change updates the stored window and fires the callback, which avoids repeated
    // notifications from layout passes that leave the view unchanged.
    if ((Mathf.Abs(visibleXmax - _visibleXmax) >= float.Epsilon) ||
        (Mathf.Abs(visibleXmin - _visibleXmin) >= float.Epsilon)) {
      _visibleXmax = visibleXmax;
      _visibleXmin = visibleXmin;
      if (_onManipulationCallback != null && bDispatchEvent) {
        _onManipulationCallback( this, _visibleXmin, _visibleXmax );
      }
    }
  }

  /// <summary>
  /// Lays out the title text, mask, each chart and each label from the base item's size, assigns
  /// their depths, and finally refreshes the visible window. It runs on Update and whenever the
  /// screen or item size changes.
  /// </summary>
  private void update_presentation() {
    _textItem.containerSize = _baseItem.size;
    _textItem.Update();
    if (_mask != null) {
      _mask.size              = _baseItem.size;
      _mask.Update();
      _mask.gameObject.transform.localPosition = Vector3.zero;
    }
    // Ends the loop holding the z of the last chart, which is the frontmost chart because each
    // chart is placed further toward negative z than the one before.
    float zChartOffset = 0.0f;
    for(int i=0; i<_charts.Count; i++) {
      ChartData cd              = _charts[ i ];
      float originalZ       = cd.mesh.gameObject.transform.localPosition.z;
      float min             = cd.min;
      float max             = cd.max;
      // Example with min -1 and max 2: offset is -1/3 and mul is 3. The absolute offset places the
      // zero baseline one third of the way across the value axis.
      float offset          = cd.min/(cd.max-cd.min);
      float mul             = max-min;
      EChartOrientation eOr = cd.eOrientation;
      switch (eOr) {
        case EChartOrientation.Horizontal: {
          float newX            = 0.0f;
          // Mathf.Lerp clamps its factor to 0..1. With the -1 to 2 example the chart sits at two
          // thirds of the item height below the top, -2/3 * size.y.
          float newY            = Mathf.Lerp(-_baseItem.size.y, 0.0f, Mathf.Abs(offset));
          cd.mesh.transform.localRotation = Quaternion.identity;
          // The rotation is reset before rotating 90 degrees, so repeated layout passes do not
          // accumulate rotation.
          cd.mesh.transform.Rotate( 0.0f, 0.0f, 90.0f );
          // The first canvas dimension is the item height divided by the value span. The second is
          // the full item width, which maps to the chart's length after the rotation.
          cd.mesh.canvasSize        = new Vector3( _baseItem.size.y/mul, _baseItem.size.x, 0.0f);
          cd.mesh.Update();
          cd.mesh.transform.localPosition = new Vector3(newX, newY, originalZ);
        }break;
        case EChartOrientation.Vertical: {
          float newX            = 0.0f;
          // Vertical charts are not rotated and are shifted along x instead. With the -1 to 2
          // example the shift is size.x / 3.
          float newY            = Mathf.Lerp(0.0f, _baseItem.size.x, Mathf.Abs(offset));
          cd.mesh.transform.localRotation = Quaternion.identity;
          cd.mesh.canvasSize        = new Vector3(_baseItem.size.x/mul, _baseItem.size.y, 0.0f);
          cd.mesh.Update();
          cd.mesh.transform.localPosition = new Vector3(newY, newX, originalZ);
        }break;
      }
      // Remembers this chart's depth so labels can be placed just in front of the last chart.
      zChartOffset = originalZ;
    }
    // Labels go one millimetre in front of the frontmost chart. With one chart at -0.02 they sit
    // at -0.021.
    zChartOffset += (-0.001f);
    Vector3 baseItemSize = _baseItem.size;
    for(int i=0; i<_texts.Count; i++) {
      ChartTextData cd              = _texts[i];
      cd.text.transform.localRotation = Quaternion.identity;
      cd.text.containerSize            = cd.text.textBounds.size;
      // Fractions become local units, with y measured up from the bottom edge. For example y = 0
      // lands at -size.y and y = 1 at 0.
      cd.text.transform.localPosition = new Vector3(cd.position.x*baseItemSize.x, cd.position.y*baseItemSize.y-baseItemSize.y, zChartOffset);
      cd.text.transform.Rotate( cd.rotation );
    }

    // The title text goes a further millimetre forward, -0.022 in the one-chart example, and that
    // depth becomes zHeight.
    zChartOffset += (-0.001f);
    Vector3 v           = _textItem.transform.localPosition;
    v.z                 = zChartOffset;
    _textItem.transform.localPosition = v;
    _zHeight = zChartOffset;
    // Panning is clamped again after every layout, because a size change alters the valid offset
    // range.
    update_xmin_xmax(true);
  }

  /// <summary>
  /// Returns a sample document in the shape BuildFromJsonData reads: a "text" array of labels and a
  /// "data" array with one entry of each chart type. Label keys are x, y, r (z rotation), s (style
  /// code), a (anchor code), pt (font size) and rgba. Chart entries carry min, max, bg_rgba and
  /// type-specific bars or points.
  /// </summary>
  public static string BuildDemoJson() {
    //Note: positionning children gameobjects in unity3d appears to be reversed compared with flash
    // - therefore the -1 for the position y.
    //Construction of text objects.
    string data_text   = "\"text\":[" +
                        "	{ \"name\":\"Origin 0	\",\"x\":\"0\",\"y\":\"0\",\"r\":\"45\",\"s\":\"b\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFFFF\" }," +
                        "	{ \"name\":\"Threshold (10)	\",\"x\":\"0\",\"y\":\"0.1\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFF44\" }," +
                        "	{ \"name\":\"Average   (50)	\",\"x\":\"0\",\"y\":\"0.5\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FFFFFFAA\" }," +
                        "	{ \"name\":\"Max      (100)	\",\"x\":\"0\",\"y\":\"1\",\"r\":\"0\",\"s\":\"n\",\"a\":\"mr\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
                        "	{ \"name\":\"Bar 1\",\"x\":\"0\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
                        "	{ \"name\":\"Bar 2\",\"x\":\"0.3\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
                        "	{ \"name\":\"Bar 3\",\"x\":\"0.5\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
                        "	{ \"name\":\"Bar 4\",\"x\":\"0.8\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
                        "	{ \"name\":\"Bar 5\",\"x\":\"0.9\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }," +
                        "	{ \"name\":\"Bar 6\",\"x\":\"1\",\"y\":\"0\",\"r\":\"90\",\"s\":\"n\",\"a\":\"ur\",\"pt\":\"17\",\"rgba\":\"FF000099\" }" +
                        "]";

    //Construction of chart.
    string columnData = "{" +
                  "	\"name\":\"Random Column\"," +
                  "	\"type\":\"column\"," +
                  "	\"min\":\"-1\"," +
                  "	\"max\":\"2\"," +
                  "	\"bg_rgba\":\"FF00FF22\"," +
                  "	\"bars\":[" +
                  "	  { \"w\":\"0.1\", \"x\":\"0.\" , \"steps\":[ \"0.1\",\"0.4\",\"0.5\" ], \"rgba\":[ \"FF0000FF\",\"00FF00FF\",\"0000FFFF\" ] }," +
                  "	  { \"w\":\"0.1\", \"x\":\"0.3\" , \"steps\":[ \"-0.1\",\"-0.4\",\"-0.5\" ], \"rgba\":[ \"FF0000EE\",\"00FF00EE\",\"0000FFEE\" ] }," +
                  "	  { \"w\":\"0.1\", \"x\":\"0.5\" , \"steps\":[ \"0.1\",\"0.03\",\"0.3\" ], \"rgba\":[ \"FF0000DD\",\"00FF00DD\",\"0000FFDD\" ] }," +
                  "	  { \"w\":\"0.1\", \"x\":\"0.8\" , \"steps\":[ \"0.1\",\"0.04\",\"0.4\" ], \"rgba\":[ \"FF0000CC\",\"00FF00CC\",\"0000FFCC\" ] }," +
                  "	  { \"w\":\"0.1\", \"x\":\"0.9\" , \"steps\":[ \"0.1\",\"0.05\",\"0.5\" ], \"rgba\":[ \"FF0000BB\",\"00FF00BB\",\"0000FFBB\" ] }," +
                  "	  { \"w\":\"0.1\", \"x\":\"1\" , \"steps\":[ \"0.1\",\"0.06\",\"0.6\" ], \"rgba\":[ \"FF0000AA\",\"00FF00AA\",\"0000FFAA\" ] }" +
                  "	]}";


    string areaLineData = "{" +
                  "	\"name\":\"Random AreaLine\"," +
                  "	\"type\":\"arealine\"," +
                  "	\"min\":\"-50\"," +
                  "	\"max\":\"5\"," +
                  "	\"bg_rgba\":\"FF000022\"," +
                  "	\"rgba\":\"FFFFFF22\"," +
                  "	\"points\":[" +
                  "	  { \"x\":\"0\", \"y\":\"0\" }," +
                  "	  { \"x\":\"0.5\", \"y\":\"5\" }," +
                  "	  { \"x\":\"1\", \"y\":\"-50\" }" +
                  "	]}";

    string lineData = "{" +
                  "	\"name\":\"Random Line\"," +
                  "	\"type\":\"line\"," +
                  "	\"min\":\"0\"," +
                  "	\"max\":\"1\"," +
                  "	\"bg_rgba\":\"FF000022\"," +
                  "	\"rgba\":\"00FF00BB\"," +
                  "	\"points\":[" +
                  "	  { \"x\":\"0\", \"y\":\"0.1\" }," +
                  "	  { \"x\":\"0.5\", \"y\":\"0.8\" }," +
                  "	  { \"x\":\"0.75\", \"y\":\"0\" }," +
                  "	  { \"x\":\"1\", \"y\":\"1\" }" +
                  "	]}";

    string coloredLineData = "{" +
                  "	\"name\":\"Random Line\"," +
                  "	\"type\":\"line\"," +
                  "	\"min\":\"0\"," +
                  "	\"max\":\"1\"," +
                  "	\"bg_rgba\":\"FF000022\"," +
                  "	\"rgba\":\"00FF00BB\"," +
                  "	\"points\":[" +
                  "	  { \"x\":\"0\", \"y\":\"0.9\" }," +
                  "	  { \"x\":\"0.1\", \"y\":\"0.8\" }," +
                  "	  { \"x\":\"0.3\", \"y\":\"0.7\" }," +
                  "	  { \"x\":\"1\", \"y\":\"0\" }" +
                  "	]," +
                  "	\"colors\":[" +
                  "	 \"FF0000FF\"," +
                  "    \"FF000066\"," +
                  "	 \"110000AA\"," +
                  "	 \"0F00F0FF\"" +
                  "	]}";

    string mixedLineData = "{" +
                  "	\"name\":\"Mixed Line\"," +
                  "	\"type\":\"mixedline\"," +
                  "	\"min\":\"0\"," +
                  "	\"max\":\"1\"," +
                  "	\"bg_rgba\":\"0000FF11\"," +
                  "	\"rgba\":\"FFFFFFAA\"," +
                  "	\"points\":[" +
                  "	  { \"x0\":\"0\", \"y0\":\"0\",\"x1\":\"1\", \"y1\":\"0\" }," +
                  "	  { \"x0\":\"0\", \"y0\":\"0.5\",\"x1\":\"1\", \"y1\":\"0.5\" }," +
                  "	  { \"x0\":\"0\", \"y0\":\"1\",\"x1\":\"1\", \"y1\":\"1\" }" +
                  "	]," +
                  "	\"colors\":[" +
                  "	 \"FFFF00FF\"," +
                  "    \"FFFFFFFF\"," +
                  "	 \"FF0000FF\"" +
                  "	]}";

    // Joins the parts into one object. The text array is a member of its own, while the five
    // charts are wrapped in a "data" array.
    return "{" + data_text + ",\"data\":[" + columnData+ "," + areaLineData + "," + lineData + "," + coloredLineData + "," + mixedLineData + "]}";
  }

  /// <summary>
  /// Rebuilds labels and charts from a JSON document. Any missing key, wrong type or unparsable
  /// number raises an exception, and the catch block then resets the controller to one empty chart
  /// with a clear background.
  /// </summary>
  public void BuildFromJsonData(string strJsonData) {
    try{
      ClearText();
      var parsed     = fastJSON.JSON.Parse( strJsonData ) as Dictionary<string, object>;
      // A non-object root, or a parse that yields null, leaves a single cleared chart and a clear
      // background.
      if (parsed == null) {//Invalid JSON.
        SetChartsCount( 1 );
        backgroundColor = Color.clear;
        meshChart.Clear();
        meshChart.Update();
        Update();//We call this so scale manipulators through the chart component are not positioned wrongly.
        return;
      }
      //The global text (first in the list - if some are given).
          if (_doNotBuildMixedLineAndText == false) {
        // Labels are added in array order. Each entry needs x, y, r, pt, s, a and name, while rgba
        // is optional and defaults to the system cursor colour.
        bool bHaveText     = parsed.ContainsKey("text");
        if (bHaveText == true) {
          var listOfText        = parsed["text"] as List<object>;
          for(int i=0; i<listOfText.Count; i++) {
            var d             = listOfText[i] as Dictionary<string, object>;
            FontStyle  eStyle = FontStyle.Normal;
            TextAnchor eA     = TextAnchor.MiddleCenter;
            int        fontSize = -1;

            Vector3 position = Vector3.zero;
            Vector3 rotation = Vector3.zero;
            Color   color   = syvelinGui3dSystem.cursorColor;
            string  strT    = "";
            // x and y are read tolerantly: unparsable or NaN values become 0. r and pt below are
            // parsed strictly, so a bad value there aborts the whole build through the catch
            // block.
            if (float.TryParse( d["x"].ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out position.x) == false) {
              position.x = 0;
            }
            if (float.TryParse( d["y"].ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out position.y) == false) {
              position.y = 0;
            }
            if(System.Single.IsNaN( position.x )) {
                position.x = 0;
            }
            if(System.Single.IsNaN( position.y )) {
                position.y = 0;
            }
            // The single angle is applied about z, tilting the label within the chart plane.
            rotation.z      = float.Parse( d["r"].ToString(), CultureInfo.InvariantCulture );
            fontSize        = int.Parse( d["pt"].ToString() );
            if (d.ContainsKey("rgba")) {
              color         = syvelinMathUtility.ColorFromHex( d["rgba"].ToString() );
            }
            // Style codes are n, b, i and bi. Any other value keeps the Normal style.
            switch(d["s"].ToString()) { case "n" : eStyle = FontStyle.Normal; break; case "b" : eStyle = FontStyle.Bold; break; case "i" : eStyle = FontStyle.Italic; break; case "bi" : eStyle = FontStyle.BoldAndItalic; break; default:break; }
            // The first letter picks the row (u, m or l) and the second picks the column (l, c or
            // r). Unknown codes keep MiddleCenter.
            switch(d["a"].ToString()) { case "ul": eA     = TextAnchor.UpperLeft; break; case "uc": eA     = TextAnchor.UpperCenter; break; case "ur": eA     = TextAnchor.UpperRight; break; case "ml": eA     = TextAnchor.MiddleLeft; break; case "mc": eA     = TextAnchor.MiddleCenter; break; case "mr": eA     = TextAnchor.MiddleRight; break; case "ll": eA     = TextAnchor.LowerLeft; break; case "lc": eA     = TextAnchor.LowerCenter; break; case "lr": eA     = TextAnchor.LowerRight; break; default:break; }
            strT            = d["name"].ToString();
            AddText( strT, position, color, rotation, eA, eStyle, fontSize );
          }
        }
      }
      // A missing or non-array "data" member falls through to the empty-object branch.
      List<object> list     = null;
      if (parsed.ContainsKey("data")) {
        list                = parsed["data"] as List<object>;
      }
      if (list != null) {
            // Keeps only column, arealine and line entries. Mixedline entries and unrecognised
            // types are removed, and each removal restarts the scan at index 0; the scan still
            // ends because every pass either advances or shortens the list.
            if (_doNotBuildMixedLineAndText == true) {
                for (int i = 0; i < list.Count; ) {
                    var d = list[i] as Dictionary<string, object>;
                    string eType = d["type"].ToString();
                    bool  bDel = true;
                    if (eType.Equals("column")) bDel=false;
                    if (eType.Equals("arealine")) bDel=false;
                    if (eType.Equals("line")) bDel=false;
                    if (eType.Equals("mixedline")) {
                      bDel = true;
                    }
                    if (bDel) {
                        list.RemoveAt( i );
                        i = 0;
                    } else {
                        i++;
                    }
                }
            }
        // Resizes to one chart per entry. An empty list still leaves one chart, and the loop below
        // then does not run.
        SetChartsCount( list.Count );
        for(int i=0; i<list.Count; i++) {
          // Selects chart i so the min, max, meshChart and eOrientation accessors below act on it.
          SetCurrentChart( i );
          var root        = list[i] as Dictionary<string, object>;

          string name   = "syvelinGui3dMeshChart";
          if (root.ContainsKey("name")) {
            name        = root["name"].ToString();
          }
          EChartType  eChartType   = EChartType.Unknown;
          string      eChartTypeClean = root["type"].ToString();
          if (eChartTypeClean.Equals("column")) eChartType = EChartType.Column;
          if (eChartTypeClean.Equals("arealine")) eChartType = EChartType.AreaLine;
          if (eChartTypeClean.Equals("line")) eChartType = EChartType.Line;
          if (eChartTypeClean.Equals("mixedline")) eChartType = EChartType.MixedLine;

          // Parsed with the invariant culture, so the decimal separator is always a dot regardless
          // of the system locale.
          min                       = float.Parse( root["min"].ToString(), CultureInfo.InvariantCulture );
          max                       = float.Parse( root["max"].ToString(), CultureInfo.InvariantCulture );
          // Equal bounds fall back to 0 and 1, which keeps the max-min divisor in
          // update_presentation non-zero.
          if (Mathf.Abs(max-min) == 0) {
            min = 0;
            max = 1;
          }
          // The background belongs to the shared base item, so each entry overwrites it and the
          // last chart's bg_rgba is the one shown.
          backgroundColor           = syvelinMathUtility.ColorFromHex( root["bg_rgba"].ToString() );
          meshChart.eType         = eChartType;
          meshChart.gameObject.name  = name;
          // An unrecognised type leaves eType as Unknown and loads no geometry, but the chart is
          // still updated and laid out.
          switch (eChartType) {
            case EChartType.Column: {
              // Each bar needs w, x, steps and rgba. rgba is indexed by step, so it must contain
              // at least as many colours as there are steps.
              var       inputBars       = root["bars"] as List<object>;
              meshChart.SetBars( inputBars.Count );
              for(int bar=0;bar<inputBars.Count;bar++) {
                var data              = inputBars[ bar ] as Dictionary<string, object>;
                var steps             = data["steps"] as List<object>;
                var rgbas             = data["rgba"] as List<object>;
                int stepsCount        = steps.Count;
                // Declares the bar's width, horizontal position and number of steps before the
                // steps themselves are filled.
                meshChart.SetBarProperties(         bar, float.Parse( data["w"].ToString(), CultureInfo.InvariantCulture ), float.Parse( data["x"].ToString(), CultureInfo.InvariantCulture ), stepsCount );
                for(int step=0;step<stepsCount;step++) {
                  var f = float.Parse( steps[step].ToString(), CultureInfo.InvariantCulture );
                  // One value and one colour per step.
                  meshChart.SetBarStepProperties(     bar, step, f, syvelinMathUtility.ColorFromHex( rgbas[step].ToString() ) );
                }
              }
            } break;

            case EChartType.AreaLine: {
              var       inputPoints     = root["points"] as List<object>;
              string    strColor        = "";
              if (root.ContainsKey("rgba")) {
                strColor                = root["rgba"].ToString();
              }
              Color     color           = Color.white;
              if (!string.IsNullOrEmpty(strColor)) {
                color   = syvelinMathUtility.ColorFromHex( strColor );
              }
              Vector3[]    vertices          = new Vector3[inputPoints.Count];
              for(int j=0; j<inputPoints.Count; j++) {
                  var d                 = inputPoints[ j ] as Dictionary<string, object>;
                  vertices[j]           = new Vector3( float.Parse( d["x"].ToString(), CultureInfo.InvariantCulture ), float.Parse( d["y"].ToString(), CultureInfo.InvariantCulture ), 0.0f );
              }
              // Vertices are drawn white and the chart colour tints the whole area. That colour
              // comes from rgba when present and is white otherwise.
              meshChart.SetAreaLine( vertices, Color.white );
              meshChart.color       = color;
            } break;

            case EChartType.Line: {
              var       inputPoints     = root["points"] as List<object>;
              string    strColor        = "";
              if (root.ContainsKey("rgba")) {
                strColor                = root["rgba"].ToString();
              }
              Color     color           = Color.white;
              if (!string.IsNullOrEmpty(strColor)) {
                color   = syvelinMathUtility.ColorFromHex( strColor );
              }

              Color[]      pointsColors      = new Color[inputPoints.Count];
              Vector3[]    vertices          = new Vector3[inputPoints.Count];

              //If need custom colors per vertices.
              if (root.ContainsKey("colors")) {
                // With a "colors" array, colours are matched to points by index, so it needs at
                // least as many entries as points. In this branch the chart colour is not changed.
                var         inputColors     = root["colors"] as List<object>;
                for(int j=0; j<inputPoints.Count; j++) {
                    var d                 = inputPoints[ j ] as Dictionary<string, object>;
                    vertices[j]           = new Vector3( float.Parse( d["x"].ToString(), CultureInfo.InvariantCulture ), float.Parse( d["y"].ToString(), CultureInfo.InvariantCulture ), 0.0f );
                    pointsColors[j]       = syvelinMathUtility.ColorFromHex( inputColors[ j ].ToString() );
                }
              }else{
                for(int j=0; j<inputPoints.Count; j++) {
                    var d                 = inputPoints[ j ] as Dictionary<string, object>;
                    vertices[j]           = new Vector3( float.Parse( d["x"].ToString(), CultureInfo.InvariantCulture ), float.Parse( d["y"].ToString(), CultureInfo.InvariantCulture ), 0.0f );
                    pointsColors[j]       = Color.white;
                }
                // Without per-point colours, the vertices stay white and rgba tints the line as a
                // whole.
                meshChart.color       = color;
              }
              meshChart.SetLine( vertices, pointsColors );
            } break;

            case EChartType.MixedLine: {
              var       inputPoints     = root["points"] as List<object>;

              string    strColor        = "";
              if (root.ContainsKey("rgba")) {
                strColor                = root["rgba"].ToString();
              }
              Color     color           = Color.white;
              if (!string.IsNullOrEmpty(strColor)) {
                color   = syvelinMathUtility.ColorFromHex( strColor );
              }

              // Each point entry describes a segment (x0, y0) to (x1, y1), so the arrays hold two
              // vertices per entry. Three entries give six vertices.
              Color[]      pointsColors      = new Color[inputPoints.Count*2];
              Vector3[]    vertices          = new Vector3[inputPoints.Count*2];
                int index = 0;
              if (root.ContainsKey("colors")) {
                var         inputColors     = root["colors"] as List<object>;
                for(int j=0; j<inputPoints.Count; j++) {
                    var d                     = inputPoints[ j ] as Dictionary<string, object>;
                    vertices[index]           = new Vector3( float.Parse( d["x0"].ToString(), CultureInfo.InvariantCulture ), float.Parse( d["y0"].ToString(), CultureInfo.InvariantCulture ), 0.0f );
                    vertices[index+1]         = new Vector3( float.Parse( d["x1"].ToString(), CultureInfo.InvariantCulture ), float.Parse( d["y1"].ToString(), CultureInfo.InvariantCulture ), 0.0f );
                    pointsColors[index]       = syvelinMathUtility.ColorFromHex( inputColors[ j ].ToString() );
                    // Both ends of a segment share that entry's colour, so each segment is drawn
                    // in a single colour.
                    pointsColors[index+1]     = pointsColors[index];
                    index                     += 2;
                }
              }else{
                for(int j=0; j<inputPoints.Count; j++) {
                    var d                 = inputPoints[ j ] as Dictionary<string, object>;
                    vertices[index]           = new Vector3( float.Parse( d["x0"].ToString(), CultureInfo.InvariantCulture ), float.Parse( d["y0"].ToString(), CultureInfo.InvariantCulture ), 0.0f );
                    vertices[index+1]         = new Vector3( float.Parse( d["x1"].ToString(), CultureInfo.InvariantCulture ), float.Parse( d["y1"].ToString(), CultureInfo.InvariantCulture ), 0.0f );
                    // Without "colors", every segment uses the rgba colour, or white when rgba is
                    // absent.
                    pointsColors[index]       = pointsColors[index + 1] = color;
                    index                     += 2;
                }
              }
              meshChart.SetMixedLine( vertices, pointsColors );
            } break;
          }

          meshChart.Update();
          // Lays out every chart after each entry, so charts already loaded are positioned again
          // on each later pass.
          Update();//We call this so scale manipulators through the chart component are not positioned wrongly.
        }
      }else{//Empty object.
        SetChartsCount( 1 );
        backgroundColor = Color.clear;
        meshChart.Clear();
        meshChart.Update();
        Update();
      }
    }catch(Exception e) {
      syvelin.Console.WriteLine(e);
      // Parse or structure errors fall back to one empty chart with a clear background. Labels
      // added before the failure are kept, since ClearText ran only at the start.
      SetChartsCount( 1 );
      backgroundColor = Color.clear;
      meshChart.Clear();
      meshChart.Update();
      Update();
    }
  }
}
