using UnityEngine;
using syvelin;

/// <summary>
/// Fills the view from a syvelinTimerWeekCollection model.
/// </summary>
public interface syvelinIGui3dTimerWeekCollectionController : syvelinIGui3dBaseController
{
	#region METHODS
	void  	SetModel			(syvelin.Eden.SceneWeekTimerCollection oModel);
	#endregion
}
