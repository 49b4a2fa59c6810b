/*
 * Wraps syvelinEdenSceneController: Awake creates it and calls Init, OnDestroy calls Term and
 * drops it, and Start, when autoConnect is set, starts a coroutine that connects the first
 * favorite login.
 */
using UnityEngine;

/// <summary>
/// 
///   SCENE
///   
/// </summary>
public class syvelinEdenScene : MonoBehaviour
{
    #region PRIVATES
    private syvelinEdenSceneController m_controller;
    #endregion

    #region PROPERTIES
    public syvelinIEdenSceneController syvelinController
    {
        get { return m_controller; }
    }
    #endregion

    #region UNITY_CALLS
    void Awake()
    {
        useGUILayout = false;
        m_controller = new syvelinEdenSceneController();
        m_controller.Init(transform);
    }
    void OnDestroy()
    {
        m_controller.Term();
        m_controller = null;
    }
    void Start()
    {
        try
        {
            if (m_controller.autoConnect)
            {
                StartCoroutine("co_auto_connect");
            }
        }
        catch (System.Exception oEx)
        {
            syvelin.Console.WriteLine(oEx);
        }
    }
    /// <summary>
    /// StartCoroutine runs this body up to its first yield at once, so an exception from the
    /// connect call reaches the catch in Start.
    /// </summary>
    System.Collections.IEnumerator co_auto_connect()
    {
        m_controller.ConnectFirstFavoriteLogin();
        yield return null;
    }
    #endregion
}
