/*
 * Spawns the chosen car when the scene wakes. A positive TryoutID selects that car for a trial,
 * marks it Lock and syncs the saved racer list; otherwise the saved racer ID is used. The prefab
 * is looked up by "ID-Name", given the car's data and activated at (0,2,0), and the sun's shadows
 * then follow the user's setting.
 */
using UnityEngine;

public class RacerPoint : MonoBehaviour
{
	//发布任务的瓦片
	public static int TryoutID;
	public static RacerData currentRacer;
	
	private void Awake()
	{
		currentRacer=null;
				if(TryoutID>0)
				{
					currentRacer=RacerManager.GetRacer(TryoutID);
					currentRacer.State=RacerData.RacerState.Lock;
					Data.RacersInfo.Synchronize(RacerManager.Racers);
				}
				else
				{
						currentRacer=RacerManager.GetRacer(Data.RacersInfo.ID);
				}
		GameObject racer=(GameObject)Instantiate(ResourceManager.GetRacer(currentRacer.ID+"-"+currentRacer.Name));
		
		racer.GetComponent<Racer>().SetRacerData(currentRacer);
		racer.transform.position=new Vector3(0,2,0);
		racer.SetActive(true);
		SetShadow();
	}

	private void SetShadow()
	{
		var sun=GameObject.Find("Sun/Right").GetComponent<Light>();
		sun.shadows=Data.UsersInfo.Shadow?LightShadows.Hard:LightShadows.None;
	}
}
