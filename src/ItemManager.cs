/*
 * Static registry of the player's items, loaded from persistence with counts merged from saved
 * data. It handles buying, rewards and free uses and keeps those counts synced back to
 * Data.ItemsInfo. In the Game scene it spends one of each owned Auto item. It also records which
 * boosters are present in static flags and slots that the rest of the game reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

//管理数据
public class ItemManager : MonoBehaviour
{
	//所有道具都创建为一个GameObject
	public static Item[] Items;
	/// <summary>
	/// Slots filled by AutoUseItem for each booster found with a positive count. ClearData resets
	/// them to null.
	/// </summary>
	public static Item PropellerItem;
	public static Item ReserveFuelItem;
	public static Item InductorItem;
	public static Item GoldAdditionItem;
	public static Item ScoreAdditionItem;

	/// <summary>
	/// Flags set alongside the slots above, telling whether each booster is active for this run.
	/// </summary>
	public static bool Propeller;
	public static bool ReserveFuel;
    public static bool Inductor;
    public static bool GoldAddition;
    public static bool ScoreAddition;


    /// <summary>
    /// Multipliers set by the GoldAddition and ScoreAddition items. They go back to 0 at each run
    /// start.
    /// </summary>
    public static int ScoreCoeff = 0;
	public static int GoldCoeff = 0;

	void Start()
	{
        Init();
        // Auto items are consumed only when the Game scene loads, not on menu scenes.
        if (Application.loadedLevelName == "Game")
        {
            AutoUseItem();
        }
		

	}

	//检查用户道具数据不为空，如果不匹配将覆盖
	public static void Init()
	{
        if (Items == null) {
            Items = Persistence.LoadItems();
            Data.ItemInfo info = Data.ItemsInfo;
            // With no saved info, it is built from the loaded items, so the merge below copies
            // counts onto themselves.
            if (info == null) Data.ItemsInfo = info = new Data.ItemInfo(Items); //为同步属性执行此步
            int count = info.IDs.Length;
            // For each saved ID, every loaded item with that ID gets the saved count. IDs with no
            // saved entry keep their loaded count.
            for (int i = 0; i<count; i++ )
            {
                int ID = info.IDs[i];
                for (int j = 0; j<Items.Length; j++ )
                {
                    Item item = Items[j];
                    if (ID == item.ID)
                    {
                        item.count = info.Counts[i];
                    }
                }
            }
        } else {
    		// Items survive scene changes in this static array, so their player and motor
    		// references must be refreshed from the new scene.
    		for (int i = 0, count = Items.Length; i < count; i++)
    		{
    			Items[i].BaseInit();
    		}
    	}
		
	}

	/// <summary>
	/// The next Init will reload from persistence and merge the saved counts again.
	/// </summary>
	public static void Clear()
	{
		Items = null;
	}

	static void ClearData()
	{
		ScoreAdditionItem = null;
		GoldAdditionItem = null;
		InductorItem = null;
		ReserveFuelItem = null;
		PropellerItem = null;
		
		ScoreAddition = GoldAddition = Inductor = ReserveFuel = Propeller = false;
		ScoreCoeff = GoldCoeff = 0;
		// This also restores the combo distance that Inductor may have widened in an earlier run.
		ComboTrigger.ComboDistance = ComboTrigger.DefaultDistance;
	}

	/// <summary>
	/// 根据位置信息使用道具
	/// 启动自动道具
	/// </summary>
	static void AutoUseItem()
	{
        // Returns early when Init has not loaded items.
        if (Items == null) return;

		// Flags from a previous run are cleared before this run's items are scanned.
		ClearData();

		for (int i = 0,j= Items.Length; i < j; i++)
		{
			Item item = Items [i];
            // Items with no stock are skipped, whatever their type.
            if (item.count <= 0) continue;
			if (item.itemType == Item.ItemType.Auto) {

                // Auto items spend one count here. Used also runs the effect and raises ItemEvent.
                item.Used();

                if (item is Inductor) {
                    InductorItem = item;
                    Inductor = true;
                } else if (item is GoldAddition) {
                    GoldAdditionItem = item;
                    GoldAddition = true;
                } else if (item is ScoreAddition) {
                    ScoreAdditionItem = item;
                    ScoreAddition = true;
                }
			} else if (item is Propeller) {
                PropellerItem = item;
				Propeller = true;
			} else if (item is ReserveFuel) {
                ReserveFuelItem = item;
				ReserveFuel = true;
			}
		}

	}

    /// <summary>
    /// Linear search that returns the first item with that name, or null if none matches.
    /// </summary>
    public static Item GetItem(string itemName)
    {
        Item item = null;
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i].itemName == itemName) {
                item = Items[i];
                break;
            }
        }
        return item;
    }

    /// <summary>
    /// Uses only the first item with this name that has stock. If there is none, nothing happens.
    /// </summary>
    public static void UseItem(string itemName)
    {
        Item item = null;
        for (int i = 0; i < Items.Length; i++) {
            item = Items[i];
            if(item.itemName == itemName && item.count>0) {
                item.Used();
                break;
            }
        }
    }

	/// <summary>
	/// Linear search by ID that returns the first match, or null.
	/// </summary>
	public static Item GetItem(int id)
	{
        Item item = null;
        for (int i = 0; i < Items.Length; i++) {
            if (Items[i].ID == id) {
                item = Items[i];
                break;
            }
        }
        return item;
	}
	//在设置中购买，增加道具数量
    public static bool BuyItem(int id)
    {
        bool isSuccess = false;
        Item item = GetItem(id);
        Data.UserInfo info = Data.UsersInfo;
        if (info.Gold >= item.gold) {
            isSuccess = true;
            info.Gold -= item.gold;
			item.count ++;
			Data.ItemsInfo.Synchronize(id, item.count);
        }
        return isSuccess;
    }

    /// <summary>
    /// Adds the reward amount and syncs the total, so a count of 2 plus a reward of 3 saves 5.
    /// </summary>
    public static void AddItem(Reward reward)
    {
		Item item = GetItem(reward.ItemName);
		item.count += reward.Count;
		Data.ItemsInfo.Synchronize(item.ID, item.count);
    }

	/// <summary>
	/// Items with a positive price are the purchasable ones.
	/// </summary>
	public static List<Item> GetSellItems()
	{
		List<Item> items = new List<Item>();
		for (int i = 0, j = Items.Length; i < j; i++) {
			Item item = Items[i];
			if (item.gold > 0) items.Add(item);
		}
		return items;
	}
	//z用于手机动画，没有消耗
	public static void UseFreeItem(string itemName)
	{
		Item item = GetItem(itemName);
		item.count++;
		item.PickUp();
		item.Used();
	}

    //用于创建新道具
    public static Item GetItemRef(string typeName)
    {
        Item item = null;
        object objTypeItem = Assembly.GetExecutingAssembly().CreateInstance(typeName);

        if (objTypeItem != null)
        {
            item = objTypeItem as Item;
			item.display = Internation.GetProperty(typeName);
        }
        return item;
    }

    /// <summary>
    /// Matches on ID, and ID 0 or an unloaded list skips the copy. The loaded item's Copy writes
    /// its data into the given scene item.
    /// </summary>
    public static void CopyItem(Item item)
    {
        int ID = item.ID;
        if (ID != 0 && Items != null)
        {
            for (int i = 0, j = Items.Length; i < j; i++)
            {
                Item loaded = Items[i];
                if (ID == loaded.ID)
                {
                    loaded.Copy(item);
                    break;
                }
            }
        }
    }
	
}
