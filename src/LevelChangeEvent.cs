/// <summary>
/// 地图切换事件
/// 参数一:是否进入
/// 参数二:地图类型
/// </summary>
public delegate void LevelChangeEvent(bool isEnter, LevelType level);
