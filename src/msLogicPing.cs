using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pings the server logic through the logic data tunnel every UpdateTime seconds while active
/// (Init .. Stop). A LogicPing response marks the logic active and carries its version (base64, as
/// every tunnel parameter); a ping still unanswered when the next one is due marks it inactive.
/// onResponseReceived fires on both.
/// </summary>
public class msLogicPing : MonoBehaviour
{
    public LogicDataTunnelManager logicDataTunnelManager;
    public float UpdateTime = 5;
    public LogicDataTunnelManagerEvent onResponseReceived;

    public string LogicVersion { get; private set; } = "";
    public bool IsLogicActive { get; private set; }

    private LogicDataTunnelManager _listening;
    private bool _waiting;
    private float _nextPing = -1;

    public void Init()
    {
        Stop();
        _listening = logicDataTunnelManager;
        if (_listening != null)
        {
            _listening.onMessage += onTunnelMessage;
        }
        _nextPing = 0;
    }

    public void Stop()
    {
        if (_listening != null)
        {
            _listening.onMessage -= onTunnelMessage;
            _listening = null;
        }
        _waiting = false;
        _nextPing = -1;
    }

    void Update()
    {
        if (_nextPing < 0 || _listening == null || Time.realtimeSinceStartup < _nextPing) return;
        _nextPing = Time.realtimeSinceStartup + UpdateTime;

        if (_waiting && IsLogicActive)
        {
            IsLogicActive = false;
            if (onResponseReceived != null) onResponseReceived();
        }
        _waiting = true;
        _listening.SendMessage(new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.LogicPing, ELogicDataTunnelCommandType.Request,
            msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, "", new Dictionary<string, string>()));
    }

    void onTunnelMessage(LogicDataTunnelProtocol message)
    {
        if (message.plugin != ELogicDataTunnelPluginType.LogicPing || message.command != ELogicDataTunnelCommandType.Response) return;

        _waiting = false;
        IsLogicActive = true;
        if (message.parameters != null && message.parameters.ContainsKey("version"))
        {
            LogicVersion = LogicDataTunnelProtocol.DecodeBase64(message.parameters["version"]);
        }
        if (onResponseReceived != null) onResponseReceived();
    }

    void OnDestroy()
    {
        Stop();
    }
}
