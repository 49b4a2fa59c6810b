/*
 * Weekly tuner contract. It has on, off, paste, copy and edit buttons, day buttons fetched and
 * selected by byte id, manual and edit flags, and a read-only array of hourly values for the week.
 * SetParameters fixes min, max, snap, suffix and an optional formatter; SetData loads the hours
 * array. A mode change callback reports an int status.
 */
using UnityEngine;

public delegate void syvelinTunerWeekOnModeChangeCallback		(int status);

public interface syvelinIGui3dTunerWeekController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dButtonController  	btnOn						{ get;  }
	syvelinIGui3dButtonController  	btnOff						{ get;  }
	syvelinIGui3dButtonController  	btnPaste					{ get;  }
	syvelinIGui3dButtonController  	btnCopy						{ get;  }
	syvelinIGui3dButtonController  	btnEdit						{ get;  }
	float[]						hoursWeekValues				{ get; } 
	bool							manual						{ get; set; }
	bool							edit						{ get; set; }
	
	#endregion
		
	#region METHODS
	syvelinIGui3dButtonController	GetDay						(byte id);
	void							SelectDay					(byte id);
	void							SelectToday					();
	void							SetParameters				(float min, float max, float snap, string suffix, syvelinSliderFormatInfoCallback onFormatCallBack = null);
	void							SetData						(float[] hoursWeek);
	
	#endregion
	#region CALLBACKS
	syvelinTunerWeekOnModeChangeCallback		onModeChangeCallback		{ get; set; }
	#endregion
}
