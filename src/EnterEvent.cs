/// <summary>
/// 玩家进入事件
/// 参数一:玩家
/// </summary>
public delegate void EnterEvent(SportCar car);
