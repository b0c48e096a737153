/*
 * Tolerance-based float comparison and a speed conversion shared as constants.
 */
using UnityEngine;

/// <summary>
/// 数学计算基本类<br/>
/// 误差常量也存在这里
/// </summary>
public class MathD {

	/// <summary>
	/// 最小的误差<br/>
	/// 当相差小于0.02f就认为相同
	/// </summary>
	public const float Deviation = 0.02f;
	public const float Hour = 3.6f;

	/// <summary>
	/// 是否相等
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	public static bool isEqual ( float a, float b ) {
		// The bound is inclusive, so 0.5 and 0.51 count as equal.
		return Mathf.Abs ( a - b ) <= Deviation;
	}

	public static bool isEqual ( float a, float b, float devi ) {
		return Mathf.Abs ( a - b ) <= devi;
	}

	public static int GetMPH ( float speed ) {
		// Speed 10 gives 36, rounded to the nearest whole number.
		return Mathf.RoundToInt ( speed * Hour );
	}

}
