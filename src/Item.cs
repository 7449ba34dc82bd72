/*
 * Abstract base for every collectible and usable item. Start runs the subclass's InitItem and then
 * lets ItemManager copy data from the loaded item with the same ID. BaseInit binds the item to the
 * current MotorControl, player and motor that the subclass effects act on. A trigger contact hides
 * the object and runs PickUp. Used spends one count, and both paths raise the static ItemEvent.
 */
using UnityEngine;

/// <summary>
/// 道具基类.
/// </summary>
public abstract class Item : MonoBehaviour
{
	/// <summary>
	/// Raised with PickUp after a pickup and with Manual after a use, and only when a handler is
	/// set.
	/// </summary>
	public static ItemEvent ItemEvent;
	protected Transform mTran;
	public MotorControl motorControl;
	public Player player;
	public Motor motor;

	public int ID;
	public ItemType itemType;
    /// <summary>
    /// Stock held. Used decrements it and refuses to act at zero.
    /// </summary>
    public int count;                           //携带数量/数量
	public int times;							//使用次数
	public string itemName;						//名称
	public string display;
	public string description;					//描述
	public int gold;					//道具价格

	/// <summary>
	/// Spin rate in degrees per second, scaled by frame time in LateUpdate.
	/// </summary>
	private const byte RotateSpeed = 120;
	/// <summary>
	/// 初始化道具信息
	/// 从一个域获得信息,并赋值给相应域
	/// </summary>
	public abstract void InitItem();
	public abstract void InitItem(string extra);

	protected abstract void PickUpitem();
	protected abstract void UsedItem();

	/// <summary>
	/// 复制数据到相同道具
	/// </summary>
	/// <param name="item">Item.</param>
	public abstract void Copy(Item item);

	/// <summary>
	/// InitItem must run first, because CopyItem matches on the ID it leaves behind.
	/// </summary>
	private void Start()
	{
		InitItem();
		ItemManager.CopyItem(this);
	}

	/// <summary>
	/// If MotorControl.Self is null, the three references keep their previous values.
	/// </summary>
	public void BaseInit()
	{
		//首先获取变换
		if (this != null) mTran = transform;
		//获取当前角色
		if (MotorControl.Self != null) {
			motorControl = MotorControl.Self;
			player = motorControl.player;//获得player
			motor = motorControl.motor;
		}
	}

	//旋转
	private void LateUpdate()
	{
		if(mTran) mTran.Rotate(Vector3.up * Time.deltaTime * RotateSpeed, Space.Self);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only the player's collider counts, and never while the bike is tumbling.
		if (other.tag == Tag.Player && motorControl.MainAction != Action.Tumble)
		{
			// The object is hidden before the effect runs, so it cannot be picked up twice.
			mTran.gameObject.SetActive(false);
			PickUp();
		}
	}

	/// <summary>
	/// 拾取道具
	/// </summary>
	public void PickUp()
	{
		PickUpitem();
		if (ItemEvent != null) ItemEvent(this, ItemType.PickUp);
	}

    /// <summary>
    /// 使用道具
    /// </summary>
	public void Used()
	{
		// The event is raised before count is decremented, so handlers still see the count that
		// was spent.
		if (count > 0)
		{
			UsedItem();
			if (ItemEvent != null) ItemEvent(this, ItemType.Manual);
			count --;
		}
	}

	public string ToString()
	{
		return string.Format("ID={0} ItemType={1} count={2} times={3} itemName={4} description={5} gold={6}", ID, itemType, count, times, itemName, description, gold);
	}

	/// <summary>
	/// The values are powers of two, so they combine as flags. PickUp | Manual is 3.
	/// </summary>
	public enum ItemType
	{
		PickUp = 1,
		Manual = 2,
		Auto = 4,
	}
}
