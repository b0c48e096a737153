/*
 * Ordinary traffic car reused from a pool. Init places it in a lane at a given z and resets it to
 * Run, and FixedUpdate dispatches Run, Hit, Explode and the inherited lane changes. Run drives at
 * a constant forward velocity, while a hit pushes the car forward faster for half a second as it
 * changes lane. Touching another vehicle makes it dodge according to that car's steering while
 * swapChange is above zero.
 */
using UnityEngine;

public class Vehicle : Car
{
	/// <summary>
	/// Set in the inspector; Init divides it by MathD.Hour and the result is used directly as
	/// forward velocity.
	/// </summary>
	public float speed;
	
	float acceleration;
	float hitSpeed;

	[HideInInspector]
	public int swapChange;	//剩余换道次数

	private const int Change=10;
	
	public void Init(int way,int distance, int sc)
	{
		Init(way,distance);
		// Applied after the two-argument Init, which resets swapChange to 10.
		swapChange = sc;
	}
		
	public void Init(int way,int distance)
	{
		//防止多次刷新组件
		if (!isInit)
		{
				InitComponent();
				acceleration = speed / MathD.Hour;
				// A hit car moves at three times its cruise velocity.
				hitSpeed = acceleration * 3;
		}
		mTran.position = new Vector3(RoadManager.Ways[way], 0.1F , distance);
		mTran.rotation = Quaternion.Euler (0, 0, 0);
		coll.enabled = true;
		WayNext = Way = way;
		swapChange=Change;
		MainAction = Action.Run;
		ViceAction = Action.Null;
		// Height is locked and Ground ignored, so the car stays at the 0.1 spawn height.
		Constraint.Freeze(rigid,RigidbodyConstraints.FreezePositionY);
		Constraint.IgnoreLayer("Vehicle","Ground");
		Shadow.SetActive(true);
		obj.SetActive(true);
	}

	void FixedUpdate()
	{
		switch (MainAction)
		{
		case Action.Run:
			Run();
			break;
		case Action.Hit:
			Hit();
			break;
		case Action.Explode:
			Explode();
			break;
		}
		switch (ViceAction)
		{
		case Action.Left:
			Left();
			break;
		case Action.Right:
			Right();
			break;
		}
	}
	
	public void HitAction()
	{
		MainAction = Action.Hit;
		HitTime = 0.5f;
		// Clears any pending lane target so SwapRoad moves exactly one lane from the current lane.
		WayNext = Way;
		SwapRoad();
	}
	
	void Run()
	{
		rigid.velocity= new Vector3(0, rigid.velocity.y, acceleration);
	}
	
	void Hit()
	{
		HitTime -= FixedTime;
		if (HitTime <= 0)
			MainAction = Action.Run;
		else
		{
			rigid.velocity = new Vector3(0, rigid.velocity.y, hitSpeed);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		string tag = collision.gameObject.tag;
		if (tag == "Vehicle" && swapChange > 0)
		{
				Vehicle car= collision.gameObject.GetComponent<Vehicle>();
				Action action = car.ViceAction;

				if(ViceAction==Action.Null)
				{
						if (action == Action.Left && Way > 0)
						{
								LeftAction();
						}
						else if (action == Action.Right && Way < 4)
						{
								RightAction();
						}
				}
				else if(ViceAction==Action.Left)
				{
						// A car moving left turns back right if the other car is in lane 0 or is
						// itself steering right.
						if(car.Way==0 || action == Action.Right)
							RightAction();
				}
				else if(ViceAction==Action.Right)
				{
						if(car.Way==4 || action == Action.Left)
								LeftAction();
				}
		}
	}
	
	public void SwapRoad()
	{
		int rand = Random.Range(0, 2);
		// Lane 4 always goes left and lane 0 always goes right; the middle lanes pick either side
		// with even odds.
		if (Way == 4 || (rand==0 && Way > 0))
			LeftAction();
		else
			RightAction();
	}
}
