/*
 * Drives one prompt dialog, reached through a static instance set by the constructor, with either
 * an OK button or Yes/No buttons. Show and Choise set or clear the stored callback and open the
 * dialog; any button closes it and passes true to the callback only for Yes.
 */
using UnityEngine;

/// <summary>
/// 提示框：Show只有确定按钮，Choise有是/否按钮并回调选择结果<br/>
/// 子物体：Message（UILabel）、Ok、Yes、No；自身带UIPlayTween
/// </summary>
public class PromptUI
{
	private static PromptUI Self;

	private UIPlayTween Tween;
	private UILabel Message;
	private GameObject BtnOk;
	private GameObject BtnYes;
	private GameObject BtnNo;

	/// <summary>
	/// Choise的回调，关闭时取出并清空
	/// </summary>
	private System.Action<bool> Callback;

	public PromptUI(Transform ui)
	{
		// The last constructed instance serves every static call, so one must exist before Show or
		// Choise.
		Self = this;
		Tween = ui.GetComponent<UIPlayTween>();
		Message = ui.Find("Message").GetComponent<UILabel>();
		BtnOk = ui.Find("Ok").gameObject;
		BtnYes = ui.Find("Yes").gameObject;
		BtnNo = ui.Find("No").gameObject;

		UIEventListener.Get(BtnOk).onClick = (o) => Close(false);
		UIEventListener.Get(BtnYes).onClick = (o) => Close(true);
		UIEventListener.Get(BtnNo).onClick = (o) => Close(false);
	}

	/// <summary>
	/// 显示提示，只有确定按钮
	/// </summary>
	public static void Show(string message)
	{
		// Clearing keeps an earlier Choise callback from firing when this OK is pressed.
		Self.Callback = null;
		Self.Open(message, false);
	}

	/// <summary>
	/// 显示选择，点是/否后关闭并回调结果
	/// </summary>
	public static void Choise(string message, System.Action<bool> callback)
	{
		Self.Callback = callback;
		Self.Open(message, true);
	}

	private void Open(string message, bool isChoise)
	{
		Message.text = message;
		BtnOk.SetActive(!isChoise);
		BtnYes.SetActive(isChoise);
		BtnNo.SetActive(isChoise);
		UIController.ShowLayer(Tween);
	}

	/// <summary>
	/// 先关闭再回调，回调里可以再打开提示框
	/// </summary>
	private void Close(bool answer)
	{
		AudioManager.Play(ResourceManager.SU_Btn);
		UIController.HideLayer(Tween);

		// Taken and cleared before running, so a Choise opened inside the callback keeps its own
		// new callback.
		System.Action<bool> callback = Callback;
		Callback = null;
		if (callback != null) callback(answer);
	}
}
