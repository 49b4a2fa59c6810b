/*
 * Binds one chart node of the scene graph to its on-screen views in one of two modes. When a row
 * view is given, the row shows the chart's name. Clicking the row builds a full-screen popup
 * holding a chart view, starts a refresh timer and sets the node's enableDataReceive flag to 1.
 * Closing the popup or reloading the scene sets the flag back to 0 and stops the timer. When only
 * a chart view is given, that view is set up in place and the timer starts at once. GUI-side value
 * changes update the chart views, model-side changes are dispatched through the client controller,
 * and Destroy undoes the subscriptions.
 */
using UnityEngine;
using ArabicSupport;
using static syvelin.Eden.SceneGraph;
using Assets.ms.Models.EveTimer;
using System;
using syvelin.Unity.Gui;

/// <summary>
/// Holds either a row view with an on-demand popup or a directly embedded chart view. In row mode,
/// _chartPopUp is replaced each time the popup opens and cleared when it closes.
/// </summary>
public class chartMVController : IBaseMVController {

	/// <summary>
	/// Calls refreshChart once per period. It is created only when the node has an
	/// enableDataReceive child, and stays null otherwise.
	/// </summary>
	Assets.ms.Models.EveTimer.msTimer _requestTimer;
	syvelin.Eden.SceneGraph.Chart _chartNode;
	syvelin.Eden.IEveClientController _eve;
	syvelinIGui3dEveRowChartProController _chartGfx;
	syvelinIGui3dEveChartProController _chartPopUp;
	syvelinIGui3dEvePopUpProController _popupGfx;
    EMsScreenOrientation defaultOrientation;
	syvelin.Eden.SceneGraph.Icon _iconPopUp;
	msSceneController _msSceneController;
	/// <summary>
	/// Kept so Destroy can remove the same anonymous delegate that the constructor added; a newly
	/// written anonymous delegate would not match it.
	/// </summary>
	mSceneControllerEvent _onReloadScene;

	public syvelin.Eden.SceneGraph.Chart ChartNode{
		get{return _chartNode;}
	}
	public syvelin.Eden.IEveClientController Eve{
		get{return _eve;}
	}
	public syvelinIGui3dEveRowChartProController ChartGfx{
		get{return _chartGfx;}
	}
	public syvelinIGui3dEveChartProController ChartPopUp{
		get{return _chartPopUp;}
	}

	/// <summary>
	/// Prefers the row view; in embedded mode the chart view is returned, and null when neither
	/// exists.
	/// </summary>
	public syvelinIGui3dBaseController baseGfx{
		get{
			if(_chartGfx != null){
				return _chartGfx;
			}else if(_chartPopUp != null){
				return _chartPopUp;
			}
			return null;
		}
	}
	/// <summary>
	/// Returns "-1" once the node is gone, for example after Destroy has cleared it.
	/// </summary>
	public string referenceID{
		get{
			if(_chartNode != null){
			return _chartNode.reference;
			}
			return "-1";
		}
	}

	public syvelin.Eden.SceneGraph.Base nodeBase{
		get{ return _chartNode; }
	}

	public chartMVController(syvelin.Eden.SceneGraph.Chart chartNode,syvelin.Eden.IEveClientController eve,syvelinIGui3dEveRowChartProController chartGfx,syvelin.Unity.ResourcesManager m_resources,syvelinIGui3dEveChartProController chartPopUp = null,msSceneController msSceneController = null){
		_chartNode = chartNode;
		_eve = eve;
		_chartGfx = chartGfx;
		// The node's first icon supplies the popup header icon, its color and its texture
		// transform, so the node needs at least one icon.
		_iconPopUp = chartNode.icons[0];		
		_chartPopUp = chartPopUp;
		_msSceneController = msSceneController;
		
		// Applies the current edit mode once before subscribing, so the row starts in the right
		// timer mode without waiting for a change event.
		onChangeEditMode(msUtility.editMode);
		
		msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);
	   
