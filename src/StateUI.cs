/*
 * Shows the player's gold, trophy and oilcan counts in the top bar. The constructor subscribes
 * CountDown to Timer.SecondEvent, which refills oilcans over time and updates the refill timer
 * label. ShowUI counts down with Time.deltaTime. Every 0.05 seconds it moves the shown gold and
 * trophy numbers toward the stored values and copies the oilcan count.
 */
using UnityEngine;
using System;

public class StateUI 
{
	private Transform UI;
	private Data.UserInfo UserInfo;
	private MallUI MallUI;
	private MenuUI MenuUI;

	private UILabel Gold;
	private UILabel Trophy;
	private UILabel Oilcan;
	private UILabel OilTime;
	
	/// <summary>
	/// These are the values currently displayed, which lag behind UserInfo while the numbers
	/// animate.
	/// </summary>
	private int GoldNum;
	private int TrophyNum;
	private int OilcanNum;
	
	private float AddDuring;
	private float RemainTime;
	
	private const byte OilcanLimit = 10;
	private const short OilcanTime = 10;
	private const float AdditionRate = 0.05f;
	private const float AdditionStep = 10f;
	
	public StateUI(Transform ui, MallUI mallUI, MenuUI menuUI) 
	{
		UI = ui;
		MallUI = mallUI;
		MenuUI = menuUI;
		UserInfo = Data.UsersInfo;
		
		Gold = UI.Find("Gold/Count").GetComponent<UILabel>();
		Trophy = UI.Find("Trophy/Count").GetComponent<UILabel>();
		Oilcan = UI.Find("Oilcan/Count").GetComponent<UILabel>();
		OilTime = UI.Find("Oilcan/Time").GetComponent<UILabel>();

		GameObject BtnOilcan = UI.Find("Oilcan/Buy").gameObject;
		GameObject BtnGold = UI.Find("Gold/Buy").gameObject;

		UIEventListener.Get(BtnOilcan).onClick = delegate (GameObject sender) 
		{
			MallUI.ShowTab("TabOilcan");
		};
		
		UIEventListener.Get(BtnGold).onClick = delegate (GameObject sender) 
		{
			MallUI.ShowTab("TabGold");
		};
		
		//Set Timer//
		Timer.SecondEvent += CountDown;
		
		GoldNum = UserInfo.Gold;
		Gold.text = GoldNum.ToString();
		TrophyNum = UserInfo.Trophy;
		Trophy.text = TrophyNum.ToString();
	}
	
	public void ShowUI() 
	{
		AddDuring -= Time.deltaTime;
		if (AddDuring <= 0)
		{
			AddDuring = AdditionRate;
			
			if (GoldNum != UserInfo.Gold)
			{
				AddtionGold();
			}
			
			if (TrophyNum != UserInfo.Trophy)
			{
				AddtionTrophy();
			}
			
			Oilcan.text = UserInfo.Oilcan.ToString();
		}
	}
	
	private void AddtionGold()
	{
		float shown = GoldNum;
		float target = UserInfo.Gold;
		// Each step covers AdditionStep*deltaTime of the gap. At 60 fps that is about a sixth, so
		// counting from 0 toward 600 first shows 100.
		shown = Mathf.Lerp(shown, target, AdditionStep*Time.deltaTime);
		if (MathD.isEqual(GoldNum, shown, 2))
		{
			shown = target;
		}
		
		// The cast truncates, so each step can land up to one short of the lerped value.
		GoldNum = (int)shown;
		Gold.text = GoldNum.ToString();
	}
	
	private void AddtionTrophy()
	{
		float shown = TrophyNum;
		float target = UserInfo.Trophy;
		shown = Mathf.Lerp(shown, target, AdditionStep*Time.deltaTime);
		if (MathD.isEqual(TrophyNum, shown, 2))
		{
			shown = target;
		}
		
		TrophyNum = (int)shown;
		Trophy.text = TrophyNum.ToString();
	}
	
	private void CountDown(object sender, EventArgs args) 
	{
		// Oilcans regenerate only below 10. OilTicks holds the due time of the next can, and 0
		// means no refill is scheduled.
		if (UserInfo.Oilcan < OilcanLimit) 
		{
			if (UserInfo.OilTicks == 0)
            {
                UserInfo.OilTicks = DateTime.Now.AddMinutes(OilcanTime).Ticks;
            }
			
			if (UserInfo.OilTicks <= Timer.Now.Ticks) 
			{
				// Only one can is added per tick, even if several intervals have passed. The next
				// due time counts from the previous due time, not from now.
				UserInfo.Oilcan ++;
				if (UserInfo.Oilcan >= OilcanLimit)
                {
                    UserInfo.OilTicks = 0;
                }
                else
                {
                    DateTime oilTime = new DateTime(UserInfo.OilTicks);
                    oilTime = oilTime.AddMinutes(OilcanTime);
                    UserInfo.OilTicks = oilTime.Ticks;
                }
			}

			if (UserInfo.Oilcan < OilcanLimit) 
			{
                OilTime.text = Timer.TimeDifferenceText(new TimeSpan(UserInfo.OilTicks));
			}
			else
			{
				OilTime.text = "Max";
			}
		} 
		else
		{
			OilTime.text = "Max";
		}
	}
}
