/// <summary>
/// Argument-free void callback type for a signal with no payload.
/// </summary>
public delegate void ComboHide();
