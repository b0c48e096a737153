/*
 * Keeps the camera behind the tagged Player, following its z and easing its y. The static Height,
 * Distance and Angle are targets set by the mode and distance methods. When isScale is on, the
 * instance height, distance and angle ease toward those targets each frame, and LateUpdate places
 * the camera from the eased values. Start must build Modes before any static mode method runs.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour{
    public static LockCameraEvent LockCameraEvent;

	private Transform mTran;
    public Transform target;
    public float height, distance, angle;
	
    public static float Height, Distance, Angle;
	public static int delaySpeed = 1;

	public static DistanceMode distanceType;
    public bool AxisYFollow = true;
	public bool isScale;

	public enum DistanceMode {
		Near,
		Normal,
		Far
	}

	public static CameraMode[] Modes;
	public static CameraMode Mode;
	public static int ModeIndex;
	public static CameraMode RockAreaMode;

	void Start() {
		mTran = transform;
		target = GameObject.FindGameObjectWithTag("Player").transform;
		Modes = InitModes();
		RockAreaMode = new CameraMode(8, 18, new int[] { 12, 16, 32 });
		LoadMode();
		height = Height;
		distance = Distance;
		angle = Angle;
		// Places the camera at once, so the first frame does not ease in from wherever the scene
		// put it.
		Vector3 pos = target.position + (mTran.rotation * Vector3.back * distance + new Vector3(0, height, 0));
		mTran.position = pos;
		mTran.rotation = Quaternion.Euler(angle,0,0);
    }

	private CameraMode[] InitModes() {
		Modes = new CameraMode[3];
		Modes[0] = new CameraMode(10, 32, new int[] { 10, 14, 28 });
		Modes[1] = new CameraMode(5, 27, new int[] { 8, 12, 24 });
		Modes[2] = new CameraMode(13, 28, new int[] { 14, 20, 40 });
		return Modes;
	}

	void LateUpdate(){
		if (isScale)
			scale();
		// The x of the camera is pinned to 0, so only its height and its distance along z track
		// the target.
		Vector3 pos = target.position + (Vector3.back * distance + Vector3.up * height);
		if (AxisYFollow) {
			// The Lerp factor is Time.deltaTime*delaySpeed. At 60 fps with delaySpeed 1, about
			// 1/60 of the gap closes each frame.
			float y = Mathf.Lerp(mTran.position.y, pos.y, Time.deltaTime * delaySpeed);
			mTran.position = new Vector3(0, y, pos.z);
		} else
			mTran.position = new Vector3(0, mTran.position.y, pos.z);
		mTran.rotation = Quaternion.Euler(angle, 0, 0);
	}

	//补间动画
	private void scale() {
		// Without isScale these fields keep their Start values, so later mode changes do not move
		// the camera.
		if(distance != Distance){
			distance = Mathf.Lerp(distance, Distance, Time.deltaTime * delaySpeed);
		}
		if(height != Height){
			height = Mathf.Lerp(height, Height, Time.deltaTime * delaySpeed);
		}
		if(angle != Angle){
			angle = Mathf.Lerp(angle, Angle, Time.deltaTime * delaySpeed);
		}
	}

	/// <summary>
	/// 加载摄像机模式
	/// </summary>
	public static void LoadMode() {
		// ChangeCameraMode increments before loading, so with three modes the index cycles 0, 1,
		// 2, 0.
		if (ModeIndex >= Modes.Length)
			ModeIndex = 0;
		Mode = Modes[ModeIndex];
		Height = Mode.Height;
		Angle = Mode.Angle;
		// DistanceMode indexes Distances, with Near as 0, Normal as 1 and Far as 2. For example,
		// mode 0 with Far gives 28.
		Distance = Mode.Distances[(int)distanceType];
	}

	/// <summary>
	/// 切换摄像机模式
	/// </summary>
	public static void ChangeCameraMode() {
		ModeIndex++;
		LoadMode();
	}

	/// <summary>
	/// 锁定摄像机模式
	/// </summary>
	public static void ChangeCameraMode(CameraMode NewMode) {
		// A non-null mode replaces Mode without touching ModeIndex and raises
		// LockCameraEvent(true). Passing null restores the indexed mode and raises
		// LockCameraEvent(false).
		if (NewMode != null) {
			if (NewMode != Mode) {
				Mode = NewMode;
				Height = Mode.Height;
				Angle = Mode.Angle;
				Distance = Mode.Distances[(int)distanceType];
                if (LockCameraEvent != null) {
                    LockCameraEvent(true);
                }
			}
		} else {
			LoadMode();
            if (LockCameraEvent != null) {
                LockCameraEvent(false);
            }
		}
	}

	public static void ChangeDistanceMode(DistanceMode type) {
		if (type != distanceType) {
			distanceType = type;
			Distance = Mode.Distances[(int)distanceType];
			// Each change of distance resets the easing speed to 1. The overload below then
			// overrides it, even when the type is unchanged.
			delaySpeed = 1;
		}
	}

	public static void ChangeDistanceMode(DistanceMode type, int delay){
		ChangeDistanceMode(type);
		delaySpeed = delay;
	}

	/// <summary>
	/// 摄像机模式
	/// </summary>
	public class CameraMode {
		public float Height;
		public float Angle;
		public int[] Distances;

		public CameraMode(float h, float a, int[] dists) {
			Height = h;
			Angle = a;
			Distances = dists;
		}
	}
}
