/*
 * Computes world positions that place GUI objects against each other or against the screen edges.
 * The screen-based methods share one pattern. They project a world point to screen space through a
 * camera, overwrite its x and y with a target taken from syvelinSystem.width and height, then
 * project back, so the point's depth in z survives the round trip. ObjectBoundsToScreen comes in
 * two overloads with the same math: one uses a plain Camera and the other uses the camera held by
 * a syvelinGui3dOrthogonalCamera. FitObjectBoundsToScreen reuses the Center math and also reports
 * how much larger the visible area is than the bounds.
 */
using UnityEngine;

namespace syvelin.Unity
{
//--------------------------------------------
public class syvelinAlignUtility
{
	/// <summary>
	/// Edge, corner or center that a position is anchored to. The screen methods handle every
	/// value, while ObjectToObject gives only Center its own offset.
	/// </summary>
	public enum EMode
	{
		Top,
		Left,
		Bottom,
		Right,
		Center,
		TopLeft,
        TopRight,
        TopCenter,
        BottomLeft,
        BottomRight,
        BottomCenter
	};
	
    //----------------------------------
	static public Vector3
	ObjectToObject
	(
		syvelinIGui3dItem           a,
		EMode               	eMode,
		syvelinIGui3dItem           b
	)
	{
		// Starts from a's own position, so z always comes from a, and x and y do too unless Center
		// replaces them.
		Vector3 committed = a.transform.position;

		Vector3 asize = a.bounds.size;
		Vector3 bsize = b.bounds.size;

		if( eMode == EMode.Center )
		{
			// For Center, the offset is half the size difference, with y negated so the offset
			// points toward negative y. Example: b 10 wide and a 4 wide give x = 5 - 2 = 3.
			committed.x = bsize.x * 0.5f - asize.x * 0.5f;
			committed.y =-(bsize.y * 0.5f - asize.y * 0.5f);
		}
		Vector3 bp = b.transform.position;
		
		// b's x and y are added in every mode, turning the offset into a world position; z stays
		// a's.
		committed.x += bp.x;
    	committed.y += bp.y;

		return committed;
	}

    static public Vector3
	ObjectPositionToScreen
    (
        EMode                       eMode,
        syvelinGui3dOrthogonalCamera    oCam,
        Vector3                 	globalPosition
    )
	{
		// The screen-space z keeps the point's depth, so ScreenToWorldPoint below returns a point
		// at the same depth.
		Vector3 committed = oCam.syvelinCamera.WorldToScreenPoint( globalPosition );
		// Each mode overwrites only the axes it names: Left and Right keep the point's screen y,
		// and Top and Bottom keep its screen x. Example: Right on a 1920-wide screen sets x to
		// 1920.
		switch( eMode )
		{
            case EMode.Center: { committed.x = syvelinSystem.width * 0.5f; committed.y = syvelinSystem.height * 0.5f; } break;
            case EMode.Right: { committed.x = syvelinSystem.width; } break;
            case EMode.Left: { committed.x = 0.0f; } break;
            case EMode.Top: { committed.y = syvelinSystem.height; } break;
            case EMode.TopLeft: { committed.y = syvelinSystem.height; committed.x = 0; } break;
            case EMode.TopRight: { committed.y = syvelinSystem.height; committed.x = syvelinSystem.width; } break;
            case EMode.TopCenter: { committed.y = syvelinSystem.height; committed.x = syvelinSystem.width * 0.5f; } break;
            case EMode.Bottom: { committed.y = 0.0f; } break;
            case EMode.BottomLeft: { committed.y = 0.0f; committed.x = 0; } break;
            case EMode.BottomRight: { committed.y = 0.0f; committed.x = syvelinSystem.width;} break;
            case EMode.BottomCenter: { committed.y = 0.0f; committed.x = syvelinSystem.width * 0.5f; } break;
		};

		return oCam.syvelinCamera.ScreenToWorldPoint( committed );
	}