		// onReloadScene is static, so a null msSceneController is fine here; Destroy removes the
		// handler and runs it once, since a reload destroys the controllers first.
		msSceneController.onReloadScene += _onReloadScene = delegate() {
            // Only when the orientation is not forced: sets Portrait and then Eve, replacing the
            // AutoRotation that was set when the popup opened.
            if (!msScreen.IsForced)
            {
                msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                msScreen.SetOrientation(EMsScreenOrientation.Eve);
            }

			if(_popupGfx != null){
				GameObject.Destroy(_popupGfx.item.gameObject);
			}
			
			if(_chartNode != null && _chartNode.enableDataReceive	!= null){
				_chartNode.enableDataReceive.SetValue( (byte) 0);
			}
			if(_requestTimer != null){
				_requestTimer.Stop();
			}
		};
		// Row mode: a row view exists. This branch is taken even if a chart view was also passed.
		if(_chartNode != null && _chartGfx != null){
			
			_chartGfx.baseItemRow.boldText = _chartNode.boldText;
			
			if(_chartNode.enableDataReceive	!= null){
				_chartNode.enableDataReceive.onValueChangeCallback +=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(enableDataReceive_onValueChangeCallback);
			}
			
		    if(_chartNode.enableDataReceive != null){
				// refreshTime is in seconds and is converted to milliseconds; for refreshTime 5
				// the period is 5000 ms. The timer is not started here but when the popup opens.
				_requestTimer = new msTimer(new TimeSpan(0,0,0,0,_chartNode.refreshTime*1000));
				_requestTimer.onTimerElapsed += new msTimerEvent(refreshChart);
			}
			
			_chartGfx.text.text = _chartNode.name;
			_chartNode.onGuiBehaviourChangeCallback += new syvelin.Eden.SceneGraph.Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
			_chartNode.onValueChangeCallback +=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(onValueChangeCallback);
			
			if(_chartNode.viewSelector != null){
				_chartNode.viewSelector.onValueChangeCallback +=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(viewSelector_onValueChangeCallback);
			}
			if(_chartNode.dateSelector != null){
				_chartNode.dateSelector.onValueChangeCallback +=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(dateSelector_onValueChangeCallback);
			}
			
			// Opens the popup on a row click. The timer and the data flag are switched on only
			// when the node has enableDataReceive.
			_chartGfx.onChartPopUpClick += delegate(syvelinIGui3dEveRowChartProController sender) {
				if(_requestTimer != null){
					_requestTimer.Start();
					if(_chartNode != null && _chartNode.enableDataReceive	!= null){
						_chartNode.enableDataReceive.SetValue( (byte) 1);
					}
				}
				
                // Auto Rotate Orientation
                if (!msScreen.IsForced)
                {
                    msScreen.SetOrientation(EMsScreenOrientation.AutoRotation);
                }
				// A new popup and a new chart view are built on every click; earlier ones are not
				// reused.
				_popupGfx = msFactory.CreatePopUp();
                _popupGfx.iconTexture = m_resources.GetTexture2D(_iconPopUp.srcId);
				_popupGfx.item.size = new Vector3(msScreen.AppWidth,msScreen.AppHeight);
				_popupGfx.item.AlignToScreen(msScreen.AlignmentMode);
				_popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x,_popupGfx.item.transform.localPosition.y,-0.05f);
				if (_iconPopUp.enableColors)
				{
					_popupGfx.iconColor = new Color32(_iconPopUp.color.r, _iconPopUp.color.g, _iconPopUp.color.b, _iconPopUp.color.a);
				}
				else
				{
					_popupGfx.iconColor = new Color32(255,255,255,255);
				}
				_popupGfx.iconTextureOffset = new Vector2(_iconPopUp.textureTransform.offset[0], _iconPopUp.textureTransform.offset[1]);
				_popupGfx.iconTextureSize = new Vector2(_iconPopUp.textureTransform.size[0], _iconPopUp.textureTransform.size[1]);
				
				_popupGfx.title = _chartNode.name;
				
				// qui il chart normale così com'è
				
				_chartPopUp = msFactory.CreateChart();
				_chartPopUp.IsMapStyle = _chartNode.scene.isGuiMapStyle;
				
				// The chart fills the popup below one row height. With AppHeight 1000 and a row
				// height of 100, the chart gets height 900, is shifted down by 100, and sits 0.001
				// lower in z than the popup.
				_chartPopUp.item.size = new Vector3(_popupGfx.item.size.x,_popupGfx.item.size.y-msUtility.CalculateHeightRow(0));
				_chartPopUp.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x,_popupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0),_popupGfx.item.transform.localPosition.z -0.001f);
				// Maps the node's view type onto the GUI enum; any other value leaves the chart's
				// default view as it is.
				switch(_chartNode.defaultView){
					case  EChartViewType.Day:
						_chartPopUp.defaultView = EmsChartViewType.Day;
						break;
					case  EChartViewType.Month:
						_chartPopUp.defaultView = EmsChartViewType.Month;
						break;
					case  EChartViewType.Week:
						_chartPopUp.defaultView = EmsChartViewType.Week;
						break;
					case  EChartViewType.Year:
						_chartPopUp.defaultView = EmsChartViewType.Year;
						break;
				}
				
				_chartPopUp.Update();
				_chartPopUp.SetColor(new Color32(_chartNode.icons[0].color.r,_chartNode.icons[0].color.g,_chartNode.icons[0].color.b,_chartNode.icons[0].color.a));
				
				if(_chartNode.dateSelector != null){
					_chartPopUp.currentDate = _chartNode.dateSelector.value;
				}
				// Date picks made in the popup are written back to the node's dateSelector.
				_chartPopUp.onDateChange += delegate(syvelinIGui3dEveChartProController senders, DateTime date) {
					if(_chartNode.dateSelector != null){
						_chartNode.dateSelector.SetValue(date);
					}
				};
				if(_chartNode.viewSelector != null){
					
					
					
					// Adds one icon-only item per description. icons is indexed by the same i, so
					// it needs at least as many entries as descriptions. Without enableColors the
					// icon is drawn in opaque white.
					for(int i = 0;i < _chartNode.viewSelector.descriptions.Count;i++){
						Texture2D tex = m_resources.GetTexture2D(_chartNode.viewSelector.icons[i].srcId);
						
						Color32 col;
						if (_chartNode.viewSelector.icons[i].enableColors)
						{
							col = new Color32(_chartNode.viewSelector.icons[i].color.r, _chartNode.viewSelector.icons[i].color.g, _chartNode.viewSelector.icons[i].color.b, _chartNode.viewSelector.icons[i].color.a);
						}
						else
						{
							col = new Color32(255,255,255,255);
						}						
						_chartPopUp.viewSelector.AddItem("",col,tex,msUtility.textureTransform(_chartNode.viewSelector.icons[i].textureTransform.size,_chartNode.viewSelector.icons[i].textureTransform.offset));
						
					}
					// The node's value is used directly as the item index, and user selections are
					// written back cast to byte, so indices are expected to fit in a byte.
					_chartPopUp.viewSelector.selectedItem = _chartNode.viewSelector.value;	
					_chartPopUp.viewSelector.eVisualItemsStyle =	syvelinGui3dDropDownProController.EVisualItemsStyle.Auto;
					_chartPopUp.viewSelector.Update();
					_chartPopUp.viewSelector.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders) {
						_chartNode.viewSelector.SetValue((byte)senders.selectedItem);
					};
				}
				
				if(_chartNode.dateSelector != null){
				// The date picker button takes its texture, color, size, offset and pixel size
				// from the dateSelector's first icon.
				_chartPopUp.SetDatePickerButton( m_resources.GetTexture2D(_chartNode.dateSelector.icons[0].srcId),
														new Color32(_chartNode.dateSelector.icons[0].color.r, _chartNode.dateSelector.icons[0].color.g, _chartNode.dateSelector.icons[0].color.b, _chartNode.dateSelector.icons[0].color.a),
														new Vector3(_chartNode.dateSelector.icons[0].textureTransform.size[0],_chartNode.dateSelector.icons[0].textureTransform.size[1]),
														new Vector3(_chartNode.dateSelector.icons[0].textureTransform.offset[0],_chartNode.dateSelector.icons[0].textureTransform.offset[1]),
														new Vector2(_chartNode.dateSelector.icons[0].textureTransform.pixelSize.x,_chartNode.dateSelector.icons[0].textureTransform.pixelSize.y)
														);
				}
				
				_popupGfx.list.AddItem( _chartPopUp,null,false);
				
				// Closing reverses the open: the data flag goes to 0, the timer stops, the
				// orientation is restored and the layer is hidden. _chartPopUp and _popupGfx are
				// then cleared, so isValid fails and UpdatePresentation skips them.
				_popupGfx.onClosePopUp = new syvelinGui3dEvePopUpProEvent(delegate(syvelinIGui3dEvePopUpProController s) {
					if(_chartNode != null && _chartNode.enableDataReceive	!= null){
						_chartNode.enableDataReceive.SetValue( (byte) 0);
					}
					if(_requestTimer != null){
						_requestTimer.Stop();
					}
                    if (!msScreen.IsForced)
                    {
                        msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                        msScreen.SetOrientation(EMsScreenOrientation.Eve);
                    }

					syvelin.Unity.Gui.System.HideLayerPopUp();
					_chartPopUp = null;
					_popupGfx = null;
				});
				syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
				
				// Data is loaded from the node's current value after the popup layer is shown.
				_chartPopUp.SetData(_chartNode.value);
				
			};
			// Component clicks on the row go to onBuildOptions, which acts only in EditUI mode.
			_chartGfx.onClickComponentCallback +=new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);
			_chartNode.ComputeGuiBehaviour();
			_chartGfx.Update();
			_chartGfx.baseItemRow.Update();
		}else if( _chartNode != null && _chartPopUp != null){
			if(_chartNode.enableDataReceive	!= null){
				_chartNode.enableDataReceive.onValueChangeCallback +=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(enableDataReceive_onValueChangeCallback);
			}
			_chartPopUp.IsMapStyle = _chartNode.scene.isGuiMapStyle;
			_chartNode.onValueChangeCallback +=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(onValueChangeCallback);
			// Zoom is enabled only when the parent is a TabBar that is not gesturable; any other
			// parent leaves zoom off.
			if((_chartNode.parent is syvelin.Eden.SceneGraph.TabBar)){
				if((_chartNode.parent as syvelin.Eden.SceneGraph.TabBar).isGesturable){
					_chartPopUp.isZoomable = false;
				}else{
					_chartPopUp.isZoomable = true;
				}
			}else{
				_chartPopUp.isZoomable = false;
			}
			_chartPopUp.SetColor(new Color32(_chartNode.icons[0].color.r,_chartNode.icons[0].color.g,_chartNode.icons[0].color.b,_chartNode.icons[0].color.a));
			if(_chartNode.viewSelector != null){
				_chartNode.viewSelector.onValueChangeCallback +=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(viewSelector_onValueChangeCallback);
			}
			if(_chartNode.dateSelector != null){
				_chartNode.dateSelector.onValueChangeCallback +=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(dateSelector_onValueChangeCallback);
			}
			if(_chartNode.enableDataReceive	!= null){
				_requestTimer = new msTimer(new TimeSpan(0,0,0,0,_chartNode.refreshTime*1000));
				_requestTimer.onTimerElapsed += new msTimerEvent(refreshChart);
				
				_requestTimer.Start();
				if(_chartNode != null && _chartNode.enableDataReceive	!= null){
					_chartNode.enableDataReceive.SetValue((byte)1);
				}
			}
			
			if(_chartNode.dateSelector != null){
				_chartPopUp.currentDate = _chartNode.dateSelector.value;
			}
			_chartPopUp.onDateChange += delegate(syvelinIGui3dEveChartProController senders, DateTime date) {
				if(_chartNode.dateSelector != null){
					_chartNode.dateSelector.SetValue(date);
				}
			};
			
			switch(_chartNode.defaultView){
				case  EChartViewType.Day:
					_chartPopUp.defaultView = EmsChartViewType.Day;
					break;
				case  EChartViewType.Month:
					_chartPopUp.defaultView = EmsChartViewType.Month;
					break;
				case  EChartViewType.Week:
					_chartPopUp.defaultView = EmsChartViewType.Week;
					break;
				case  EChartViewType.Year:
					_chartPopUp.defaultView = EmsChartViewType.Year;
					break;
			}
			
			if(_chartNode.viewSelector != null){
				for(int i = 0;i < _chartNode.viewSelector.descriptions.Count;i++){
					Texture2D tex = m_resources.GetTexture2D(_chartNode.viewSelector.icons[i].srcId);
					
					Color32 col;
					if (_chartNode.viewSelector.icons[i].enableColors)
					{
						col = new Color32(_chartNode.viewSelector.icons[i].color.r, _chartNode.viewSelector.icons[i].color.g, _chartNode.viewSelector.icons[i].color.b, _chartNode.viewSelector.icons[i].color.a);
					}
					else
					{
						col = new Color32(255,255,255,255);
					}						
					_chartPopUp.viewSelector.AddItem("",col,tex,msUtility.textureTransform(_chartNode.viewSelector.icons[i].textureTransform.size,_chartNode.viewSelector.icons[i].textureTransform.offset));
					
				}
				_chartPopUp.viewSelector.selectedItem = _chartNode.viewSelector.value;	
				_chartPopUp.viewSelector.eVisualItemsStyle =	syvelinGui3dDropDownProController.EVisualItemsStyle.Auto;
				_chartPopUp.viewSelector.Update();
				_chartPopUp.viewSelector.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController senders) {
					_chartNode.viewSelector.SetValue((byte)senders.selectedItem);
				};
			}
			
			_chartPopUp.SetData(_chartNode.value);
		}
	}
	
	/// <summary>
	/// Removes each subscription by building new delegates for the same methods. C# delegate
	/// removal matches these by target and method.
	/// </summary>
	public void Destroy(){
		msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);
		msSceneController.onReloadScene -= _onReloadScene;
		if(_requestTimer != null){
			_requestTimer.Stop();
			_requestTimer.Term();
		}
		
		if(_chartNode != null){
			_chartNode.onValueChangeCallback -=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(onValueChangeCallback);
			_chartNode.onGuiBehaviourChangeCallback -= new syvelin.Eden.SceneGraph.Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
			if(_chartNode.viewSelector != null){
				_chartNode.viewSelector.onValueChangeCallback -=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(viewSelector_onValueChangeCallback);
			}
			if(_chartNode.dateSelector != null){
				_chartNode.dateSelector.onValueChangeCallback -=new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(dateSelector_onValueChangeCallback);
			}
			if(_chartNode.enableDataReceive	!= null){
				_chartNode.enableDataReceive.onValueChangeCallback -= new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(enableDataReceive_onValueChangeCallback);
			}
		}
		
		_eve = null;
		_chartNode = null;
		_chartGfx = null;
		_chartPopUp = null;
		// Runs the reload handler last, which destroys the GameObject of an open popup.
		_onReloadScene();
	}
	
	/// <summary>
	/// Redraws whichever views exist; any of them may be null, depending on the mode and whether
	/// the popup is open.
	/// </summary>
	public void UpdatePresentation()
	{
		if(_chartGfx != null){
			_chartGfx.Update();
		}
		if(_chartPopUp != null){
			_chartPopUp.Update();
		}
		if(_popupGfx != null){
			_popupGfx.Update();
		}
	}
	
	/// <summary>
	/// Subscribed only in row mode, where _chartGfx is set. Copies the hide and disable flags onto
	/// the row and redraws it.
	/// </summary>
	void onGuiBehaviourChangeCallback ( syvelin.Eden.SceneGraph.Base sender){
		_chartGfx.IsHide = sender.isHide;
		_chartGfx.IsDisable = sender.isDisable;
		_chartGfx.Update();
		_chartGfx.baseItemRow.Update();
	}
	/// <summary>
	/// GUI-side changes refresh the chart data, and model-side changes are sent through _eve. Both
	/// are dropped while isValid fails, so in row mode with the popup closed nothing is dispatched.
	/// </summary>
	void onValueChangeCallback( syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger){
		if(!isValid()){
			return;
		}
		syvelin.Eden.SceneGraph.Chart node = (sender as syvelin.Eden.SceneGraph.Chart);
		switch(eChanger){
		case syvelin.Eden.SceneGraph.EChanger.GUI:
			if(_chartPopUp != null){
				_chartPopUp.SetData(node.value);
			}
			break;
		case syvelin.Eden.SceneGraph.EChanger.Model:	
			_eve.DispatchNodeValue(sender);
			break;				
		}
	}
	
	/// <summary>
	/// Unlike onValueChangeCallback, this does not check isValid. Model changes are dispatched even
	/// when no popup is open, while GUI changes reach only an open chart.
	/// </summary>
	void viewSelector_onValueChangeCallback( syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger){
		syvelin.Eden.SceneGraph.Combo node = (sender as syvelin.Eden.SceneGraph.Combo);
		switch(eChanger){
		case syvelin.Eden.SceneGraph.EChanger.GUI:
			if(_chartPopUp != null){
			
				_chartPopUp.viewSelector.selectedItem = node.value;
				_chartPopUp.viewSelector.Update();
			}
			break;
		case syvelin.Eden.SceneGraph.EChanger.Model:	
			_eve.DispatchNodeValue(sender);
			break;				
		}
	}
	
	/// <summary>
	/// Follows the view selector's pattern: a GUI change moves the chart's current date, and a
	/// model change is dispatched.
	/// </summary>
	void dateSelector_onValueChangeCallback( syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger){
		syvelin.Eden.SceneGraph.DatePicker node = (sender as syvelin.Eden.SceneGraph.DatePicker);
		switch(eChanger){
		case syvelin.Eden.SceneGraph.EChanger.GUI:
			if(_chartPopUp != null){
			
				_chartPopUp.currentDate = node.value;
			}
			break;
		case syvelin.Eden.SceneGraph.EChanger.Model:	
			_eve.DispatchNodeValue(sender);
			break;				
		}
	}
	/// <summary>
	/// GUI changes to the flag need no view update; only model-side changes are dispatched.
	/// </summary>
	void enableDataReceive_onValueChangeCallback( syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger){		
		switch(eChanger){
		case syvelin.Eden.SceneGraph.EChanger.GUI:
			break;
		case syvelin.Eden.SceneGraph.EChanger.Model:	
			_eve.DispatchNodeValue(sender);
			break;				
		}
	}
	/// <summary>
	/// Runs on each timer tick and sets the flag to 1 again, so while the timer runs the flag is
	/// set once every refreshTime seconds.
	/// </summary>
	void refreshChart(){
		if(_chartNode.enableDataReceive != null){
			_chartNode.enableDataReceive.SetValue((byte)1);
		}
	}
	/// <summary>
	/// Info, Normal and Recording turn the row's timer mode off. Timer, EditUI, ForceTimer,
	/// Favorites and TimerCalendar turn it on. Any other mode leaves it unchanged, and nothing
	/// happens in embedded mode.
	/// </summary>
	void onChangeEditMode(EEditMode mode){
		switch(mode){	
		case EEditMode.Info:
			if(_chartGfx != null){
				_chartGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Normal:
			if(_chartGfx != null){
				_chartGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Recording:
			if(_chartGfx != null){
				_chartGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Timer:
		case EEditMode.EditUI:
		case EEditMode.ForceTimer:
		case EEditMode.Favorites:
	  	case EEditMode.TimerCalendar:
			if(_chartGfx != null){
				_chartGfx.isTimerMode = true;
			}
			break;
		}
	}
	
	/// <summary>
	/// Requires the chart view, so in row mode it holds only while the popup is open.
	/// </summary>
	bool isValid(){
		return (_chartNode != null && _eve != null && _chartPopUp != null);
	}
	
	/// <summary>
	/// Only EditUI mode builds an editor for the row. Its remove action detaches the node from its
	/// parent and, when a scene controller was passed, refreshes the current node.
	/// </summary>
	void onBuildOptions(){
		switch(msUtility.editMode){	
		case EEditMode.EditUI:
			editUIMVController newController = new editUIMVController(_chartNode,_chartGfx,true);
			newController.onRemoveClicked = new editorUIMVControllerActionEvent(delegate(editUIMVController sender) {
				_chartNode.parent.RemoveChild(_chartNode);
				if(_msSceneController != null){
					_msSceneController.RefreshCurrentNode();
				}
			});
			break;
		}
	}
}
