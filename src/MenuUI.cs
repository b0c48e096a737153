/*
 * Drives the main menu scene. Start builds every sub-panel controller from child transforms, wires
 * the bottom buttons and picks the first layout. Update refreshes the state bar, shop, rank and
 * task panels each frame and polls the Android back and menu keys. The remaining public methods
 * are callbacks used by buttons, prompts and other panels: quitting, entering the attribute view,
 * showing the option panel, starting a race and toggling the mask button.
 */
using UnityEngine;

public class MenuUI : MonoBehaviour
{
	#region Variable
	/// <summary>
	/// Main Transform
	/// </summary>
	private Transform mTran;
	
	private StateUI StateUI;
	private RankUI RankUI;
	private RacerUI RacerUI;
	private ShopUI ShopUI;
	private TaskUI TaskUI;
	private MallUI MallUI;
	private UIControl UIC;
	private PromptUI Prompt;
	private OptionUI OptionUI;
	private SignInUI SignInUI;
	private UIPlayTween MaskButton;
	private GameObject RaceStartBtn;
	#endregion
	
	// 初始化
	private void Start() 
	{
		Time.timeScale = 1;	//Game check pause, must set timeScale 1 before load level
		mTran = transform;
		MaskButton = mTran.Find("Main/Buttons/Mask").GetComponent<UIPlayTween>();
		UIC = new UIControl(mTran.Find("Main"), this);
		RankUI = new RankUI(mTran.Find("Main/Rank"), this);
		ShopUI = new ShopUI(mTran.Find("Main/Shop"));
		MallUI = new MallUI(mTran.Find("Main/Mall"));
		RacerUI = new RacerUI(mTran.Find("Main"), this);
		TaskUI = new TaskUI(mTran.Find("Main/Task"));
		Prompt = new PromptUI(mTran.Find("Main/Prompt"));
		// StateUI receives the MallUI instance, so MallUI has to be constructed before this line.
		StateUI = new StateUI(mTran.Find("Main/StateBar"), MallUI, this);
		OptionUI = new OptionUI(mTran.Find("Main/Option"));
		SignInUI = new SignInUI(mTran.Find("Main/SignIn"));
		
		GameObject AttributeBtn = mTran.Find("Main/Buttons/CarDisplayBtn").gameObject;
		GameObject ShopBtn = mTran.Find("Main/Buttons/Race").gameObject;
		GameObject BackBtn = mTran.Find("Main/Buttons/Back").gameObject;
		RaceStartBtn = mTran.Find("Main/Buttons/RaceStart").gameObject;
		UIEventListener.Get(BackBtn).onClick = (o) => BackUILayout();
		UIEventListener.Get(ShopBtn).onClick = (o) => UIC.SetLayout(UIControl.UILayout.Shop);
		UIEventListener.Get(AttributeBtn).onClick = (o) =>
		{
			UIC.SetLayout(UIControl.UILayout.Attribute);
			CallBackEnter();
		};
		UIEventListener.Get(RaceStartBtn).onClick = (o) => StartRace();
		UIC.SetLayout(UIControl.UILayout.Rank);
		
		// A pending restart sends the player straight to the shop. Clearing the flag first means
		// this only happens once per restart.
		if(UIControl.Restart)
		{
			UIControl.Restart = false;
			UIC.SetLayout(UIControl.UILayout.Shop);
		}
	}

  	private void Update() 
	{
		StateUI.ShowUI();
		ShopUI.ShowUI();
		RankUI.ShowUI();
		TaskUI.ShowUI();
		PhoneEvent();
	}
	
	/// <summary>
	/// Checks only on Android. Back asks for confirmation before quitting through ExitGame. Menu
	/// saves data and runs Timer.GC without quitting.
	/// </summary>
	private void PhoneEvent()
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
			PromptUI.Choise(Internation.GetProperty("ExitGame"), ExitGame);
        }
		
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Menu))
        {
			Data.SaveData();
			Timer.GC();
        }
	}
	
	/// <summary>
	/// BackLastLayout returns the layout now being shown. When the player leaves the shop back to
	/// the attribute view while a tryout racer is set, that racer becomes the chosen one and the
	/// tryout is cleared.
	/// </summary>
	private void BackUILayout()
	{
		string current = UIC.Layout;
		string before = UIC.BackLastLayout();
		
		if(RacerPoint.TryoutID != 0 && current == UIControl.UILayout.Shop && before == UIControl.UILayout.Attribute)
		{
			Data.RacersInfo.ID = RacerPoint.TryoutID;	//Restore Chosen
			RacerPoint.TryoutID = 0;
		}
	}
	
	/// <summary>
	/// Confirmation callback from PromptUI.Choise. Nothing happens unless the player confirmed.
	/// </summary>
	public void ExitGame(bool isColse)
	{
		if(isColse)
		{
			RacerUI.BackToRacer();
			Data.SaveData();
			Timer.GC();
			Application.Quit();
		}
	}
	
	public void CallBackEnter()
	{
		RacerUI.ShowRacerAtt();
		RacerUI.ShowLvAtt();
		MaskShow(false);
	}
	
	public void CallBackExit(GameObject target)
	{
		target.SetActive(false);
	}
	
	public void UpdateTaskList()
	{
		TaskUI.UpdateTaskList(null, null);
	}
	
	public void SwitchOption(bool isSwitch)
	{
		OptionUI.Switch(isSwitch);
	}
	
	/// <summary>
	/// A race costs one oilcan. With none left, only a prompt is shown.
	/// </summary>
	public void StartRace()
	{
		if(Data.UsersInfo.Oilcan > 0)
		{
			// Replacing the click handler with an empty one stops further clicks from spending
			// another oilcan while the scene loads asynchronously.
			UIEventListener.Get(RaceStartBtn).onClick = (o) => { };
			Data.UsersInfo.Oilcan--;
			// The reduced oilcan count is saved before the scene change starts.
			Data.SaveData();
			AudioManager.Play(ResourceManager.SU_Btn);
			Application.LoadLevelAsync("Racer");
		}
		else
		{
			PromptUI.Show(Internation.GetProperty("OilcanNotEnough"));
		}
	}
	
	public void MaskShow(bool isShow)
	{
		if(isShow) UIController.Show(MaskButton);
		else UIController.Hide(MaskButton);
	}
}
