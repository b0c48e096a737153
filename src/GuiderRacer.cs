/*
 * Runs a one-time steering and jumping tutorial when the first race starts. Awake uses up the
 * user's first-run flag, and Start hooks Step01 onto GameUI.GamePlay. After that, each step either
 * waits for a guide button press through the callback given to StepHandle, or is polled in Update
 * until the spawned vehicle comes near or the Wait timer runs out. vehicleTran and Wait are the
 * state shared by the button callbacks and Update.
 */
using UnityEngine;

public class GuiderRacer : Guide {
	private Transform playerTran;
	private PlayerControl playerControl;

	private Transform vehicleTran;

	private GameObject LeftBtn;
	private GameObject RightBtn;
	private GameObject JumpBtn;

	private const int Dis = 100;// 车辆在玩家前方(z轴)生成的距离
	/// <summary>
	/// FarDis and NearDis are z gaps ahead of the player: a vehicle spawned Dis (100) ahead
	/// triggers the left prompt at 30 and the right prompt at 15.
	/// </summary>
	private const int FarDis = 30;
	private const int NearDis = 15;
	
	#region Message
	
	private void Awake() {
		// IsFirst is cleared at once, so the guide runs only once per saved user; on later runs
		// the component disables itself and Update never runs.
		if (Data.UsersInfo.IsFirst) {
			Data.UsersInfo.IsFirst = false;
			Guide.isGuide = true;
		}
		else {
			Guide.isGuide = false;
			enabled = false;
		}
	}
	
	private void Start() {
		if (Guide.isGuide) {
			playerTran = GameObject.FindGameObjectWithTag("Player").transform;
			playerControl = playerTran.GetComponent<PlayerControl>();
			
			Step = 0;
			InitUI();
			
			GameUI.GamePlay += Step01;
		}
	}
	
	#endregion
	
	#region Guide-Message
	
	private void InitUI() {
		base.InitUI();
		
		LeftBtn = mTran.Find("Main/Guide/GuidePanel/Other/Left").gameObject;
		RightBtn = mTran.Find("Main/Guide/GuidePanel/Other/Right").gameObject;
		JumpBtn = mTran.Find("Main/Guide/GuidePanel/Other/Jump").gameObject;
		
		UIEventListener.Get(SkipBtn).onClick = delegate {
			StepEnd();
		};
	}
	
	#endregion

	#region Guide-Step

	private void Update() {
		// Wait counts down every frame whatever the step; only the delays after Step06 and Step10
		// read it.
		Wait -= Time.deltaTime;

		switch(Step) {
			case 2:
				if(vehicleTran.gameObject.activeSelf && vehicleTran.position.z <= playerTran.position.z + FarDis) {
					Step03();
				}
				break;
			case 4:
				if(vehicleTran.gameObject.activeSelf && vehicleTran.position.z <= playerTran.position.z + NearDis) {
					Step05();
				}
				break;
			case 8: // 生成跳跃车辆
				if(vehicleTran.gameObject.activeSelf && vehicleTran.position.z <= playerTran.position.z + FarDis) {
					Step09();
				}
				break;
			case 6:
				if(Wait < 0) {
					Step07();
				}
				break;
			// 等到车辆后面
			case 10:
				if(Wait < 0) {
					// The closing prompt needs the 2.5 second jump delay to be over and the
					// vehicle to be behind the player, that is, already cleared.
					if(vehicleTran.position.z < playerTran.position.z) {
						Step11();
					}
				}
				break;
		}
	}
	
	private void Step01(bool isPlay) {
		// Resuming after a pause raises GamePlay(true) again; only the first one starts the guide.
		if(isPlay == false || Step > 0) {
			return;
		}
		StepHandle(NextBtn, delegate(GameObject sender) {
			Step02();
		}, "Racer_Welcome");
		// Paired with AttendLayer in StepEnd, which runs whether the guide finishes or is skipped.
		Constraint.IgnoreLayer("Racer", "Vehicle");
	}
	
	private void Step02() {
		StepHandle(NextBtn);
		GenerateVehicle(2);
		AudioManager.Play(ResourceManager.SU_Btn);
	}
	
	private void Step03() {
		StepHandle(LeftBtn, delegate (GameObject sender) {
			Step04();
		}, "Racer_Left");
	}
	
	private void Step04() {
		StepHandle(LeftBtn);
		// The guide performs the steer itself by calling LeftAction with true and then false.
		playerControl.LeftAction(true);
		playerControl.LeftAction(false);
		GenerateVehicle(1);
		AudioManager.Play(ResourceManager.SU_Btn);
	}
	
	private void Step05() {
		StepHandle(RightBtn, delegate (GameObject sender) {
			Step06();
		}, "Racer_Right");
	}
	
	private void Step06() {
		StepHandle(RightBtn);
		playerControl.RightAction(true);
		playerControl.RightAction(false);
		Wait = 2;
		AudioManager.Play(ResourceManager.SU_Btn);
	}
	
	private void Step07() {
		StepHandle(NextBtn, delegate(GameObject sender) {
			Step08();
		}, "Racer_Combo");
	}
	
	private void Step08() {
		StepHandle(NextBtn);
		GenerateVehicle(2);
		AudioManager.Play(ResourceManager.SU_Btn);
	}
	
	private void Step09() {
		StepHandle(JumpBtn, delegate(GameObject sender) {
			Step10();
		}, "Racer_Jump");
	}
	
	private void Step10() {
		StepHandle(JumpBtn);
		playerControl.JumpAction();
		Wait = 2.5f;
		AudioManager.Play(ResourceManager.SU_Btn);
	}
	
	private void Step11() {
		StepHandle(NextBtn, delegate(GameObject sender) {
			StepEnd();
		}, "Racer_End");
	}
	
	private void StepEnd() {
		isGuide = false;
		GuidePanel.SetActive(false);
		GuideMask.SetActive(false);
		Time.timeScale = 1;
		enabled = false;
		Constraint.AttendLayer("Racer", "Vehicle");
		// Unhooking Step01 keeps a later GamePlay(true) from starting the guide again.
		GameUI.GamePlay -= Step01;
		AudioManager.Play(ResourceManager.SU_Btn);
	}

	protected override void HideUI() {
		LeftBtn.SetActive(false);
		RightBtn.SetActive(false);
		JumpBtn.SetActive(false);
	}
	
	private void GenerateVehicle(int way) {
		// The spawn z is truncated to an int, so a player at z 42.7 gives z 142.
		int z = (int)playerTran.position.z + Dis;
		GameObject go = PoolManager.GetObject("Vehicle");
		// Only the latest vehicle is tracked, and every distance check in Update refers to it.
		vehicleTran = go.transform;
		Vehicle car = go.GetComponent<Vehicle>();
		car.Init(way, z, 0);
	}

	#endregion
}
