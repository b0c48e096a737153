/*
 * Bobs an arrow above a target: Init parents it to the target and restarts the cycle, then each
 * Update moves it up along FloatCurve for one second and back down for one second, and hides it
 * once the target's Car reports Explode.
 */
using UnityEngine;

public class ArrowIndicates : MonoBehaviour 
{
	/// <summary>
	/// Height above the target runs from 4 at time 0 to 8 at time 1, and time 0.5 gives 6.
	/// </summary>
	public AnimationCurve FloatCurve = 
	new AnimationCurve(new Keyframe(0, DownHeight), new Keyframe(During, UpHeight));
	
	private Transform mTran;
	private Transform Target;
	private bool RiseUp;
	private float RiseTime;
	private const int During = 1;
	private const int UpHeight = 8;
	private const int DownHeight = 4;
	private Car car;
	
	public void Init(Transform target)
	{
		mTran = transform;
		Target = target;
		RiseUp = true;
		RiseTime = 0;
		car = target.GetComponent<Car>();

		// The arrow starts 2 units back on z; Update later changes only its y.
		mTran.position = Target.position - new Vector3(0, 0, 2);
		mTran.rotation = Quaternion.identity;
		mTran.parent = Target;
		
		gameObject.SetActive(true);
	}

	private void Update()
	{
		if (RiseUp)
		{
			RiseTime += Time.deltaTime;
			
			float height = FloatCurve.Evaluate(RiseTime) + Target.position.y;
			mTran.position = new Vector3(mTran.position.x, height, mTran.position.z);
			
			if (RiseTime >= During) 
			{
				RiseUp = false;
			}
		}
		else
		{
			RiseTime -= Time.deltaTime;
			
			float height = FloatCurve.Evaluate(RiseTime) + Target.position.y;
			mTran.position = new Vector3(mTran.position.x, height, mTran.position.z);
			
			if (RiseTime <= 0) 
			{
				RiseUp = true;
			}
		}

		if (car.MainAction == Action.Explode)
		{
			gameObject.SetActive(false);
		}
	}
}
