/// <summary>
/// 角色表演类型。
/// </summary>
public enum Action
{
    /// <summary>
    /// Null表演。
    /// </summary>
    Null,
    /// <summary>
    /// 角色跑起来。
    /// </summary>
    Run,
    /// <summary>
    /// 角色向左躲。
    /// </summary>
    Left,
    /// <summary>
    /// 角色向右躲。
    /// </summary>
    Right,
    /// <summary>
    /// 角色被冲鸭。
    /// </summary>
    Dash,
    /// <summary>
    /// 角色被撞。
    /// </summary>
    Hit,
    /// <summary>
    /// 角色被追尾。
    /// </summary>
    Pileup,
    /// <summary>
    /// 角色跳起来。
    /// </summary>
    Jump,
    /// <summary>
    /// 角色加速。
    /// </summary>
    SpeedUp,
    /// <summary>
    /// 角色刹车。
    /// </summary>
    Brake,
    /// <summary>
    /// 角色被喷。
    /// </summary>
    Spray,
    /// <summary>
    /// 角色出发前。
    /// </summary>
    Begin,
    /// <summary>
    /// 角色开跑前。
    /// </summary>
    BeginRun,
    /// <summary>
    /// 角色通过起点。
    /// </summary>
    PreRun,
    /// <summary>
    /// 角色在原地飘移。
    /// </summary>
    Sidewipe,
    /// <summary>
    /// 角色滑行。
    /// </summary>
    Skate,
    /// <summary>
    /// 角色被挡住。
    /// </summary>
    Enter,
    /// <summary>
    /// 角色超过石块。
    /// </summary>
    Leave,
    /// <summary>
    /// 角色被炸弹炸中。
    /// </summary>
    Explode,
}
