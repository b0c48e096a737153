using UnityEngine;



/// <summary>
/// 时间事件
/// </summary>
/// <param name="sender">事件发送者</param>
/// <param name="args">时间</param>
public delegate void TimeEventHandler(object sender,Timer.Date args);
