/// <summary>
/// 地图类型
/// </summary>
public enum LevelType
{
    Coast = 0,
    Beach = 1,
    Plain = 2,
    Forest = 3,
    City = 4,
    Bridge = 5,
    Desert = 6,
    Mountain = 7,
    Neve = 8,
    Valley = 9,
    Subsea = 10,
    /// <summary>
    /// Tunnel and Null sit apart at 99 and 100, outside the 0–10 run.
    /// </summary>
    Tunnel = 99,
    Null = 100,
}
