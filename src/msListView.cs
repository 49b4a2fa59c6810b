/*
 * Declares BaseModel, an empty base type that lets device models hold different view models in one
 * BaseModel field, and ListViewModel, which holds its own icon, a list of icon rows and a separate
 * list of scene-graph components. AddComponent builds each row's IconModel from textures, sizes,
 * offsets, colors and text, while AddComponentSceneGraph appends scene-graph entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseModel
{

}

public class ListViewModel : BaseModel
{
    /// <summary>
    /// The two lists are filled by separate methods, and nothing here keeps them the same length or
    /// in matching order, so an index into one says nothing about the other.
    /// </summary>
    List<IconModel> _components = new List<IconModel>(0);
    List<syvelin.Eden.SceneGraph.Base> _componentsSceneGraph = new List<syvelin.Eden.SceneGraph.Base>(0);
    IconModel _icon = null;

    /****************************************************************************/
    public IconModel Icon
    {
        get { return _icon; }
    }

    /****************************************************************************/
    public List<IconModel> Components
    {
        get { return _components; }
        set { _components = value; }
    }

    /****************************************************************************/
    public List<syvelin.Eden.SceneGraph.Base> componentsSceneGraph
    {
        get { return _componentsSceneGraph; }
        set { _componentsSceneGraph = value; }
    }

    /****************************************************************************/
    public ListViewModel(IconModel icon)
    {
        _icon = icon;
    }

    /****************************************************************************/
    public void AddComponentSceneGraph(syvelin.Eden.SceneGraph.Base baseComponent)
    {
        _componentsSceneGraph.Add(baseComponent);
    }

    /****************************************************************************/
    public void AddComponent(Texture2D icon, Vector3 iconSize, Vector3 iconOffset, Color32 iconColor, Texture2D iconSelected, Vector3 iconSelectedSize, Vector3 iconSelectedOffset, Color32 iconSelectedColor, string text, bool isSwitch = false, bool switchValue = false)
    {
        IconModel component = new IconModel();
        component.Init(icon, iconSize, iconOffset, iconColor, iconSelected, iconSelectedSize, iconSelectedOffset, iconSelectedColor, text, isSwitch, switchValue);
        _components.Add(component);
    }
}
