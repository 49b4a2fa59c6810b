/*
 * Slider contract built on the base controller: a slider item with a range, a step, min, max,
 * value and suffix. Values can be read or set in normalized form or placed from a raycast hit. The
 * format callback turns a value into the text shown, and the change callback reports each new
 * value.
 */
using UnityEngine;

public delegate string syvelinSliderFormatInfoCallback		(float value);
public delegate void syvelinSliderOnChangedCallback			(float newValue);

public interface syvelinIGui3dSliderController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dItem  	slider			{ get;  }
	#endregion
	 
	#region PROPERTIES
	float  	range					{ get;  }
	float  	step					{ get; set; }
	float  	min						{ get; set; }
	float  	max						{ get; set; }
	float  	value					{ get; set; }
	string 	suffix					{ get; set; }
	bool		moveInfoWithSlider		{ get; set; }
	#endregion
	 
	#region METHODS
	float  GetNormalizedValue	();
	void   SetFromNormalizedValue(float value);
	void   SetValueFromRayCast	(RaycastHit hit);
	#endregion
	 
	#region CALLBACKS
	syvelinSliderFormatInfoCallback	onFormatInfoCallback	{ get; set; }
	syvelinSliderOnChangedCallback	onChangedCallback		{ get; set; }
	#endregion

}