    //----------
    static public Vector3
	ObjectBoundsToScreen
	(
        EMode    		        eMode,
		Camera   				oCam,
        Vector3                 globalPosition,
		Bounds 					globalBounds
	)
	{
		// Screen position of the pivot. Each case below moves it by the shift that brings the
		// projected bounds onto the target, so the pivot keeps its offset from the bounds edges.
		// The math treats the projected min corner as the left and bottom edge, and the projected
		// max corner as the right and top edge.
		Vector3 committed = oCam.WorldToScreenPoint( globalPosition );
		switch( eMode )
		{
			case EMode.Center:
				{
					Vector3 minScreen = oCam.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.WorldToScreenPoint( globalBounds.max );
			
					// Centers the projected extent: half the screen minus half the extent gives
					// where min must land, and the pivot's offset from min is added back. Example:
					// width 1000, min.x 100, max.x 300 and pivot 150 give 500 - 100 + 50 = 450, so
					// the bounds span 400 to 600.
					committed.x = syvelinSystem.width * 0.5f - ( maxScreen.x - minScreen.x ) * 0.5f + ( committed.x - minScreen.x );
			    	committed.y = syvelinSystem.height * 0.5f - ( maxScreen.y - minScreen.y ) * 0.5f + ( committed.y - minScreen.y );
				}
				break;

			case EMode.Right:
				{
					Vector3 maxScreen = oCam.WorldToScreenPoint( globalBounds.max );
			
					// Shifts by width minus max.x so the max edge lands on the right edge.
					// Example: width 1000, max.x 700 and pivot 600 give 900.
					committed.x = syvelinSystem.width - maxScreen.x + committed.x;
				}
				break;

			case EMode.Left:
				{
					Vector3 minScreen = oCam.WorldToScreenPoint( globalBounds.min );
			
					// Shifts by -min.x so the min edge lands at screen x 0.
					committed.x =  committed.x - minScreen.x;
				}
				break;

			case EMode.Top:
				{
					Vector3 maxScreen = oCam.WorldToScreenPoint( globalBounds.max );
			
					// Same as Right on the y axis: the max edge lands on the top edge at height.
					committed.y = syvelinSystem.height - maxScreen.y + committed.y;
				}
				break;

			case EMode.TopLeft:
				{
					Vector3 minScreen = oCam.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.WorldToScreenPoint( globalBounds.max );
			
					committed.y = syvelinSystem.height - maxScreen.y + committed.y;
					committed.x =  committed.x - minScreen.x;
				}
				break;

			case EMode.TopRight:
				{
					Vector3 maxScreen = oCam.WorldToScreenPoint( globalBounds.max );
			
					committed.y = syvelinSystem.height - maxScreen.y + committed.y;
					committed.x = syvelinSystem.width - maxScreen.x + committed.x;
				}
				break;

			case EMode.TopCenter:
				{
					Vector3 minScreen = oCam.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.WorldToScreenPoint( globalBounds.max );

					committed.y = syvelinSystem.height - maxScreen.y + committed.y;

					committed.x = syvelinSystem.width * 0.5f - ( maxScreen.x - minScreen.x ) * 0.5f + ( committed.x - minScreen.x );
				}
				break;

			case EMode.Bottom:
				{
					Vector3 minScreen = oCam.WorldToScreenPoint( globalBounds.min );
			
					// Shifts by -min.y so the min edge lands on the bottom edge at y 0.
					committed.y -= minScreen.y;
				}
				break;

			case EMode.BottomLeft:
				{
					Vector3 minScreen = oCam.WorldToScreenPoint( globalBounds.min );

					committed.y -= minScreen.y;
					committed.x -= minScreen.x;
				}
				break;

			case EMode.BottomRight:
				{
					Vector3 minScreen = oCam.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.WorldToScreenPoint( globalBounds.max );

					committed.y -= minScreen.y;
			    	committed.x = syvelinSystem.width - maxScreen.x + committed.x;
				}
				break;

			case EMode.BottomCenter:
				{
					Vector3 minScreen = oCam.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.WorldToScreenPoint( globalBounds.max );

					committed.y = committed.y - minScreen.y;

					committed.x = syvelinSystem.width * 0.5f - ( maxScreen.x - minScreen.x ) * 0.5f + ( committed.x - minScreen.x );
				}
				break;
		};
		
		// Converts back to world space at the pivot's original depth.
		return oCam.ScreenToWorldPoint( committed );
	}

