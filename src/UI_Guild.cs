/*
 * Moves items between the player's inventory and two inventories owned by this panel, an equipment
 * set and a storage, and redraws each one as a grid of cloned slot templates. SetInvetory takes
 * the player's inventory and draws all three grids. Every transfer adds the item to the target,
 * removes it from the source and redraws both grids. The State field, set by Equip and Store,
 * decides where a clicked inventory item goes and which panel's items can be taken back. Each move
 * first checks the target's count against its GetMax.
 */
using UnityEngine;
using CodeMonkey.Utils;
using UnityEngine.UI;

public class UI_Guild: MonoBehaviour
{
    [SerializeField] private Inventory inventory;

    [SerializeField] private Transform itemSlotContainer;
    [SerializeField] private Transform itemSlotTemplate;
    
    [SerializeField] private Transform storeSlotContainer;
    [SerializeField] private Transform storeSlotTemplate;

    [SerializeField] private Transform equipSlotContainer;
    [SerializeField] private Transform equipSlotTemplate;

    /// <summary>
    /// Both panel inventories are created with the component, so their contents last as long as it
    /// does and are kept apart from the player's inventory.
    /// </summary>
    private Inventory store = new Inventory();
    /// <summary>
    /// The equip grid below draws at most 2 x 2 = 4 slots.
    /// </summary>
    private Inventory equip = new Inventory(4);

    private enum State
    {
        Equip,
        Store,
    }

    /// <summary>
    /// Starts as Equip, the enum's first value, until Store is called.
    /// </summary>
    private State state;

    public void SetInvetory(Inventory inventory)
    {
        this.inventory = inventory;
        RefreshInventoryItems();
        RefreshEquipItems();
        RefreshStoreItems();
    }

    private void RefreshInventoryItems()
    {
        // Destroy is deferred to the end of the frame. The template is skipped so that it stays
        // available to clone.
        foreach (Transform child in itemSlotContainer)
        {
            if (child == itemSlotTemplate) continue;
            Destroy(child.gameObject);
        }
        
        int x = 0;
        int y = 0;
        float itemSlotCellSize = 30f;
        // Slots fill rows of three from left to right, then step down a row. Only rows y = 0, -1
        // and -2 are drawn, so at most nine items show. The fourth item lands at x = 0, y = -1,
        // which is (0, -30).
        foreach (Item item in inventory.GetItemList())
        {
            if (y > -3) 
            {
                RectTransform itemSlotRectTransform = Instantiate(itemSlotTemplate, itemSlotContainer).GetComponent<RectTransform>();
                itemSlotRectTransform.gameObject.SetActive(true);
                        
                // The outer handler only swaps in the inner one on its first call, so an item
                // moves on the second click. Each handler captures its own item.
                itemSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                {
                    itemSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                    {
                        if(state == State.Equip)
                        {
                            // The item is added to the target before it is removed here, and both
                            // grids are then rebuilt from the changed lists.
                            if(equip.GetItemList().Count < equip.GetMax())
                            {
                                equip.AddItem(item);
                                inventory.RemoveItem(item);
                                RefreshEquipItems();
                                RefreshInventoryItems();
                            }
                        }
                        else
                        {
                            if(store.GetItemList().Count < store.GetMax())
                            {
                                store.AddItem(item);
                                inventory.RemoveItem(item);
                                RefreshStoreItems();
                                RefreshInventoryItems();
                            }
                        }
                    };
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

    private void RefreshEquipItems()
    {
        foreach (Transform child in equipSlotContainer)
        {
            if (child == equipSlotTemplate) continue;
            Destroy(child.gameObject);
        }
        
        int x = 0;
        int y = 0;
        float itemSlotCellSize = 30f;
        // Two columns and rows 0 and -1 give at most four slots, so the third item sits at (0,
        // -30).
        foreach (Item item in equip.GetItemList())
        {
            if (y > -2) 
            {
                RectTransform equipSlotRectTransform = Instantiate(equipSlotTemplate, equipSlotContainer).GetComponent<RectTransform>();
                equipSlotRectTransform.gameObject.SetActive(true);
                        
                equipSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                {
                    equipSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                    {
                        // Taking equipment back works only in Equip mode, and only while the
                        // player's inventory has room.
                        if(state == State.Equip && inventory.GetItemList().Count < inventory.GetMax())
                        {
                            inventory.AddItem(item);
                            equip.RemoveItem(item);
                            RefreshEquipItems();
                            RefreshInventoryItems();
                        }
                    };
                };

                equipSlotRectTransform.anchoredPosition = new Vector2(x * itemSlotCellSize, y * itemSlotCellSize);

                Image image = equipSlotRectTransform.Find("Image").GetComponent<Image>();
                image.sprite = item.GetSprite();
                image.color = new Color32(255,255,225,255);
    
                x++;
                if(x >= 2)
                {
                    x = 0;
                    y--;
                }
            }
        }
    }

    private void RefreshStoreItems()
    {
        foreach (Transform child in storeSlotContainer)
        {
            if (child == storeSlotTemplate) continue;
            Destroy(child.gameObject);
        }
        
        int x = 0;
        int y = 0;
        float itemSlotCellSize = 30f;
        foreach (Item item in store.GetItemList())
        {
            if (y > -3) 
            {
                RectTransform storeSlotRectTransform = Instantiate(storeSlotTemplate, storeSlotContainer).GetComponent<RectTransform>();
                storeSlotRectTransform.gameObject.SetActive(true);
                        
                storeSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                {
                    storeSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                    {
                        // Store items come back only in Store mode, with the same room check on
                        // the player's inventory.
                        if(state == State.Store && inventory.GetItemList().Count < inventory.GetMax())
                        {
                            inventory.AddItem(item);
                            store.RemoveItem(item);
                            RefreshStoreItems();
                            RefreshInventoryItems();
                        }
                    };
                };

                storeSlotRectTransform.anchoredPosition = new Vector2(x * itemSlotCellSize, y * itemSlotCellSize);

                Image image = storeSlotRectTransform.Find("Image").GetComponent<Image>();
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

    public void Equip()
    {
        state = State.Equip;
    }

    public void Store()
    {
        state = State.Store;
    }


    public void Exit()
    {
        // Switches the camera back to the city, then finds the manager by object name to hide this
        // panel. GameObject.Find only returns active objects.
        CameraMovement.ChangeStateCity();
        GameObject.Find("UI Manager").GetComponent<UI_Manager>().CloseGuild();
    }
}
