/*
 * Rival car the player races. Init spawns it at the camera's z in a random lane other than the
 * player's target lane, entering faster than the player, then slowing until it is 100 units ahead
 * and switching to Run. CheckDistance, repeated every 0.5 s, starts a Dash once the player is
 * within 20 units. It ends the race as Lose when the car falls behind the camera, which awards the
 * player a class-based score, or as Win when the car gets 250 units ahead. FixedUpdate counts down
 * a 30 s life before leaving and dispatches MainAction and ViceAction.
 */
using UnityEngine;

public class SportCar : Car
{
		/// <summary>
		/// Static, shared by every rival; EnterEvent fires on entry and LeaveEvent on leave, win or
		/// lose.
		/// </summary>
		public static EnterEvent EnterEvent;
		public static LeaveEvent LeaveEvent;
		/// <summary>
		/// Cleared the first time LeaveEvent fires, so listeners hear about a race's end only once.
		/// </summary>
		public bool isGame=false;

		public float UpSpeed;
		public float TopSpeed;
		[HideInInspector]
		public float speed;
		public RacerClass Class;
		public bool isUse=false;
		
		float acceleration;
		float dashSpeed;
		float maxSpeed;
		float limitSpeed;
		float enterSpeed;
		
		[HideInInspector]
		public float lifeTime;
		#region 赛车分析变量
		//减速到标准速度的倍数
		const float EnterRatio = 1.4f;
		const float InitRatio = 0.7f;
		const float LimitRatio = 1.1f;
		const float DashRatio = 1.5f;
		//出现与消失的距离
		const int Distance = 100;
		const int LoseDistance = 12;
		const int WinDistance = 250;
		const int EnterDistance = 10;
		//加速与超车的距离
		const int DashDis = 20;

		//转场的速度为每100米一秒
		const int PitchSpeed = 100;
		//防止雷达探测失效的安全速度
		const int SwapSpeedDefault = 20;
		//GPS速度倍增倍数
		const float Rate = 0.5f;

		const int Life = 30;
		const int ScoreWin=5000;
		#endregion

		public void Init()
		{
				InitComponent();
				// Entry speed is relative to the player car's maxSpeed; for example 30 gives 42.
				enterSpeed=racer.maxSpeed*EnterRatio;
				maxSpeed=TopSpeed/MathD.Hour;
				limitSpeed=maxSpeed*LimitRatio;
				speed=enterSpeed;
				acceleration=UpSpeed/MathD.Hour;
				dashSpeed=acceleration*DashRatio;
				lifeTime=Life;
				// The lane must be chosen before the position line, which reads
				// RoadManager.Ways[Way].
				InitWay();
				mTran.position=new Vector3(RoadManager.Ways[Way],0.5f,cameraTran.position.z);
				mTran.rotation=Quaternion.Euler(0,0,0);
				coll.enabled = true;
				// Y is freed so the car can settle onto the road; hitting the Road freezes Y again
				// and stops Ground collisions.
				Constraint.UnFreeze(rigid,RigidbodyConstraints.FreezePositionY);
				EnterAction();
				//防止GPS修改参数
				ViceAction=Action.Null;
				isGame=true;
				// Checks twice a second, starting at once, until Win or Lose cancels it.
				InvokeRepeating ("CheckDistance", 0, 0.5F);
		}

		void InitWay()
		{
				// Random.Range over ints excludes the top, so lanes 0 to 4 are drawn, and draws
				// repeat until the lane differs from the player's target lane.
				int way=Random.Range(0,5);
				while(way==control.WayNext)
				{
						way=Random.Range(0,5);
				}
				WayNext=Way=way;
		}

		//检测入场离开
		void CheckDistance()
		{
				if(MainAction==Action.Run)
				{
						if((playTran.position.z +DashDis )> mTran.position.z)
								DashAction();
				}
				
				// Skipped during Enter because the car starts level with the camera and would
				// count as behind it straight away.
				if(MainAction!=Action.Enter)
				{
						if(cameraTran.position.z>mTran.position.z)
								Lose();
						else 
								if((cameraTran.position.z +WinDistance ) < mTran.position.z)
										Win();
				}
		}

		void FixedUpdate()
		{
				//生命倒计时
				lifeTime-=FixedTime;
				// The Leave check keeps LeaveAction from running again on later steps.
				if(lifeTime<0&&MainAction!=Action.Leave)
				{
						LeaveAction();
				}
				
				// Lane-change speed is a fifth of forward speed with a floor of 20; a speed of 150
				// gives 30, while 60 gives 12, which is raised to 20.
				SwapSpeed=speed/5;
				if(SwapSpeed<SwapSpeedDefault)
						SwapSpeed=SwapSpeedDefault;
				switch (MainAction)
				{
				case Action.Enter:		Enter();	break;
				case Action.Run:		Run();		break;
				case Action.Dash:		Dash();		break;
				case Action.Hit:		Hit();		break;
				case Action.Explode:	Explode();	break;
				case Action.Leave:		Leave();	break;
				}
				switch (ViceAction)
				{
				case Action.Left:		Left();		break;
				case Action.Right:		Right();	break;
				}
		}
		
