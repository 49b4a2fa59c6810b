/// <summary>
/// Callback signature that takes the client controller and an IP address string.
/// </summary>
public delegate void PtrEdenClientControllerOnResolveIP(syvelinIEdenClientController oObj, string ip);
