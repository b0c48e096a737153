using System;

/// <summary>
/// 设置是否在玩的事件
/// </summary>
public delegate void GamePlay(Boolean isPlay);
