/*
 * Shows a pop-up menu of seats received as JSON text and sends the chosen seat back through two
 * parameters. Data on the dynamic parameter is kept as raw text and triggers a redraw only when it
 * changes. The text is parsed on each click and must be an object with "type" "stringlist" and a
 * "data" array of alternating ids and names. Each menu button maps to its id and name, a selection
 * sends both through the seat ID and seat name parameters, and syvelin_OnLostFocus tears the menu
 * down. refresh_gui always draws graphic state 0 with the hide and interactive settings applied.
 */
using syvelin;
using fastJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinEdenSeat : MonoBehaviour
{
    /// <summary>
    /// One entry's id and name, looked up by its menu button.
    /// </summary>
    private class StringListData
    {
        public String id = "";
        public String name = "";
    }

    private syvelinIGui3dButtonController _background = null;
    private syvelinIGui3dButtonController _btn = null;
    private syvelinIGui3dMenuProController _menu = null;
    /// <summary>
    /// The dynamic parameter delivers the list; the seat ID and seat name parameters carry the
    /// selection out, and their data handlers do nothing.
    /// </summary>
    private syvelinEdenParameterController _edenDynamic = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenSeatID = new syvelinEdenParameterController();
    private syvelinEdenParameterController _edenSeatName = new syvelinEdenParameterController();
    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
    /// <summary>
    /// Last raw list text from the dynamic parameter, parsed only when the button is clicked.
    /// </summary>
    private String _stringlist_data = "";
    /// <summary>
    /// Id and name of the last selection, sent right after they are stored.
    /// </summary>
    private String _stringlist_id = "";
    private String _stringlist_name = "";
    /// <summary>
    /// Maps each button of the open menu to its entry. It is filled when the menu opens and cleared
    /// when the menu closes.
    /// </summary>
    private Dictionary<syvelinIGui3dBaseController, StringListData> _stringlist = new Dictionary<syvelinIGui3dBaseController, StringListData>();
    public syvelinEdenParameterController edenDynamic
    {
        get { return _edenDynamic; }
    }
    public syvelinEdenParameterController edenSeatID
    {
        get { return _edenSeatID; }
    }
    public syvelinEdenParameterController edenSeatName
    {
        get { return _edenSeatName; }
    }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get { return _componentGui; }
    }

    //------------[ MonoBehaviour ]------------
    void Awake()
    {
        useGUILayout = false;

        // [eden] callbacks
        _edenDynamic.onDataCallback += syvelin_eden_OnDataDynamic;
        _edenSeatID.onDataCallback += syvelin_eden_OnDataSeatID;
        _edenSeatName.onDataCallback += syvelin_eden_OnDataSeatName;
        
        // init the gui
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        // init the background widget
        _background                             = syvelinGui3dSystem.Create3dButton().syvelinController;
        // Non-interactive background placed 0.01 behind the button locally and resized with it. It
        // is shown by refresh_gui when enableCircle is set.
        _background.item.gameObject.name        = "_background";
        _background.item.transform.parent       = transform;
        _background.item.transform.localPosition      = new Vector3(0.0f, 0.0f, 0.01f);
        _background.item.isInteractive          = false;
        _background.item.mesh.color             = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture           = syvelinGui3dSystem.skin.itemBackgroundTexture;
        _btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => {
            _background.item.size = newSize;
        };
        _background.item.isActive               = false;
        // format hide
        _componentGui.onViewCallback += (uint prmID, object value) =>
        {
            // Stores hide and interactive data for the parameter before redrawing, because
            // refresh_gui reads isHide and isInteractive.
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            // refresh status
            refresh_gui();
        };
    }

    private void Start()
    {
        refresh_gui();
    }
    private void OnEnable()
    {
        refresh_gui();
    }

    //------------[ events ]------------
    private void syvelin_eden_OnDataDynamic(syvelin.Eden.IFrame iFrame)
    {
        // Comparing the raw text skips redraws for repeated frames; parsing waits until a click.
        String string_data = iFrame.GetAsString();
        if(string_data != _stringlist_data)
        {
            _stringlist_data = string_data;
            refresh_gui();
        }
    }
    private void syvelin_eden_OnDataSeatID(syvelin.Eden.IFrame iFrame)
    {
    }
    private void syvelin_eden_OnDataSeatName(syvelin.Eden.IFrame iFrame)
    {
    }
    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Read-only seats ignore clicks.
        if (_componentGui.readOnly == true) { return; }
        try
        {
            List<object> stringlists = null;
            // Every format failure is thrown as an exception, logged by the catch below, and
            // closes the menu if one was already built.
            Dictionary<string, object> jsonRoot = JSON.Parse(_stringlist_data) as Dictionary<string, object>;
            if(jsonRoot == null)
            {
                throw new syvelinException(EError.InvalidArgument, "Root node not found");
            }
            if(jsonRoot.ContainsKey("type") == false)
            {
                throw new syvelinException(EError.InvalidArgument, "Type node not found");
            }
            if (jsonRoot.ContainsKey("data") == false)
            {
                throw new syvelinException(EError.InvalidArgument, "Data node not found");
            }

            string typename = jsonRoot["type"].ToString();
            if (typename == "stringlist")
            { 
                // A "data" value that is not a list leaves stringlists null, so no menu opens and
                // nothing is thrown.
                stringlists = jsonRoot["data"] as List<object>; 
            }
            else
            {
                throw new syvelinException(EError.InvalidArgument, "Unknown type " + typename );
            }
            // Load stringlist
            if (stringlists != null)
            {
                // Clears the map and builds a new vertical menu under the button, titled with this
                // GameObject's name and with a left scrollbar.
                _stringlist.Clear();
                _menu = syvelin.Unity.Factory.CreateMenu(_btn.item.transform, true);
                _menu.titleBar.label = this.name;
                _menu.horizontal = false;
                _menu.scrollBar.item.isActive = true;
                _menu.scrollBar.orientation = EScrollBarOrientation.LeftVertical;
                // Entries are read in pairs: ["7","Front","9","Back"] gives id 7 with name Front
                // and id 9 with name Back. With an odd count the last index read is out of range,
                // and the catch below closes the menu.
                for (int i = 0; i < stringlists.Count; i += 2)
                {
                    StringListData data = new StringListData();
                    data.id = stringlists[i].ToString();
                    data.name = stringlists[i + 1].ToString();

                    syvelinIGui3dButtonProController btn = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
                    // The object name joins id and name with a bar, while the label shows only the
                    // name.
                    btn.item.name = data.id + "|" + data.name;
                    btn.label = data.name;
                    btn.item.size = new Vector3(1.0f, 0.25f);
                    _menu.AddItem(btn);
                    _stringlist.Add(btn, data);
                }
                // The viewport is created after all items are added. The menu is then placed at
                // the button's x and y with z 0 and given a 1 by 1 size.
                _menu.CreateViewPort();
                Vector3 pos = _btn.item.transform.position;
                _menu.item.transform.position = new Vector3(pos.x, pos.y, 0.0f);
                _menu.item.size = new Vector3(1.0f, 1.0f);
                _menu.Update();
                _menu.onSelectionChangedCallback += (syvelinIGui3dListProController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost) =>
                {
                    if(selected != null)
                    {
                        // The selection comes from this menu's own buttons, so the key exists
                        // until syvelin_OnLostFocus clears the map.
                        StringListData data = _stringlist[selected];
                        _stringlist_id = data.id;
                        _stringlist_name = data.name;
                        // Hides the modal region and closes the menu before sending, so the map is
                        // cleared by then. The id goes out first, then the name.
                        syvelinGui3dSystem.HideModalRegion();
                        syvelin_OnLostFocus();
                        // send values to eden
                        _edenSeatID.SendValue(_stringlist_id);
                        _edenSeatName.SendValue(_stringlist_name);
                    }
                };
                // Keeps the menu on screen and then shows it modally; losing focus closes it
                // through syvelin_OnLostFocus.
                _menu.item.MoveInsideScreen();
                syvelinGui3dSystem.ShowModalRegionUnder(_menu.item, true, true, syvelin_OnLostFocus);
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
            // Only a menu that was already created is torn down; errors before that are just
            // logged.
            if (_menu != null)
            {
                syvelin_OnLostFocus();
            }
        }
    }
    private void syvelin_OnLostFocus()
    {
        // Needs an open menu. It clears the map, deactivates the menu, destroys its viewport and
        // GameObject, and forgets it so the next click builds a fresh one.
        _stringlist.Clear();
        _menu.item.isActive = false;
        _menu.DestroyViewPort();
        GameObject.Destroy(_menu.item.gameObject);
        _menu = null;
        // update the gui
        refresh_gui();
    }

    //------------[ routines ]-------------
    /// <summary>
    /// function that refresh the gui status 
    /// </summary>
    private void refresh_gui()
    {
        // The seat always shows graphic state 0 for both mesh and text. With enableCircle set and
        // a colored state, the background takes the state's RGB at the skin's alpha and the button
        // turns white.
        int state = 0;
        syvelinGui3dMeshGraphicState oGrapicBtn = _btn.item.mesh.GetGraphicState(state);
        syvelinGui3dMeshTextGraphicState oGrapicTxt = _btn.text.GetGraphicState(state);

        if (oGrapicBtn != null)
        {
            _btn.item.mesh.SetGraphicState(state);
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle == true)
            {
                if (oGrapicBtn.isColored == true)
                {
                    _btn.item.mesh.color        = Color.white;
                    _background.item.mesh.color = new Color(oGrapicBtn.color.r, oGrapicBtn.color.g, oGrapicBtn.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }
        if (oGrapicTxt != null)
        {
            _btn.text.SetGraphicState(state);
        }
        // [HIDE] component gui event
        switch (_componentGui.viewMode)
        {
            // Hidden mode makes the text and both meshes fully transparent. Otherwise isHide
            // drives both, and a non-interactive seat gives text and mesh the shared disabled
            // color.
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _btn.text.transparency = 1;
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
                break;
            default:
                _btn.text.transparency = _componentGui.isHide == true ? 1 : 0;
                _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (_componentGui.isInteractive == false)
                {
                    _btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                    _btn.text.Update();
                }
                break;
        }
    }
}
