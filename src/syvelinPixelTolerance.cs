/*
 * Latches the moment a tracked position first moves at least a per-axis pixel range away from a
 * start point. Init resets the latch, records Time.time and reloads the range from
 * syvelinGui3dSystem. Update sets bit 1 for an x exit and bit 2 for a y exit, then stops checking.
 */
using UnityEngine;

using syvelin.Unity;

public class syvelinPixelTolerance
{
	private Vector2                     _v2pixelToleranceInit       = Vector2.zero;
	private Vector2                     _v2PixelToleranceRange      = new Vector2( 25.0f, 25.0f );
	private int                         _iToleranceExit             = 0;
	private float                       _toleranceExitTime          = 0;
	
	public int toleranceExit { get { return _iToleranceExit; } }
	public float toleranceExitTime { get { return _toleranceExitTime; } }
	
	public Vector2 pixelToleranceRange { get { return _v2PixelToleranceRange; } set { _v2PixelToleranceRange = value; } }
	
	public void Init( Vector2 vInitPosition )
	{
		_iToleranceExit = 0;
		_toleranceExitTime = Time.time;
		_v2pixelToleranceInit = vInitPosition;
		_v2PixelToleranceRange = syvelinGui3dSystem.pixelTollerance;
	}
	
	public void Update( Vector2 pos )
	{
		if( _iToleranceExit == 0 )
		{
			Vector2 delta = pos - _v2pixelToleranceInit;
			
			if( delta.x < 0 )
				delta.x *= -1;
			
			if( delta.y < 0 )
				delta.y *= -1;
			
			if( delta.x >= _v2PixelToleranceRange.x )
				_iToleranceExit |= 1;

			if( delta.y >= _v2PixelToleranceRange.y )
				_iToleranceExit |= 2;
			
			// On exit the stored Init time becomes the elapsed time, so it reads zero only when
			// the exit shares Init's Time.time.
			if( _iToleranceExit != 0 )
				_toleranceExitTime = Time.time - _toleranceExitTime;
		}
	}
}
