/*
 * Describes a component GUI with a view mode, hide and interactive modes that each have optional
 * data, a store of states keyed by an int id, and named child GameObjects keyed by a string id.
 */
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIEdenConponentGui
{
    // Properties
    List<syvelinEdenConponentGui.TextFormat> textFormats { get; }
    syvelinEEdenConponentGuiViewMode viewMode { get; set; }
    syvelinEEdenComponentGuiHideMode hideMode { get; }
    bool isHide { get; }
    syvelinEEdenComponentGuiInteractiveMode interactiveMode { get; }
    bool isInteractive { get; }
    bool readOnly { get; set; }
    bool enableCircle { get; set; }

    // Public functions
    void SetHideMode(syvelinEEdenComponentGuiHideMode eMode, uint prmID = 0, object prmValue = null);
    void SetHideData(uint prmID = 0, object prmValue = null);
    /// <summary>
    /// Follows the same pattern as SetHideMode and SetHideData: a mode together with optional data,
    /// or the data alone.
    /// </summary>
    void SetInteractiveMode(syvelinEEdenComponentGuiInteractiveMode eMode, uint prmID = 0, object prmValue = null);
    void SetInteractiveData(uint prmID = 0, object prmValue = null);
    /// <summary>
    /// GetState, AddState and AddCurrentStateAs share one int id key space.
    /// </summary>
    object GetState(int id);
    void AddState(int id, object state);
    void AddCurrentStateAs(int id);
    /// <summary>
    /// Components use string ids, a separate key space from the int state ids.
    /// </summary>
    GameObject GetComponent(string strId);
    void AddComponent(string strId, GameObject component);

    // Callbacks
    syvelinEdenConponentGuiViewCallback onViewCallback { get; set; }
}
