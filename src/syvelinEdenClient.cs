/*
 * Creates the client controller in Awake and connects the driver's events to a small corner badge
 * that shows connection state. It also runs the driver's queued events once per frame. Start,
 * stop, connect, download, error and frame callbacks change the badge's text and color through
 * print_client, and start or stop the co_start and co_frame pulse coroutines. On start and on
 * reconnect, a saved login record under the driver's connection name gives a serial. That serial
 * is posted to the driver's resolve URL, and the remoteip in the reply goes to onResolveIP, which
 * restarts the driver if it is not yet connected. Pausing the application or disabling the
 * component pauses the driver, resuming or enabling resumes it, and quitting stops it.
 */
using syvelin.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fastJSON;
using syvelin;
using static syvelin.Storage.Data;
using syvelinTcpClientEve = syvelin.Eden.TcpClientEve;
using syvelinDriverEve = syvelin.Eden.DriverEve;

/// <summary>
/// 
///   CLIENT
///   
/// </summary>
public class syvelinEdenClient : MonoBehaviour
{
    #region PRIVATES
    /// <summary>
    /// Created in Awake together with its driver and view, so every other callback here assumes
    /// Awake has already run.
    /// </summary>
    syvelinEdenClientController m_controller;
    #endregion

    #region PROPERTIES
    public syvelinIEdenClientController syvelinController
    {
        get { return m_controller; }
    }
    #endregion

