// Stand-in for the iTween tweening library (not iTween): MoveTo, RotateTo and RotateAdd, written
// from the game's calls. A tween runs over its time on the frame clock; at the end it sends its
// oncomplete message (with oncompleteparams) to oncompletetarget, or to its own object. A new
// tween of a kind replaces a running one of the same kind on that object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring, easeInQuad, easeOutQuad, easeInOutQuad }

	string kind;
	Vector3 from, to;
	float duration, elapsed;
	string oncomplete;
	object oncompleteparams;
	GameObject oncompletetarget;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 p = target.transform.position;
		Vector3 to = new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), Get(args, "z", p.z));
		iTween tween = Add(target, "move", p, to, Get(args, "time", 1f));
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompleteparams = args["oncompleteparams"];
		tween.oncompletetarget = args["oncompletetarget"] as GameObject;
	}

	/// <summary>Turns by the shorter way to the given angles.</summary>
	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		Vector3 e = target.transform.eulerAngles;
		Vector3 to = new Vector3(Mathf.LerpAngle(e.x, rotation.x, 1), Mathf.LerpAngle(e.y, rotation.y, 1), Mathf.LerpAngle(e.z, rotation.z, 1));
		Add(target, "rotate", e, to, time);
	}

	public static void RotateAdd(GameObject target, Vector3 amount, float time)
	{
		Vector3 e = target.transform.eulerAngles;
		Add(target, "rotate", e, e + amount, time);
	}

	static float Get(Hashtable args, string key, float value)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : value;
	}

	static iTween Add(GameObject target, string kind, Vector3 from, Vector3 to, float time)
	{
		foreach (Component c in target.components.ToArray())
			if (c is iTween old && !old.destroyed && old.kind == kind)
			{
				old.enabled = false;
				Destroy(old);
			}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.duration = time;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		Vector3 value = from + (to - from) * t;
		if (kind == "move") transform.position = value;
		else transform.rotation = Quaternion.Euler(value);
		if (t < 1) return;
		Destroy(this);
		enabled = false;
		if (oncomplete != null) (oncompletetarget ?? gameObject).SendMessage(oncomplete, oncompleteparams);
	}
}
