using UnityEngine;
/// <summary>
/// 超车线事件
/// 参数一:超车线GameObject
/// 参数二:信息
/// </summary>
public delegate void OverCarEvent(GameObject sender, string msg);
