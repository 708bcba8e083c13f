/*
 * Tests the bag, guild and market screens through the Game harness. It reads inventory contents
 * from the Player object and counts slot buttons by their template clone names. A first click on a
 * slot only selects it and a second acts on it. The last test builds items without a game to check
 * their prices.
 */
using System.Linq;
using Xunit;

public class ItemTests
{
    static Inventory Bag => Game.Object("Player").GetComponent<Player>().GetPlayerInventory();

    /// <summary>
    /// Counts the Button_UI clones of a template, which is how many slots of that kind a screen
    /// draws right now.
    /// </summary>
    static int Slots(string template) => Game.All<CodeMonkey.Utils.Button_UI>().Count(b => b.name == template + "(Clone)");

    [Fact]
    public void TheBagOpensShowsNewItemsAndThrowsOneAway()
    {
        using var game = new Game();
        game.Do("key O");
        Assert.Contains("UI_Invetory", game.Do("key I", "look"));
        Assert.Equal(1, Slots("itemSlotTemplate"));
        game.Do("key O");
        Assert.Equal(2, Slots("itemSlotTemplate"));
        game.Do("rclick itemSlotTemplate(Clone)");
        Assert.Single(Bag.GetItemList());
        Assert.Equal(1, Slots("itemSlotTemplate"));
        Assert.DoesNotContain("UI_Invetory", game.Do("key I", "look"));
    }

    [Fact]
    public void TheGuildEquipsAndStoresOnASecondClickAndGivesBack()
    {
        using var game = new Game();
        for (int i = 0; i < 6; i++) Bag.AddItem(new Item());
        game.Do("call \"UI Manager\" OpenGuild", "call UI_Guild Equip");
        game.Do("click itemSlotTemplate(Clone)");
        Assert.Equal(6, Bag.GetItemList().Count);
        // Five double clicks in Equip mode move only four items, leaving two in the bag and four
        // equip slots.
        for (int i = 0; i < 5; i++) game.Do("click itemSlotTemplate(Clone)", "click itemSlotTemplate(Clone)");
        Assert.Equal(2, Bag.GetItemList().Count);
        Assert.Equal(4, Slots("equipSlotTemplate"));
        game.Do("call UI_Guild Store", "click itemSlotTemplate(Clone)", "click itemSlotTemplate(Clone)");
        Assert.Single(Bag.GetItemList());
        // In Store mode a double click on an equipped item leaves the bag unchanged, while a
        // stored item comes back. In Equip mode an equipped item returns too.
        game.Do("click equipSlotTemplate(Clone)", "click equipSlotTemplate(Clone)");
        Assert.Single(Bag.GetItemList());
        game.Do("click storeSlotTemplate(Clone)", "click storeSlotTemplate(Clone)");
        Assert.Equal(2, Bag.GetItemList().Count);
        game.Do("call UI_Guild Equip", "click equipSlotTemplate(Clone)", "click equipSlotTemplate(Clone)");
        Assert.Equal(3, Bag.GetItemList().Count);
        string screen = game.Do("call UI_Guild Exit", "look");
        Assert.Contains("view: City", screen);
        Assert.DoesNotContain("UI_Guild", screen);
    }

    [Fact]
    public void TheMarketSellsAndBuysWithTheLevelMarkup()
    {
        using var game = new Game();
        var item = new Item(2);
        Bag.AddItem(item);
        game.Do("call \"UI Manager\" OpenMarket");
        Assert.Equal(5, Slots("storeSlotTemplate"));
        Assert.Contains("Information: Shield | " + item.Type + " | Price: " + item.price, game.Do("hover itemSlotTemplate(Clone)", "look"));
        game.Do("click itemSlotTemplate(Clone)", "click itemSlotTemplate(Clone)");
        Assert.Equal(800 + item.price, Player.coins);
        Assert.Empty(Bag.GetItemList());
        Assert.Equal(6, Slots("storeSlotTemplate"));
        Player.coins = 1000;
        game.Do("click storeSlotTemplate(Clone)", "click storeSlotTemplate(Clone)");
        var bought = Assert.Single(Bag.GetItemList());
        // Buying at the starting level costs the price plus a tenth, and at level 10 plus a fifth,
        // with integer division: a 125 item costs 137, then 150.
        Assert.Equal(1000 - bought.price - bought.price / 10, Player.coins);
        Player.SetLevel(10);
        game.Do("click storeSlotTemplate(Clone)", "click storeSlotTemplate(Clone)");
        var dearer = Bag.GetItemList()[1];
        Assert.Equal(1000 - bought.price - bought.price / 10 - dearer.price - dearer.price / 5, Player.coins);
        string screen = game.Do("call UI_Market Exit", "look");
        Assert.Contains("view: City", screen);
        Assert.DoesNotContain("UI_Market", screen);
    }

    [Fact]
    public void TheMarketSellsNothingWithoutTheCoinsOrRoomInTheBag()
    {
        using var game = new Game();
        game.Do("call \"UI Manager\" OpenMarket");
        Player.coins = 110;
        // 110 coins are too few for the first stock item. With nine items in the bag, the second
        // is refused even at 5000 coins, and the coins, bag and five store slots are left as they
        // were.
        game.Do("click storeSlotTemplate(Clone)", "click storeSlotTemplate(Clone)");
        Assert.Equal(110, Player.coins);
        for (int i = 0; i < 9; i++) Bag.AddItem(new Item());
        Player.coins = 5000;
        game.Do("click storeSlotTemplate(Clone)#2", "click storeSlotTemplate(Clone)#2");
        Assert.Equal(5000, Player.coins);
        Assert.Equal(9, Bag.GetItemList().Count);
        Assert.Equal(5, Slots("storeSlotTemplate"));
    }

    [Fact]
    public void AnItemsPriceFollowsItsKindAndGrade()
    {
        var prices = Enumerable.Range(0, 60).Select(_ => new Item()).ToList();
        // Price is 90 plus ten per step of category and of grade, so category 1 with grade 2 gives
        // 120. Sixty items must cover all three categories.
        Assert.All(prices, i => Assert.Equal(90 + (int)i.category * 10 + (int)i.Type * 10, i.price));
        Assert.Equal(3, prices.Select(i => i.category).Distinct().Count());
        Assert.Equal(Item.Grade.Epic, new Item("s").GetType(Item.Grade.Epic.ToString()));
    }
}
