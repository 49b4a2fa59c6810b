/*
 * Moves a Transform from start to end over duration seconds, one frame at a time. syvelinAnimator
 * owns one syvelinAnimatorPosition and calls its Update every frame. Callers set transform, start,
 * end, duration and easeType, then call Start. Each Update advances an iterator that writes the
 * position and fires the update callback, and when the iterator finishes the end callback fires
 * once.
 */
using UnityEngine;
using System.Collections;

namespace syvelin
{
	public interface syvelinIAnimatorBase
	{
		syvelinAnimatorEase.EType easeType{ get; set;}
		Transform transform{ get; set;}
		syvelinOnAnimatorStart onStartCallback{ get; set;}
		syvelinOnAnimatorUpdate onUpdateCallback{ get; set;}
		syvelinOnAnimatorEnd onEndCallback{ get; set;}
		float duration{ get; set;}
		/// <summary>
		/// Progress of the animation, raised by Time.deltaTime / duration on each step; the last
		/// step can leave it just above 1.
		/// </summary>
		float delta{ get;}
		
		void Start();
		void Stop();
		void Update();
	}


	public interface syvelinIAnimatorPosition : syvelinIAnimatorBase
	{
		Vector3 start{ get; set;}
		Vector3 end{ get; set;}
	}


	public delegate void syvelinOnAnimatorStart(syvelinIAnimatorBase iAnimator);
	public delegate void syvelinOnAnimatorUpdate(syvelinIAnimatorBase iAnimator);
	public delegate void syvelinOnAnimatorEnd(syvelinIAnimatorBase iAnimator);


	public class syvelinAnimator: MonoBehaviour
	{
		syvelinAnimatorPosition m_animator = new syvelinAnimatorPosition();
		
		public syvelinIAnimatorPosition syvelinIAnimatorPosition
		{
			get
			{
				return m_animator;
			}
		}
		
		void Awake()
		{
		}
		
		
		void Start()
		{
		}
		
		
		void Update()
		{
			m_animator.Update();
		}
	}


	public class syvelinAnimatorPosition : syvelinIAnimatorPosition
	{
		syvelinAnimatorEase.EType m_eType;
		Transform m_transform = null;
		float m_duration = 1.0f;
		float m_delta = 0.0f;
		Vector3 _start = Vector3.zero, _end = Vector3.zero;

		IEnumerator m_coroutine = null;
		
		syvelinOnAnimatorStart _onStartCallback = null;
		syvelinOnAnimatorUpdate _onUpdateCallback = null;
		syvelinOnAnimatorEnd _onEndCallback = null;

		public syvelinOnAnimatorStart onStartCallback
		{
			get
			{
				return _onStartCallback;
			}
			
			set
			{
				_onStartCallback = value;
			}
		}

		public syvelinOnAnimatorUpdate onUpdateCallback
		{
			get
			{
				return _onUpdateCallback;
			}
			
			set
			{
				_onUpdateCallback = value;
			}
		}

		public syvelinOnAnimatorEnd onEndCallback
		{
			get
			{
				return _onEndCallback;
			}
			
			set
			{
				_onEndCallback = value;
			}
		}

		public syvelinAnimatorEase.EType easeType
		{
			get
			{
				return m_eType;
			}

			set
			{
				m_eType = value;
			}
		}

		public Transform transform
		{
			get
			{
				return m_transform;
			}
			
			set
			{
				m_transform = value;
			}
		}
		
		public float duration
		{
			get
			{
				return m_duration;
			}
			
			set
			{
				m_duration = value;
			}
		}

		public float delta
		{
			get
			{
				return m_delta;
			}
		}
		
		public void Start()
		{
			m_delta = 0.0f;
			m_coroutine = co_update();
			// Runs the first step right away, so the first position write and the first update
			// callback come before the start callback. For OutExpo the transform must already be
			// set when Start is called.
			m_coroutine.MoveNext();

			if( _onStartCallback != null )
				_onStartCallback(this);
		}


		public void Stop()
		{
			// Unlike finishing, stopping this way skips the end callback.
			m_coroutine = null;
		}

		
		public void Update()
		{
			if( m_coroutine != null )
			{
				// MoveNext returns false once the loop has passed delta 1, or at once for an ease
				// type that has no case in co_update. The end callback then fires, and the
				// iterator is cleared so later frames do nothing.
				if( !m_coroutine.MoveNext() )
				{
					if( _onEndCallback != null )
						_onEndCallback(this);

					m_coroutine = null;
				}
			}
		}


		public syvelinIAnimatorPosition syvelinIAnimatorPosition
		{
			get
			{
				return this;
			}
		}


		public Vector3 start
		{
			get
			{
				return _start;
			}
			
			set
			{
				_start = value;
			}
		}

		
		public Vector3 end
		{
			get
			{
				return _end;
			}
			
			set
			{
				_end = value;
			}
		}
		
		IEnumerator co_update()
		{
			switch(m_eType)
			{
				case syvelinAnimatorEase.EType.OutExpo:
				{
					m_delta = 0;

					// Delta rises before the lerp, so the loop stops on the frame after delta
					// passes 1. Example: a duration of 0.5 at 0.03 s per frame adds 0.06 per step;
					// the 17th step lerps at 1.02, and the next MoveNext returns false.
					while(m_delta <= 1)
					{
						m_delta += Time.deltaTime / m_duration;
						m_transform.position = Vector3.Lerp( _start , _end , syvelinAnimatorEase.OutExpo(0, 1, m_delta) );

						if( _onUpdateCallback != null )
							_onUpdateCallback(this);

						yield return null;
					}
				}
				break;
			}
		}
	}
}
