/*
 * Keeps a seven-day sign-in streak and pays the reward for the current day. The rewards are loaded
 * once. SignIn advances the day only on a new date, and AcceptAward reads SignInDay-1, so it needs
 * SignInDay to be at least 1.
 */
using UnityEngine;
using System;

public class SignInManager : MonoBehaviour {

	public static Reward[] SignInRewards;
	const int SignInMax=7;

	// Use this for initialization
	void Start () 
	{
		Init();
	}

	public static void Init()
	{
		if(SignInRewards==null)
		{
			SignInRewards=Persistence.LoadSignIn();
		}
	}

	public static bool SignIn()
	{
		bool isSignIn=false;
		DateTime lastTime=new DateTime(Data.UsersInfo.SignInTime);
		DateTime tomorrowTime=lastTime.AddDays(1);
		DateTime now=DateTime.Now;
		if(lastTime.Year==now.Year && lastTime.Month==now.Month && lastTime.Date==now.Date)
		{
			//今天已经签到
			isSignIn=false;
		}
		else if(tomorrowTime.Year==now.Year && tomorrowTime.Month==now.Month && tomorrowTime.Date==now.Date)
		{
			//还没有签到
			isSignIn=true;

		}else
		{
			//已经漏签，重新开始
			Data.UsersInfo.SignInDay=0;
			isSignIn=true;
		}

		if(isSignIn)
		{
			// After day 7 the cycle starts again at 1.
			if(Data.UsersInfo.SignInDay>=SignInMax)
			{
				Data.UsersInfo.SignInDay=0;
			}

			Data.UsersInfo.SignInDay++;
			Data.UsersInfo.SignInTime=now.Ticks;
		}

		return isSignIn;
	}

	public static void AcceptAward()
	{
		Reward item=SignInRewards[Data.UsersInfo.SignInDay-1];
		Data.UserInfo info=Data.UsersInfo;
		if(item.ItemName=="Gold")
		{
			info.Gold+=item.Count;
		}else if(item.ItemName=="Trophy")
		{
			info.Trophy+=item.Count;
		}else if(item.ItemName=="Oilcan")
		{
			info.Oilcan+=item.Count;
		}else{
			ItemManager.AddItem(item);
		}
	}
}
