using System.Collections.Generic;

/// <summary>
/// The payload is untyped, so handlers must cast it to the type they expect.
/// </summary>
public delegate void LogicDataTunnelManagerUPnPMethodEvent(object data);
/// <summary>
/// Carries a whole tunnel protocol message to the handler.
/// </summary>
public delegate void LogicDataTunnelManagerMessageEvent(LogicDataTunnelProtocol message);
/// <summary>
/// Plain notification with no data.
/// </summary>
public delegate void LogicDataTunnelManagerEvent();

/// <summary>
/// Sends tunnel messages through the scene's logicdatatunnel component and routes the replies it
/// receives: UPnP responses fill the UPnP graph and raise the UPnP events, and every message meant
/// for this instance goes to onMessage.
/// UPnP responses carry one parameter named after the request's command, base64 JSON:
/// "upnpgraph" (device array, UPnPGraph.Init), "browse" (folder items), "playerinfo" (player info
/// array, with the player's udn in "udn"), "services" (service array), "searchradio" (radio array).
/// </summary>
public class LogicDataTunnelManager
{
	syvelin.Eden.SceneGraph.LogicDataTunnel m_ldt;
	string m_instanceID;
	UPnPGraph m_upnpGraph = new UPnPGraph();

	public event LogicDataTunnelManagerMessageEvent onMessage;
	public event LogicDataTunnelManagerEvent onUPnPGraphRefresh;
	public event LogicDataTunnelManagerUPnPMethodEvent onUPnPPlayerInfoResponse;
	public event LogicDataTunnelManagerUPnPMethodEvent onUPnPBrowseResponse;
	public event LogicDataTunnelManagerUPnPMethodEvent onUPnPServicesResponse;
	public event LogicDataTunnelManagerUPnPMethodEvent onUPnPRadiosResponse;

	public UPnPGraph UpnpGraph { get { return m_upnpGraph; } }

	public LogicDataTunnelManager(syvelin.Eden.SceneGraph.LogicDataTunnel ldt, string instanceID, LogicDataTunnelManagerMessageEvent onMessage = null)
	{
		m_ldt = ldt;
		m_instanceID = instanceID;
		msUPnPMessage.InstanceID = instanceID;
		this.onMessage += onMessage;
		m_ldt.onValueChangeCallback += onValueChange;
	}

	/// <summary>
	/// Sets the message as the tunnel's value; the scene's owner forwards that Model change to the
	/// server.
	/// </summary>
	public void SendMessage(LogicDataTunnelProtocol message)
	{
		m_ldt.SetValue(message.ToString());
	}

	public void RefreshUPnPGraph()
	{
		m_ldt.SetValue(msUPnPMessage.CreateGetUPnPGraphLogicDataProtocolRequest());
	}

	void onValueChange(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
	{
		if (eChanger != syvelin.Eden.SceneGraph.EChanger.Eve)
			return;
		LogicDataTunnelProtocol message = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(m_ldt.json, m_instanceID);
		if (message == null)
			return;
		if (message.plugin == ELogicDataTunnelPluginType.UPnP && message.command == ELogicDataTunnelCommandType.Response)
		{
			foreach (KeyValuePair<string, string> item in message.parameters)
			{
				string json = LogicDataTunnelProtocol.DecodeBase64(item.Value);
				switch (item.Key.ToLower())
				{
					case "upnpgraph":
						m_upnpGraph.Init(json);
						if (onUPnPGraphRefresh != null) onUPnPGraphRefresh();
						break;
					case "browse":
						if (onUPnPBrowseResponse != null) onUPnPBrowseResponse(UPnPFolderItem.GetFolderItems(json));
						break;
					case "playerinfo":
						string udn;
						message.parameters.TryGetValue("udn", out udn);
						if (onUPnPPlayerInfoResponse != null) onUPnPPlayerInfoResponse(UPnPPlayerInfo.GetPlayerInfo(json, LogicDataTunnelProtocol.DecodeBase64(udn)));
						break;
					case "services":
						if (onUPnPServicesResponse != null) onUPnPServicesResponse(msServiceModel.GetServiceModel(json));
						break;
					case "searchradio":
						if (onUPnPRadiosResponse != null) onUPnPRadiosResponse(msRadioModel.GetRadioModel(json));
						break;
				}
			}
		}
		if (onMessage != null) onMessage(message);
	}
}
