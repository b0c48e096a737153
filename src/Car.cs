/*
 * Base behaviour shared by traffic cars: it caches components and shared singletons, moves a car
 * between the five lanes and knocks it off the road when it explodes. Subclasses call
 * InitComponent first, since every other method uses the cached references, then dispatch
 * MainAction and ViceAction from their own FixedUpdate. LeftAction and RightAction only pick the
 * target lane in WayNext, set ViceAction and free X movement. Left and Right then push the car
 * each physics step until it reaches the lane centre from RoadManager.Ways, freeze X again and
 * start RecoverAngle to straighten it. ExplodeAction sets MainAction to Explode, awards score and
 * raises ExplodeEvent, after which Explode spins and flings the car each step.
 */
using System.Collections;
using UnityEngine;

public class Car:MonoBehaviour
{
		//统一发送吃道具爆炸事件
		public static ExplodeEvent	ExplodeEvent;

		public Transform	mTran;
		protected   Rigidbody  	rigid;
		protected   GameObject	obj;
		public   BoxCollider coll;

		protected   Animator	anim;
		protected   Player		player;
		protected   PlayerControl	control;
		protected   Racer		racer;
		protected   Transform	playTran;
		protected   Transform	cameraTran;
		protected   GameObject	Shadow;

		public		Action MainAction;	//车辆的主要动作
		public   	Action ViceAction;	//汽车的次要动作，一般是转弯

		public		int Way;			//目前所在道路的位置
		public		int WayNext;		//转弯之后到达道路的位置
		public		int Mass;

		public		float Height;		//高度
		public		float Length;		//长度
		public		float Width;		//宽度

		/// <summary>
		/// Cached physics step, so per-step rotation and translation are scaled to the fixed update
		/// rate.
		/// </summary>
		protected   float FixedTime;
		/// <summary>
		/// Distance past the lane centre when a lane change settled; RecoverAngle works it back
		/// toward zero.
		/// </summary>
		protected   float Offset;		//左右偏移量
		/// <summary>
		/// Countdown in seconds, set and read by subclasses while MainAction is Hit.
		/// </summary>
		protected   float HitTime;		//碰撞之后，时间倒数
		
		//初始化
		public		bool isInit=false;
		//转向参数
		public		float SwapSpeed=6;	//转弯速度
		public		bool frontPass=true;//前方道路是否可以处理
		public bool leftPass=true;	//左转能否是可行的，无障碍物
		public bool rightPass=true;	//右转能否是可行的，无障碍物

		//转角参数
		private const float Rorate = 90;
		/// <summary>
		/// Left keeps yawing while yaw is under 20 or over 350 degrees, and Right while under 10 or
		/// over 340, so a lane change tilts the car about 10 degrees at most.
		/// </summary>
		private const int LeftAngle = 350;
		private const int RightAngle = 10;
		//自动回复到标准10不到的误差10度
		private const int RotationOffset = 10;

		#region  //爆炸
		private int BackDir;// 1,右方弹出;-1,左方弹出
		private const int BackSpeed = -1;
		private const int RiseSpeed = 10;
		private const int DirSpeed = 16;
		private const int RotateSpeed = 540;
		private const int ExplodeScore = 100;
		#endregion

		protected void InitComponent()
		{
				mTran=transform;
				rigid=GetComponent<Rigidbody>();
				obj=gameObject;
				coll=GetComponent<BoxCollider>();
				anim=null;
				player=Player.Self;
				control = PlayerControl.Self;
				racer=Racer.Self;
				playTran=player.transform;
				cameraTran=Camera.main.transform;
				Shadow=mTran.Find("Shadow").gameObject;
				FixedTime=Time.fixedDeltaTime;

				// World size of the box collider, found by multiplying the local scale by the
				// collider size; parent scaling is not included.
				Height=mTran.localScale.y*coll.size.y;
				Length=mTran.localScale.z*coll.size.z;
				Width=mTran.localScale.x*coll.size.x;
				isInit=true;
		}