    static public Vector3
	ObjectBoundsToScreen
	(
        EMode    		           eMode,
		syvelinGui3dOrthogonalCamera   oCam,
        Vector3                 globalPosition,
		Bounds 					globalBounds
	)
	{
		// Same per-mode shifts as the Camera overload, applied through the camera held in
		// syvelinCamera.
		Vector3 committed = oCam.syvelinCamera.WorldToScreenPoint( globalPosition );
		switch( eMode )
		{
			case EMode.Center:
				{
					Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );
			
					committed.x = syvelinSystem.width * 0.5f - ( maxScreen.x - minScreen.x ) * 0.5f + ( committed.x - minScreen.x );
			    	committed.y = syvelinSystem.height * 0.5f - ( maxScreen.y - minScreen.y ) * 0.5f + ( committed.y - minScreen.y );
				}
				break;

			case EMode.Right:
				{
					Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );
			
					committed.x = syvelinSystem.width - maxScreen.x + committed.x;
				}
				break;

			case EMode.Left:
				{
					Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );
			
					committed.x =  committed.x - minScreen.x;
				}
				break;

			case EMode.Top:
				{
					Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );
			
					committed.y = syvelinSystem.height - maxScreen.y + committed.y;
				}
				break;

			case EMode.TopLeft:
				{
					Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );
			
					committed.y = syvelinSystem.height - maxScreen.y + committed.y;
					committed.x =  committed.x - minScreen.x;
				}
				break;

			case EMode.TopRight:
				{
					Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );
			
					committed.y = syvelinSystem.height - maxScreen.y + committed.y;
					committed.x = syvelinSystem.width - maxScreen.x + committed.x;
				}
				break;

			case EMode.TopCenter:
				{
					Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );

					committed.y = syvelinSystem.height - maxScreen.y + committed.y;

					committed.x = syvelinSystem.width * 0.5f - ( maxScreen.x - minScreen.x ) * 0.5f + ( committed.x - minScreen.x );
				}
				break;

			case EMode.Bottom:
				{
					Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );
			
					committed.y -= minScreen.y;
				}
				break;

			case EMode.BottomLeft:
				{
					Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );

					committed.y -= minScreen.y;
					committed.x -= minScreen.x;
				}
				break;

			case EMode.BottomRight:
				{
					Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );

					committed.y -= minScreen.y;
			    	committed.x = syvelinSystem.width - maxScreen.x + committed.x;
				}
				break;

			case EMode.BottomCenter:
				{
					Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );
					Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );

					committed.y = committed.y - minScreen.y;

					committed.x = syvelinSystem.width * 0.5f - ( maxScreen.x - minScreen.x ) * 0.5f + ( committed.x - minScreen.x );
				}
				break;
		};
		
		return oCam.syvelinCamera.ScreenToWorldPoint( committed );
	}

    static public void
	FitObjectBoundsToScreen
	(
		syvelinGui3dOrthogonalCamera   		 oCam,
		Vector3 						 globalPosition,
		Bounds 							 globalBounds,
		out Vector3 					 outGlobalPosition,
		out Vector3 					 outAddScale
	)
	{
        outGlobalPosition = globalPosition;
        outAddScale = Vector3.zero;

        Vector3 committed = oCam.syvelinCamera.WorldToScreenPoint( globalPosition );
        Vector3 minScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min );
        Vector3 maxScreen = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max );

        // Same centering as the Center mode of ObjectBoundsToScreen, done on both axes at once.
        committed.x = syvelinSystem.width * 0.5f - ( maxScreen.x - minScreen.x ) * 0.5f + ( committed.x - minScreen.x );
        committed.y = syvelinSystem.height * 0.5f - ( maxScreen.y - minScreen.y ) * 0.5f + ( committed.y - minScreen.y );

        // Logs the projected corners and extent, in screen pixels, on every call.
        Debug.Log( "Screen Min  " + minScreen );
        Debug.Log( "Screen Max  " + maxScreen );
        Debug.Log( "Screen Size " + ( maxScreen - minScreen ) );

        outGlobalPosition = oCam.syvelinCamera.ScreenToWorldPoint( committed );

		// Viewport corners (0,0) and (1,1) in world space give the span of the world that the
		// camera shows.
		Vector3 bl = oCam.syvelinCamera.ViewportToWorldPoint( new Vector3( 0.0f, 0.0f, 0.0f ) );
		Vector3 tr = oCam.syvelinCamera.ViewportToWorldPoint( new Vector3( 1.0f, 1.0f, 0.0f ) );
		// Per-axis difference between that span and the bounds size. Example: a view spanning 10
		// by 6 world units and bounds of 4 by 2 give 6 on x and 4 on y.
		outAddScale = tr - bl - globalBounds.size;
	}
}
}
