namespace syvelin.Eden
{
    /// <summary>The sender type of TcpClientEveConnector's callbacks.</summary>
    public interface ITcpClientEveConnector
    {
    }
}
