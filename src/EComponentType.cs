/*
 * Three kinds of interface component: main list, tab list and drag area.
 */
using UnityEngine;

public enum EComponentType
{
    MainList,
    TabList,
    DragArea
}
