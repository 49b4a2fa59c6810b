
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
