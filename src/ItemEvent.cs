/// <summary>
/// 修改数量的事件
/// 参数一:道具
/// 参数二:道具类型
/// </summary>
public delegate void ItemEvent(Item item, Item.ItemType type);
