/*
 * Localised texts. Each language has one property file, Resources/Language/<Language>.txt, with a
 * key=value pair per line; LoadLanguage reads the file of the saved language setting.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Internation
{
	/// <summary>
	/// 语言, the value is what Data.UsersInfo.Language saves
	/// </summary>
	public enum Language
	{
		Chinese = 1,
		English = 2
	}

	public static Language LocalLanguage = Language.English;

	/// <summary>
	/// 选项列表里显示的语言名称, indexed by Language
	/// </summary>
	private static readonly string[] Names = { "", "中文", "English" };

	private static Dictionary<string, string> Properties = new Dictionary<string, string>();

	/// <summary>
	/// 加载当前语言
	/// </summary>
	public static void LoadLanguage()
	{
		LocalLanguage = (Language)Data.UsersInfo.Language;
		TextAsset asset = Resources.Load("Language/" + LocalLanguage) as TextAsset;

		Properties = new Dictionary<string, string>();
		foreach (string line in asset.text.Split('\n'))
		{
			int index = line.IndexOf('=');
			if (index > 0)
			{
				Properties[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
			}
		}
	}

	/// <summary>
	/// 获取文字, an unknown key comes back as itself
	/// </summary>
	public static string GetProperty(string key)
	{
		string value;
		return Properties.TryGetValue(key, out value) ? value : key;
	}

	/// <summary>
	/// 当前语言的名称
	/// </summary>
	public static string GetLanguage()
	{
		return Names[(int)LocalLanguage];
	}

	/// <summary>
	/// 根据名称获取语言
	/// </summary>
	public static Language GetLanguage(string name)
	{
		return (Language)System.Array.IndexOf(Names, name);
	}
}
