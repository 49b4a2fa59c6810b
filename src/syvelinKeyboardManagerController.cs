/*
 * Feeds text into one bound text controller at a time, through a Unity TouchScreenKeyboard on
 * touch devices or by reading keys each frame elsewhere. OpenKeyboard binds a controller and
 * records its starting text. onUpdate, run every frame by the owning MonoBehaviour, copies typed
 * text in, restores the starting text on cancel, and raises Done, Cancel and TextChange callbacks.
 * The two close methods report Done or Cancel and clear both the keyboard and the binding, after
 * which onUpdate does nothing.
 */
using UnityEngine;

using syvelin;
using syvelin.Unity;

public class syvelinKeyboardManagerController : syvelinIKeyboardManagerController
{
	public enum EKeybordAction
	{
		Init = 0,
		Done,
		Cancel,
		Active,
		TextChange = 5,
	}

	// Private member data
	private MonoBehaviour  _behaviour  = null;
	private TouchScreenKeyboard _keyboard = null;
	
	private TouchScreenKeyboardType _eType = TouchScreenKeyboardType.Default;
	private bool _secure = false;
	private bool _alert = false;
	private bool _multiLine = false;
	private bool _autocorrection = true;
	
	private syvelinIGui3dTextProController _textController;
	private syvelinKeyboardManagerEvent _onKeyboardCallback = null;
	
	/// <summary>
	/// Text the controller held when it was bound; written back on cancel so that the edits are
	/// discarded.
	/// </summary>
	private string _beginText = "";
	/// <summary>
	/// Text seen at the end of the previous update; TextChange fires only when the controller's
	/// text differs from it.
	/// </summary>
	private string _lastText = "";
	
	public bool secure { get { return _secure; } set { _secure = value; } }
	public bool alert { get { return _alert; } set { _alert = value; } }
	public bool multiLine { get { return _multiLine; } set { _multiLine = value; } }
	public bool autocorrection { get { return _autocorrection; } set { _autocorrection = value; } }
	public TouchScreenKeyboardType eType { get { return _eType; } set { _eType = value; } }
	public syvelinKeyboardManagerEvent onKeyboardCallback { get { return _onKeyboardCallback; } set { _onKeyboardCallback = value; } }
	
	/// <summary>
	/// Opens a keyboard for the controller that is already bound, using the current settings; does
	/// nothing when none is bound and leaves the starting text as it was.
	/// </summary>
	public void OpenKeyboardFromCoroutine( )
	{
		if( _textController != null )
			_keyboard = TouchScreenKeyboard.Open( _textController.textValue, _eType, _autocorrection, _multiLine, _secure, _alert, _textController.placeholderValue );
	}
	
	public void OpenKeyboard( syvelinIGui3dTextProController textController, bool bForceReopen = false )
	{
		// Switching to a different controller first reports Done to the old one, because it is
		// about to lose its binding.
		if( (_textController != null) && (_textController != textController) && (_textController.onKeyboardCallback != null) )
			_textController.onKeyboardCallback( this, EKeybordAction.Done, _textController );
		
		_textController = textController;
		
		// Seeding _lastText with the same value stops the next update from reporting a TextChange
		// that never happened. A null controller unbinds and returns before any keyboard is
		// touched.
		if( _textController != null )
			_beginText = _lastText = _textController.textValue;
		else
			return;

		if( syvelinSystem.isTouch == true )
		{
			// An open keyboard is reused by replacing its text, unless bForceReopen asks for it to
			// be hidden and a fresh one opened with the new controller's settings.
			if( _keyboard == null )
				_keyboard = TouchScreenKeyboard.Open( _textController.textValue, _eType, _autocorrection, _multiLine, _secure, _alert, _textController.placeholderValue );
			else if( bForceReopen == true )
			{
				_keyboard.active = false;
				_keyboard = TouchScreenKeyboard.Open( _textController.textValue, _eType, _autocorrection, _multiLine, _secure, _alert, _textController.placeholderValue );
				_keyboard.active = true;
			}
			else
				_keyboard.text = _textController.textValue;
		}
	}
	
	/// <summary>
	/// Reports Done only through the controller's callback, not the manager-level one. The keyboard
	/// is hidden only when bLostFocus is true; otherwise only the reference is dropped.
	/// </summary>
	public void CloseKeyboard( bool bLostFocus = false )
	{
		if( (_textController != null) && (_textController.onKeyboardCallback != null) )
			_textController.onKeyboardCallback( this, EKeybordAction.Done, _textController );
		
		if( bLostFocus == true )
		{
			if( _keyboard != null )
				_keyboard.active = false;
		}
		
		_keyboard = null;
		_textController = null;
	}
	
	public void CloseKeyboardWithoutDone( bool bLostFocus = false )
	{
		if( (_textController != null) && (_textController.onKeyboardCallback != null) )
			_textController.onKeyboardCallback( this, EKeybordAction.Cancel, _textController );
		
		if( bLostFocus == true )
		{
			if( _keyboard != null )
				_keyboard.active = false;
		}
		
		_keyboard = null;
		_textController = null;
	}
	
