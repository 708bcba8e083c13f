using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on a market slot and shows its item in the market's "Information" while the pointer is on it.
/// </summary>
public class ItemInformation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Item item;

    public void SetItem(Item item)
    {
        this.item = item;
    }

    public void OnPointerEnter(PointerEventData data)
    {
        UI_Market.SetInformation(item.category + Environment.NewLine + item.Type + Environment.NewLine + "Price: " + item.price);
    }

    public void OnPointerExit(PointerEventData data)
    {
        UI_Market.SetInformation("");
    }
}
