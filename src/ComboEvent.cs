using UnityEngine;
/// <summary>
/// 连击显示事件
/// 参数一:混合按钮GameObject
/// 参数二:连击数
/// 参数三:加分
/// </summary>
public delegate void ComboEvent(GameObject sender, int count, int score);
