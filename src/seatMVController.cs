/*
 * Binds a Seat scene-graph node to its 3D seat GUI control and keeps the two in step. The
 * constructor copies bold text, subscribes to changes on the node and on its dynamic, seatID and
 * seatName children, turns the dynamic node's JSON into a list of selectable id/name entries, and
 * sets the icon. Picking an entry in the GUI writes its id and name back into seatID and seatName.
 * Changes tagged EChanger.Model are forwarded to the client controller through DispatchNodeValue.
 * Destroy removes the node and edit-mode subscriptions and nulls the references, so handlers that
 * still fire fail isValid and do nothing.
 */
using System;
using System.Collections.Generic;
using fastJSON;
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin.Eden;
using syvelin.Unity;

public class seatMVController : IBaseMVController
{
    private Seat _seatNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveSeatProController _seatGfx;
    private msSceneController _msSceneController;
    private syvelin.Unity.ResourcesManager _m_resources = null;
    /// <summary>
    /// Id/name pairs built by parseJson, in the same order as the items it adds to the GUI, so a
    /// GUI selection index can be used directly as an index here.
    /// </summary>
    List<StringListDataModel> stringList = new List<StringListDataModel>();

    public Seat SeatNode { get { return _seatNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveSeatProController SeatGfx { get { return _seatGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _seatGfx; } }
    /// <summary>
    /// Falls back to "-1" when no node is bound, for example after Destroy has cleared it.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_seatNode != null)
            {
                return _seatNode.reference;
            }
            return "-1";
        }

    }
    public Base nodeBase { get { return _seatNode; } }

    public seatMVController(Seat seatNode, IEveClientController eve, syvelinIGui3dEveSeatProController seatGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null)
    {
        _seatNode = seatNode;
        _eve = eve;
        _seatGfx = seatGfx;
        _msSceneController = msSceneController;
        _m_resources = m_resources;

        // Applies the current edit mode once before subscribing, so timer mode is correct from the
        // start and not only after the next mode switch.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_seatNode != null && _seatGfx != null)
        {
            _seatGfx.baseItemRow.boldText = _seatNode.boldText;

            _seatNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _seatNode.onValueChangeCallback += onValueChangeCallback;
            // Called after the behaviour handler is attached, so any hide or disable state it
            // reports reaches onGuiBehaviourChangeCallback.
            _seatNode.ComputeGuiBehaviour();

            _seatGfx.onSelectionChangedCallback += (syvelinIGui3dEveSeatProController sender) =>
            {
                int selectedIndex = sender.selectedItem;
                // The Count check guards against an index past the end, for example when no list
                // has been parsed yet and stringList is still empty.
                if (stringList != null && stringList.Count > selectedIndex)
                {
                    if (_seatNode.seatID != null)
                    {
                        _seatNode.seatID.SetValue(stringList[selectedIndex].id);
                    }
                    if (_seatNode.seatName != null)
                    {
                        _seatNode.seatName.SetValue(stringList[selectedIndex].name);
                    }
                }
            };

            // Click handling goes through onBuildOptions, which acts only in EditUI mode.
            _seatGfx.onClickComponentCallback += new syvelinGui3dEveRowChildComponentProEvent(this.onBuildOptions);


            if (_seatNode.dynamic != null)
            {
                _seatNode.dynamic.onValueChangeCallback += onDynamicValueChangeCallback;
                // The current JSON is parsed here, and again whenever the dynamic node reports a
                // change tagged EChanger.None.
                parseJson(_seatNode.dynamic.value);
            }
            if (_seatNode.seatID != null)
            {
                _seatNode.seatID.onValueChangeCallback += onSeatIDValueChangeCallback;
            }

            if (_seatNode.seatName != null)
            {
                _seatNode.seatName.onValueChangeCallback += onSeatNameValueChangeCallback;
            }
            // Sets the icon even when the dynamic node is absent; like parseJson, it reads the
            // node's first icon entry.
            SetIcon();
        }



        
    }

   


    /// <summary>
    /// Unsubscribes from edit-mode changes and from the node and child events. The fields are
    /// nulled after this, so any handler that still runs fails isValid and returns early.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;

        if (_seatNode != null)
        {
            _seatNode.onValueChangeCallback -= onValueChangeCallback;
            _seatNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_seatNode != null && _seatNode.dynamic != null)
        {
            _seatNode.dynamic.onValueChangeCallback -= onDynamicValueChangeCallback;
        }

        if (_seatNode != null && _seatNode.seatID != null)
        {
            _seatNode.seatID.onValueChangeCallback -= onSeatIDValueChangeCallback;
        }

        if (_seatNode != null && _seatNode.seatName != null)
        {
            _seatNode.seatName.onValueChangeCallback -= onSeatNameValueChangeCallback;
        }

