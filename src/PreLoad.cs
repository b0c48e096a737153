/*
 * Splash screen that centres the logo and loads the "Load" scene after half a second.
 */
using UnityEngine;

public class PreLoad : MonoBehaviour {

	public Texture Logo;
	private int x, y;

	void Start () {
		x = Screen.width / 2 - Logo.width / 2;
		y = Screen.height / 2 - Logo.height / 2;
		Invoke ( "Load", 0.5f );
	}

	void Load () {
		Application.LoadLevel ( "Load" );
	}

	void OnGUI () {
		GUI.DrawTexture ( new Rect ( x, y, Logo.width, Logo.height ), Logo );
	}
}
