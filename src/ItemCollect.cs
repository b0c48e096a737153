/// <summary>
/// 道具收集任务
/// </summary>
public class ItemCollect : Task
{
    /// <summary>
    /// Pickup, Used or Buy; equal needs this to match along with the item's runtime type.
    /// </summary>
    public Mode mode;
    public Item item;

    /// <summary>
    /// Sets mode from its integer value and the item, but not taskType or count.
    /// </summary>
    public ItemCollect(int m, Item i)
    {
        mode = (Mode)m;
        item = i;
    }
    /// <summary>
    /// Event instance: PickUp items count as Pickup, Manual and Auto items as Used, and any other
    /// type leaves mode at Pickup, its default; count comes from item.times.
    /// </summary>
    public ItemCollect(Item item)
    {
        taskType = TaskType.ItemCollect;
        switch (item.itemType)
        {
            case Item.ItemType.PickUp:
                this.mode = Mode.Pickup;
                break;
            case Item.ItemType.Manual:
                this.mode = Mode.Used;
                break;
            case Item.ItemType.Auto:
                this.mode = Mode.Used;
                break;
        }
        this.count = item.times;
        this.item = item;
    }
    public override bool equal(Task task)
    {
        bool match = false;
        if (taskType == task.taskType)
        {
            ItemCollect t = (ItemCollect)task;
            // Compares the items' runtime classes, not the item objects, so any two items of the
            // same class match when the modes agree.
            if (mode == t.mode && item.GetType() == t.item.GetType())
            {
                match = true;
            }
        }
        return match;
    }
    public override bool finish(Task task)
    {
        this.count += task.count;
        if (count >= this.total)
        {
            this.isFinish = true;
        }
        return this.isFinish;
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
        // {0} is total and {1} is item.display.
        description = string.Format(desc, total, item.display);
    }

    public enum Mode
    {
        Pickup,
        Used,
        Buy
    }
}
