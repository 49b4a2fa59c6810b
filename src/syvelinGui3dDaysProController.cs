/*
 * Builds a row of seven toggle buttons, one per weekday name, on a Unity game object and keeps a
 * 7-bit mask in step with which of them are selected. onAwake must run first: it creates the base
 * item, a centred text item and the buttons. It wires each button's click handler to its own bit
 * and subscribes to the base item's screen, layer, size and transparency events. Screen and size
 * changes, and Update, re-lay the buttons across the base width. Clicks and writes to maskDays
 * update the mask and raise onChangeCallback.
 */
using UnityEngine;

public class syvelinGui3dDaysProController : syvelinIGui3dDaysProController, syvelinIGui3dBaseController {
	//private variables
	private MonoBehaviour	_behaviour			= null;
	
	private syvelinGui3dItem	_baseItem			= null;
	private syvelinGui3dMeshText _textItem			= null;

	/// <summary>
	/// Bit i of _maskDays belongs to _days[i]; after onAwake, _days[0] carries the name at index 1
	/// of the short day names and _days[6] the name at index 0.
	/// </summary>
	private syvelinIGui3dButtonProController[]	_days				= new syvelinIGui3dButtonProController[7];
	
	/// <summary>
	/// Only bits 0x01 to 0x40 are used; in single-selection mode a click or a write through
	/// maskDays leaves at most one of them set.
	/// </summary>
	private int				_maskDays;
	
	private bool	_multiSelection			= true;
	/// <summary>
	/// When set, a click that would clear the last set bit is undone and no change is reported.
	/// </summary>
	private bool	_alwaysOneSelected		= false;
	private syvelinGui3dDaysProControllerEvent _onChangeCallback = null;

	//public properties
	public syvelinIGui3dItem item {
		get { return _baseItem; }
	}
	
	public syvelinIGui3dMeshText text {
		get { return _textItem; }
	}
	
	public float zHeight {
		get { return 0; }
	}


	public int maskDays {
		get { return _maskDays; }
		set {
			// Bits above 0x40 are dropped before comparing, so writing 0x80 over a mask of 0
			// counts as no change and raises no callback.
			if (_maskDays!=(value&0x7f)) {
				_maskDays=(value&0x7f);
				if (_multiSelection) {
					// The buttons are pushed to match the mask only when they act as toggles, and
					// _days[0] alone decides this.
					if (_days[0].toggle) {
						_days[0].selected=(_maskDays&0x01)==0x01;
						_days[1].selected=(_maskDays&0x02)==0x02;
						_days[2].selected=(_maskDays&0x04)==0x04;
						_days[3].selected=(_maskDays&0x08)==0x08;
						_days[4].selected=(_maskDays&0x10)==0x10;
						_days[5].selected=(_maskDays&0x20)==0x20;
						_days[6].selected=(_maskDays&0x40)==0x40;
					}
				}
				else {
					// Single selection clears every button, then keeps only the lowest set bit:
					// for example, 0x14 selects _days[2] and leaves the mask at 0x04, while 0
					// leaves all buttons cleared.
					_days[6].selected=_days[5].selected=_days[4].selected=_days[3].selected=_days[2].selected=_days[1].selected=_days[0].selected=false;
					if ((_maskDays&0x01)==0x01) { _days[0].selected=true; _maskDays=0x01; }
					else if ((_maskDays&0x02)==0x02) { _days[1].selected=true; _maskDays=0x02; }
					else if ((_maskDays&0x04)==0x04) { _days[2].selected=true; _maskDays=0x04; }
					else if ((_maskDays&0x08)==0x08) { _days[3].selected=true; _maskDays=0x08; }
					else if ((_maskDays&0x10)==0x10) { _days[4].selected=true; _maskDays=0x10; }
					else if ((_maskDays&0x20)==0x20) { _days[5].selected=true; _maskDays=0x20; }
					else if ((_maskDays&0x40)==0x40) { _days[6].selected=true; _maskDays=0x40; }
				}
				// Raised after the buttons and mask are settled, so listeners read the final mask.
				if (_onChangeCallback!=null) _onChangeCallback(this);
			}
		}
	}
	
