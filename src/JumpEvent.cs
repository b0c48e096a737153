using UnityEngine;

/// <summary>
/// 跳过事件
/// 参数一:跳过去的物体
/// 参数二:跳过去的分数
/// </summary>
public delegate void JumpEvent(Transform sender, int score);
