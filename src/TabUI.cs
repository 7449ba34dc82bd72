/*
 * Switches tab pages. AddTab stores each tab button and its panels under a key and makes a click
 * on the button call ChoiseTab. ChoiseTab shows only that key's panels and colors its button white
 * and the rest gray.
 */
using System.Collections.Generic;
using UnityEngine;
/**
 * 分页器
 */
public class TabUI
{
    private Dictionary<string, Transform> Tabs = new Dictionary<string, Transform>(); //分页按钮
    private Dictionary<string, GameObject[]> Panels = new Dictionary<string, GameObject[]>(); //分页内容

    /**
	 * 添加分页，点击分页按钮时选中
	 * @param key
	 * @param tab
	 * @param panels
	 */
    public void AddTab(string key, Transform tab, GameObject[] panels)
    {
        Tabs.Add(key, tab);
        Panels.Add(key, panels);
        UIEventListener.Get(tab.gameObject).onClick = delegate(GameObject sender) { ChoiseTab(key); };
    }

    /**
	 * 选中分页：显示其内容，隐藏其他分页内容
	 * @param key
	 */
    public void ChoiseTab(string key)
    {
        foreach (KeyValuePair<string, GameObject[]> pair in Panels)
        {
            // An unknown key hides every panel and grays every tab.
            bool isChoise = pair.Key == key;
            for (int i = 0; i < pair.Value.Length; i++)
            {
                pair.Value[i].SetActive(isChoise);
            }
            //选中的分页高亮
            Tabs[pair.Key].GetComponent<UISprite>().color = isChoise ? ColorTool.White : ColorTool.Gray;
        }
    }
}
