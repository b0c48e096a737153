using UnityEngine;

/// <summary>
/// 吃道具事件
/// 参数一:道具Transform
/// 参数二:子类型
/// </summary>
public delegate void PickupItemEvent(Transform sender, string msg);
