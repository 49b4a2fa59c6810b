/*
 * Receives selection data, passes it to its own selection callback and, when parentNotify is set,
 * also to the children-notify callback of a syvelinSelectable on its direct parent.
 */
using UnityEngine;

public class syvelinSelectable : MonoBehaviour
{
	public delegate void syvelinOnSelection( syvelinSelectionManager.SelectionData oData );
    public delegate void syvelinOnChildrenNotify(syvelinSelectionManager.SelectionData oData);

	private syvelinOnSelection          _onSelecitonCallBack            = null;
    private syvelinOnChildrenNotify     _onChildrentNotifyCallBack      = null;
    private bool                    _parentNotify                   = false;
	
	public syvelinOnSelection onSelectionCallBack{ get { return _onSelecitonCallBack; } set{ _onSelecitonCallBack = value; } }
    public syvelinOnChildrenNotify onChildrenNotify { get { return _onChildrentNotifyCallBack; } set { _onChildrentNotifyCallBack = value; } }
    public bool parentNotify { get { return _parentNotify; } set { _parentNotify = value; } }

	void Awake()
    {
    }

	public void syvelinOnSelctionManager( syvelinSelectionManager.SelectionData oData )
	{
		// A disabled component drops the event entirely, including the parent notification.
		if( enabled == false )
			return;

		if( _onSelecitonCallBack != null )
			_onSelecitonCallBack( oData );

        if( (_parentNotify == true ) && ( transform.parent != null ) )
        {
            // Only the immediate parent is checked, and only its children-notify callback runs, so
            // the event does not climb further up the hierarchy.
            syvelinSelectable oParentSelectable = transform.parent.GetComponent<syvelinSelectable>( );
            
            if( ( oParentSelectable != null ) && ( oParentSelectable._onChildrentNotifyCallBack != null ) )
                oParentSelectable._onChildrentNotifyCallBack( oData );
        }
	}
}
