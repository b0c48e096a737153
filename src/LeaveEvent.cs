/// <summary>
/// 玩家离开事件
/// 参数一:玩家
/// 参数二:是否赢得比赛
/// 参数三:加分
/// </summary>
public delegate void LeaveEvent(SportCar car, bool isWin, int score);
