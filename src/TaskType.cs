/// <summary>
/// 任务类型
/// </summary>
public enum TaskType
{
    /// <summary>
    /// 持续时间（单位：秒）
    /// </summary>
    PlayTime = 1,
    /// <summary>
    /// 连击时间（单位：秒）
    /// </summary>
    ComboTime = 2,
    /// <summary>
    /// 行驶里程（单位：Kilo）
    /// </summary>
    Mileage = 3,
    /// <summary>
    /// 道具收集（单位：个）
    /// </summary>
    ItemCollect = 4,
    /// <summary>
    /// 胜利次数（单位：次）
    /// </summary>
    Victory = 5,
    /// <summary>
    /// 座驾改造（单位：次）
    /// </summary>
    UpgradeCar = 6,
    /// <summary>
    /// 座驾进化（单位：次）
    /// </summary>
    EvolutionCar = 7,
    /// <summary>
    /// 得分（单位：个）
    /// </summary>
    Score = 8,
    /// <summary>
    /// 考试级别
    /// </summary>
    RacerCount = 9,
    /// <summary>
    /// 摧毁对方（单位：次）
    /// </summary>
    DestoryCar = 10,
    /// <summary>
    /// 到达部分（单位：次）
    /// </summary>
    ArriveCheckPoint = 11,
    /// <summary>
    /// 摩托车竞速（单位：距离）
    /// </summary>
    MotorRacing = 12,
    /// <summary>
    /// 追尾（单位：次）
    /// </summary>
    LeapCar = 13,
    /// <summary>
    /// 躲避路障（单位：个）
    /// </summary>
    Barricade = 14,
    /// <summary>
    /// 躲避落石（单位：个）
    /// </summary>
    RockFall = 15
}
