// Stand-in for the NGUI user interface kit (not NGUI): the widgets, tweens, events and delegates
// the game's screens call, written from those calls. Nothing is drawn: a widget keeps its state,
// and the host presses, clicks and drags widgets through their UIEventListener.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint : ICloneable
	{
		public int absolute;
		public object Clone() { return MemberwiseClone(); }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public float alpha = 1;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int spacingX;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	float fill = 1;
	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

/// <summary>
/// Setting another value runs onChange, as choosing an entry in the list does.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<string> items = new List<string>();
	string current;

	public string value
	{
		get { return current; }
		set
		{
			if (value == current) return;
			current = value;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>
/// Play(true) shows its object and Play(false) hides it; on a later frame, once the tween has
/// played, onFinished runs.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public void Play(bool isShow)
	{
		gameObject.SetActive(isShow);
		Engine.Later(() => { if (this != null) EventDelegate.Execute(onFinished); });
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;
	public VoidDelegate onDragOut;

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>();
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;
	readonly MonoBehaviour target;
	readonly string methodName;

	public EventDelegate(Callback call) { callback = call; }

	/// <summary>Calls the target's method of that name, which takes no arguments.</summary>
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (callback != null) callback();
		else if (target != null)
			target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(target, null);
	}

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list.ToArray()) del.Execute();
	}
}

/// <summary>Time that runs while the game's time scale is 0.</summary>
public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
