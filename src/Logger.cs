using UnityEngine;

/// <summary>
/// 日志输出
/// </summary>
public class Logger
{
	/// <summary>
	/// 输出一条信息
	/// </summary>
	public static void INFO(string message)
	{
		Debug.Log(message);
	}
}
