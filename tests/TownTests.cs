/*
 * Tests for the town screen that drive a Game through text commands, where "look" returns the
 * screen as text, and check that text along with the static Player coins and health. Each test
 * builds its own game with InTown and disposes it through a using declaration. The expected sums
 * start from 800 coins after the load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TownTests
{
    /// <summary>
    /// Loads a saved game through the menu and waits 0.1 before any test command runs.
    /// </summary>
    static Game InTown()
    {
        var game = new Game();
        game.Do("call UI_Menu OnLoadGame", "wait 0.1");
        return game;
    }

    [Fact]
    public void EachPlaceOpensFromTheTownOnly()
    {
        using var game = InTown();
        // Each tuple names the clickable place, the expected camera view and the panel that should
        // appear; Mission expects the City view.
        foreach (var (place, view, panel) in new[] { ("Inn", "Inn", "UI_Inn"), ("Brothel", "Brothel", "UI_Brothel"), ("Guild", "Guild", "UI_Guild"), ("Market", "Market", "UI_Market"), ("Gambling", "Gambling", "UI_Dice"), ("Mission", "City", "UI_Mission") })
        {
            string screen = game.Do("click " + place, "wait 0.04", "look");
            Assert.Contains("view: " + view, screen);
            Assert.Contains(panel, screen);
            // Each panel is closed so the next place can be clicked from the town; the Mission
            // panel is left open.
            if (place == "Gambling") game.Do("call UI_Dice Exit", "wait 0.04");
            else if (place != "Mission") game.Do("call " + panel + " Exit");
        }
        // Once the Inn is open, a click on the Brothel is expected to change neither the camera
        // state nor the Brothel panel.
        game.Do("click Inn", "click Brothel");
        Assert.Equal("Inn", CameraMovement.GetState());
        Assert.False(Game.Object("UI Manager").transform.Find("UI_Brothel").gameObject.activeSelf);
    }

    [Fact]
    public void TheInnSellsAMealAndARoom()
    {
        using var game = InTown();
        Player.hp.SetHealth(40);
        // A meal costs 100 (800 to 700) and raises health from 40 to 90.
        game.Do("click Inn", "call UI_Inn Purchase");
        Assert.Equal(700, Player.coins);
        Assert.Equal(90, Player.hp.GetHealth());
        // A room costs 150, taking 700 down to 550.
        game.Do("call UI_Inn Rent");
        Assert.Equal(550, Player.coins);
        Player.coins = 90;
        // With 90 coins neither the 100 meal nor the 150 room goes through, so coins and health
        // stay the same.
        game.Do("call UI_Inn Purchase", "call UI_Inn Rent");
        Assert.Equal(90, Player.coins);
        Assert.Equal(90, Player.hp.GetHealth());
        string screen = game.Do("call UI_Inn Exit", "look");
        Assert.Contains("view: City", screen);
        Assert.DoesNotContain("UI_Inn", screen);
    }

    [Fact]
    public void TheBrothelTakesAHundredForTheNight()
    {
        using var game = InTown();
        game.Do("click Brothel", "call UI_Brothel SpendTheNight");
        Assert.Equal(700, Player.coins);
        string screen = game.Do("call UI_Brothel Exit", "look");
        Assert.Contains("view: City", screen);
        Assert.DoesNotContain("UI_Brothel", screen);
    }

    [Fact]
    public void TheDiceGameRollsBothDiceAndSettlesTheBet()
    {
        using var game = InTown();
        // Two increases and one decrease are expected to leave a bet of 80.
        game.Do("click Gambling", "call UI_Dice IncreaseBet", "call UI_Dice IncreaseBet", "call UI_Dice DecreaseBet");
        Assert.Equal(80, Game.Object("UI_Dice").GetComponent<UI_Dice>().GetBet());
        // One second into the roll, Exit is expected to leave the Gambling view in place.
        string rolling = game.Do("click Dice1", "wait 1", "call UI_Dice Exit", "look");
        Assert.Contains("view: Gambling", rolling);
        string screen = game.Do("wait 6", "look");
        var die = Game.Object("Dice2").GetComponent<Dice>();
        int player = Game.Object("Dice1").GetComponent<Dice>().ReturnPlayerDice();
        int house = Game.Object("Dice1").GetComponent<Dice>().ReturnHouseDice();
        Assert.Contains("Your Roll: Your Roll :" + player, screen);
        Assert.Contains("House Roll: House Roll :" + house, screen);
        Assert.Contains(player > house ? "Score: 1 - 0" : "Score: 0 - 1", screen);
        // The expected totals are 840 after a win and 720 after a loss.
        Assert.Equal(player > house ? 840 : 720, Player.coins);
        Assert.Contains("view: City", game.Do("call UI_Dice Exit", "look"));
        game.Do("click Gambling", "call UI_Dice IncreaseBet");
        // On a new visit, one increase is expected to make the bet a tenth of the coins.
        Assert.Equal(Player.coins / 10, Game.Object("UI_Dice").GetComponent<UI_Dice>().GetBet());
    }

    [Fact]
    public void EveryFaceOfADieComesUp()
    {
        using var game = InTown();
        game.Do("click Gambling");
        var dice = new[] { Game.Object("Dice1").GetComponent<Dice>(), Game.Object("Dice2").GetComponent<Dice>() };
        // Twelve rolls give 24 values, and every face from 1 to 6 must appear among them.
        var faces = Enumerable.Range(0, 12).SelectMany(_ =>
        {
            game.Do("click Dice1", "wait 7");
            return new[] { dice[1].ReturnPlayerDice(), dice[1].ReturnHouseDice() };
        }).ToList();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, faces.Distinct().OrderBy(f => f));
    }

    [Fact]
    public void TheTownShowsTheCoinsAndTheMapHidesThem()
    {
        using var game = InTown();
        Assert.Contains("Coins: 800", game.Do("look"));
        // Accepting a mission from the map is expected to hide the coin display.
        Assert.DoesNotContain("UI_Coins", game.Do("call \"UI Manager\" OpenMission", "call UI_Mission acceptleft", "look"));
    }
}
