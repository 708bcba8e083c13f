/*
 * Checks saving and loading through a save file in the Game's own temp folder. Save builds a
 * GameData with two items, which a test writes before the session starts. The quit test reads back
 * the JSON the game wrote.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    static Inventory Bag => Game.Object("Player").GetComponent<Player>().GetPlayerInventory();

    static GameData Save()
    {
        var data = new GameData { coins = 1234, level = 6, inventorySize = 2 };
        // Item fields sit in parallel arrays indexed by slot, and inventorySize tells how many are
        // used.
        data.currentHP[0] = 77;
        data.price[0] = 110;
        data.category[0] = "Weapon";
        data.type[0] = "Rare";
        data.price[1] = 140;
        data.category[1] = "Armor";
        data.type[1] = "Epic";
        return data;
    }

    [Fact]
    public void QuitWritesCoinsLevelHealthExperienceAndTheBag()
    {
        using var game = new Game();
        Player.coins = 950;
        Player.hp.SetHealth(60);
        GameManager.instance.experience = 2;
        var item = new Item(3);
        Bag.AddItem(item);
        game.Do("quit");
        var data = JsonUtility.FromJson<GameData>(File.ReadAllText(game.SavePath));
        Assert.Equal(950, data.coins);
        // Level 5 is the new game's level, so the defaults are saved alongside the changed coins,
        // health, experience and the one Armor item.
        Assert.Equal(5, data.level);
        Assert.Equal(60, data.currentHP[0]);
        Assert.Equal(2, data.experience);
        Assert.Equal(1, data.inventorySize);
        Assert.Equal(new object[] { item.price, "Armor", item.Type.ToString() }, new object[] { data.price[0], data.category[0], data.type[0] });
    }

    [Fact]
    public void LoadGameGivesExactlyTheSavedGameInTown()
    {
        using var game = new Game(save: Save());
        // OnLoadGame restores every saved value and opens in town rather than on the map.
        string screen = game.Do("call UI_Menu OnLoadGame", "wait 0.1", "look");
        Assert.Contains("view: City", screen);
        Assert.Contains("Coins: 1234", screen);
        Assert.Equal(6, Player.GetLevel());
        Assert.Equal(77, Player.hp.GetHealth());
        Assert.Equal(2, Bag.GetItemList().Count);
        Assert.Equal(Item.Category.Armor, Bag.GetItemList()[1].category);
        Assert.Equal(Item.Grade.Epic, Bag.GetItemList()[1].Type);
        Assert.Equal(140, Bag.GetItemList()[1].price);
    }

    [Fact]
    public void NewGameWithASaveStartsFromTheNewGamesValues()
    {
        using var game = new Game(save: Save());
        // NewGame ignores the saved file: 800 coins, level 5, 100 health, an empty bag and the
        // tutorial state.
        string screen = game.Do("call UI_Menu NewGame", "look");
        Assert.Equal(800, Player.coins);
        Assert.Equal(5, Player.GetLevel());
        Assert.Equal(100, Player.hp.GetHealth());
        Assert.Empty(Bag.GetItemList());
        Assert.Equal(GameManager.State.tutorial, GameManager.state);
        Assert.Contains("view: Map", screen);
    }

    [Fact]
    public void LoadGameWithNoSaveStartsANewGame()
    {
        using var game = new Game();
        // With no save, OnLoadGame undoes the coins and bag set here and lays a Board, as a new
        // game does.
        Player.coins = 20;
        Bag.AddItem(new Item());
        string screen = game.Do("call UI_Menu OnLoadGame", "wait 0.1", "look");
        Assert.Contains("Coins: 800", screen);
        Assert.Empty(Bag.GetItemList());
        Assert.NotNull(GameObject.Find("Board"));
    }
}
