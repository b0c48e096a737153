using UnityEngine;

/// <summary>
/// 躲避石块事件
/// 参数一:石块Transform
/// 参数二:加分
/// </summary>
public delegate void AvoidRockEvent(Transform sender, int score);
