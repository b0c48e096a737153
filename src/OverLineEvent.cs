using UnityEngine;
/// <summary>
/// 触发石块事件
/// 参数一:触发石块GameObject
/// 参数二:消息
/// </summary>
public delegate void OverLineEvent(GameObject sender, string msg);
