/*
 * Holds the player car's tuning. Init turns the inspector values UpSpeed, TopSpeed and Oil into
 * per-second values divided by MathD.Hour, derives limits from them, and sets hit damping from
 * Mass. It then copies everything into two detached Racer objects, one kept as is for roads and
 * one scaled down for desert, which SetCondition copies back into Self. Fuel is counted as seconds
 * in runTime, lowered by CostOil and topped up by Refuel. Init reads the four input fields, so
 * SetRacerData has to run before it for loaded data to take effect.
 */
using UnityEngine;

public class Racer : MonoBehaviour
{
	//界面让设置參數
	public float UpSpeed = 0;
	public float TopSpeed = 0;
	public float Oil = 0;
	public Material NormalMat;
	public Material EidolonMat;

	//在实际循环中使用的參數
	[HideInInspector]
	public float acceleration;
	[HideInInspector]
	public float speedup;
	[HideInInspector]
	public float dash;		//注射、毒品、迷幻，提升时间极短，加速度突出
	[HideInInspector]
	public float mad;
	[HideInInspector]
	public float maxSpeed;
	[HideInInspector]
	public float limitSpeed;
	[HideInInspector]
	public float runTime;
	[HideInInspector]
	public float maxTime;
	[HideInInspector]
	public float startSpeed;
	[HideInInspector]
	public float preSpeed;
	[HideInInspector]
	public float SpraySpeed;
	
	[HideInInspector]
	public float HitDamp;  //0,1
	
	/// <summary>
	/// Set by Init; power-up states and traffic cars read the player car through it.
	/// </summary>
	public static Racer Self = null;

	private GameObject Model;
	private Transform Light;

	/// <summary>
	/// Created with new and never attached to a GameObject, so they serve only as value stores that
	/// SetCondition copies from.
	/// </summary>
	private Racer Normal;
	private Racer Desert;
	private const float DesertDamp = 0.5f;
	private const float DesertCoef = 0.8f;
	private const float DecelerateCoef = 0.7f;
	private const float OilRatio = 2.2f;	//每秒耗油1l，可坚持2.2s
	private const float SpeedUp = 1.5f;	//90公里/小时到108公里/小时的极速度倍数
	private const float Dash = 2f;		//5米/秒
	private const float Mad = 3f;		//7.69米/秒
	private const float Limit = 1.1f;
	private const float Start = 0.2f;	//碰撞之后重新启动的杰速度是最大速度的0.2倍速度
	private const float PreSpeed = 0.6f;//碰撞之后重新提速的极限速度是最大速度的0.6倍速度
	private const float OilAdd = 0.4f;	//道具加油1/3  吃加油罐加快补充，快速到最大速度
	private const float SprayTime = 3f;

	//车辆质量
	private const short MinMass = 700;
	private const short MaxMass = 3000;
	public  ushort Mass = 1000;

	public void Init()
	{
		Self = this;
		Model=transform.Find("Racer/Bone001/Car").gameObject;
		Light=transform.Find("Racer/Bone001/Light");
		acceleration=UpSpeed/MathD.Hour;
		speedup=acceleration*SpeedUp;
		dash=acceleration*Dash;
		mad=acceleration*Mad;
		maxSpeed=TopSpeed/MathD.Hour;
		// Example: a maxSpeed of 30 gives limitSpeed 33, startSpeed 6 and preSpeed 18; an Oil of
		// 10 gives maxTime 22 seconds.
		limitSpeed=maxSpeed*Limit;
		maxTime=Oil*OilRatio;
		runTime=maxTime;
		startSpeed=maxSpeed*Start;
		preSpeed=maxSpeed*PreSpeed;

		SetDamp(Mass);

		//基本状态2条道路
		Normal=new Racer();
		Desert=new Racer();
		Copy(Self,Normal);
		Copy(Self,Desert);
		// SetDesert scales the desert copy, so it must follow the two Copy calls.
		SetDesert();
	}
	
