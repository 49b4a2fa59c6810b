/*
 * Camera image contract. It has a bar color, a playing state and a visible area. Resize takes a
 * frame rate that defaults to 15, and CreateTexture2D limits the texture to the visible area by
 * default.
 */
using UnityEngine;

public interface syvelinIGui3dWebCameraImageController : syvelinIGui3dBaseController
{
	Color			colorBars			{ get; set; }
	bool  			isPlaying			{ get;  }
	Vector2          visibleArea         { get; set; }
	#region METHODS
	void  Resize				(int w, int h, int fps = 15);
	void  Play				();
	void  Stop				();
	Texture2D CreateTexture2D (bool bVisibleArea = true);
	#endregion
}
