using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 界面布局控制基类<br/>
/// 记录布局历史，BackLastLayout返回上一个布局
/// </summary>
public abstract class UIController
{
	/// <summary>
	/// 已注册的面板，ShowUI隐藏不在当前布局中的面板
	/// </summary>
	protected List<UIPlayTween> Tweens;
	/// <summary>
	/// 当前布局（由子类的SetLayout设置）
	/// </summary>
	public string Layout;
	/// <summary>
	/// 之前的布局，最近的在栈顶
	/// </summary>
	private Stack<string> History;

	protected void InitBase()
	{
		Tweens = new List<UIPlayTween>();
		History = new Stack<string>();
	}

	/// <summary>
	/// 进入布局；布局改变时把当前布局记入历史
	/// </summary>
	public void SetLayout(string layout)
	{
		if (layout != Layout && Layout != null)
		{
			History.Push(Layout);
		}
		SetLayout(layout, true);
	}

	/// <summary>
	/// 返回上一个布局，返回该布局名（没有历史时停在当前布局）
	/// </summary>
	public string BackLastLayout()
	{
		if (History.Count > 0)
		{
			SetLayout(History.Pop(), false);
		}
		return Layout;
	}

	/// <summary>
	/// 切换布局，isEnter为false表示是返回
	/// </summary>
	protected abstract void SetLayout(string layout, bool isEnter);

	/// <summary>
	/// 显示这些面板，隐藏其他已注册的面板
	/// </summary>
	protected void ShowUI(UIPlayTween[] tweens)
	{
		foreach (UIPlayTween tween in Tweens)
		{
			if (System.Array.IndexOf(tweens, tween) >= 0)
			{
				Show(tween);
			}
			else if (tween.gameObject.activeSelf)
			{
				Hide(tween);
			}
		}
	}

	public static void Show(UIPlayTween tween)
	{
		tween.Play(true);
	}

	public static void Hide(UIPlayTween tween)
	{
		tween.Play(false);
	}

	/// <summary>
	/// 显示弹出层
	/// </summary>
	public static void ShowLayer(UIPlayTween tween)
	{
		Show(tween);
	}

	/// <summary>
	/// 隐藏弹出层
	/// </summary>
	public static void HideLayer(UIPlayTween tween)
	{
		Hide(tween);
	}
}
