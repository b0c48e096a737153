using UnityEngine;
using System;

/// <summary>
/// 标签清单
/// </summary>
public struct Tag
{
    /// <summary>
    /// 玩家标签
    /// </summary>
    public const String Player = "Player";
    /// <summary>
    /// 路面标签
    /// </summary>
    public const String Road = "Road";
    /// <summary>
    /// 车辆标签
    /// </summary>
    public const String Vehicle = "Vehicle";
    /// <summary>
    /// 金币标签
    /// </summary>
    public const String Gold = "Gold";
    /// <summary>
    /// 玩家标签
    /// </summary>
    public const String SportCar = "SportCar";
    /// <summary>
    /// 沙漠标签
    /// </summary>
    public const String Desert = "Desert";
    /// <summary>
    /// 路障标签
    /// </summary>
    public const String RoadBlock = "RoadBlock";
    /// <summary>
    /// 雪地标签
    /// </summary>
    public const String Neve = "Neve";
    /// <summary>
    /// 山体标签
    /// </summary>
    public const String HillSide = "HillSide";
    /// <summary>
    /// 石块标签
    /// </summary>
    public const String Stone = "Stone";
    /// <summary>
    /// 炸弹标签
    /// </summary>
    public const String Bomb = "Bomb";
}
