/*
 * SetNumber shows each character of the number's decimal text on one Digit sprite, placed 32 apart
 * from the left, and hides the rest. For example, showing 305 and then 7 leaves only Digit0
 * visible, showing "7".
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 图片数字：每位数字一个子物体Digit0、Digit1……（UISprite，spriteName为"0"~"9"），
/// 从左到右排列，多余的位隐藏
/// </summary>
public class NumberAtlas : MonoBehaviour
{
	/// <summary>
	/// 每位数字的间距
	/// </summary>
	private const float Width = 32f;

	private List<UISprite> Digits = new List<UISprite>();

	public void SetNumber(int number)
	{
		string text = number.ToString();
		// The cache only grows: Digit{i} is looked up once, the first time a number needs that
		// many places.
		for (int i = Digits.Count; i < text.Length; i++)
		{
			Digits.Add(transform.Find("Digit" + i).GetComponent<UISprite>());
		}

		for (int i = 0; i < Digits.Count; i++)
		{
			UISprite digit = Digits[i];
			if (i < text.Length)
			{
				digit.spriteName = text[i].ToString();
				digit.transform.localPosition = new Vector3(i * Width, 0, 0);
				digit.gameObject.SetActive(true);
			}
			else
			{
				digit.gameObject.SetActive(false);
			}
		}
	}
}
