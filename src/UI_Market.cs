/*
 * Runs a shop. The player sells inventory items into a stock for their base price and buys stock
 * items at the base price plus a markup that depends on level. Awake seeds the stock with five
 * identical items and clears the shared information text, and SetInvetory then draws both grids.
 * Every sale or purchase changes the static coin balance, moves the item between the two
 * inventories and redraws both grids.
 */
using UnityEngine;
using CodeMonkey.Utils;
using UnityEngine.UI;


public class UI_Market: MonoBehaviour
{
    [SerializeField] private Inventory inventory;

    [SerializeField] private Transform itemSlotContainer;
    [SerializeField] private Transform itemSlotTemplate;
    
    [SerializeField] private Transform storeSlotContainer;
    [SerializeField] private Transform storeSlotTemplate;

    /// <summary>
    /// Seeded once in Awake. Sold items are added here and stay for the life of the component.
    /// </summary>
    private Inventory store = new Inventory();
    /// <summary>
    /// Worked out from the current level each time it is read: integer division gives 10% per five
    /// full levels, so level 12 gives 12 / 5 = 2, which is 0.2.
    /// </summary>
    private float inflation => Player.GetLevel()/5 * 0.1f;

    /// <summary>
    /// Static so that SetInformation can be called without a panel reference. It holds whichever
    /// Text on an object named "Information" Awake found last.
    /// </summary>
    private static Text information;


    private void Awake()
    {
        information = GameObject.Find("Information").GetComponent<Text>();

        // Five copies of Item(1) make the starting stock. Awake runs only once per component, so
        // reopening the market does not add more.
        store.AddItem(new Item(1));
        store.AddItem(new Item(1));
        store.AddItem(new Item(1));
        store.AddItem(new Item(1));
        store.AddItem(new Item(1));

        SetInformation("");
    }

    public void SetInvetory(Inventory inventory)
    {
        this.inventory = inventory;



        RefreshInventoryItems();
        RefreshStoreItems();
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
            // Rows of three, rows 0 to -2, so at most nine items are drawn.
            if (y > -3) 
            {
                RectTransform itemSlotRectTransform = Instantiate(itemSlotTemplate, itemSlotContainer).GetComponent<RectTransform>();
                itemSlotRectTransform.gameObject.SetActive(true);
                
                // Only the player's inventory slots are given their item through ItemInformation.
                // Store slots are not.
                itemSlotRectTransform.GetComponent<ItemInformation>().SetItem(item);

                itemSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                {
                    // The first click only installs this handler, and the second click sells.
                    itemSlotRectTransform.GetComponent<Button_UI>().ClickFunc = () =>
                    {
                        if(store.GetItemList().Count < store.GetMax())
                        {
                            // A sale credits the base price without the markup, so an item bought
                            // for 14 at a markup of 0.2 sells back for 12.
                            Player.coins += item.price;
                            store.AddItem(item);
                            inventory.RemoveItem(item);
                            RefreshStoreItems();
                            RefreshInventoryItems();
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
        // The layout matches the inventory grid, so the seventh item sits at (0, -60).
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
                        // The check and the charge both drop the fraction of the markup: price 12
                        // at 0.2 costs 12 + 2 = 14.
                        if(inventory.GetItemList().Count < inventory.GetMax() && Player.coins >= item.price + (int)(item.price * inflation))
                        {
                            // Below level 5 the markup is 0, so the charge is the plain price.
                            Player.coins -= item.price + (int)(item.price * inflation);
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

    public static void SetInformation(string text)
    {
        // Depends on Awake having set the static field first.
        information.text = text;
    }  

    public void Exit()
    {
        // Returns the camera to the city before hiding the panel through the manager.
        CameraMovement.ChangeStateCity();
        GameObject.Find("UI Manager").GetComponent<UI_Manager>().CloseMarket();
    }

}
