/*
 * Static helpers that switch Rigidbody constraint flags on or off and toggle collision between two
 * named layers, acting on the physics state directly.
 */
using UnityEngine;

public class Constraint {

	//  冻结
	public static void Freeze ( Rigidbody rigid, RigidbodyConstraints cons ) {
		if ( rigid ) {
			// OR adds only the given flags and keeps any already set; freezing a flag that is
			// already frozen changes nothing.
			rigid.constraints |= cons;
		}
	}

	//  解冻
	public static void UnFreeze ( Rigidbody rigid, RigidbodyConstraints cons ) {
		if ( rigid ) {
			// AND with the complement clears only the given flags, so other frozen axes stay
			// frozen.
			rigid.constraints &= ~cons;
		}
	}

	//  忽略Layer
	public static void IgnoreLayer ( string layer1, string layer2 ) {
		Physics.IgnoreLayerCollision ( LayerMask.NameToLayer ( layer1 ),
									  LayerMask.NameToLayer ( layer2 ), true );
	}

	//  恢复关系
	public static void AttendLayer ( string layer1, string layer2 ) {
		Physics.IgnoreLayerCollision ( LayerMask.NameToLayer ( layer1 ),
									  LayerMask.NameToLayer ( layer2 ), false );
	}
}
