namespace msUI.Component.WebView
{
    /// <summary>
    /// Load state of a web view.
    /// </summary>
    public enum Status
    {
    }
}
