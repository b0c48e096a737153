/*
 * Plays the crash and jump clips on the Animator of the child named "Racer". Init must run before
 * Pileup or Jump, because it is what fills anim.
 */
using UnityEngine;

public class AnimationControl : MonoBehaviour {
	private Animator anim;

	public void Init(){
		anim = transform.Find("Racer").GetComponent<Animator>();
	}

	/// <summary>
	/// 撞车动画
	/// </summary>
	public void Pileup(){
		anim.Play("Pileup");
	}

	/// <summary>
	/// 跳车动画
	/// </summary>
	public void Jump() {
		anim.Play("Jump");
	}
}
