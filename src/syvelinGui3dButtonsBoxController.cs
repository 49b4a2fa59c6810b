/*
 * Lays out a box with a background panel, a title text and a list of square 3D buttons, and tracks
 * which one of them is selected. onAwake has to run first, because it builds the panel and the
 * title that every other method reads; it also subscribes to the panel's size, screen, layer and
 * transparency changes. CreateButton parents each new button under the panel and routes its click
 * through onClicked into SelectButton, which runs the deselect and select delegates. Layout has
 * two parts. ReorderButtons or the size setters record the column count and a suggested size, and
 * buttons only move when update_presentation runs from Update, onAwake or a panel size change.
 * _horizontalCount set to 0 means one single row, and _selectedButton set to -1 means no
 * selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

    public class syvelinGui3dButtonsBoxController : syvelinIGui3dButtonsBoxController, syvelinIGui3dBaseController {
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

        public float zHeight { 
            get {
                return 0.0f; 
            }
        }

        public float buttonSize {
            get {
                return _buttonSize;
            }
            // Recomputes the suggested size with the one-row formula, so a grid size from
            // ReorderButtons is replaced; buttons are not moved until the next
            // update_presentation.
            set {
                _buttonSize = value;
                update_bestfit();
			}
        }

        public float spaceBetweenItems {
            get {
                return _spaceBetweenItems;
            }
            set {
                _spaceBetweenItems = value;
				update_bestfit();
			}
        }

		/// <summary>
		/// Read by callers as a suggested panel size; nothing in this class resizes the panel to
		/// it.
		/// </summary>
		public Vector3 bestFitSize {
			get {
                return _bestFitSize;
			}
		}
        
		public int buttonsCount { get { return _buttons.Count; } }
		/// <summary>
		/// Needs onAwake to have run, since the button is parented under the panel. The new button
		/// keeps its z offset in front of the panel but gets its grid slot only on the next
		/// update_presentation.
		/// </summary>
		public syvelinIGui3dButtonController CreateButton() {
            syvelinGui3dButton obj = syvelinGui3dSystem.Create3dButton();
            obj.transform.parent = _baseItem.gameObject.transform;
			obj.transform.localPosition = new Vector3(0,0,-0.01f);
			syvelinIGui3dButtonController btnController = obj.syvelinController;
            btnController.onClickedCallback += new syvelinButtonOnClickedCallback(onClicked);
			btnController.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
			btnController.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
            btnController.text.editable = false;
            btnController.item.mesh.Update();

            _buttons.Add(btnController);
			
			update_bestfit();
			
            return btnController;
		}

		/// <summary>
		/// Returns null while _selectedButton is -1.
		/// </summary>
		public syvelinIGui3dButtonController GetSelectButton() {
			syvelinIGui3dButtonController selectedbutton = null;
            if (_selectedButton != -1) {
                selectedbutton = _buttons[_selectedButton];
			}
            return selectedbutton;
		}
        public syvelinIGui3dButtonController GetButton(int id) {
            syvelinIGui3dButtonController selectedbutton = null;
            if (_buttons.Count > 0) {
                // Out-of-range ids are clamped rather than rejected: with 3 buttons, id 7 becomes
                // 2 and id -4 becomes 0. An empty list returns null and leaves the selection as it
                // was.
                if (id >= _buttons.Count) id = _buttons.Count -1;
                if (id < 0) id = 0;
                selectedbutton = _buttons[id];
                /* 	deselect the requested button and mark it as current */
                if (_selectedButton != -1 && _selectedButton != id) {
                    deselect_button(_buttons[_selectedButton], _selectedButton);
                }
                deselect_button(selectedbutton, id);
                _selectedButton = id;
            }
            return selectedbutton;
        }
        /// <summary>
        /// Same clamping as GetButton. The previous button is always deselected, even when it
        /// equals id, so selecting the current button runs deselect and then select on it.
        /// </summary>
        public syvelinIGui3dButtonController SelectButton(int id) {
            syvelinIGui3dButtonController selectedbutton = null;
            if (_buttons.Count > 0) {
                /* 	check validity of id */
                if (id >= _buttons.Count) id = _buttons.Count -1;
                if (id < 0) id = 0;

                selectedbutton = _buttons[id];
                /* 	deselect last button */
                if (_selectedButton != -1) {
                    deselect_button(_buttons[_selectedButton], _selectedButton);
                }
                /* 	change selected button */
                _selectedButton = id;
                select_button(selectedbutton, _selectedButton);
            }
            return selectedbutton;
        }
        /// <summary>
        /// Calls the default deselect directly rather than _onDeselectCallback, so handlers added
        /// to onDeselectCallback are not told.
        /// </summary>
        public void DeselectAll() {
            if (_selectedButton != -1) {
                deselect_button_default(_buttons[_selectedButton], _selectedButton);
            }
            _selectedButton = -1;
        }

        /// <summary>
        /// Width per column is (panelWidth - cornerRadius) / n - space * (1 + 1/n). For example,
        /// width 2, radius 0.1, space 0.01 and n 4 give 0.5 - 0.025 - 0.0125 = 0.4625. With n 0 the
        /// float division gives a non-finite value, not an exception.
        /// </summary>
        public float GetBestButtonSize(int maxItemsPerRow) {
			float horizontalCount = maxItemsPerRow;            
			return (_baseItem.size.x / horizontalCount - _baseItem.mesh.cornerRadius / horizontalCount - (_spaceBetweenItems + _spaceBetweenItems / horizontalCount));
        }
        /// <summary>
        /// A count of zero or less switches to one row. Rows are ceil(count / columns). With 5
        /// buttons, 2 columns, size 0.4, space 0.01, radius 0.1 and no title, x = 0.41 * 2 + 0.01 +
        /// 0.1 = 0.93 and y = 0.1 + 0.41 * 3 + 0.09 = 1.42.
        /// </summary>
        public void ReorderButtons(int maxItemsPerRow) {
            _horizontalCount = maxItemsPerRow;
            if (_horizontalCount > 0) {
                Vector3 _textSize = Vector3.zero;
                // An empty title adds no height. Otherwise twice the text height is reserved,
                // matching the button origin in update_presentation_with_fix_button_size.
                if (_textItem.text != "") {
                    _textSize = _textItem.textBounds.size;
                }
                int _maxVerticalCount = Mathf.CeilToInt((float)_buttons.Count / (float)_horizontalCount);                
                _bestFitSize.x = (_buttonSize + _spaceBetweenItems) * _horizontalCount + _spaceBetweenItems + _baseItem.mesh.cornerRadius;
                _bestFitSize.y = _baseItem.mesh.cornerRadius + (_textSize.y * 2.0f) + ( _spaceBetweenItems + _buttonSize ) * _maxVerticalCount + (_baseItem.mesh.cornerRadius - _spaceBetweenItems);
            } else {
                _horizontalCount = 0;
            }
        }
		
		public void Update() {
			update_presentation();
		}

		#region delegates
		/// <summary>
		/// Setting this replaces the default highlight handler added in onAwake, while += adds
		/// handlers beside it.
		/// </summary>
		public syvelinButtonsBoxSelectCallback onSelectCallback {
            get {
                return _onSelectCallback;
            }
            set {
                _onSelectCallback = value;
            }
        }
        public syvelinButtonsBoxDeselectCallback onDeselectCallback {
            get {
                return _onDeselectCallback;
            }
            set {
				_onDeselectCallback = value;
			}
        }
		#endregion

        public void onAwake(GameObject oObj) {
			_baseItem = new syvelinGui3dItem();
			_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
			_baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
			_baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
			_baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
			_baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
			
			_baseItem.mesh.color = syvelinGui3dSystem.skin.backgroundColor; 
			_baseItem.mesh.texture = syvelinGui3dSystem.skin.backgroundTexture;
			_baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
			_baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
			_baseItem.mesh.Update();

			// Built after the panel mesh is set up, because the offset below reads its corner
			// radius.
			_textItem = new syvelinGui3dMeshText(0);            
			_textItem.Init();
			_textItem.gameObject.name = "_textItem";
			// Shifts the title down by the corner radius so it sits below the rounded corner.
			_textItem.offset = new Vector3(0, -_baseItem.mesh.cornerRadius, 0);
            _textItem.editable = false;
			_textItem.anchor = TextAnchor.UpperCenter;
			_textItem.color = syvelinGui3dSystem.fontColor;
			_textItem.gameObject.transform.parent = oObj.transform;
			_textItem.gameObject.transform.localPosition = new Vector3(0,0,-0.01f);

            // These defaults make selection visible through the button's alphaColor until a caller
            // replaces the delegates.
            _onDeselectCallback += new syvelinButtonsBoxDeselectCallback(this.deselect_button_default);
            _onSelectCallback += new syvelinButtonsBoxSelectCallback(this.select_button_default);
			
			update_presentation();
        }
        public void onDestroy() {
			_baseItem.Term();
		}

		#region private methods
		/// <summary>
		/// Refits only the title; button positions are left for update_presentation.
		/// </summary>
		private void onScreenChanged(float w, float h) {
			_textItem.containerSize = _baseItem.size;
			_textItem.Update();
        }
		private void onLayerChanged(GameObject oObj, int previousLayer) {
			_textItem.gameObject.layer = oObj.layer;
			foreach (var item in _buttons) item.item.layer = oObj.layer;
		}
		private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
			update_presentation();
        }
		private void onTransparencyChanged(float transparency) {
			_textItem.transparency = transparency;
			foreach (var item in _buttons) item.item.transparency = transparency;
		}
        /// <summary>
        /// Buttons subscribe only in CreateButton and are added to the list there, so IndexOf finds
        /// them. A -1 would be clamped to 0 by SelectButton.
        /// </summary>
        private void onClicked(syvelinIGui3dButtonController oBtn) {
			int id = _buttons.IndexOf(oBtn);
            SelectButton(id);
        }
        /// <summary>
        /// A fully transparent alphaColor clears the selection tint.
        /// </summary>
        private void deselect_button_default(syvelinIGui3dButtonController oBtn, int id) {
            oBtn.item.mesh.alphaColor = new Color(0,0,0,0);
		}
        private void deselect_button(syvelinIGui3dButtonController oBtn, int id) {
            if (_onDeselectCallback != null) _onDeselectCallback(oBtn, id);
		}
        private void select_button_default(syvelinIGui3dButtonController oBtn, int id) {
            oBtn.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
        }
        private void select_button(syvelinIGui3dButtonController oBtn, int id) {
            if (_onSelectCallback != null) _onSelectCallback(oBtn, id);
        }
		
		private void update_presentation() {
            _textItem.containerSize = _baseItem.size;
			_textItem.Update();

            //	update buttons position 
			update_presentation_with_fix_button_size(_buttonSize);
        }
		/// <summary>
		/// Treats all buttons as one row. With 3 buttons and the defaults plus radius 0.1, x = 0.41
		/// * 3 + 0.01 + 0.1 = 1.34 and y = 0.1 + 0.41 + 0.09 = 0.6.
		/// </summary>
		private void update_bestfit() {
			Vector3 _textSize = Vector3.zero;
			if (_textItem.text != "") {
				_textSize = _textItem.textBounds.size;
            }
			_bestFitSize.x = (_buttonSize + _spaceBetweenItems) * _buttons.Count + _spaceBetweenItems + _baseItem.mesh.cornerRadius;
			_bestFitSize.y = _baseItem.mesh.cornerRadius + (_textSize.y * 2.0f) + ( _spaceBetweenItems + _buttonSize ) * (1) + (_baseItem.mesh.cornerRadius - _spaceBetweenItems);
        }
		
		private void update_presentation_with_fix_button_size(float btnFixedSize) {
            float k = _baseItem.mesh.cornerRadius * 0.5f;
			Vector3 _textSize = Vector3.zero;
			if (_textItem.text != "") {
				_textSize = _textItem.textBounds.size;
            }
			Vector3 _fixedButtonSize = new Vector3(btnFixedSize, btnFixedSize, 0.0f);
			// Starts half a corner radius in from the left and below the title and the corner. The
			// z offset keeps buttons in front of the panel.
			Vector3 _originButtonPos = new Vector3(k, (_textSize.y * -2.0f) - _baseItem.mesh.cornerRadius, -0.01f);
			if (_horizontalCount > 0) {
				
				_originButtonPos.x += _spaceBetweenItems;
				
				for (int i = 0; i < _buttons.Count; i++) {
					syvelinIGui3dButtonController item = _buttons[i];
					item.item.size = _fixedButtonSize;
					item.item.transform.localPosition = _originButtonPos;
					// Wraps after every _horizontalCount buttons. With 2 columns, size 0.4, space
					// 0.01 and k 0.05, the buttons sit at x 0.06, 0.47, then 0.06 one row lower by
					// 0.41.
					if ((i+1) % _horizontalCount == 0) {
						_originButtonPos.y -= _spaceBetweenItems + _fixedButtonSize.y;
						_originButtonPos.x = k + _spaceBetweenItems;
					} else {
						_originButtonPos.x += _spaceBetweenItems + _fixedButtonSize.x;
					}

				}
					
			}else{
				for (int i = 0; i < _buttons.Count; i++) {
					// Gives the same x positions as one grid row with no wrapping.
					_originButtonPos.x = k + _spaceBetweenItems + (_fixedButtonSize.x + _spaceBetweenItems) * i;
					syvelinIGui3dButtonController item = _buttons[i];
					item.item.size = _fixedButtonSize;
					item.item.transform.localPosition = _originButtonPos;
				}
			}
        }
		#endregion
		
		

		private syvelinGui3dItem _baseItem;
		private syvelinGui3dMeshText _textItem;
		/// <summary>
		/// List order is the button id used by selection and by the select and deselect callbacks.
		/// </summary>
		private List<syvelinIGui3dButtonController> _buttons = new List<syvelinIGui3dButtonController>();
		private int _horizontalCount = 0;
		private int _selectedButton = -1;
		private Vector3 _bestFitSize = new Vector3(1.0f, 1.0f, 0.0f);

        private float _spaceBetweenItems = 0.01f;
		private float _buttonSize = 0.4f;
		
		private syvelinButtonsBoxSelectCallback _onSelectCallback = null;
		private syvelinButtonsBoxDeselectCallback _onDeselectCallback = null;
    }
