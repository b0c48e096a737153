/// <summary>
/// Void callback type with no parameters, carrying no data to handlers.
/// </summary>
public delegate void ComboShow();
