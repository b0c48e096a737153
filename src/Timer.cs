using UnityEngine;
using System;



/// <summary>
/// 时间事件
/// </summary>
/// <param name="sender">事件发送者</param>
/// <param name="args">时间</param>
public delegate void TimeEventHandler(object sender,Timer.Date args);

/// <summary>
/// 计时器：每秒、每分钟发出时间事件<br/>
/// 按不受timeScale影响的帧时间计数，暂停中也照常计时
/// </summary>
public class Timer : MonoBehaviour
{
	/// <summary>
	/// 时间事件参数：发出事件时的时刻
	/// </summary>
	public class Date : EventArgs
	{
		public DateTime Now;

		public Date(DateTime now)
		{
			Now = now;
		}
	}

	public static event TimeEventHandler SecondEvent;
	public static event TimeEventHandler MinuteEvent;

	/// <summary>
	/// GetTimeSpan的day参数：明天（不是星期几）
	/// </summary>
	public const int Tomorrow = -1;

	/// <summary>
	/// 当前时间
	/// </summary>
	public static DateTime Now
	{
		get { return DateTime.Now; }
	}

	/// <summary>
	/// Unscaled seconds since the last SecondEvent, kept in double so 60 frames of 1/60 s make
	/// exactly one second.
	/// </summary>
	private double During;
	private int Seconds;

	private void Update()
	{
		During += Time.unscaledDeltaTime;
		if (During >= 1)
		{
			During -= 1;
			Date date = new Date(Now);
			if (SecondEvent != null) SecondEvent(this, date);

			if (++Seconds >= 60)
			{
				Seconds = 0;
				if (MinuteEvent != null) MinuteEvent(this, date);
			}
		}
	}

	/// <summary>
	/// 清空所有订阅者（切换场景、退出前调用）
	/// </summary>
	public static void GC()
	{
		SecondEvent = null;
		MinuteEvent = null;
	}

	/// <summary>
	/// 倒计时文字 "mm:ss"<br/>
	/// target的Ticks是目标时刻，返回从现在到那时的剩余时间
	/// </summary>
	public static string TimeDifferenceText(TimeSpan target)
	{
		TimeSpan left = new TimeSpan(Math.Max(0, target.Ticks - Now.Ticks));
		return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
	}

	/// <summary>
	/// 下一个重置时刻的Ticks<br/>
	/// day为Tomorrow时是明天hour点；否则day是星期几（DayOfWeek，1为星期一），取之后最近的那天hour点
	/// </summary>
	public static long GetTimeSpan(int day, int hour)
	{
		DateTime today = DateTime.Today;
		if (day == Tomorrow)
		{
			return today.AddDays(1).AddHours(hour).Ticks;
		}

		int days = (day - (int)today.DayOfWeek + 7) % 7;
		DateTime time = today.AddDays(days).AddHours(hour);
		// 必须在将来
		if (time <= Now)
		{
			time = time.AddDays(7);
		}
		return time.Ticks;
	}

	/// <summary>
	/// 本周标记：本周一0点的Ticks，同一周内不变
	/// </summary>
	public static long GetTimeSpan()
	{
		DateTime today = DateTime.Today;
		int sinceMonday = ((int)today.DayOfWeek + 6) % 7;
		return today.AddDays(-sinceMonday).Ticks;
	}
}
