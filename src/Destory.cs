/*
 * Destroys its own object once the player has moved more than Distance units past it along z,
 * checking once per Rate seconds.
 */
using UnityEngine;

public class Destory : MonoBehaviour {

	private Transform mTran;

	private Transform playTran;

	private const int Rate = 1;         //  检查频率
	private const int Distance = 50;    //  可见距离

	private void Start () {
		mTran = transform;
		// The player's transform is read once here, so PlayerControl.Self must already exist when
		// this Start runs.
		playTran = PlayerControl.Self.mTran;
		InvokeRepeating ( "CheckDestory", 0, Rate );
	}

	/// <summary>
	/// 检查是否应该销毁（距离过远）
	/// </summary>
	private void CheckDestory () {
		if ( playTran != null ) {
			// An object at z 100 is destroyed once the player passes z 150.
			if ( playTran.position.z > mTran.position.z + Distance ) {
				Destroy ( this.gameObject );
			}
		}
	}
}
