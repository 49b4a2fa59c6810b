// Stand-in for UniWebViewMessage (UniWebView, a paid web view asset): the type only, as
// mswebbrowsermanager.cs names it in a delegate; no member of it is used.
public struct UniWebViewMessage { }
