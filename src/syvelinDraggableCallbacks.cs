/*
 * Turns the pointer's screen position into a drag target for a transform. ParseBegin records the
 * start position, the position projected onto the transform's own axes, the screen depth and the
 * grab offset, then runs ParseDrag once so the state is filled before the first move. ParseDrag,
 * called per pointer move, maps the pointer to a world point at that stored depth and applies the
 * axis locks in local or world space. The prevPosition/position pair gives each step's delta;
 * ParseEnd does nothing.
 */
using UnityEngine;

public class syvelinDraggableCallbacks:syvelinIDraggableCallbacksInfo
{
		private Vector3 _originPosition = Vector3.zero;
		private Vector3 _prevPosition = Vector3.zero;
		private Vector3 _position = Vector3.zero;
		private Vector3 _screenPoint = Vector3.zero;
		private Vector3 _offset = Vector3.zero;
		/// <summary>
		/// Set in ParseBegin as the start position's components along right, up and forward;
		/// local-mode locks pin the result back to these values.
		/// </summary>
		private Vector3 _projection = Vector3.zero;
		private Vector3 _deltaFromOrigin = Vector3.zero;
		
		// configuration
		
		private bool _local = false;
		private bool _lockX = false;
		private bool _lockY = false;
		private bool _lockZ = false;
		
		public bool local { 
			get { return _local; } set { _local = value; }  
		}
	
		public bool lockX { 
			get { return _lockX; } set { _lockX = value; }  
		}
	
		public bool lockY { 
			get { return _lockY; } set { _lockY = value; }  
		}
	
		public bool lockZ { 
			get { return _lockZ; } set { _lockZ = value; }  
		}
	
		// syvelinIDraggableCallbacksInfo

		public Vector3 prevPosition { get { return _prevPosition; } }

		public Vector3 position { get { return _position; } }
	
		public Vector3 offset { get { return _offset; } }
		
		public Vector3 deltaFromOrigin { get { return _deltaFromOrigin; } }

        public Vector3 GetDeltaPosition()			
		{
			return _position - _prevPosition;
		}
		
		public void ParseBegin(syvelinSelectionManager.SelectionData oData, Transform transform)
		{
			_originPosition = transform.position;
			
			_projection.x = Vector3.Dot(transform.right, transform.position);
			_projection.y = Vector3.Dot(transform.up, transform.position);
			_projection.z = Vector3.Dot(transform.forward, transform.position);
			
			_screenPoint = oData.camera.WorldToScreenPoint(transform.position);
			
			// The offset keeps the grab point, so the object does not jump its origin to the
			// pointer; reusing _screenPoint.z keeps the pointer on the object's depth plane.
			_offset = _originPosition - oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, _screenPoint.z));
			
			_prevPosition = _position = _offset;
			_deltaFromOrigin = Vector3.zero;
			
			ParseDrag(oData, transform);
		}
		
		public void ParseDrag(syvelinSelectionManager.SelectionData oData, Transform transform)
		{
			Vector3 ptSrc = new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, _screenPoint.z);
			
			Vector3 p = oData.camera.ScreenToWorldPoint(ptSrc) + _offset;
			// Measured from the transform's current position, not from _position, so it trails the
			// newly computed target by one step.
			_deltaFromOrigin = transform.position - _originPosition;
			_prevPosition = _position;
	
	
			if (_local)
			{
				_position = p;
				
				if (_lockX)
				{
					// This simplifies to right * (_projection.x - dot(right, p)), replacing p's
					// component along right with the start value; with right = (1,0,0),
					// _projection.x = 2 and p.x = 5 it adds (-3,0,0), leaving x at 2.
					_position += p - transform.right * Vector3.Dot(transform.right , p) + transform.right * _projection.x - p;
				}
				
				if (_lockY)
				{
					_position += p - transform.up * Vector3.Dot(transform.up , p) + transform.up * _projection.y - p;
				}
				
				if (_lockZ)
				{
					_position += p - transform.forward * Vector3.Dot(transform.forward , p) + transform.forward * _projection.z - p;
				}
			}
			else
			{
				// World-mode locks hold the transform's current world coordinate rather than the
				// value stored in ParseBegin.
				if (_lockX) { p.x = transform.position.x; }
				if (_lockY) { p.y = transform.position.y; }
				if (_lockZ) { p.z = transform.position.z; }
				
				_position = p;
			}
		}
		
		public void ParseEnd(syvelinSelectionManager.SelectionData oData, Transform transform)
		{
		}
}