		void EnterAction()
		{
				MainAction = Action.Enter;
				Constraint.IgnoreLayer("SportCar","Vehicle");
				Constraint.AttendLayer("SportCar","Ground");
				AudioManager.Play(ResourceManager.SS_Enter);
				if(EnterEvent!=null)
				{
						EnterEvent(this);
				}
		}
		
		void DashAction()
		{
				MainAction = Action.Dash;
				// Starts below the player's speed by twice dashSpeed, then Dash accelerates it
				// toward limitSpeed.
				speed = control.speed - dashSpeed * 2;
		}
		
		void HitAction()
		{
				MainAction = Action.Hit;
				// Half a second of Hit at 70% of top speed, after which Hit returns to Run.
				HitTime = 0.5F;
				speed = maxSpeed * InitRatio;
		}
		
		void LeaveAction()
		{
				MainAction = Action.Leave;
				Constraint.IgnoreLayer("SportCar","Vehicle");
				if(isGame&&LeaveEvent!=null)
				{
						isGame=false;
						LeaveEvent(this,false,0);
				}
		}
		
		void Enter()
		{
				// While more than 10 above the player, speed drops by dashSpeed per second; after
				// that it locks at the player's speed plus 5. For example, with the player at 30
				// and the car at 42, the car slows until it is at or below 40, then holds 35.
				if (speed > control.speed + EnterDistance)
						speed -= dashSpeed * FixedTime;
				else
						speed = control.speed + EnterDistance/2;
				
				rigid.velocity= new Vector3( 0, rigid.velocity.y, speed);

				// Once 100 units ahead of the camera the car cruises and becomes hittable by
				// traffic again, undoing the layer ignore from EnterAction.
				if ((cameraTran.position.z + Distance) < mTran.position.z)
				{
						MainAction = Action.Run;
						speed = maxSpeed * InitRatio;
						Constraint.AttendLayer("SportCar","Vehicle");
				}
		}
		
		void Run()
		{
				if (speed < maxSpeed)
						speed += acceleration * FixedTime;
				rigid.velocity= new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
		}
		
		void Dash()
		{
				// Accelerates below limitSpeed - 1, brakes above limitSpeed and holds in between,
				// which keeps the speed from swinging around the limit.
				if (speed < limitSpeed - 1)
						speed += dashSpeed * FixedTime;
				else if (speed > limitSpeed)
						speed -= dashSpeed * FixedTime;
				rigid.velocity= new Vector3(rigid.velocity.x, rigid.velocity.y, speed);
		}
		
		void Hit()
		{
				HitTime -= FixedTime;
				if (HitTime < 0)
				{
						MainAction = Action.Run;
				}
		}
		
		void Leave()
		{
				rigid.velocity= new Vector3(0,rigid.velocity.y, enterSpeed);
		}

		//雷达车辆感应
		public void RaderSense()
		{
			// Only when not already changing lanes and the road ahead is blocked. It tries a
			// random side first and falls back to the other; if neither is possible it stays in
			// its lane.
			if(ViceAction==Action.Null && !frontPass)
			{
				int rand = Random.Range(0, 2);
				if (rand == 0)
				{
					LeftAction();
					if(ViceAction==Action.Null)
						RightAction();
				}
				else if (rand == 1)
				{
					RightAction();
					if(ViceAction==Action.Null)
						LeftAction();
				}
			}
		}

		void OnCollisionEnter(Collision collision)
		{
				string tag = collision.gameObject.tag;
				if (tag == "Road")
				{
						// Landing on the road locks height and stops further Ground contact.
						Constraint.Freeze(rigid,RigidbodyConstraints.FreezePositionY);
						Constraint.IgnoreLayer("SportCar","Ground");						
				}
				else if (tag == "Vehicle")
				{
						// Both cars enter Hit; the Vehicle's HitAction also sends it to a new
						// lane.
						HitAction();
						collision.gameObject.GetComponent<Vehicle>().HitAction();
				}
		}
		
		void Win()
		{
			// Resets RoadManager's race state, stops the distance check and reports a leave with
			// no score before the object is destroyed.
			RoadManager.RacingChange=RoadManager.RacingInitChanage;
			RoadManager.isRacing=false;
				CancelInvoke("CheckDistance");
				if(isGame&&LeaveEvent!=null)
				{
						isGame=false;
						LeaveEvent(this,false,0);
				}
				Destroy(gameObject);
		}
		
		void Lose()
		{
		RoadManager.RacingChange=RoadManager.RacingInitChanage;
		RoadManager.isRacing=false;

				CancelInvoke("CheckDistance");
				// The score depends on the class and is added to the player before LeaveEvent
				// reports it.
				int score=GetScore();
				player.score+=score;
				if(isGame&&LeaveEvent!=null)
				{
						isGame=false;
						LeaveEvent(this,true,score);
				}
				Destroy(gameObject);
		}

		//根据赛车类别计算奖励分数
		int GetScore()
		{
				// Classes not listed give 0.
				int score=0;
				switch(Class)
				{
				case RacerClass.S:	score=50000;	break;
				case RacerClass.A:	score=25000;	break;
				case RacerClass.B:	score=10000;	break;
				case RacerClass.C:	score=ScoreWin;	break;
				}
				return score;
		}
}
