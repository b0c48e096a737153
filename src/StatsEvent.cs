/// <summary>
/// 数据变化事件
/// 参数一:游戏数据
/// </summary>
public delegate void StatsEvent(GameStat stats);
