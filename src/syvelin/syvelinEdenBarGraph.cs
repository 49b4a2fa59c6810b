/*
 * Shows a parameter's numeric value as a 3D bar graph laid over a syvelinGui3dButton on the same
 * GameObject. Awake creates the bar as a child of this object and keeps it the same size as the
 * button. Incoming data frames are parsed to a float and written to the bar. View changes from the
 * component GUI update the hide and interactive data. Each data frame, view change and enable ends
 * in refresh_status, which sets the text color and visibility.
 */
using UnityEngine;
using System;
using System.Globalization;

using syvelin.Eden;

namespace syvelin
{
    public class syvelinEdenBarGraph : MonoBehaviour
    {
        /// <summary>
        /// The two controllers exist from construction and are exposed below. _btn and _bar stay
        /// null until Awake runs.
        /// </summary>
        syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
        syvelinIGui3dButtonController _btn = null;

        syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
        syvelinIGui3dBarGraphController _bar = null;

        public syvelinIEdenParameterController syvelinIEdenParameterController
        {
            get
            {
                return _edenController;
            }
        }

        public syvelinIEdenConponentGui syvelinIEdenConponentGui
        {
            get
            {
                return _componentGui;
            }
        }

        public syvelinIGui3dBarGraphController syvelinIGui3dBarGraphController
        {
            get
            {
                return _bar;
            }
        }


        void Awake()
        {
            useGUILayout = false;


            //==========================================================
            _edenController.onDataCallback += syvelin_eden_OnData;

            //==========================================================
            _btn = GetComponent<syvelinGui3dButton>().syvelinController;
            // Needs a syvelinGui3dButton on the same GameObject. The button only hosts and sizes
            // the graph and takes no input.
            _btn.item.isInteractive = false;
            _btn.item.onSizeChangedCallback += syvelin_on_button_size;
            _btn.item.mesh.isTrasparent = true;

            _bar = syvelinGui3dSystem.Create3dBarGraph().syvelinController;
            _bar.item.isInteractive = false;
            // Parenting the bar at the local origin makes it move with the button, and
            // syvelin_on_button_size keeps its size matched to the button.
            _bar.item.transform.parent = transform;
            _bar.item.transform.localPosition = new Vector3(0, 0, 0);

            // Applies the view value to the hide and interactive data, then reapplies color and
            // visibility.
            _componentGui.onViewCallback += delegate (uint prmID, object value)
            {
                _componentGui.SetHideData(prmID, value);
                _componentGui.SetInteractiveData(prmID, value);
                refresh_status();
            };
        }


        void Start()
        {
        }


        void Update()
        {
        }


        /// <summary>
        /// Each time the object is enabled, the button is brought back in line with the current
        /// view mode and hide flag.
        /// </summary>
        void OnEnable()
        {
            refresh_status();
        }


        void OnDisable()
        {
        }


        void syvelin_on_button_size(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            _bar.item.size = newSize;
        }


        void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
        {
            var str_value = iFrame.GetAsString();
            str_value = str_value.Trim(' ');

            // Only spaces are trimmed, and the text is cut at the first remaining space, so a
            // trailing unit is dropped. Example: " 12.5 kW" becomes "12.5", and "1,234.5 V" parses
            // to 1234.5 through AllowThousands.
            var index = str_value.IndexOf(' ');
            if (index > -1) str_value = str_value.Substring(0, index);

            float value = 0;
            // float.TryParse uses the invariant culture. Text that cannot be parsed, including an
            // empty frame, sets the bar to 0 rather than keeping the old value.
            if( float.TryParse(str_value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value ) )
            {
                _bar.value = value;
            }
            else
            {
                _bar.value = 0;
            }
            

            refresh_status();
        }

        void waiting_state()
        {
        }


        void refresh_gui()
        {
        }


        void refresh_status()
        {
            if (_edenController.waitingResponse)
            {
                waiting_state();
            }
            else
            {
                //===========================
                var state = _btn.text.GetGraphicState(0);
                // Graphic state 0 of the button text supplies the color for both the button text
                // and the bar text, so the two labels match after each refresh.
                _btn.text.color = _bar.text.color = state.color;

                // The Classic, Modal and TextOnly modes keep the button mesh's current graphic
                // state; every other mode resets it to state 0.
                switch (_componentGui.viewMode)
                {
                    case syvelinEEdenConponentGuiViewMode.Classic:
                    case syvelinEEdenConponentGuiViewMode.Modal:
                    case syvelinEEdenConponentGuiViewMode.TextOnly:
                    break;

                    default:
                    _btn.item.mesh.SetGraphicState(0);
                    break;
                }
            }

            // Visibility is set even while a response is pending. Hidden mode deactivates the
            // button; in any other mode the button is active unless isHide is set.
            switch (_componentGui.viewMode)
            {
                case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.item.isActive = false;
                break;
                
                default:
                _btn.item.isActive = !_componentGui.isHide;
                break;
            }
        }
    }
}
