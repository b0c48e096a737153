/*
 * Drives the showroom camera above the car list. Start links NGUI drag events on the display panel
 * to Drag and InertiaMotion. Drag spins Target directly and pauses auto-spin, releasing tweens a
 * flick, and Update resumes a slow spin once AutoTime runs out. ChangeCamera tweens the camera to
 * one of the child markers under "Angles" and turns Target back to the viewing angle. The static
 * Target must be set before any drag, Update or angle change.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 选择赛车列表上方展示赛车的摄像机<br/>
/// 可以切换视角，会随着物体的旋转而旋转<br/>
/// </summary>
public class DisplayCamera : MonoBehaviour {

	//<summary>
	//赛车摄像机数组<br/>
	//可以切换视角<br/>
	//保存4个不同视角<br/>
	//</summary>
	private Transform[] Angles;
	/// <summary>
	/// 摄像机自旋的目标物体
	/// </summary>
	public static Transform Target;
	/// <summary>
	/// 自旋时摄像机的角度
	/// </summary>
	private Vector3 Angle;
	/// <summary>
	/// 保存iTween切换视角数据的对象
	/// </summary>
	private Hashtable args;
	/// <summary>
	/// 切换视角
	/// </summary>
	private byte index;
	/// <summary>
	/// 绑定在展示区域的面板脚本上（用来捕捉事件）
	/// </summary>
	private GameObject DisplayUI;
	/// <summary>
	/// 在自动自旋状态下
	/// </summary>
	private bool isAuto;
	/// <summary>
	/// 切换到自动自旋的时间
	/// 每次拖动，会重置时间<br/>
	/// 到了时间才会自动旋转
	/// </summary>
	private float AutoTime;
	/// <summary>
	/// 切换视角的速度常量
	/// </summary>
	private const float ChangeTime = 0.65f;
	/// <summary>
	/// 保存惯性值
	/// </summary>
	private float Inertia;
	/// <summary>
	/// 拖动方式转为惯性自旋之后<br/>
	/// 数值的倍数
	/// </summary>
	private const int InertiaCoeff = 5;
	/// <summary>
	/// 自动旋转速度
	/// </summary>
	private const float RotateSpeed = 10f;

	/// <summary>
	/// 初始化视角
	/// </summary>
	private void Start () {
		initArgs ();
		DisplayUI = GameObject.Find ( "MainUI" ).transform.Find ( "Main/Display/Display" ).gameObject;
		UIEventListener.Get ( DisplayUI ).onDrag = Drag;
		UIEventListener.Get ( DisplayUI ).onDragOut = InertiaMotion;
		// AutoTime starts at zero, so the spin begins on the first Update.
		isAuto = true;
	}

	/// <summary>
	/// 初始化摄像机数据
	/// </summary>
	private void initArgs () {
		//  初始化观察视角
		Angle = new Vector3 ( 0f, -110f, 0f );
		//  绑定赛车摄像机视角
		Transform anglesRoot = GameObject.Find ( "Angles" ).transform;
		Angles = new Transform[anglesRoot.childCount];
		for ( int i = 0; i < Angles.Length; i++ ) {
			Angles[i] = anglesRoot.GetChild ( i );
			// The marker objects are hidden and only their position and rotation are used.
			Angles[i].gameObject.SetActive ( false );
		}
		//  初始化iTween属性
		args = new Hashtable ();
		// These keys stay fixed, while ChangeCamera replaces x, y and z on each switch.
		args.Add ( "easeType", iTween.EaseType.spring );
		args.Add ( "time", ChangeTime );
	}

	/// <summary>
	/// 切换至指定视角
	/// </summary>
	/// <param name="cameraIndex"></param>
	public void ChangeCamera ( byte cameraIndex ) {
		// index starts at 0, so a first request for angle 0 does nothing.
		if ( cameraIndex == index ) {
			return;
		} else {
			index = cameraIndex;
		}
		Transform trans = Angles[index];
		// Hashtable.Add throws on a duplicate key, so the old coordinates must be removed before
		// adding new ones.
		args.Remove ( "x" );
		args.Remove ( "y" );
		args.Remove ( "z" );
		args.Add ( "x", trans.position.x );
		args.Add ( "y", trans.position.y );
		args.Add ( "z", trans.position.z );
		iTween.MoveTo ( gameObject, args );
		iTween.RotateTo ( gameObject, trans.rotation.eulerAngles, ChangeTime );
		iTween.RotateTo ( Target.gameObject, Angle, ChangeTime );
	}

	/// <summary>
	/// 拖动展示区域时触发
	/// </summary>
	private void Drag ( GameObject go, Vector2 delta ) {
		Inertia = delta.x;
		Target.Rotate ( new Vector3 ( 0f, -Inertia, 0f ), Space.World );
		isAuto = false;
		// Each drag event resets the delay, so auto-spin waits until half a second after the last
		// drag and release.
		AutoTime = 0.5f;
	}

	/// <summary>
	/// 松开拖动之后，因为惯性<br/>
	/// 准备自转
	/// </summary>
	private void InertiaMotion ( GameObject go ) {
		// Only the last drag delta counts. A last delta of 10 gives 50 degrees, so a yaw of 90
		// tweens to 40.
		float DeltaAngle = Inertia * InertiaCoeff;
		float angle = Target.rotation.eulerAngles.y - DeltaAngle;
		if ( Mathf.Abs ( DeltaAngle ) < 180 )
			iTween.RotateTo ( Target.gameObject, new Vector3 ( 0, angle, 0 ), ChangeTime );
		else
			iTween.RotateAdd ( Target.gameObject, new Vector3 ( 0, -DeltaAngle, 0 ), ChangeTime );
		isAuto = true;
	}

	private void Update () {
		AutoTime -= Time.deltaTime;
		if ( isAuto && AutoTime < 0f ) {
			AutoRotation ();
		}
	}

	/// <summary>
	/// 自转物体
	/// </summary>
	private void AutoRotation () {
		Target.Rotate ( new Vector3 ( 0f, RotateSpeed * Time.deltaTime, 0f ), Space.World );
	}
}
