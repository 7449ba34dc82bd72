/*
 * Builds the shop list once, with one row per item from ItemManager.GetSellItems, and keeps the
 * count labels in an array parallel to Items. A row's button tries the purchase through
 * ItemManager. ShowUI, called every frame by MenuUI, rewrites all counts while the shop window is
 * active.
 */
using System.Collections.Generic;
using UnityEngine;
/**
 * 商店界面
 */
public class ShopUI
{
    private Transform UI; //UI
    private GameObject mObj;
    private MenuUI MenuUI;
    private Transform ScrollView; //滚动列表
    private List<Item> Items; //物品
    private UILabel[] ItemsCount; //物品数量
    const int InitY = 80;
    /// <summary>
    /// Rows are stacked downward: row i sits at y = InitY - i * Height, so rows 0, 1 and 2 sit at
    /// 80, -60 and -200.
    /// </summary>
    const int Height = 140;
    /**
	 * 构造
	 * @param ui
	 * @param menuUI
	 */

    public ShopUI(Transform ui, MenuUI menuUI)
    {
        UI = ui;
        mObj = UI.gameObject;
        MenuUI = menuUI;

        ScrollView = UI.Find("Items/ScrollView");
        Items = ItemManager.GetSellItems();
        ItemsCount = new UILabel[Items.Count];

        for (int i = 0; i < Items.Count; i++)
        {
            // The click closure captures this per-row local, so each button buys its own item.
            Item item = Items[i];
            GameObject obj = Object.Instantiate(ResourceManager.ShopItem) as GameObject;
            obj.transform.parent = ScrollView;
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = new Vector3(-6, InitY - i * Height, 0);
            Transform trans = obj.transform;
            ItemsCount[i] = trans.Find("Count/Num").GetComponent<UILabel>();
            ItemsCount[i].text = item.count.ToString(); //数量显示
            trans.Find("Item/Icon").GetComponent<UISprite>().spriteName = "Shop_" + item.itemName; //物品图标
            trans.Find("Name").GetComponent<UILabel>().text = item.display; //物品名
            trans.Find("Btn/Gold").GetComponent<UILabel>().text = item.gold.ToString(); //金
            trans.Find("Desc").GetComponent<UILabel>().text = item.description; //描述
            GameObject Btn = trans.Find("Btn").gameObject; //购买按钮
            //购买
            UIEventListener.Get(Btn).onClick = delegate(GameObject sender) { BuyItem(item, sender); };
        }
    }

    /**
     * 购买物品
     * @param item
     * @param button
     */
    private void BuyItem(Item item, GameObject button)
    {
        //物品购买
        if (ItemManager.BuyItem(item.ID))
        {
            // On success the button animates and the click sound plays; the new count appears on
            // the next ShowUI.
            UIControl.AnimationCallBack(button, null); //按钮动画
            AudioManager.Play(ResourceManager.SU_Btn);
        }
        else
        {
            // Every failed purchase is reported with the not-enough-money message.
            PromptUI.Show(Internation.GetProperty("MoneyNotEnough"));
        }
    }

    /**
     * 显示
     */
    public void ShowUI()
    {
        if (mObj.activeSelf)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                ItemsCount[i].text = Items[i].count.ToString();
            }
        }
    }
}
