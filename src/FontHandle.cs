/*
 * Sets the label's letter spacing once, at Start, from the current language: 3 for Chinese, 1 for
 * English. Other languages keep the spacing set in the label.
 */
using UnityEngine;

/// <summary>
/// 文字自动处理挂件<br/>
/// 处理文字字距问题<br/>
/// 类似汉字字距大，而英文字母和数字字距小
/// </summary>
[RequireComponent ( typeof ( UILabel ) )]
public class FontHandle : MonoBehaviour {

	private void Start () {
		if ( Internation.LocalLanguage == Internation.Language.Chinese ) {
			var label = GetComponent<UILabel> ();
			label.spacingX = 3;
		} else if ( Internation.LocalLanguage == Internation.Language.English ) {
			var label = GetComponent<UILabel> ();
			label.spacingX = 1;
		}
	}
}
