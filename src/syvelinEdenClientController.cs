/*
 * Holds the driver and the 3D button view that syvelinEdenClient uses as its status badge, along
 * with the badge's base size, its state colors and the log prefix. Init must run first: it creates
 * and styles the view, parents it to the given transform, and builds the driver, so driver and
 * view are null until then. LoginStart and LoginStop set the driver's connection name and start or
 * stop it. syvelinEdenClient uses that name to find the saved login record for IP resolution, and
 * it also raises onResolveIP.
 */
using syvelin.Unity;
using UnityEngine;

/// <summary>
/// 
///   CLIENT CONTROLLER
///   
/// </summary>
public class syvelinEdenClientController : syvelinIEdenClientController
{
    #region PRIVATES
    private syvelin.Eden.DriverEve m_driver;
    private syvelinIGui3dButtonController m_view;
    /// <summary>
    /// Fallback address for the resolve handler when the resolved IP equals the current one.
    /// </summary>
    private string             m_strBeginAddress = "";
    /// <summary>
    /// Put in front of every badge label, followed by a space.
    /// </summary>
    private string             m_logPrefix = "";

    /// <summary>
    /// Base badge size. print_client replaces x with the text width and keeps y and z.
    /// </summary>
    private Vector3            m_size       = new Vector3(0.05f, 0.05f, 0.0f);
    private Color              m_colorInit  = new Color(1.0f, 0.5f, 0.0f, 0.5f);
    private Color              m_colorDownload = new Color(1.0f, 0.5f, 0.0f, 0.5f);
    private Color              m_colorError = new Color(1.0f, 0.0f, 0.0f, 0.5f);
    /// <summary>
    /// The ok color is kept faint, with alpha 0.1.
    /// </summary>
    private Color              m_colorOk   = new Color(0.0f, 1.0f, 0.0f, 0.1f);
    #endregion


    #region PROPERTIES
    public  syvelin.Eden.DriverEve driver
    {
        get { return m_driver; }
    }
    public string beginAddress
    {
        get
        {
            return m_strBeginAddress;
        }
        set
        {
            m_strBeginAddress = value;
        }
    }
    public string logPrefix 
    {
        get
        {
            return m_logPrefix;
        }
        set
        {
            m_logPrefix = value;
        }
    }
    public syvelinIGui3dButtonController view
    {
        get
        {
            return m_view;
        }
    }
    public Vector3 size
    {
        get
        {
            return m_size;
        }

        set
        {
            m_size = value;
        }
    }
    public Color colorInit
    {
        get { return m_colorInit; }
        set { m_colorInit = value; }
    }
    public Color colorDownload
    {
        get { return m_colorDownload; }
        set { m_colorDownload = value; }
    }
    public Color colorError
    {
        get { return m_colorError; }
        set { m_colorError = value; }
    }
    public Color colorOk
    {
        get { return m_colorOk; }
        set { m_colorOk = value; }
    }
    #endregion

    #region PUBLIC
    /// <summary>
    /// The name is set before Start, so start callbacks can find the saved login record under it.
    /// </summary>
    public void LoginStart(string strHost = "demo.host.example",
                           ushort usPort = 18000,
                           string strUserName = "demo",
                           string strPassword = "demo",
                           string strName = "")
    {
        m_driver.connectionName = strName;
        m_driver.Start(strHost, 18000, strUserName, strPassword);
    }
    /// <summary>
    /// Clearing the name after Stop makes later start or reconnect events skip public-IP resolution
    /// until LoginStart sets a name again.
    /// </summary>
    public void LoginStop()
    {
        m_driver.Stop();
        m_driver.connectionName = "";
    }

    public PtrEdenClientControllerOnResolveIP onResolveIP
    {
        get;
        set;
    }

    public void Init(Transform oParent)
    {
        m_view = syvelinGui3dSystem.Create3dButton().syvelinController;
        m_view.item.transform.parent = oParent.transform;
        m_view.item.gameObject.name = "syvelinEdenClientView";
        m_view.item.isInteractive = false;
        m_view.item.size = m_size;
        m_view.item.mesh.cornerResolution = 10;
        m_view.item.mesh.cornerRadius = 0.025f;
        m_view.item.mesh.cornerMask = 3 | 8;
        m_view.item.mesh.Update();
        // Re-anchors the badge to the bottom-right corner whenever the screen size changes.
        m_view.item.onScreenChangedCallback += (float w, float h) =>
        {
            m_view.item.AlignToScreen(syvelinAlignUtility.EMode.BottomRight);
        };
        m_view.item.mesh.color = m_colorInit;
        m_view.text.fontSize = syvelinGui3dSystem.fontSize * 0.7f;
        m_view.text.anchor = TextAnchor.MiddleCenter;
        m_view.text.text = "";
        m_view.text.Update();

        // CREATE DRIVER
        m_driver = new syvelin.Eden.DriverEve(true, true);
    }
    #endregion
}
