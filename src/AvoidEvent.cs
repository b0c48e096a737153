using UnityEngine;

/// <summary>
/// 躲避事件
/// 参数一:被追尾物体GameObject
/// </summary>
public delegate void AvoidEvent(GameObject sender);
