/*
 * Sets the target frame rate, keeps the screen awake and publishes an averaged frame rate in Rate
 * every UpdateInteval seconds.
 */
using UnityEngine;

/// <summary>
/// 计算当前游戏的帧速率<br/>
/// 设置保持屏幕常亮<br/>
/// 所有场景挂件
/// </summary>
public class FrameNumber : MonoBehaviour {

	/// <summary>
	/// 游戏的目标帧速率
	/// </summary>
	public int FrameRate;
	/// <summary>
	/// 获取第二的倒数（距离上一秒经过的时间）
	/// </summary>
	private float UpdateTime;
	/// <summary>
	/// 更新的时间间隔
	/// </summary>
	public float UpdateInteval = 0.5f;
	/// <summary>
	/// 累计帧数
	/// </summary>
	private int TotalFrame;
	/// <summary>
	/// 累计帧速率
	/// </summary>
	private float TotalTime;

	public static float Rate;

	private void Start () {
		Application.targetFrameRate = FrameRate;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	private void Update () {
		TotalFrame++;
		UpdateTime -= Time.deltaTime;
		// Each frame adds its own rate. For example, 30 frames at 1/60 s add 60 each, so Rate
		// becomes 60.
		TotalTime += ( 1 / Time.unscaledDeltaTime );
		if ( UpdateTime <= 0 ) {
			UpdateTime = UpdateInteval;
			Rate = TotalTime / TotalFrame;
			TotalTime = TotalFrame = 0;
		}
	}
}
