using UnityEngine;

/// <summary>
/// 修改数量的事件
/// 参数一:改变的GameObject
/// 参数二:改变的目标index
/// </summary>
public delegate void OnItemChange(GameObject sender, int index);