	public bool toggle {
		get { return _days[0].toggle; }
		set {
			// _days[0] stands for all seven; they are written only when it differs, and then all
			// seven together.
			if (_days[0].toggle!=value) {
				_days[6].toggle=_days[5].toggle=_days[4].toggle=_days[3].toggle=_days[2].toggle=_days[1].toggle=_days[0].toggle=value;
			}
		}
	}
	
	public bool multiSelection {
		get { return _multiSelection; }
		set { _multiSelection=value; }
	}
	
	public bool alwaysOneSelected {
		get { return _alwaysOneSelected; }
		set { _alwaysOneSelected=value; }
	}
	
	/// <summary>
	/// Returns the live array, not a copy.
	/// </summary>
	public syvelinIGui3dButtonProController[] days {
		get { return _days; }
	}
	
	/// <summary>
	/// Re-lays the buttons; the same work also runs on screen and size changes.
	/// </summary>
	public void Update() {
		update_presentation();
	}
	
	
	//events properties
	public syvelinGui3dDaysProControllerEvent onChangeCallback {
		get { return _onChangeCallback; }
		set{ _onChangeCallback=value; }
	}

	/// <summary>
	/// Must run before any other member, since _baseItem and _textItem are null and _days holds
	/// only nulls until here; whatever BoxCollider the game object carries is handed to the base
	/// item.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour) {
		_behaviour=behaviour;
		GameObject	gObj=_behaviour.gameObject;

		_baseItem=new syvelinGui3dItem();
		_baseItem.Init(gObj,gObj.GetComponent<BoxCollider>(), this);
		
		_baseItem.onScreenChangedCallback+=onScreenChanged;
		_baseItem.onLayerChangedCallback+=onLayerChanged;
		_baseItem.onSizeChangedCallback+=onSizeChanged;
		_baseItem.onTransparencyCallback+=onTransparencyChanged;

		_baseItem.mesh.color=syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture=syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Shared local offset: the text and every button sit at z -0.001 in the parent's space,
		// and update_presentation keeps this z.
		Vector3	p=new Vector3(0,0,-0.001f);
		
		_textItem=new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name="_textItem";
		_textItem.text="";
		_textItem.anchor=TextAnchor.MiddleCenter;
		_textItem.color=syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent=gObj.transform;
		_textItem.gameObject.transform.localPosition=p;

		string[]	days=syvelin.Unity.Gui.System.GetShortDays();	//BEWARE: order is sunday, monday, ...
		// day walks 1 to 6 and then wraps to 0, so the loop reads seven names and the one at index
		// 0 lands on the last button.
		int			day=1;
		for (int i=0; i<_days.Length; i++) {
			string			szB=days[day].ToUpper();
			syvelinIGui3dButtonProController obj=syvelin.Unity.Gui.System.CreateButton();
			obj.item.gameObject.name=szB;
			obj.item.gameObject.transform.parent=gObj.transform;
			obj.item.gameObject.transform.localPosition=p;
			obj.label=obj.item.gameObject.name;
			obj.item.mesh.texture=syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
			// Restyles a button for each graphic state. Selected makes it opaque with the selected
			// colours, and NotSelected makes it transparent with the base colours. LongDown halves
			// the base colours, and Disable uses the disabled colours; other states change
			// nothing.
			obj.onGfxStateCallback+=(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) => {
				switch (eState) {
				case syvelinGui3dButtonProController.EGfxState.Selected: {
						sender.item.mesh.isTrasparent=false;
						sender.item.mesh.color=syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
						sender.text.color=syvelin.Unity.Gui.System.skin.textSelectedColor;
						sender.text.Update();
					}
					break;
				case syvelinGui3dButtonProController.EGfxState.LongDown: {
						sender.item.mesh.color=syvelin.Unity.Gui.System.skin.backgroundColor*0.5f;
						sender.text.color=syvelin.Unity.Gui.System.skin.textColor*0.5f;
						sender.text.Update();
					}
					break;
				case syvelinGui3dButtonProController.EGfxState.NotSelected: {
						sender.item.mesh.isTrasparent=true;
						sender.item.mesh.color=syvelin.Unity.Gui.System.skin.backgroundColor;
						sender.text.color=syvelin.Unity.Gui.System.skin.textColor;
						sender.text.Update();
					}
					break;
				case syvelinGui3dButtonProController.EGfxState.Disable: {
						sender.item.mesh.color=syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
						sender.text.color=syvelin.Unity.Gui.System.skin.textDisabledColor;
						sender.text.Update();
					}
					break;
				}
			};
			obj.Update();
			_days[i]=obj;
			day++;
			if (day==_days.Length) day=0;
		}
		
