using System.Collections.Generic;
using UnityEngine;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Pings the server logic through the logic data tunnel every UpdateTime seconds while active
/// (Init .. Stop). A LogicPing response marks the logic active and carries its version; a ping
/// still unanswered when the next one is due marks it inactive. onResponseReceived fires on both.
/// </summary>
public class msLogicPing : MonoBehaviour
{
    public LogicDataTunnelManager logicDataTunnelManager;
    public float UpdateTime = 5;
    public LogicDataTunnelManagerEvent onResponseReceived;

    public string LogicVersion { get; private set; } = "";
    public bool IsLogicActive { get; private set; }

    private LogicDataTunnel _tunnel;
    private bool _waiting;
    private float _nextPing = -1;

    public void Init()
    {
        Stop();
        if (msUtility.eveController != null && msUtility.eveController.scene != null)
        {
            _tunnel = msUtility.eveController.scene.logicDataTunnel;
        }
        if (_tunnel != null)
        {
            _tunnel.onValueChangeCallback += onTunnelMessage;
        }
        _nextPing = 0;
    }

    public void Stop()
    {
        if (_tunnel != null)
        {
            _tunnel.onValueChangeCallback -= onTunnelMessage;
            _tunnel = null;
        }
        _waiting = false;
        _nextPing = -1;
    }

    void Update()
    {
        if (_nextPing < 0 || logicDataTunnelManager == null || Time.realtimeSinceStartup < _nextPing) return;
        _nextPing = Time.realtimeSinceStartup + UpdateTime;

        if (_waiting && IsLogicActive)
        {
            IsLogicActive = false;
            if (onResponseReceived != null) onResponseReceived();
        }
        _waiting = true;
        logicDataTunnelManager.SendMessage(new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.LogicPing, ELogicDataTunnelCommandType.Request,
            msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, "", new Dictionary<string, string>()));
    }

    void onTunnelMessage(Base sender, EChanger eChanger)
    {
        LogicDataTunnelProtocol message = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender.scene.logicDataTunnel.json, msUtility.InstanceID());
        if (message == null || message.plugin != ELogicDataTunnelPluginType.LogicPing || message.command != ELogicDataTunnelCommandType.Response) return;

        _waiting = false;
        IsLogicActive = true;
        if (message.parameters != null && message.parameters.ContainsKey("version"))
        {
            LogicVersion = message.parameters["version"];
        }
        if (onResponseReceived != null) onResponseReceived();
    }

    void OnDestroy()
    {
        Stop();
    }
}
