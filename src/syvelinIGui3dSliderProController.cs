/*
 * Slider variant with a button handle and separate value and position readings. Both are read-only
 * and are changed through SetValue and SetPosition. It also has step, min and max, colors for the
 * area and the filled area, and a change callback.
 */
using UnityEngine;

public interface syvelinIGui3dSliderProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dButtonProController  	handler			{ get;  }
	#endregion
	 
	#region PROPERTIES
	float  	value					{ get; }
	float  	position				{ get; }
	float  	min						{ get; set; }
	float  	max						{ get; set; }
	float  	step					{ get; set; }
	
	Color	areaColor				{ get; set; }
	Color	filledAreaColor			{ get; set; }
	
	void SetPosition(float position);
	void SetValue(float value);
	#endregion
	 
	#region CALLBACKS
	syvelinGui3dSliderProEvent	onChangeCallback				{ get; set; }
	#endregion
}