        _eve = null;
        _seatNode = null;
        _seatGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_seatGfx != null)
        {
            _seatGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _seatGfx.IsHide = sender.isHide;
        _seatGfx.IsDisable = sender.isDisable;
    }
    /// <summary>
    /// Only changes tagged EChanger.Model are sent on through _eve; EChanger.None and any other
    /// value are ignored.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid()) { return; }
        switch (eChanger)
        {
            case EChanger.None:
                break;
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Splits on the change tag. EChanger.None rebuilds the GUI list from the new JSON, and
    /// EChanger.Model dispatches the value through _eve.
    /// </summary>
    private void onDynamicValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid()) { return; }

        syvelin.Eden.SceneGraph.Dynamic dynamicNode = sender as syvelin.Eden.SceneGraph.Dynamic;

        switch (eChanger)
        {
            case EChanger.None:
                parseJson(dynamicNode.value);
                break;
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same forwarding rule as the seat name handler: only EChanger.Model changes reach _eve.
    /// </summary>
    private void onSeatIDValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid()) { return; }
        switch (eChanger)
        {
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            default:
                break;
        }
    }

    private void onSeatNameValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid()) { return; }
        switch (eChanger)
        {
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Info, Normal and Recording turn timer mode off. The five timer-like and editing modes below
    /// turn it on. Any other mode leaves the current state unchanged.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            case EEditMode.Info:
                if (_seatGfx != null)
                {
                    (_seatGfx).isTimerMode = false;
                }
                break;
            case EEditMode.Normal:
                if (_seatGfx != null)
                {
                    (_seatGfx).isTimerMode = false;
                }
                break;
            case EEditMode.Recording:
                if (_seatGfx != null)
                {
                    (_seatGfx).isTimerMode = false;
                }
                break;

            case EEditMode.Timer:
            case EEditMode.EditUI:
            case EEditMode.ForceTimer:
            case EEditMode.Favorites:
            case EEditMode.TimerCalendar:
                if (_seatGfx != null)
                {
                    _seatGfx.isTimerMode = true;
                }
                break;

            default:
                break;

        }
    }

    /// <summary>
    /// True only while the graphics, client and node references are all set; Destroy makes this
    /// false by nulling them.
    /// </summary>
    private bool isValid()
    {
        return _seatGfx != null && _eve != null && _seatNode != null;
    }

    /// <summary>
    /// Only the EditUI mode creates an edit controller. Its remove action detaches the seat from
    /// its parent and, when a scene controller was given, refreshes the current node.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController tempMainParaUIController = new editUIMVController(_seatNode, _seatGfx, true);
                tempMainParaUIController.onRemoveClicked = (editUIMVController sender) =>
                {
                    _seatNode.parent.RemoveChild(_seatNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;

        }

    }
    /// <summary>
    /// Expects an object with "data" and "type" keys. A null or empty string, text that does not
    /// parse to a dictionary, or a missing key leaves the GUI and stringList untouched.
    /// </summary>
    private void parseJson(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            Dictionary<String, object> data = JSON.Parse(value) as Dictionary<String, object>;

            if (data != null)
            {
                if (data.ContainsKey("data") && data.ContainsKey("type"))
                {
                    List<object> listTemp = data["data"] as List<object>;
                    string type = data["type"] as string;
                    // Clears the GUI items as soon as both keys are present, before the type is
                    // checked, so a type other than "stringlist" leaves the list empty.
                    _seatGfx.ClearAllItems();

                    if (type == "stringlist")
                    {
                        this.stringList = new List<StringListDataModel>();
                        // The data array alternates id and name. For example, ["1","A","2","B"]
                        // gives two entries: (1, A) and (2, B).
                        for (int i = 0; i < listTemp.Count; i = i + 2)
                        {
                            StringListDataModel item = new StringListDataModel();
                            item.id = listTemp[i] as string;
                            item.name = listTemp[i + 1] as string;
                            this.stringList.Add(item);
                        }

                        foreach (var tempData in this.stringList)
                        {
                            // An item is added only when resources and the node are set. Each item
                            // uses the first icon's colour, texture and texture transform.
                            if (this._m_resources != null && this._seatNode != null)
                            {
                                _seatGfx.AddItem(tempData.name, new Color32(this._seatNode.icons[0].color.r, this._seatNode.icons[0].color.g, this._seatNode.icons[0].color.b, this._seatNode.icons[0].color.a), this._m_resources.GetTexture2D(this._seatNode.icons[0].srcId), msUtility.textureTransform(this._seatNode.icons[0].textureTransform.size, this._seatNode.icons[0].textureTransform.offset));
                            }
                        }

                        SetIcon();
                    }

                }
            }
        }
    }
    /// <summary>
    /// Builds the icon from the node's first icon entry. The texture transform comes back as a
    /// Vector4 whose x and y give the texture size and whose z and w give the offset.
    /// </summary>
    private void SetIcon()
    {
        IconModel iconTemp = new IconModel();

        iconTemp.Icon = this._m_resources.GetTexture2D(this._seatNode.icons[0].srcId);
        Vector4 tempTransform = msUtility.textureTransform(this._seatNode.icons[0].textureTransform.size, this._seatNode.icons[0].textureTransform.offset);
        iconTemp.IconTextureSize = new Vector3(tempTransform.x, tempTransform.y);
        iconTemp.IconTextureOffset = new Vector3(tempTransform.z, tempTransform.w);
        iconTemp.IconTextureColor = new Color32(this._seatNode.icons[0].color.r, this._seatNode.icons[0].color.g, this._seatNode.icons[0].color.b, this._seatNode.icons[0].color.a);
        _seatGfx.SetIcon(iconTemp);
    }
}
