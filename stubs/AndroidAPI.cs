// Stand-in for the Android activity's ad bridge (not the activity): no ads are shown; each call's
// name goes to the log.
using UnityEngine;

public class AndroidAPI
{
	public static void Invoke(string method)
	{
		Debug.Log("AndroidAPI.Invoke " + method);
	}
}
