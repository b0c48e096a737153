using System;

/// <summary>
/// Layer管理类
/// </summary>
public struct Layer
{
    /// <summary>
    /// NGUI层
    /// </summary>
    public const String NGUI = "NGUI";
    /// <summary>
    /// 地面层
    /// </summary>
    public const String Ground = "Ground";
    /// <summary>
    /// 角色层
    /// </summary>
    public const String Racer = "Racer";
    /// <summary>
    /// 车辆层（包括玩家和NPC）
    /// </summary>
    public const String Vehicle = "Vehicle";
    /// <summary>
    /// 玩家层
    /// </summary>
    public const String SportCar = "SportCar";
}
