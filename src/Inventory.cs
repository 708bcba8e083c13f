/*
 * Holds Items up to a fixed maximum; an item added to a full list is dropped without notice.
 */
using System.Collections.Generic;

public class Inventory
{
    private List<Item> itemList = new List<Item>();
    private int max;

    /// <summary>
    /// Nine items, the panels' 3x3 grids.
    /// </summary>
    public Inventory() : this(9)
    {
    }

    public Inventory(int max)
    {
        this.max = max;
    }

    public void AddItem(Item item)
    {
        if (itemList.Count < max)
        {
            itemList.Add(item);
        }
    }

    public void RemoveItem(Item item)
    {
        itemList.Remove(item);
    }

    /// <summary>
    /// Returns the list itself, not a copy, so changes made by callers show here.
    /// </summary>
    public List<Item> GetItemList()
    {
        return itemList;
    }

    public int GetMax()
    {
        return max;
    }
}