		// The seven click handlers share one pattern with their own bit, 1 shifted left by the
		// index. A selected button sets its bit; in single-selection mode it also clears the other
		// six buttons and reduces the mask to that bit. A deselected button clears its bit.
		_days[0].onClickedCallback+=(syvelinIGui3dButtonProController sender)=> {
			if (sender.selected) {
				_maskDays|=0x01;
				if (!_multiSelection) {
					_days[6].selected=_days[5].selected=_days[4].selected=_days[3].selected=_days[2].selected=_days[1].selected=false;
					_maskDays=0x01;
				}
			}
			else {
				_maskDays&=~0x01;
				// Clearing the last bit is reverted here: the bit and the selection come back and
				// the handler returns before onChangeCallback, so nothing is reported.
				if (_alwaysOneSelected && _maskDays==0) {
					_maskDays|=0x01;
					sender.selected=true;
					return;
				}
			}
			if (_onChangeCallback!=null) _onChangeCallback(this);
		};
		_days[1].onClickedCallback+=(syvelinIGui3dButtonProController sender)=> {
			if (sender.selected) {
				_maskDays|=0x02;
				if (!_multiSelection) {
					_days[6].selected=_days[5].selected=_days[4].selected=_days[3].selected=_days[2].selected=_days[0].selected=false;
					_maskDays=0x02;
				}
			}
			else {
				_maskDays&=~0x02;
				if (_alwaysOneSelected && _maskDays==0) {
					_maskDays|=0x02;
					sender.selected=true;
					return;
				}
			}
			if (_onChangeCallback!=null) _onChangeCallback(this);
		};
		_days[2].onClickedCallback+=(syvelinIGui3dButtonProController sender)=> {
			if (sender.selected) {
				_maskDays|=0x04;
				if (!_multiSelection) {
					_days[6].selected=_days[5].selected=_days[4].selected=_days[3].selected=_days[1].selected=_days[0].selected=false;
					_maskDays=0x04;
				}
			}
			else {
				_maskDays&=~0x04;
				if (_alwaysOneSelected && _maskDays==0) {
					_maskDays|=0x04;
					sender.selected=true;
					return;
				}
			}
			if (_onChangeCallback!=null) _onChangeCallback(this);
		};
		_days[3].onClickedCallback+=(syvelinIGui3dButtonProController sender)=> {
			if (sender.selected) {
				_maskDays|=0x08;
				if (!_multiSelection) {
					_days[6].selected=_days[5].selected=_days[4].selected=_days[2].selected=_days[1].selected=_days[0].selected=false;
					_maskDays=0x08;
				}
			}
			else {
				_maskDays&=~0x08;
				if (_alwaysOneSelected && _maskDays==0) {
					_maskDays|=0x08;
					sender.selected=true;
					return;
				}
			}
			if (_onChangeCallback!=null) _onChangeCallback(this);
		};
		_days[4].onClickedCallback+=(syvelinIGui3dButtonProController sender)=> {
			if (sender.selected) {
				_maskDays|=0x10;
				if (!_multiSelection) {
					_days[6].selected=_days[5].selected=_days[3].selected=_days[2].selected=_days[1].selected=_days[0].selected=false;
					_maskDays=0x10;
				}
			}
			else {
				_maskDays&=~0x10;
				if (_alwaysOneSelected && _maskDays==0) {
					_maskDays|=0x10;
					sender.selected=true;
					return;
				}
			}
			if (_onChangeCallback!=null) _onChangeCallback(this);
		};
		_days[5].onClickedCallback+=(syvelinIGui3dButtonProController sender)=> {
			if (sender.selected) {
				_maskDays|=0x20;
				if (!_multiSelection) {
					_days[6].selected=_days[4].selected=_days[3].selected=_days[2].selected=_days[1].selected=_days[0].selected=false;
					_maskDays=0x20;
				}
			}
			else {
				_maskDays&=~0x20;
				if (_alwaysOneSelected && _maskDays==0) {
					_maskDays|=0x20;
					sender.selected=true;
					return;
				}
			}
			if (_onChangeCallback!=null) _onChangeCallback(this);
		};
		_days[6].onClickedCallback+=(syvelinIGui3dButtonProController sender) => {
			if (sender.selected) {
				_maskDays|=0x40;
				if (!_multiSelection) {
					_days[5].selected=_days[4].selected=_days[3].selected=_days[2].selected=_days[1].selected=_days[0].selected=false;
					_maskDays=0x40;
				}
			}
			else {
				_maskDays&=~0x40;
				if (_alwaysOneSelected && _maskDays==0) {
					_maskDays|=0x40;
					sender.selected=true;
					return;
				}
			}
			if (_onChangeCallback!=null) _onChangeCallback(this);
		};
	}
	
	/// <summary>
	/// Releases the text and base items created in onAwake.
	/// </summary>
	public void onDestroy() {
		_textItem.Term();
		_baseItem.Term();
	}


	void onScreenChanged(float w, float h) {
		update_presentation();
	}
	
	/// <summary>
	/// Copies the base object's layer onto every button and onto the text, so the whole control
	/// shares one layer.
	/// </summary>
	void onLayerChanged(GameObject oObj, int previousLayer) {
		for(int i=0; i<_days.Length; i++) {
			_days[i].item.layer=oObj.layer;
		}
		_textItem.gameObject.layer=oObj.layer;

	}
	
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation();
	}

	//handle events
	void onTransparencyChanged(float transparency) {
		// Pushes the base item's transparency down to every button and to the text.
		for(int i=0; i<_days.Length; i++) {
			_days[i].item.transparency=transparency;
		}
		_textItem.transparency=transparency;
	}
	
	
	//other methods
	void update_presentation() {
		// The text spans the whole base item and is centred by its MiddleCenter anchor.
		_textItem.containerSize=_baseItem.size;
		_textItem.Update();

		Vector3	newSize=Vector3.one;
		Vector3	size	=_baseItem.size;
		Vector3	p=_textItem.transform.localPosition;
		// Each button cell gets one seventh of the base width and the full height.
		size.x/=7;

		// r is cell width over height, and the mesh is shrunk along the longer side. For example,
		// a 14 by 1 base gives a 2 by 1 cell, r 2 and scale (0.5,1,1), while a 3.5 by 1 base gives
		// a 0.5 by 1 cell, r 0.5 and scale (1,0.5,1).
		float		r=size.x/size.y;
		if (r>=1) newSize.x/=r;
		else newSize.y*=r;

		// p keeps the text's z offset; buttons step right from the local origin by one cell width,
		// for example at 0, 2, 4 up to 12 for a 2-wide cell.
		p.y=0;
		for(int i=0; i<_days.Length; i++) {
			p.x=i*size.x;
			_days[i].item.mesh.scale=newSize;
			_days[i].item.size=size;
			_days[i].item.transform.localPosition=p;
		}
	}

}
