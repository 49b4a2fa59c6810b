/*
 * Wraps a syvelinGui3dLogin2Controller and translates between its item properties and a plain
 * Login record that carries colors as hex strings and images as bytes. AddLogin turns a Login into
 * syvelinLogin2ItemProperties, decoding colors and image, and hands it to the base controller.
 * onAwake must run first: it wakes the base controller on the behaviour's GameObject and
 * subscribes to its remove, change, favorite and start-login events, turning each affected item
 * back into a Login before raising the matching public callback. Update and onDestroy forward to
 * the base controller.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;
public class syvelinGui3dLoginProController : syvelinIGui3dLoginProController, syvelinIGui3dBaseController
{
    #region Login
    /// <summary>
    /// Read-only record of one saved connection; color and colorName are hex strings that AddLogin
    /// converts with syvelinMathUtility.ColorFromHex, and image holds encoded image bytes or null.
    /// </summary>
    public class Login
    {
        public Login(string connectionName, string hostAddress, 
            string userName, string userPassword, bool isFavorite, 
            string color = "FFFFFFFF", string colorName= "FFFFFFFF", 
            byte[] image = null)
        {
            m_connectionName    = connectionName;
            m_hostAddress       = hostAddress;
            m_userName          = userName;
            m_userPassword      = userPassword;
            m_isFavorite        = isFavorite;
            m_color             = color;
            m_colorName         = colorName;
            m_image             = image;
        }
        public string           connectionName      { get { return(m_connectionName);    } }
        public string           hostAddress         { get { return(m_hostAddress);      } }
        public string           userName            { get { return(m_userName);         } }
        public string           userPassword        { get { return(m_userPassword);     } }
        public bool             isFavorite          { get { return(m_isFavorite);       } }
        public string           color               { get { return(m_color);            } }
        public string           colorName           { get { return(m_colorName);        } }
        public byte[]           image               { get { return(m_image);            } }        
        /// <summary>
        /// The image field appears as the array's type name, not its contents.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[Login: connectionName={0}, hostAddress={1}, userName={2}, userPassword={3}, isFavorite={4}, color={5}, colorName={6}, image={7}]", 
                                 connectionName, hostAddress, userName, 
                                 userPassword, isFavorite, color, colorName, image);
        }

        private bool        m_isFavorite        = false;
        private byte[]      m_image             = null;
        private string      m_connectionName    = "";
        private string      m_hostAddress       = "";
        private string      m_userName          = "";
        private string      m_userPassword      = "";
        private string      m_color             = "FFFFFFFF";
        private string      m_colorName         = "FFFFFFFF";
    }
    #endregion
    public syvelinIGui3dItem             item       { get { return(_base.item);      } }
    public syvelinIGui3dMeshText         text       { get { return(_base.text);      } }
    /// <summary>
    /// Copied from the base controller once, at the end of onAwake; reads zero before that and does
    /// not follow later changes in the base.
    /// </summary>
    public float                     zHeight    { get { return(_zHeight);        } }

    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Returns the name held in the properties of the item the base controller created, which
    /// callers can later pass to RemoveLogin.
    /// </summary>
    public string AddLogin(Login login)
    {
        syvelinLogin2ItemProperties login2 = new syvelinLogin2ItemProperties();
        login2.name     = login.connectionName;
        login2.host     = login.hostAddress;
        login2.user     = login.userName;
        login2.password = login.userPassword;
        login2.favorite = login.isFavorite;
        login2.color    = syvelinMathUtility.ColorFromHex(login.color);
        login2.nameColor= syvelinMathUtility.ColorFromHex(login.colorName);
        // A null image and a zero-length image both fall back to the skin's default login button
        // texture; only non-empty bytes are decoded.
        if(login.image == null)
        {
            login2.texture  = syvelinGui3dSystem.skin.eveBackgroundgButtonLogin;
        }
        else    
        if(login.image.Length > 0)
        {
            // The 0 by 0 size is a placeholder: Texture2D.LoadImage replaces it with the size of
            // the decoded image data.
            login2.texture  = new Texture2D(0, 0, TextureFormat.RGB24, false);
            login2.texture.LoadImage(login.image);
        }
        else
        {
            login2.texture  = syvelinGui3dSystem.skin.eveBackgroundgButtonLogin;
        }

        return(_base.AddLogin(login2).properties.name);
    }

    /// <summary>
    /// Forwards to the base controller and returns its result; matching on connectionName happens
    /// in the base, not here.
    /// </summary>
    public bool RemoveLogin(string connectionName)
    {
        return(_base.RemoveLogin(connectionName));
    }

    /// <summary>
    /// These four callbacks are raised only from handlers that onAwake installs; each handler reads
    /// its field when the event fires, so the callbacks can be set before or after onAwake.
    /// </summary>
    public syvelinGui3dLoginProEvent onConnectLoginCallback
    {
        get { return(_onConnectLoginCallback);  }
        set { _onConnectLoginCallback = value;  }
    }
    public syvelinGui3dLoginProEvent onRemovedLoginCallback
    {
        get { return(_onRemovedLoginCallback);  }
        set { _onRemovedLoginCallback = value;  }
    }
    public syvelinGui3dLoginProEvent onFavoriteCallback
    {
        get { return(_onFavoriteCallback);  }
        set { _onFavoriteCallback = value;  }
    }
    public syvelinGui3dLoginProChangeEvent onChangeLoginCallback
    {
        get { return(_onChangeLoginCallback);  }
        set { _onChangeLoginCallback = value;  }
    }
    /// <summary>
    /// Stores the behaviour, wakes the base controller on its GameObject, then hooks the base
    /// events. Each call adds the handlers again with +=.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
 
        _base.onAwake(behaviour.gameObject);

        // Runs after _base.onAwake; clears the click handler on the title bar's center element.
        _base.titleBar.center.onClickedCallback = null;

        // on removed
        _base.onRemoveCallback += delegate(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item) 
        {
            // The Login is built only when a listener is set, which skips the PNG encoding
            // otherwise.
            if(_onRemovedLoginCallback != null)
            {
                byte[] image = null;
                // Items still showing the default button texture report image as null; any other
                // texture is re-encoded with EncodeToPNG, so the bytes are PNG even if AddLogin
                // received another image format.
                if(item.properties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin)
                {
                    image   = item.properties.texture.EncodeToPNG();
                }

                // Colors go back to hex with ColorToHex, the reverse of the conversion in
                // AddLogin.
                Login login = new Login(item.properties.name,
                                        item.properties.host, 
                                        item.properties.user, 
                                        item.properties.password,
                                        item.properties.favorite,
                                        syvelinMathUtility.ColorToHex(item.properties.color),
                                        syvelinMathUtility.ColorToHex(item.properties.nameColor),
                                        image);
                _onRemovedLoginCallback(this, login);
            }
        };

        // on changed
        _base.onChangedCallback += delegate(syvelinIGui3dLogin2Controller sender, 
                                            syvelinIGui3dLogin2ItemController  item, 
                                            syvelinLogin2ItemProperties oldProperties)
        {
            if(_onChangeLoginCallback != null)
            {
                byte[] image = null;
                if(item.properties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin)
                {
                    image   = item.properties.texture.EncodeToPNG();
                }

                Login login = new Login(item.properties.name,
                                        item.properties.host, 
                                        item.properties.user, 
                                        item.properties.password,
                                        item.properties.favorite,
                                        syvelinMathUtility.ColorToHex(item.properties.color),
                                        syvelinMathUtility.ColorToHex(item.properties.nameColor),
                                        image);
                                        
                // The image variable is reused, so it is reset before the old texture is checked;
                // otherwise oldLogin could carry the new item's PNG.
                image                    = null;
                if(oldProperties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin)
                {
                    image   = oldProperties.texture.EncodeToPNG();
                }
                
                Login oldLogin = new Login(oldProperties.name,
                                            oldProperties.host, 
                                            oldProperties.user, 
                                            oldProperties.password,
                                            oldProperties.favorite,
                                            syvelinMathUtility.ColorToHex(oldProperties.color),
                                            syvelinMathUtility.ColorToHex(oldProperties.nameColor),
                                            image);

                // Arguments are in the order sender, new Login, old Login.
                _onChangeLoginCallback(this, login, oldLogin);
            }
        };

        // on favorite
        _base.onFavoriteCallback += delegate(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item) 
        {
            if(_onFavoriteCallback != null)
            {
                byte[] image = null;
                if(item.properties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin)
                {
                    image   = item.properties.texture.EncodeToPNG();
                }

                Login login = new Login(item.properties.name,
                                        item.properties.host, 
                                        item.properties.user, 
                                        item.properties.password,
                                        item.properties.favorite,
                                        syvelinMathUtility.ColorToHex(item.properties.color),
                                        syvelinMathUtility.ColorToHex(item.properties.nameColor),
                                        image);
                _onFavoriteCallback(this, login);
            }
        };

        // on connect
        _base.onStartLoginCallback += delegate(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item) 
        {
            if(_onConnectLoginCallback != null)
            {
                byte[] image = null;
                if(item.properties.texture != syvelin.Unity.Gui.System.skin.eveBackgroundgButtonLogin)
                {
                    image   = item.properties.texture.EncodeToPNG();
                }

                Login login = new Login(item.properties.name,
                                        item.properties.host, 
                                        item.properties.user, 
                                        item.properties.password,
                                        item.properties.favorite,
                                        syvelinMathUtility.ColorToHex(item.properties.color),
                                        syvelinMathUtility.ColorToHex(item.properties.nameColor),
                                        image);
                _onConnectLoginCallback(this, login);
            }
        };

        // Read last, after the base controller has been woken.
        _zHeight     = _base.zHeight;
    }
    public void onDestroy()
    {
        _base.onDestroy();
    }
 
    // PRIVATE 
    private void update_presentation()
    {
        // Only forwards to the base; nothing else in this class needs per-frame work.
        _base.Update();
    }

    /// <summary>
    /// Created along with the controller, so it exists before onAwake, but it is only woken there.
    /// </summary>
    private syvelinGui3dLogin2Controller    _base                   = new syvelinGui3dLogin2Controller();
    private float                       _zHeight                = 0.0f;
    private MonoBehaviour               _behaviour              = null;
    private syvelinGui3dLoginProEvent       _onConnectLoginCallback = null;
    private syvelinGui3dLoginProEvent       _onRemovedLoginCallback = null;
    private syvelinGui3dLoginProEvent       _onFavoriteCallback     = null;
    private syvelinGui3dLoginProChangeEvent _onChangeLoginCallback  = null;
}
