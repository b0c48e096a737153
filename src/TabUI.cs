/*
 * Maps tab names to the panel and extra objects each tab shows, wires each tab button's click to
 * ChoiseTab, and on selection activates only the chosen tab's objects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 标签页：点击标签按钮显示对应面板，其他标签的面板隐藏
/// </summary>
public class TabUI
{
	/// <summary>
	/// 标签名 -> 该标签显示的面板和附带物体
	/// </summary>
	private Dictionary<string, GameObject[]> Tabs = new Dictionary<string, GameObject[]>();

	/// <summary>
	/// 添加标签；extras随面板一起显示和隐藏
	/// </summary>
	public void AddTab(string name, Transform tab, GameObject panel, params GameObject[] extras)
	{
		List<GameObject> objects = new List<GameObject>();
		objects.Add(panel);
		objects.AddRange(extras);
		// Adding a name again replaces its objects, so the old ones are no longer toggled.
		Tabs[name] = objects.ToArray();

		UIEventListener.Get(tab.gameObject).onClick = (o) => ChoiseTab(name);
	}

	/// <summary>
	/// 选择标签
	/// </summary>
	public void ChoiseTab(string name)
	{
		foreach (KeyValuePair<string, GameObject[]> tab in Tabs)
		{
			foreach (GameObject go in tab.Value)
			{
				go.SetActive(tab.Key == name);
			}
		}
	}
}
