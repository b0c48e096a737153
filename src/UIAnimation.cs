/*
 * Shows its object and grows it from scale 1 to 1.5 over half a second of scaled time, then resets
 * the scale to 1 and hides it; Play restarts a running animation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 界面小动画：显示物体，放大并在结束后隐藏（购买、领取成功时播放）
/// </summary>
public class UIAnimation : MonoBehaviour
{
	/// <summary>
	/// 动画时长
	/// </summary>
	private const float Duration = 0.5f;
	/// <summary>
	/// 结束时的缩放
	/// </summary>
	private const float MaxScale = 1.5f;

	public void Play()
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(Scale());
	}

	private IEnumerator Scale()
	{
		for (float time = 0; time < Duration; time += Time.deltaTime)
		{
			transform.localScale = Vector3.one * Mathf.Lerp(1, MaxScale, time / Duration);
			yield return null;
		}
		transform.localScale = Vector3.one;
		gameObject.SetActive(false);
	}
}
