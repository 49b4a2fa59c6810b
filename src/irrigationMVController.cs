/*
 * Edits an Irrigation node's programs in a pop-up and forwards local changes of the node and its
 * zone switches to the server. Opening the pop-up clears the garden rows and rebuilds one per
 * program parsed from the node's JSON value; the add button appends a blank program, and closing
 * the pop-up serialises the rows' data back into the node. Each garden row gets the zone names
 * keyed by reference and a manual toggle that sets the zone Switch at the selected index. Value
 * events of the node and of every zone in zonesList are heard, and only Model changes are
 * dispatched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds an Irrigation node to its irrigation row. The node's value is the program list as JSON
/// (GardenModel: zone, days, enabled, duration); opening the pop-up shows one garden row per
/// program, and closing it writes the edited list back to the node, which dispatches it as a
/// CharString. The manual button of a garden row switches its zone's Switch on or off.
/// </summary>
public class irrigationMVController : IBaseMVController
{
    private Irrigation _irrigationNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveIrrigationRowProController _irrigationGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _irrigationGfx; } }
    public string referenceID { get { return _irrigationNode != null ? _irrigationNode.reference : "-1"; } }
    public Base nodeBase { get { return _irrigationNode; } }

    public irrigationMVController(Irrigation irrigationNode, IEveClientController eve, syvelinIGui3dEveIrrigationRowProController irrigationGfx, msSceneController msSceneController = null)
    {
        _irrigationNode = irrigationNode;
        _eve = eve;
        _irrigationGfx = irrigationGfx;
        _msSceneController = msSceneController;

        // Applied before the null check; the handler returns for a null row.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_irrigationNode != null && _irrigationGfx != null)
        {
            _irrigationGfx.baseItemRow.boldText = _irrigationNode.boldText;

            _irrigationGfx.onIrrigationPopUpClick += (syvelinIGui3dEveIrrigationRowProController sender) =>
            {
                // OfType keeps only garden row controllers and ToList takes a copy, so the loop
                // walks a fixed snapshot while rows are removed.
                foreach (syvelinIGui3dRowGardenProController row in sender.garderRows.OfType<syvelinIGui3dRowGardenProController>().ToList())
                {
                    sender.RemoveGardenRow(row);
                }
                // Programs already stored are added with isNew false; rows are rebuilt on every
                // opening from the node's current value.
                foreach (GardenModel program in GardenModel.FromJSON(_irrigationNode.value))
                {
                    addGardenRow(program, false);
                }
            };
            // A new row starts from a program built with zeros, true and a zero TimeSpan, and is
            // flagged as new.
            _irrigationGfx.onAddRowClickedCallback += () => addGardenRow(new GardenModel(0, 0, true, TimeSpan.Zero), true);
            _irrigationGfx.onIrrigationPopUpClose += (syvelinIGui3dEveIrrigationRowProController sender) =>
            {
                // Every row's data, including edits and deletions, is turned back into JSON and
                // set on the node in one write.
                _irrigationNode.SetValue(GardenModel.ToJSON(sender.GetData()));
            };
            _irrigationGfx.onClickComponentCallback += onBuildOptions;

            // Zones are subscribed as they are at construction; Destroy walks the same list to
            // unsubscribe.
            foreach (Switch zone in _irrigationNode.zonesList)
            {
                zone.onValueChangeCallback += onValueChangeCallback;
            }
            _irrigationNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _irrigationNode.onValueChangeCallback += onValueChangeCallback;
            _irrigationNode.ComputeGuiBehaviour();
        }
    }

    private void addGardenRow(GardenModel program, bool isNew)
    {
        // All garden rows of this node share one name made from the node's name.
        syvelinIGui3dRowGardenProController row = msFactory.CreateRowGarden("_garden_" + _irrigationNode.name);
        Dictionary<string, string> zones = new Dictionary<string, string>();
        foreach (Switch zone in _irrigationNode.zonesList)
        {
            // Keyed by reference, so a repeated reference keeps the last name; zones "A" and "B"
            // both with reference "7" leave only 7 → "B".
            zones[zone.reference] = zone.name;
        }
        row.zones = zones;
        // The last argument tells the row whether the node times durations in minutes.
        row.SetData(program, isNew, _irrigationNode.timingType == EIrrigationTimingType.Minutes);
        // Deleting removes the row from the pop-up only; the node changes when the pop-up closes
        // and the remaining rows are saved.
        row.onDeleteClicked += (syvelinIGui3dRowGardenProController sender) => _irrigationGfx.RemoveGardenRow(sender);
        row.onManualStateStateChange += (syvelinIGui3dRowGardenProController sender) =>
        {
            // selectedZone is an index into zonesList, not a reference; a value such as -1, or one
            // equal to the zone count, is ignored.
            if (sender.selectedZone >= 0 && sender.selectedZone < _irrigationNode.zonesList.Count)
            {
                // Manual on writes 1 and off writes 0 into the zone Switch, whose value events
                // this controller listens to.
                _irrigationNode.zonesList[sender.selectedZone].SetValue((byte)(sender.manualState ? 1 : 0));
            }
        };
        _irrigationGfx.AddNewGardenRow(row);
    }


    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_irrigationNode != null)
        {
            _irrigationNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _irrigationNode.onValueChangeCallback -= onValueChangeCallback;
            foreach (Switch zone in _irrigationNode.zonesList)
            {
                zone.onValueChangeCallback -= onValueChangeCallback;
            }
        }
        _eve = null;
        _irrigationNode = null;
        _irrigationGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_irrigationGfx != null)
        {
            _irrigationGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        // This row takes lower-case isHide and isDisable and no blink state.
        _irrigationGfx.isHide = sender.isHide;
        _irrigationGfx.isDisable = sender.isDisable;
    }

    /// <summary>
    /// Programs and zone switches changed here are sent; server values are read when the pop-up
    /// opens.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Server values are not shown here; only local changes of the node or a zone are sent, and
        // only while the controller is valid.
        if (isValid() && eChanger == EChanger.Model)
        {
            _eve.DispatchNodeValue(sender);
        }
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                // The edit controller's remove callback detaches the node and refreshes the
                // scene's current node.
                editUIMVController controller = new editUIMVController(_irrigationNode, _irrigationGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _irrigationNode.parent.RemoveChild(_irrigationNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                _msSceneController.AddFavoriteToCurrentNode(_irrigationNode);
                // Marks the row as a favourite right after it is added.
                _irrigationGfx.baseItemRow.isConfirmActionBarVisible = true;
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_irrigationGfx == null)
        {
            return;
        }
        // Reset on each mode change; only Favorites mode can turn it back on below.
        _irrigationGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _irrigationGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            // True when any favourite in the current list has this node's reference; an empty list
            // hides the bar.
            _irrigationGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _irrigationNode.reference);
        }
    }

    private bool isValid()
    {
        // Cleared by Destroy, so value events after it are ignored.
        return _irrigationGfx != null && _eve != null && _irrigationNode != null;
    }
}
