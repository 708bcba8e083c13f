/*
 * Draws a grid of the given inventory's items. Right-clicking a slot removes that item and
 * rebuilds the grid. Awake finds the container and template by child name, so it must run before
 * SetInvetory draws. A separate Open or Closed flag is only stored here and reported through
 * ReturnState.
 */
using UnityEngine;
using CodeMonkey.Utils;
using UnityEngine.UI;

public class UI_Invetory : MonoBehaviour
{
    private Inventory inventory;
    private Transform itemSlotContainer;
    private Transform itemSlotTemplate;

    void Awake()
    {
        // Transform.Find with a plain name looks only among direct children, so the hierarchy must
        // keep these names.
        itemSlotContainer = transform.Find("itemSlotContainer");
        itemSlotTemplate = itemSlotContainer.Find("itemSlotTemplate");

        
        // Hides this panel's own template, whatever else in the scene shares its name.
        itemSlotTemplate.gameObject.SetActive(false);
    }

    public void SetInvetory(Inventory inventory)
    {
        this.inventory = inventory;

        RefreshInventoryItems();
    }
    
    private void RefreshInventoryItems()
    {
        foreach (Transform child in itemSlotContainer)
        {
            if (child == itemSlotTemplate) continue;
            Destroy(child.gameObject);
        }
        
        int x = 0;
        int y = 0;
        float itemSlotCellSize = 30f;
        foreach (Item item in inventory.GetItemList())
        {
            // This uses the same three-by-three layout as the other panels, so items after the
            // ninth are skipped.
            if (y > -3) 
            {
                RectTransform itemSlotRectTransform = Instantiate(itemSlotTemplate, itemSlotContainer).GetComponent<RectTransform>();
                itemSlotRectTransform.gameObject.SetActive(true);
                        
                itemSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                {
                };
                        
                // The count is logged before the removal. The grid is then rebuilt from the
                // shorter list.
                itemSlotRectTransform.GetComponent<Button_UI>().MouseRightClickFunc = () =>
                {
                    Debug.Log(inventory.GetItemList().Count);
                    inventory.RemoveItem(item);
                    RefreshInventoryItems();
                };

                itemSlotRectTransform.anchoredPosition = new Vector2(x * itemSlotCellSize, y * itemSlotCellSize);

                Image image = itemSlotRectTransform.Find("Image").GetComponent<Image>();
                image.sprite = item.GetSprite();
                image.color = new Color32(255,255,225,255);
        
                x++;
                if(x >= 3)
                {
                    x = 0;
                    y--;
                }
            }

        }
    }

    public enum State
    {
        Open,
        Closed,
    }

    /// <summary>
    /// Starts Closed, and only the two ChangeState methods alter it.
    /// </summary>
    private State state = State.Closed;

    public void ChangeStateOpen()
    {
        state = State.Open;
    }

    public void ChangeStateClosed()
    {
        state = State.Closed;
    }

    public State ReturnState()
    {
        return state;
    }
}
