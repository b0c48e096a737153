/*
 * Every AudioSource lives on one object, which Init creates on demand; every public method except
 * Play and PlayOnce calls Init first, and those two call it once Sound is found on. Play shares a
 * single source through PlayOneShot. PlayOnce and Keep look up a source for each clip in Onces or
 * Loops and create one when none matches. PauseAll records the loops it pauses in Paused, so
 * PlayAll resumes only those; Stop and StopAll drop entries from Paused.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 声音管理<br/>
/// 音源挂在按需创建的"AudioManager"物体上，切换场景时随场景销毁，下次使用时重建。
/// 音效（Play、PlayOnce）受Sound开关控制，循环声音（Keep）受BGM开关控制。
/// </summary>
public class AudioManager
{
	private static GameObject mObj;
	/// <summary>
	/// 一次性音效共用的音源
	/// </summary>
	private static AudioSource OneShot;
	/// <summary>
	/// Keep创建的循环音源
	/// </summary>
	private static List<AudioSource> Loops = new List<AudioSource>();
	/// <summary>
	/// PlayOnce每个音效一个音源
	/// </summary>
	private static List<AudioSource> Onces = new List<AudioSource>();
	/// <summary>
	/// PauseAll时正在播放的循环音源，PlayAll只恢复这些
	/// </summary>
	private static List<AudioSource> Paused = new List<AudioSource>();

	/// <summary>
	/// 音源物体不存在（或已随场景销毁）时重新创建
	/// </summary>
	private static void Init()
	{
		// Unity's == treats a destroyed object as null, so this is true again after a scene
		// change. The lists are then cleared because their sources were destroyed with the object.
		if (mObj == null)
		{
			mObj = new GameObject("AudioManager");
			OneShot = mObj.AddComponent<AudioSource>();
			OneShot.mute = !Data.UsersInfo.Sound;
			Loops.Clear();
			Onces.Clear();
			Paused.Clear();
		}
	}

	/// <summary>
	/// Finds the source currently holding the clip; a null clip finds a source without one.
	/// </summary>
	private static AudioSource Find(List<AudioSource> sources, AudioClip clip)
	{
		foreach (AudioSource source in sources)
		{
			// Clips are matched by reference, so each clip object has at most one source in a
			// list.
			if (source.clip == clip) return source;
		}
		return null;
	}

	private static AudioSource Create(List<AudioSource> sources, AudioClip clip, bool loop, bool mute)
	{
		AudioSource source = mObj.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		source.mute = mute;
		sources.Add(source);
		return source;
	}

	/// <summary>
	/// 播放一次音效
	/// </summary>
	public static void Play(AudioClip clip)
	{
		// With Sound off, Play returns before Init, so no object is created for it.
		if (clip == null || !Data.UsersInfo.Sound) return;
		Init();
		OneShot.PlayOneShot(clip);
	}

	/// <summary>
	/// 播放一次音效，同一音效还在播放时不重新开始
	/// </summary>
	public static void PlayOnce(AudioClip clip)
	{
		if (clip == null || !Data.UsersInfo.Sound) return;
		Init();
		AudioSource source = Find(Onces, clip) ?? Create(Onces, clip, false, false);
		if (!source.isPlaying) source.Play();
	}

	/// <summary>
	/// 循环播放，返回该声音的音源（已有则复用）
	/// </summary>
	public static AudioSource Keep(AudioClip clip)
	{
		Init();
		// Keep runs even with BGM off. The loop is created muted but still plays, so turning BGM
		// on through LoadOption makes it heard mid-loop.
		AudioSource source = Find(Loops, clip) ?? Create(Loops, clip, true, !Data.UsersInfo.BGM);
		if (!source.isPlaying) source.Play();
		return source;
	}

	/// <summary>
	/// 停止该声音的循环
	/// </summary>
	public static void Stop(AudioClip clip)
	{
		Init();
		AudioSource source = Find(Loops, clip);
		if (source != null)
		{
			source.Stop();
			// Removing it from Paused means a later PlayAll no longer acts on this source.
			Paused.Remove(source);
		}
	}

	/// <summary>
	/// 暂停所有循环声音（游戏暂停）
	/// </summary>
	public static void PauseAll()
	{
		Init();
		foreach (AudioSource source in Loops)
		{
			// The Contains check stops a second PauseAll from recording the same source twice.
			if (source.isPlaying && !Paused.Contains(source))
			{
				source.Pause();
				Paused.Add(source);
			}
		}
	}

	/// <summary>
	/// 恢复PauseAll暂停的循环声音（继续游戏）
	/// </summary>
	public static void PlayAll()
	{
		Init();
		foreach (AudioSource source in Paused)
		{
			source.UnPause();
		}
		Paused.Clear();
	}

	/// <summary>
	/// 停止所有循环声音和PlayOnce音效（比赛结束）；Play的一次性音效（如结算时的欢呼）自然播完
	/// </summary>
	public static void StopAll()
	{
		Init();
		foreach (AudioSource source in Loops) source.Stop();
		foreach (AudioSource source in Onces) source.Stop();
		Paused.Clear();
	}

	/// <summary>
	/// 应用设置：Sound开关音效，BGM开关循环声音（静音的音源保持播放状态）
	/// </summary>
	public static void LoadOption()
	{
		Init();
		OneShot.mute = !Data.UsersInfo.Sound;
		foreach (AudioSource source in Onces) source.mute = !Data.UsersInfo.Sound;
		foreach (AudioSource source in Loops) source.mute = !Data.UsersInfo.BGM;
	}
}
