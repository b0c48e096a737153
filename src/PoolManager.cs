/*
 * Keeps one list of reusable GameObjects per resource key and hands out a free one, or
 * instantiates a new one when none is free. An object is free when it is inactive or lies more
 * than Behind units behind the main camera along z, unless it is waiting in Timings for delayed
 * collection. TimingDestory hides pooled objects through a coroutine on a helper object and
 * destroys unpooled ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 对象池<br/>
/// 每个资源名一个池。池中物体未激活，或已落在摄像机后方一段路（50）以外，即视为空闲可复用：
/// 路段、车辆、金币被甩在后面后就这样回收。已销毁的物体（如切换场景后）从池中移除。
/// </summary>
public class PoolManager
{
	private static Dictionary<string, List<GameObject>> Pools = new Dictionary<string, List<GameObject>>();
	/// <summary>
	/// 等待TimingDestory回收的物体，到时前不算空闲
	/// </summary>
	private static HashSet<GameObject> Timings = new HashSet<GameObject>();
	/// <summary>
	/// 运行延时回收协程的物体，随场景销毁
	/// </summary>
	private static PoolTiming Timing;

	/// <summary>
	/// 一段路的长度：落后摄像机超过这个距离的物体可以复用
	/// </summary>
	private const float Behind = 50;

	/// <summary>
	/// 取得池，顺便移除已销毁的物体
	/// </summary>
	private static List<GameObject> GetPool(string key)
	{
		List<GameObject> pool;
		if (!Pools.TryGetValue(key, out pool))
		{
			pool = new List<GameObject>();
			Pools.Add(key, pool);
		}
		// Unity's == treats destroyed objects as null, so entries destroyed with a scene drop out
		// here before any scan.
		pool.RemoveAll(go => go == null);
		return pool;
	}

	private static bool IsFree(GameObject go, float line)
	{
		if (Timings.Contains(go)) return false;
		return !go.activeSelf || go.transform.position.z < line;
	}

	private static float BehindLine()
	{
		return Camera.main.transform.position.z - Behind;
	}

	/// <summary>
	/// 取得一个空闲物体，没有则新建并放入池中（由调用者设置位置并激活）
	/// </summary>
	public static GameObject GetObject(string key)
	{
		List<GameObject> pool = GetPool(key);
		float line = BehindLine();
		foreach (GameObject go in pool)
		{
			// Nothing marks the object as taken, so until the caller activates it and places it
			// ahead, the next call returns it again.
			if (IsFree(go, line)) return go;
		}

		GameObject obj = Object.Instantiate(ResourceManager.GetResource(key)) as GameObject;
		pool.Add(obj);
		return obj;
	}

	/// <summary>
	/// 池中正在使用（不空闲）的物体
	/// </summary>
	public static List<GameObject> GetActiveObjects(string key)
	{
		List<GameObject> pool = GetPool(key);
		float line = BehindLine();
		return pool.FindAll(go => !IsFree(go, line));
	}

	/// <summary>
	/// 延时回收：池中的物体到时隐藏回池，不在池中的直接销毁
	/// </summary>
	public static void TimingDestory(float seconds, GameObject obj)
	{
		bool pooled = false;
		foreach (List<GameObject> pool in Pools.Values)
		{
			if (pool.Contains(obj)) pooled = true;
		}

		if (!pooled)
		{
			Object.Destroy(obj, seconds);
			return;
		}

		if (Timing == null)
		{
			Timing = new GameObject("PoolManager").AddComponent<PoolTiming>();
			// A null host means it was destroyed along with its coroutines, whose removals never
			// ran, so stale entries would keep objects busy forever.
			Timings.Clear();
		}
		Timings.Add(obj);
		Timing.StartCoroutine(Collect(seconds, obj));
	}

	private static IEnumerator Collect(float seconds, GameObject obj)
	{
		yield return new WaitForSeconds(seconds);
		Timings.Remove(obj);
		// The object may have been destroyed during the wait; otherwise hiding it makes it free
		// again.
		if (obj != null) obj.SetActive(false);
	}

	/// <summary>
	/// 回收所有物体（比赛结束）
	/// </summary>
	public static void CollectAllObject()
	{
		foreach (string key in Pools.Keys)
		{
			foreach (GameObject go in GetPool(key)) go.SetActive(false);
		}
	}

	/// <summary>
	/// 销毁所有物体并清空对象池
	/// </summary>
	public static void ClearAllObject()
	{
		foreach (List<GameObject> pool in Pools.Values)
		{
			foreach (GameObject go in pool)
			{
				if (go != null) Object.Destroy(go);
			}
		}
		Pools.Clear();
		Timings.Clear();
	}

	/// <summary>
	/// 只用来运行延时回收的协程
	/// </summary>
	private class PoolTiming : MonoBehaviour
	{
	}
}
