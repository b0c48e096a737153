using UnityEngine;

/// <summary>
/// 爆炸事件
/// 参数一:爆炸物Transform
/// 参数二:消息
/// </summary>
public delegate void ExplodeEvent(Transform sender, string msg);
