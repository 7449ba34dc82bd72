/// <summary>
/// 道具采集
/// </summary>
public class ItemCollect : Task
{
    public Mode mode;
    public Item item;

    public enum Mode
    {
        Pickup,
        Used,
        Buy
    }

    /// <summary>
    /// Casts a stored mode number; taskType and count are left unset.
    /// </summary>
    public ItemCollect(int m, Item i)
    {
        mode = (Mode)m;
        item = i;
    }

    /// <summary>
    /// Report constructor. PickUp maps to Pickup, Manual and Auto both map to Used, and any other
    /// itemType leaves mode at Pickup. count is the number of times the item was collected.
    /// </summary>
    public ItemCollect(Item item)
    {
        taskType = TaskType.ItemCollect;
        switch (item.itemType)
        {
            case Item.ItemType.PickUp:
                mode = Mode.Pickup;
                break;
            case Item.ItemType.Manual:
                mode = Mode.Used;
                break;
            case Item.ItemType.Auto:
                mode = Mode.Used;
                break;
        }
        count = item.times;
        this.item = item;
    }

    public override bool equal(Task task)
    {
        bool isEqual = false;
        if (taskType == task.taskType)
        {
            ItemCollect other = (ItemCollect)task;
            if (mode == other.mode)
            {
                // Matches by runtime type, not by instance, so any item of that type in the same
                // mode counts.
                if (item.GetType() == other.item.GetType())
                {
                    isEqual = true;
                }
            }
        }
        return isEqual;
    }

    public override bool finish(Task task)
    {
        // Adds the reported uses to progress and completes the task once count reaches total.
        this.count += task.count;
        if (this.count >= total)
        {
            isFinish = true;
        }
        return isFinish;
    }

    public override string ToString()
    {
        return base.ToString();
    }

    public override string ToXML()
    {
        return null;
    }

    public override void SetDescription(string desc)
    {
        // {0} is total and {1} is the item's display text; item must be set.
        description = string.Format(desc, total, item.display);
    }
}
