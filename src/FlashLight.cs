/*
 * Sets headlight and taillight brightness each frame from the parent car's yaw, so the front
 * lights peak when the car is turned 180 degrees.
 */
using UnityEngine;

public class FlashLight : MonoBehaviour {

	public float Intensity = 0.5f;

	private Transform RacerTran;
	private Light[] Lights_Front;
	private Light[] Lights_Back;
	private const int Angle = 180;

	private void Start () {
		RacerTran = transform.parent;
		Lights_Front = new Light[2];
		for ( int i = 0; i < Lights_Front.Length; i++ ) {
			// Children 0 and 1 must be the front lights and children 2 and 3 the rear ones, each
			// with a Light and a MeshRenderer.
			Transform trans = transform.GetChild ( i );
			Lights_Front[i] = trans.GetComponent<Light> ();
			trans.GetComponent<MeshRenderer> ().enabled = false;
		}
		Lights_Back = new Light[2];
		for ( int i = 0; i < Lights_Back.Length; i++ ) {
			Transform trans = transform.GetChild ( i + 2 );
			Lights_Back[i] = trans.GetComponent<Light> ();
			trans.GetComponent<MeshRenderer> ().enabled = false;
		}
	}

	private void Update () {
		//  前灯
		float angle = RacerTran.rotation.eulerAngles.y;
		// A yaw between 0 and 360 gives a factor from 0 to 1: yaw 180 gives the full Intensity,
		// and yaw 0 gives 0.
		float intensity = ( 1 - Mathf.Abs ( Angle - angle ) / Angle ) * Intensity;
		SetLight ( Lights_Front, intensity );
		//  后灯
		intensity = intensity < 0.2f ? Intensity - intensity - 0.2f : 0f;
		intensity *= 1.5f;
		SetLight ( Lights_Back, intensity );
	}

	/// <summary>
	/// 设置光照
	/// </summary>
	/// <param name="lights">需要设置的数组</param>
	/// <param name="intensity">设置的亮度</param>
	private void SetLight ( Light[] lights,float intensity ) {
		for ( int i = 0; i < lights.Length; i++ ) {
			lights[i].intensity = intensity;
		}
	}
}