    #region UNITY_CALLS
    void Awake()
    {
        useGUILayout = false;
        m_controller = new syvelinEdenClientController();
        m_controller.Init(transform);

        // Acts only while the driver is not connected. If the resolved IP equals the current
        // connection address, it restarts at beginAddress instead; otherwise it restarts at the
        // resolved IP. Either way it uses port 18000 and the driver's current user and password.
        m_controller.onResolveIP += (syvelinIEdenClientController oObj, string ip)=>
        {
            if (!m_controller.driver.isConnected)
            {
                oObj.driver.Stop();
                if (ip == oObj.driver.connectionAddress)
                {
                    oObj.driver.Start(oObj.beginAddress, 18000, oObj.driver.user, oObj.driver.password);
                }
                else
                {
                    oObj.driver.Start(ip, 18000, oObj.driver.user, oObj.driver.password);
                }
            }
        };
     
        // Stopping co_start by name before starting it keeps a single pulse running when start
        // fires again.
        m_controller.driver.onStartCallback += delegate(syvelinDriverEve sender)
        {
            print_client("", m_controller.colorInit);

            StopCoroutine("co_start");
            StartCoroutine("co_start");


            // RESOLVE PUBLIC IP
            if (!string.IsNullOrEmpty(m_controller.driver.connectionName))
            {
                Setting.LoginResolve objData = Setting.LoadLoginResolve(m_controller.driver.connectionName);
                if (objData != null)
                {
                    Dictionary<string, object> m = JSON.Parse(objData.DATA) as Dictionary<string, object>;
                    if (m != null)
                    {
                        string strSerial = m["serial"].ToString();
                        if (!string.IsNullOrEmpty(strSerial))
                        {
                            StopCoroutine("co_resolve_public_ip");
                            StartCoroutine("co_resolve_public_ip", strSerial);
                        }
                    }
                }
            }
        };
        // Repeats the start handler's public-IP lookup, but does not restart the pulse.
        m_controller.driver.onReconnectCallback += delegate(syvelinDriverEve sender)
        {
            print_client("Reconnect with " + sender.connectionAddress, m_controller.colorDownload);

            if (!string.IsNullOrEmpty(m_controller.driver.connectionName))
            {
                Setting.LoginResolve objData = Setting.LoadLoginResolve(m_controller.driver.connectionName);
                if (objData != null)
                {
                    Dictionary<string, object> m = JSON.Parse(objData.DATA) as Dictionary<string, object>;
                    if (m != null)
                    {
                        string strSerial = m["serial"].ToString();
                        if (!string.IsNullOrEmpty(strSerial))
                        {
                            StopCoroutine("co_resolve_public_ip");
                            StartCoroutine("co_resolve_public_ip", strSerial);
                        }
                    }
                }
            }
        };
        // Ending the pulse leaves the badge at whatever alpha co_start last set.
        m_controller.driver.onStopCallback += delegate(syvelinDriverEve sender)
        {
            print_client("", m_controller.colorInit);
            StopCoroutine("co_start");
        };
        // Any connection result ends the pulse. Opened shows the ok color; every other state shows
        // info in the error color.
        m_controller.driver.onConnectedCallback += delegate(syvelinDriverEve sender, syvelin.Eden.TcpClient.EState eState, object info)
        {
            syvelin.Console.WriteLine(eState + " " + info);

            StopCoroutine("co_start");
            if (eState == syvelin.Eden.TcpClient.EState.Opened)
            {
                print_client("", m_controller.colorOk);
                return;
            }
            
            print_client(info.ToString(), m_controller.colorError);
        };
        // While downloading, alpha moves from 0.3 toward colorDownload.a. For example, percentage
        // 0.5 with alpha 0.5 gives Lerp(0.3, 0.5, 0.5) = 0.4 and the label "50 %", because the int
        // cast truncates. At the end it shows ok, or errorInfo in the error color.
        m_controller.driver.onDonwloadingDbCallback += delegate(syvelinDriverEve sender, syvelinTcpClientEve.IDownloadConfiguration iDonwload)
        {
            if (iDonwload.isEnd)
            {
                if (iDonwload.error == syvelin.EError.None)
                {
                    print_client("", m_controller.colorOk);
                    return;
                }

                print_client(iDonwload.errorInfo, m_controller.colorError);
                return;
            }

            Color color = m_controller.colorDownload;
            color.a = Mathf.Lerp(0.3f, m_controller.colorDownload.a, iDonwload.percentage);
            print_client(((int)(iDonwload.percentage * 100.0f)) + " %", color);
        };
        m_controller.driver.onDbReadyCallback += delegate(syvelinDriverEve sender, string strDbFile, string strUser)
        {
            print_client("", m_controller.colorOk);
        };
        m_controller.driver.onRefreshCallback += delegate(syvelinDriverEve sender)
        {
            print_client("", m_controller.colorOk);
        };
        m_controller.driver.onErrorCallback += delegate(syvelinDriverEve sender, syvelin.Eden.TcpClient.EType eType, syvelin.Eden.TcpClient.EState eState, object info)
        {
            print_client(info.ToString(), m_controller.colorError);
        };
        // Each frame restarts co_frame, so the ok fade starts again from transparent on every
        // frame received.
        m_controller.driver.onFrameCallback += delegate(syvelinDriverEve sender, syvelin.Eden.IFrame iFrame)
        {
            print_client("", m_controller.colorOk);

            StopCoroutine("co_frame");
            StartCoroutine("co_frame");
        };
    }
    void Start()
    {
    }
    void Update()
    {
        // Runs every frame so the driver's queued events are drained at the frame rate.
        m_controller.driver.UpdateQueueEvents();
    }
    void OnApplicationFocus(bool focus)
    {
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            m_controller.driver.Pause();
            return;
        }

