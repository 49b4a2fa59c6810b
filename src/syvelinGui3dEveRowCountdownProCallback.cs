/// <summary>
/// Countdown event passing only the countdown controller as sender.
/// </summary>
public delegate void syvelinGui3dEveRowCountdownProEvent(syvelinIGui3dEveCountdownProController sender);