	//!@brief Central awake. Called from syvelinKeyboardManager
	public void onAwake( MonoBehaviour behaviour )
	{
		_behaviour  = behaviour;
	}
	
	public void onDestroy( )
	{
	}
	
	//!@brief Central update. Called from syvelinKeyboardManager
	public void onUpdate( )
	{
		// Any exception raised while handling input is written out with its stack trace instead of
		// leaving Update.
		try
		{
			if( _textController != null )
			{
				if( syvelinSystem.isTouch == true )
				{
					if( (_keyboard != null) && (_keyboard.wasCanceled == true) )
					{
						_textController.textValue = _keyboard.text;
						Console.WriteLine( "_keyboard.wasCanceled" );
						_keyboard = null;
						_textController.textValue = _beginText;
						_textController.Update( );
						
						if( _textController.onKeyboardCallback != null )
							_textController.onKeyboardCallback( this, EKeybordAction.Cancel, _textController );
						
						if( _onKeyboardCallback != null )
							_onKeyboardCallback( this, EKeybordAction.Cancel, _textController );
					}
					else if( (_keyboard != null) && ( _keyboard.done == true ) )
					{
						// On done the typed text is kept and the keyboard is dropped. Only the
						// manager-level callback hears Done, and the TextChange check below still
						// runs.
						Console.WriteLine( "_keyboard.done" );
						_textController.textValue = _keyboard.text;
						_keyboard = null;
						
						if( _onKeyboardCallback != null )
							_onKeyboardCallback( this, EKeybordAction.Done, _textController );
					}
					else if( (_keyboard != null) && ( _keyboard.active == true ) )
					{
						Console.WriteLine( "_keyboard.active[" + _keyboard.text + "]" );
						_textController.textValue = _keyboard.text;
					}
					else
					{
						// A keyboard that is neither canceled, done nor active hands over its last
						// text once and is then dropped.
						if( _keyboard != null )
							_textController.textValue = _keyboard.text;
						_keyboard = null;
					}
				}
				else
				{
					// GetKeyDown is true only on the frame the key goes down, so Cancel and
					// Done fire once per press.
					if( Input.GetKeyDown( KeyCode.Escape ) == true )
					{
						// Escape reverts to the starting text. The controller stays bound, so
						// later keys keep editing.
						_textController.textValue = _beginText;
						_textController.Update( );
						
						if( _textController.onKeyboardCallback != null )
							_textController.onKeyboardCallback( this, EKeybordAction.Cancel, _textController );
						
						if( _onKeyboardCallback != null )
							_onKeyboardCallback( this, EKeybordAction.Cancel, _textController );
					}
					else if( ( Input.GetKeyDown( KeyCode.Return ) == true ) || ( Input.GetKeyDown( KeyCode.KeypadEnter ) == true ) )
					{
						// Enter reports Done only to the manager-level callback and leaves both
						// the text and the binding unchanged.
						if( _onKeyboardCallback != null )
							_onKeyboardCallback( this, EKeybordAction.Done, _textController );
					}
					else
					{
						if (    ( Input.inputString != "" ) &&
								( Input.GetKey( KeyCode.RightArrow ) == false ) &&
								( Input.GetKey( KeyCode.LeftArrow ) == false ) &&
								( Input.GetKey( KeyCode.UpArrow ) == false ) &&
								( Input.GetKey( KeyCode.DownArrow ) == false ) &&
								( Input.GetKey( KeyCode.Tab ) == false ) )
						{
							if (    ( Input.GetKey( KeyCode.Delete ) == true ) ||
									( Input.GetKey( KeyCode.Backspace ) == true ) )
							{
								// Delete and Backspace each remove one trailing character per
								// frame that has character input: "abc" gives iLen 2 and "ab",
								// while "a" gives iLen 0 and an empty string.
								if( _textController.textValue.Length > 0 )
								{
									int iLen = _textController.textValue.Length - 1;
									
									if( iLen > 0 )
										_textController.textValue = _textController.textValue.Substring( 0, iLen );
									else
										_textController.textValue = "";
								}
							}
							else
							{
								string current = Input.inputString.Trim( '\b' );
								
								_textController.textValue += current;
							}
						}
					}
				}
				
				// Checked again because a callback above may have unbound the controller. The
				// display is redrawn and TextChange is raised at most once per frame, and
				// _lastText is updated after that callback.
				if( (_textController != null) && (_lastText != _textController.textValue) )
				{
					_textController.Update( );
					
					if( _textController.onKeyboardCallback != null )
						_textController.onKeyboardCallback( this, EKeybordAction.TextChange, _textController );
					
					_lastText = _textController.textValue;
				}
			}
		}
		catch( System.Exception err )
		{
			Console.WriteLine( "Error on keyboardManager --> " + err.Message + " " + err.StackTrace + " " + err.InnerException );
		}
	}
}
