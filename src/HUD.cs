/*
 * Display clones the inactive template of the given name under this object, sets its text and
 * background, and places it over the target's screen point. It then starts Animate, which moves,
 * fades or scales the clone each frame for Duration seconds and destroys it afterwards.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 飘字：复制HUD下同名的模板（Combo、OverLine、OverCar、Item），显示在目标上方，
/// 按类型播放约1秒的动画后销毁<br/>
/// 模板子物体：Label（UILabel，显示文字）、Bg（背景，showBg时显示）；模板本身保持隐藏
/// </summary>
public class HUD : MonoBehaviour
{
	/// <summary>
	/// 飘字持续时间
	/// </summary>
	private const float Duration = 1f;
	/// <summary>
	/// Rise上升、Jump跳起的高度（像素）
	/// </summary>
	private const float Height = 60f;

	public void Display(Transform target, HUDType type, string name, string text, bool showBg = false)
	{
		Transform template = transform.Find(name);
		// Deactivating the template first makes the clone start inactive, so it appears only after
		// it has been placed.
		template.gameObject.SetActive(false);

		GameObject go = Object.Instantiate(template.gameObject) as GameObject;
		Transform tran = go.transform;
		tran.parent = transform;
		tran.localScale = template.localScale;
		tran.Find("Label").GetComponent<UILabel>().text = text;
		tran.Find("Bg").gameObject.SetActive(showBg);

		// 屏幕坐标换算到以屏幕中心为原点的界面坐标
		Vector3 screen = Camera.main.WorldToScreenPoint(target.position);
		// The point is shifted so the screen centre becomes the origin. On a 1280×720 screen, for
		// example, (640, 360) becomes (0, 0).
		Vector3 origin = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0);
		tran.localPosition = origin;
		go.SetActive(true);

		StartCoroutine(Animate(tran, origin, type));
	}

	private IEnumerator Animate(Transform tran, Vector3 origin, HUDType type)
	{
		UILabel label = tran.Find("Label").GetComponent<UILabel>();
		Vector3 scale = tran.localScale;
		for (float time = 0; time < Duration; time += Time.deltaTime)
		{
			float t = time / Duration;
			switch (type)
			{
				case HUDType.Rise:
					tran.localPosition = origin + Vector3.up * Height * t;
					break;
				case HUDType.Jump:
					tran.localPosition = origin + Vector3.up * Height * Mathf.Sin(t * Mathf.PI);
					break;
				case HUDType.Erasure:
					label.alpha = 1 - t;
					break;
				case HUDType.Scale:
					// 前四分之一时间内放大到原尺寸
					tran.localScale = scale * Mathf.Min(1, t * 4);
					break;
			}
			yield return null;
		}
		// The loop stops once the summed deltaTime reaches Duration, so the last pose drawn can
		// fall short of t = 1.
		Object.Destroy(tran.gameObject);
	}
}
