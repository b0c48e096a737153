/*
 * Controls the options panel: background music, sound effects and shadow toggles, plus a language
 * picker. Each toggle writes the new value straight into Data.UsersInfo and marks the active side
 * with full alpha, fading the other to 0.01. The audio toggles also make AudioManager reload its
 * options. The constructor applies the saved values by calling the same toggle methods. A language
 * change only takes effect after the player agrees to restart, which saves the choice and reloads
 * the "Load" scene. Closing the panel saves data.
 */
using UnityEngine;

public class OptionUI
{
	private Transform UI;
	private UIPlayTween Tween;

	private GameObject Sound_On;
	private GameObject Sound_Off;
	
	private GameObject BGM_On;
	private GameObject BGM_Off;
	
	private GameObject Shadow_On;
	private GameObject Shadow_Off;

	private UIPopupList popupList;
	private UISprite LanguageIcon;
	private Internation.Language LanguageTemp;
	
	public OptionUI(Transform ui)
	{
		UI = ui;
		Tween = UI.GetComponent<UIPlayTween>();

		GameObject BgButton = UI.Find("Bg").gameObject;
		BGM_On = UI.Find("BGM/On").gameObject;
		BGM_Off = UI.Find("BGM/Off").gameObject;
		Sound_On = UI.Find("Sound/On").gameObject;
		Sound_Off = UI.Find("Sound/Off").gameObject;
		Shadow_On = UI.Find("Shadow/On").gameObject;
		Shadow_Off = UI.Find("Shadow/Off").gameObject;

		UIEventListener.Get(BgButton).onClick = (o) => Switch(false);
		UIEventListener.Get(BGM_On).onClick = (o) => SwitchBGM(true);
		UIEventListener.Get(BGM_Off).onClick = (o) => SwitchBGM(false);
		UIEventListener.Get(Sound_On).onClick = (o) => SwitchSound(true);
		UIEventListener.Get(Sound_Off).onClick = (o) => SwitchSound(false);
		UIEventListener.Get(Shadow_On).onClick = (o) => SwitchShadow(true);
		UIEventListener.Get(Shadow_Off).onClick = (o) => SwitchShadow(false);

		popupList = UI.Find("Language/Option").GetComponent<UIPopupList>();
		// The popup value is set before the onChange handler is added, so this starting value does
		// not trigger LanguageChange.
		popupList.value = Internation.GetLanguage();
		EventDelegate.Add(popupList.onChange, LanguageChange);
		
		LanguageTemp = (Internation.Language)Data.UsersInfo.Language;
		LanguageIcon = UI.Find("Language/Option/Icon").GetComponent<UISprite>();
		LanguageIcon.spriteName = LanguageTemp.ToString();
		
		SwitchBGM(Data.UsersInfo.BGM);
		SwitchSound(Data.UsersInfo.Sound);
		SwitchShadow(Data.UsersInfo.Shadow);
	}
	
	/// <summary>
	/// The picked language is kept in LanguageTemp until confirmed. Picking the language already in
	/// use asks nothing.
	/// </summary>
	public void LanguageChange()
	{
		LanguageTemp = Internation.GetLanguage(popupList.value);

		if(LanguageTemp != Internation.LocalLanguage)
		{
			PromptUI.Choise(Internation.GetProperty("NoticeResetGame"), NoticeResetGame);
		}
	}
	
	/// <summary>
	/// Runs only on confirmation: it stores the pending language as an int, saves, reloads the
	/// language table and restarts from the "Load" scene. If the player declines, the saved
	/// language stays unchanged.
	/// </summary>
	public void NoticeResetGame(bool isReset)
	{
		if(isReset)
		{
			Data.UsersInfo.Language = (int)LanguageTemp;
			Data.SaveData();
			Internation.LoadLanguage();
			Application.LoadLevel("Load");
		}
	}
	
	public void SwitchBGM(bool isSwitch)
	{
		Data.UsersInfo.BGM = isSwitch;
		if(isSwitch)
		{
			BGM_On.GetComponent<UISprite>().alpha = 1;
			BGM_Off.GetComponent<UISprite>().alpha = 0.01f;
		}
		else
		{
			BGM_On.GetComponent<UISprite>().alpha = 0.01f;
			BGM_Off.GetComponent<UISprite>().alpha = 1;
		}
		AudioManager.LoadOption();
		AudioManager.Play(ResourceManager.SU_Btn);
	}

	public void SwitchSound(bool isSwitch)
	{
		Data.UsersInfo.Sound = isSwitch;
		if(isSwitch)
		{
			Sound_On.GetComponent<UISprite>().alpha = 1;
			Sound_Off.GetComponent<UISprite>().alpha = 0.01f;
		}
		else
		{
			Sound_On.GetComponent<UISprite>().alpha = 0.01f;
			Sound_Off.GetComponent<UISprite>().alpha = 1;
		}
		AudioManager.LoadOption();
		AudioManager.Play(ResourceManager.SU_Btn);
	}
	
	public void SwitchShadow(bool isSwitch)
	{
		Data.UsersInfo.Shadow = isSwitch;
		if(isSwitch)
		{
			Shadow_On.GetComponent<UISprite>().alpha = 1;
			Shadow_Off.GetComponent<UISprite>().alpha = 0.01f;
		}
		else
		{
			Shadow_On.GetComponent<UISprite>().alpha = 0.01f;
			Shadow_Off.GetComponent<UISprite>().alpha = 1;
		}
		AudioManager.Play(ResourceManager.SU_Btn);
	}

	/// <summary>
	/// Closing the panel saves data, so toggle changes made while it was open are written to
	/// storage then.
	/// </summary>
	public void Switch(bool isSwitch)
	{
		if(isSwitch)
		{
			UIController.Show(Tween);
		}
		else
		{
			UIController.Hide(Tween);
			Data.SaveData();
		}
		AudioManager.Play(ResourceManager.SU_Swipe);
	}
}
