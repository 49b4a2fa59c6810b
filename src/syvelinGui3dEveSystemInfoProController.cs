/*
 * Builds an information panel from a base row with an empty label and a vertical, scrollable list
 * parented under it; AddInfoItem appends to that list. onAwake must run before anything else,
 * since it creates the list and subscribes to the row's screen, size, layer and transparency
 * events. Every screen or size change resizes the list to the row's width and height and moves it
 * just in front of the row, while layer and transparency changes are copied to both list and row.
 */
using UnityEngine;
using syvelin.Unity;

/// <summary>
/// syvelin Gui engine 3d eve info list pro controller, public interface (to access item component builtin)
/// </summary>
public class syvelinGui3dEveSystemInfoProController : syvelinIGui3dEveSystemInfoProController, syvelinIGui3dBaseController
{
    public syvelinIGui3dListProController list
    {
        get { return _infoList; }
    }

    public syvelinGui3dEveRowProController baseItemRow {
        get { return _baseItem; }
    }

    public syvelinIGui3dItem item {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text {
        get{ return _baseItem.text; }
    }

    public float zHeight {
        get { return _zHeight; }
    }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        // Stores the row's own local z at awake time; later moves of the row do not update it.
        _zHeight = _baseItem.item.transform.localPosition.z;

        _baseItem.text.text = "";
        _baseItem.text.Update();

        _infoList = syvelin.Unity.Gui.System.CreateList();
        _infoList.item.mesh.isEmpty = true;
        _infoList.horizontal = false;
        _infoList.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
        _infoList.scrollBar.item.isActive = true;
        _infoList.outline = false;
        _infoList.item.name = "list";

        _infoList.item.transform.parent = _baseItem.item.transform;
        _infoList.item.mesh.Update();
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The chained assignment gives both the list and the row the layer of the object that
        // raised the event.
        _infoList.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _infoList.item.transparency = _baseItem.item.transparency = transparency;
    }

    private void update_presentation()
    {
        // Only width and height are copied; the two-argument Vector3 leaves the list's depth at 0.
        _infoList.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
        // The list sits at 0,0 under the row, 0.001 below the row's local z, which is recomputed
        // on every call.
        _infoList.item.transform.localPosition = new Vector3(0, 0, _baseItem.item.transform.localPosition.z - 0.001f);
    }
	
	public void AddInfoItem(syvelinIGui3dBaseController item)
	{
		// Before onAwake the list is null, so items added then are dropped without error.
		if(_infoList!=null)
		{
			_infoList.AddItem(item, null, false);
		}
	}

    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dListProController _infoList;
    private float _zHeight = 0;
}
