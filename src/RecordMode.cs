/// <summary>
/// 记录模式
/// </summary>
public enum RecordMode
{
    /// <summary>
    /// Values start at 1, so a default of zero matches neither mode.
    /// </summary>
    Total = 1,
    Once = 2
}
