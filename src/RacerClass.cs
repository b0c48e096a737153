using UnityEngine;

/// <summary>
/// 赛车手评级
/// </summary>
public enum RacerClass
{
    C,
    B,
    A,
    S,
    /// <summary>
    /// Null is -1 and kept apart from the ranks C to S, which count up from zero.
    /// </summary>
    Null = -1


}
