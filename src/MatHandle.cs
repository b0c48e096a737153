/*
 * Picks the road's high- or normal-quality material from the user's Shadow setting.
 */
using UnityEngine;

/// <summary>
/// 主城道路材质处理挂件<br/>
/// 根据是否启用高品质材质进行启动
/// </summary>
public class MatHandle : MonoBehaviour {

	public Material Normal;
	public Material Light;

	public Material Normal2;
	public Material Light2;

	private void Start () {
		Renderer rend = transform.GetComponent<Renderer> ();
		if ( Data.UsersInfo.Shadow )
			rend.material = Light;
		else
			rend.material = Normal;
		// The second slot changes only when both extra materials are set, and the renderer then
		// needs at least two slots.
		if ( Normal2 != null && Light2 != null ) {
			Material[] mats = rend.materials;
			if ( Data.UsersInfo.Shadow )
				mats[1] = Light2;
			else
				mats[1] = Normal2;
			// The array is edited and then assigned back as a whole so that the change reaches the
			// renderer.
			rend.materials = mats;
		}
	}
}