        m_controller.driver.Resume();
    }
    void OnApplicationQuit()
    {
        // Exceptions from Stop while quitting are logged and not rethrown.
        try
        {
            m_controller.driver.Stop();
        }
        catch (System.Exception oEx)
        {
            Console.WriteLine(oEx);
        }
    }
    void OnDisable()
    {
        m_controller.driver.Pause();
    }
    /// <summary>
    /// Unity calls OnEnable right after Awake on first activation, so Resume is also called on the
    /// newly created driver.
    /// </summary>
    void OnEnable()
    {
        m_controller.driver.Resume();
    }



    /// <summary>
    /// Sets the label to logPrefix, a space and text. It then widens the badge to the text bounds
    /// plus 0.1, keeping the controller size's y and z, applies the color, and re-anchors the badge
    /// to the bottom-right of the screen.
    /// </summary>
    void print_client(string text, Color color)
    {
        text = m_controller.logPrefix + " " + text;
        if (string.IsNullOrEmpty(text))
        {
            m_controller.view.text.text = "";
            m_controller.view.item.size = m_controller.size;

            m_controller.view.text.Update();
        }
        else
        {
            m_controller.view.text.text = text;
            m_controller.view.text.Update();

            m_controller.view.item.size = new Vector3(m_controller.view.text.textBounds.size.x + 0.1f, m_controller.size.y, m_controller.size.z);
             
            m_controller.view.item.mesh.color = color;
        }
        m_controller.view.item.AlignToScreen(syvelinAlignUtility.EMode.BottomRight);
    }
    /// <summary>
    /// Pulses without end until stopped. delta rises from 0 to 1 over one second, then falls back
    /// to 0, and alpha is eased with OutExpo between 0 and colorInit.a.
    /// </summary>
    IEnumerator co_start()
    {
        float duration = 1.0f;
        float delta = 0.0f;
        bool bSwap = true;

        Color colorBlend = m_controller.colorInit;

        while (true)
        {
            if (bSwap)
            {
                delta += Time.deltaTime / duration;
                if (delta >= 1.0f)
                {
                    delta = 1.0f;
                    bSwap = false;
                }
            }
            else
            {
                delta -= Time.deltaTime / duration;
                if (delta <= 0.0f)
                {
                    delta = 0.0f;
                    bSwap = true;
                }
            }
            colorBlend.a = syvelinAnimatorEase.OutExpo(0.0f, m_controller.colorInit.a, delta);
            m_controller.view.item.mesh.color = colorBlend;

            yield return null;
        }
    }
    /// <summary>
    /// A single one-second fade-in from 0 to colorOk.a. The loop runs while delta is at most 1, so
    /// its last step can pass slightly above 1.
    /// </summary>
    IEnumerator co_frame()
    {
        float duration = 1.0f;
        float delta = 0.0f;

        Color colorBlend = m_controller.colorOk;

        while (delta <= 1.0f)
        {
            delta += Time.deltaTime / duration;
            colorBlend.a = syvelinAnimatorEase.OutExpo(0.0f, m_controller.colorOk.a, delta);
            m_controller.view.item.mesh.color = colorBlend;

            yield return null;
        }
    }

    /// <summary>
    /// Posts the form field "data" holding {"serial":...} to urlResolveIP. Single quotes in the
    /// reply are turned into double quotes before fastJSON parses it. The result is expected to be
    /// an object with a "remoteip" entry.
    /// </summary>
    IEnumerator co_resolve_public_ip(object data)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", "{\"serial\":\"" + (string)data + "\"}");

        Dictionary<string, object> jsData = null;
        WWW www = new WWW(m_controller.driver.urlResolveIP, form);
        yield return www;
        syvelin.Console.WriteLine("[client][data][{\"serial\":\"" + (string)data + "\"}]");
        syvelin.Console.WriteLine("[server][" + www.text.Replace("'", "\"") + "]");
        jsData = JSON.Parse(www.text.Replace("'", "\"")) as Dictionary<string, object>;
        www.Dispose();
        // Waits one second after the reply before handing a non-empty remoteip to onResolveIP.
        yield return new WaitForSeconds(1.0f);
        if (jsData != null)
        {
            syvelin.Console.WriteLine("[" + (jsData["remoteip"].ToString()) + "]");
            string ip = jsData["remoteip"].ToString();
            if (!string.IsNullOrEmpty(ip) && m_controller.onResolveIP != null)
            {
                m_controller.onResolveIP(m_controller, ip);
            }
        }
        yield return null;
    }
    #endregion
}