	public void Refuel()
	{
		// Adds 40% of a full tank and clamps the result; with maxTime 22, a runTime of 20 becomes
		// 28.8 and is clamped to 22.
		runTime+=maxTime*OilAdd;
		if(runTime>maxTime)
		{
			runTime=maxTime;
		}
	}
	
	public float GetOilTime()
	{
		// Fraction of a full tank, 1 when full.
		return runTime/maxTime;
	}

	public void SetSpray(float speed)
	{
		// Acceleration needed to climb from speed to limitSpeed in SprayTime (3 s); for example a
		// limit of 33 and a speed of 24 gives 3 per second.
		SpraySpeed=(limitSpeed-speed)/SprayTime;
	}

	public void SetDamp(float mass)
	{
		// Maps mass linearly from 700 to 3000 onto a damping of 0.3 to 0.9. A mass of 1000 gives a
		// ratio of 300/2300 ≈ 0.13 and a HitDamp of about 0.38.
		float Ratio = (mass - MinMass) / (MaxMass - MinMass);
		HitDamp = Ratio * PreSpeed + 0.3f;
		// Normal is still null during Init's call, because the copies are made afterwards and take
		// HitDamp through Copy; later calls keep both copies in step.
		if (Normal != null) Normal.HitDamp = Desert.HitDamp = HitDamp;
	}

	/// <summary>
	/// Any other string leaves the values unchanged. Copy does not touch runTime, so fuel survives
	/// a change of ground.
	/// </summary>
	public void SetCondition(string condition)
	{
		switch(condition)
		{
		case "Road":
			Copy(Normal,Self);
			break;
		case "Desert":
			Copy(Desert,Self);
			break;
		}
	}
	
	public void SetDesert()
	{
		Desert.acceleration*=DesertDamp;
		Desert.dash*=DesertDamp;
		Desert.maxSpeed*=DesertDamp;
		Desert.limitSpeed*=DesertDamp;
		Desert.preSpeed*=DesertDamp;
	}
	
	/// <summary>
	/// Returns the lower of 70% of the current speed and 80% of maxSpeed; with a max of 30 and a
	/// speed of 40 that is min(28, 24) = 24.
	/// </summary>
	public float Decelerate(float speed)
	{
		float max=maxSpeed*DesertCoef;
		float now=speed*DecelerateCoef;
		return max<now?max:now;
	}

	/// <summary>
	/// Copies the inputs and derived values only; runTime, SpraySpeed and the materials stay with
	/// the target.
	/// </summary>
	public static void Copy(Racer original,Racer copyer)
	{
		copyer.UpSpeed=original.UpSpeed;
		copyer.TopSpeed=original.TopSpeed;
		copyer.Oil=original.Oil;
		copyer.Mass=original.Mass;
		
		copyer.acceleration=original.acceleration;
		copyer.speedup=original.speedup;
		copyer.dash=original.dash;
		copyer.mad=original.mad;
		copyer.maxSpeed=original.maxSpeed;
		copyer.limitSpeed=original.limitSpeed;
		copyer.maxTime=original.maxTime;
		copyer.startSpeed=original.startSpeed;
		copyer.preSpeed=original.preSpeed;
		
		copyer.HitDamp=original.HitDamp;
	}

	public void SetRacerData(RacerData data)
	{
		UpSpeed=data.GetAcceleration();
		TopSpeed=data.GetMaxSpeed();
		Oil=data.GetOil();
		Mass=data.GetMass();
	}

	bool isEndless = false;
	/// <summary>
	/// Toggles the state, so a second call turns fuel use back on.
	/// </summary>
	public void EndlessOil()
	{
		isEndless=!isEndless;
	}
	public void CostOil(float DeltaTime)
	{
		if(!isEndless)
			runTime-=DeltaTime;
	}
	public void SetMaterial(Material mat)
	{
		Model.GetComponent<Renderer>().material=mat;
		if(Light!=null)
		{
				Light.GetComponent<Renderer>().material=mat;
		}
	}
}
