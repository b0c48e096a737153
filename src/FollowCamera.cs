/*
 * Pooled camera-filter object that rides along with the main camera for a fixed time and then
 * returns to the pool. Every public call first runs Init, which caches references once. Active
 * parents the object to the main camera and starts a six-second countdown. FixedUpdate counts it
 * down and calls DeActive when it ends.
 */
using UnityEngine;

/// <summary>
/// 对象池中的摄像机过滤器对象<br/>
/// 可以获取摄像机的过滤器效果
/// </summary>
public class FollowCamera : MonoBehaviour {

	//<summary>
	//获取主摄像机的Transform引用<br/>
	//用于主摄像机销毁之后与自己脱离父子关系<br/>
	//</summary>
	private Transform MainCamera;

	private Transform mTran;
	private GameObject mObj;

	private bool isInit;
	/// <summary>
	/// 摄像机过滤器的销毁时间
	/// </summary>
	private float Life;
	/// <summary>
	/// 获取时间，减少方法调用
	/// </summary>
	private float DeltaTime;
	/// <summary>
	/// 销毁时间
	/// </summary>
	private const int LifeTime = 6;

	private void Init () {
		if ( !isInit ) {
			mTran = transform;
			mObj = gameObject;
			MainCamera = Camera.main.transform;
			// Each FixedUpdate subtracts the cached fixed step, so the lifetime follows physics
			// steps and assumes the fixed timestep does not change later.
			DeltaTime = Time.fixedDeltaTime;
			isInit = true;
		}
	}

	/// <summary>
	/// 激活，使其跟随主摄像机运动<br/>
	/// 并具有一定生命周期
	/// </summary>
	public void Active ( Transform target ) {
		Init ();
		Life = LifeTime;
		// This overload moves the object to the target before parenting; the other keeps its
		// current position.
		mTran.position = target.position;
		mTran.parent = MainCamera;
		enabled = true;
		mObj.SetActive ( true );
	}

	public void Active () {
		Init ();
		Life = LifeTime;
		mTran.parent = MainCamera;
		enabled = true;
		mObj.SetActive ( true );
	}

	/// <summary>
	/// 销毁物体时调用，回收到对象池中
	/// </summary>
	public void DeActive () {
		Init ();
		mTran.parent = null;
		enabled = false;
		mObj.SetActive ( false );
	}

	public void DisActive () {
		Init ();
		mTran.parent = null;
		// Unlike DeActive, the object stays visible here; only its parenting and countdown stop.
		enabled = false;
	}

	/// <summary>
	/// 检查是否应该销毁
	/// </summary>
	private void FixedUpdate () {
		Life -= DeltaTime;
		if ( Life <= 0 ) {
			mTran.parent = null;
			DeActive ();
		}
	}
}