		#region  //转场
		protected void LeftAction()
		{
				//转向同时向左车道偏移
				if (WayNext > 0&&leftPass)
				{
						ViceAction = Action.Left;
						WayNext--;
						Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
				}
		}

		protected void RightAction()
		{
				//转向同时向右车道偏移
				if (WayNext < 4&&rightPass)
				{
						ViceAction = Action.Right;
						WayNext++;
						Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionX);
				}
		}
		#endregion

		#region  //爆炸
		/// <summary>
		///汽车爆炸产生弹飞效果
		/// </summary>
		/// <param name="way"></param>
		public void ExplodeAction(int way)
		{
				// The collider is disabled so the flung car no longer hits anything, and Y is
				// freed so it can rise.
				coll.enabled = false;
				Constraint.UnFreeze(rigid, RigidbodyConstraints.FreezePositionY);
				MainAction = Action.Explode;
				ParticleManager.Explode(obj,true);
				ParticleManager.Burn(obj,true);
				Shadow.SetActive(false);
				//根据参数情况控制车辆弹出的方向和角度，左右大约30度角弹出。
				if (way == Way)
						BackDir = Way > 2 ? 1 : -1;
				else if (way > Way)
						BackDir = -1;
				else if (way < Way)
						BackDir = 1;

				// Yaw of 30 to 75 degrees, turned away from the push; for example BackDir 1 with a
				// random value of 2 gives -60 degrees.
				var angle = Random.Range (1f, 2.5f) * -30f * BackDir;

				mTran.rotation = Quaternion.Euler (0, angle , 0);

				// Scales with road level; for example Level 3 gives 300 points.
				var score=ExplodeScore*RoadManager.Level;
				player.score += score;
				if(ExplodeEvent!=null)
				{
						ExplodeEvent(mTran,score.ToString());
				}
				AudioManager.Play(ResourceManager.SO_Explode);
		}
		#endregion

		#region  //运动行为
		/// <summary>
		/// 向左切换道路
		/// </summary>
		protected void Left()
		{
				if (mTran== null)
				{
						ViceAction = Action.Null;
						return;
				}
				// A target below lane 0 is turned back toward the right.
				if (WayNext < 0)
				{
						RightAction();
						return;
				}
				int point = RoadManager.Ways [WayNext];
				float pos = mTran.position.x;
				// Offset is the car's x minus the lane centre. Moving left, the lane is reached
				// once the offset is zero or below. For example, with a centre of 2, an x of 2.3
				// keeps moving at -SwapSpeed, while an x of 1.9 settles the change with Offset
				// -0.1.
				float offset = pos - point;
				if (offset <= 0 )
				{
						ViceAction = Action.Null;
						Way = WayNext;
						Offset = offset;
						// X velocity is zeroed before X is frozen, so no sideways speed remains
						// once the lane is settled.
						rigid.velocity=new Vector3(0,rigid.velocity.y, rigid.velocity.z);
						Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);
						StartCoroutine (RecoverAngle());
				}
				else
						rigid.velocity = new Vector3(-SwapSpeed, rigid.velocity.y, rigid.velocity.z);
				// Turns left only until yaw drops to about 350, which caps the tilt.
				float angle = mTran.rotation.eulerAngles.y;
				if (angle < RightAngle * 2  ||  angle > LeftAngle )
						mTran.Rotate(0, -Rorate * FixedTime, 0, Space.World);
		}
		/// <summary>
		/// 向右切换道路
		/// </summary>
		protected void Right()
		{
				if (mTran== null)
				{
						ViceAction = Action.Null;
						return;
				}
				if (WayNext > 4)
				{
						LeftAction();
						return;
				}
				int point = RoadManager.Ways [WayNext];
				float  pos = mTran.position.x;
				float offset = pos - point;
				// Moving right, the lane is reached once x is at or past the lane centre, so the
				// offset is zero or above.
				if ( offset >= 0 )
				{
						ViceAction = Action.Null;
						Way = WayNext;
						Offset = offset;
						rigid.velocity=new Vector3(0,rigid.velocity.y, rigid.velocity.z);
						Constraint.Freeze(rigid, RigidbodyConstraints.FreezePositionX);						
						StartCoroutine (RecoverAngle());
				}
				else
						rigid.velocity = new Vector3( SwapSpeed, rigid.velocity.y, rigid.velocity.z);
				float angle = mTran.rotation.eulerAngles.y;
				if (angle < RightAngle || angle > 360-RotationOffset*2 )
						mTran.Rotate(0, Rorate * FixedTime, 0, Space.World);
		}
		/// <summary>
		/// Runs each frame until yaw is within 1 degree of straight. Each pass slides the car by
		/// SwapSpeed × deltaTime × 0.1 toward the lane centre until MathD.isEqual reports Offset as
		/// zero. It also turns the car back at 60 degrees per second when yaw is within 20 degrees
		/// on either side.
		/// </summary>
		IEnumerator RecoverAngle()
		{
				// The delta is read again after each frame, so a start from a physics step turns at the
				// same rate.
				float DeltaTime=Time.deltaTime;		
				float rorate = 60;
				float euler = mTran.rotation.eulerAngles.y;
				while (euler > 1 && euler < 359)
				{
						if (!MathD.isEqual (Offset, 0))
						{
								float space = SwapSpeed * DeltaTime*0.1f;
								if (Offset > 0)
								{
										mTran.Translate(-space, 0, 0);
										Offset -= space;
								}
								else
								{
										mTran.Translate( space, 0, 0);
										Offset += space;
								}
						}
						if (euler < RotationOffset*2)
								mTran.Rotate(0, -rorate*DeltaTime, 0, Space.World);
						else if (euler > 360-RotationOffset*2)
								mTran.Rotate(0, rorate*DeltaTime, 0, Space.World);

						yield return new WaitForEndOfFrame();
						DeltaTime=Time.deltaTime;
						euler = mTran.rotation.eulerAngles.y;
				}
		}

		protected void Explode()
		{
				// Rolls the car 540 degrees per second around world Z in the BackDir direction. It
				// also moves the car in its own axes by 16 sideways, 10 up and 1 back per second;
				// at a 0.02 s step that is 0.32, 0.2 and 0.02 units.
				mTran.Rotate(0, 0, RotateSpeed * BackDir * FixedTime,Space.World);
				//右边拦截，往左偏移，消掉撞到的车；左边拦截，往右偏移，消掉撞到的车
				Vector3 dir = new Vector3(BackDir * DirSpeed *FixedTime, RiseSpeed *FixedTime, BackSpeed*FixedTime);
				mTran.Translate(dir, Space.Self);
		}
		/// <summary>
		/// Reacts to the player's lane change by reading PlayerControl. A car already in the edge
		/// lane the player is steering toward cannot give way and explodes away from the player's
		/// lane; any other car is pushed one lane in the same direction.
		/// </summary>
		public void SwapRoadCollide()
		{
				Action action= control.ViceAction;
				int way= control.Way;
				if(action==Action.Left)
				{
						if (Way == 0)
								ExplodeAction(way);//爆炸弹飞出去
						else
								LeftAction();
				}
				else if(action==Action.Right)
				{
						if (Way == 4)
								ExplodeAction(way);//爆炸弹飞出去
						else
								RightAction();
				}
		}
		#endregion

		//禁用时关闭爆炸效果
		protected void OnDisable()
		{
				// obj is set only by InitComponent, so a car disabled before initialisation skips
				// the particle calls.
				if(obj!=null)
				{
						ParticleManager.Explode(obj,false);
						ParticleManager.Burn(obj,false);
				}
		}

}
