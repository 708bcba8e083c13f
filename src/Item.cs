using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// One item of the bag: its kind is the stat it raises (as Stats.GetRandomStats numbers them) and its
/// grade sets the price with it.
/// </summary>
public class Item
{
    public enum Category
    {
        Weapon = 1,
        Shield = 2,
        Armor = 3
    }

    public enum Grade
    {
        Common,
        Rare,
        Epic
    }

    public int price;
    public Category category;
    public Grade Type;

    /// <summary>
    /// A random item, as battles and missions give.
    /// </summary>
    public Item() : this(Random.Range(1, 4))
    {
    }

    public Item(int kind)
    {
        category = (Category)kind;
        Type = (Grade)Random.Range(0, 3);
        // Kind 1 to 3 and grade 0 to 2 give 100 to 140 coins.
        price = 90 + kind * 10 + (int)Type * 10;
    }

    /// <summary>
    /// An item whose fields the caller sets, as a loaded save does.
    /// </summary>
    public Item(string name)
    {
    }

    public Category GetCategory(string category)
    {
        return (Category)Enum.Parse(typeof(Category), category);
    }

    public Grade GetType(string type)
    {
        return (Grade)Enum.Parse(typeof(Grade), type);
    }

    public Sprite GetSprite()
    {
        return SpellAssets.Instance.GetItemSprite();
    }
}
