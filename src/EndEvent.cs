/// <summary>
/// Parameterless void delegate; handlers receive the signal but no data.
/// </summary>
public delegate void EndEvent();
