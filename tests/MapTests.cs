/*
 * Plays the map through the Game harness: new game setup, arrow moves, walls, food, enemy steps,
 * battles started from either side, exits and the mission board. Tests place objects with Game.Put
 * beside the hero at the origin. Each step is one arrow press plus a wait. They then read the
 * camera state and the printed board rows, which begin with '#'.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    [Fact]
    public void NewGameLaysATutorialBoardWithTheHeroAtTheOrigin()
    {
        using var game = new Game();
        string screen = game.Do("call UI_Menu NewGame", "look");
        Assert.Contains("view: Map", screen);
        Assert.Contains("panels: UI_Instructions", screen);
        // The tutorial board prints seven rows of seven characters, with '@' second in the sixth
        // row.
        var rows = screen.Replace("\r", "").Split('\n').Where(l => l.StartsWith("#")).ToList();
        Assert.Equal(7, rows.Count);
        Assert.All(rows, r => Assert.Equal(7, r.Length));
        Assert.Equal("#@", rows[5].Substring(0, 2));
        Assert.True(SoundManager.instance.music[1].isPlaying);
        Assert.Equal(new Vector3(4, 3, -10), Camera.main.transform.position);
    }

    [Fact]
    public void ArrowsMoveTheHeroOneCellATurnOnlyOnTheMap()
    {
        using var game = new Game();
        // Before NewGame an arrow press does nothing; afterwards the hero moves one cell and gets
        // the turn back.
        game.Do("key RightArrow", "wait 0.5");
        Assert.Equal(Vector3.zero, Game.Hero);
        game.Do("call UI_Menu NewGame", "key RightArrow", "wait 0.5");
        Assert.Equal(new Vector3(1, 0, 0), Game.Hero);
        Assert.True(GameManager.instance.playersTurn);
    }

    [Fact]
    public void AWallTakesTheHitAndTheHeroStays()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        // A wall on the hero's right takes the bump and drops to 0 hp, deactivating, while the
        // hero stays put. The next press walks through.
        var wall = Game.Put(Game.All<Wall>()[0].gameObject, 1, 0).GetComponent<Wall>();
        game.Do("key RightArrow", "wait 0.5");
        Assert.Equal(Vector3.zero, Game.Hero);
        Assert.Equal(0, wall.hp);
        Assert.False(wall.gameObject.activeSelf);
        game.Do("key RightArrow", "wait 0.5");
        Assert.Equal(new Vector3(1, 0, 0), Game.Hero);
    }

    [Fact]
    public void FoodHealsTenAndDisappears()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        // 100 less 30 is 70, and the food adds 10 for 80.
        Player.hp.Damage(30);
        var food = Game.Put(Game.Object("Food(Clone)"), 1, 0);
        game.Do("key RightArrow", "wait 0.5");
        Assert.Equal(80, Player.hp.GetHealth());
        Assert.False(food.activeSelf);
    }

    [Fact]
    public void EnemiesStepTowardTheHeroEveryOtherTurn()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        var enemies = Game.All<Enemy>();
        // With one enemy removed, the other starts four cells above and reads y 3, 3, 2, stepping
        // on the first and third turns.
        enemies[1].EnemyHit();
        var enemy = Game.Put(enemies[0].gameObject, 0, 4);
        var steps = Enumerable.Range(0, 3).Select(_ => { game.Do("key LeftArrow", "wait 0.5"); return enemy.transform.position.y; }).ToList();
        Assert.Equal(new[] { 3f, 3f, 2f }, steps);
    }

    [Fact]
    public void WalkingIntoAnEnemyStartsABattleAndTheMapStands()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        string screen = game.StartBattle(2) + game.Do("look");
        Assert.Contains("view: InBattle", screen);
        Assert.Contains("UI_Combat", screen);
        Assert.True(SoundManager.instance.music[2].isPlaying);
        Assert.NotNull(GameObject.Find("BattleHandler(Clone)"));
        Assert.Equal(2, GameManager.instance.ReturnEnemyID());
        // During the battle, map arrows are ignored and playersTurn stays false.
        game.Do("key UpArrow", "wait 1");
        Assert.Equal(Vector3.zero, Game.Hero);
        Assert.False(GameManager.instance.playersTurn);
    }

    [Fact]
    public void AnEnemyWalkingIntoTheHeroStartsABattleAndStopsTheOtherEnemies()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        var enemies = Game.All<Enemy>();
        // An enemy just above the hero starts the battle itself during the left move. It is
        // destroyed while its id is kept, and the other enemy stays at (4, 0).
        Game.Put(enemies[0].gameObject, 0, 1);
        var other = Game.Put(enemies[1].gameObject, 4, 0);
        game.Do("key LeftArrow", "wait 1");
        Assert.Equal("InBattle", CameraMovement.GetState());
        Assert.Equal(enemies[0].id, GameManager.instance.ReturnEnemyID());
        Assert.True(enemies[0] == null);
        Assert.Equal(new Vector3(4, 0, 0), other.transform.position);
    }

    [Fact]
    public void TheTutorialExitLeadsToTown()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        // Leaving the tutorial resets the coins to 800 and puts the hero at the origin in City.
        Player.coins = 5;
        Game.Put(Game.Object("Exit(Clone)"), 1, 0);
        string screen = game.Do("key RightArrow", "wait 0.5", "look");
        Assert.Contains("view: City", screen);
        Assert.Contains("Coins: 800", screen);
        Assert.Equal(Vector3.zero, Game.Hero);
        Assert.True(SoundManager.instance.music[0].isPlaying);
    }

    [Fact]
    public void AMissionExitGivesANewAreaUntilTheMissionIsDone()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "call \"UI Manager\" OpenMission", "call UI_Mission acceptleft", "wait 0.1");
        // From 2 experience, three exits end the left mission. The results are 1000 more coins,
        // one item, level 6 from 5, and experience and the exit count back to 0.
        GameManager.instance.experience = 2;
        for (int exit = 1; exit <= 3; exit++)
        {
            Assert.Equal("Map", CameraMovement.GetState());
            // Every enemy is removed so none starts a battle during the exit step.
            foreach (var enemy in Game.All<Enemy>()) enemy.EnemyHit();
            Game.Put(Game.Object("Exit(Clone)"), 1, 0);
            game.Do("key RightArrow", "wait 0.5");
            Assert.Equal(Vector3.zero, Game.Hero);
        }
        Assert.Equal("City", CameraMovement.GetState());
        Assert.Equal(1800, Player.coins);
        Assert.Single(Game.Object("Player").GetComponent<Player>().GetPlayerInventory().GetItemList());
        Assert.Equal(0, GameManager.instance.experience);
        Assert.Equal(6, Player.GetLevel());
        Assert.Equal(0, GameManager.exitsReached);
    }

    [Fact]
    public void TheMissionBoardStartsEitherMissionOnANewArea()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        var board = GameObject.Find("Board");
        game.Do("call \"UI Manager\" OpenMission", "call UI_Mission acceptright");
        Assert.Equal(GameManager.State.type2, GameManager.state);
        // Accepting a mission destroys the old Board object and lays a new area.
        Assert.True(board == null);
        Assert.Equal("Map", CameraMovement.GetState());
        game.Do("call \"UI Manager\" OpenMission", "call UI_Mission acceptleft", "wait 0.1");
        Assert.Equal(GameManager.State.type1, GameManager.state);
        Assert.DoesNotContain("UI_Mission", game.Do("call \"UI Manager\" OpenMission", "call UI_Mission Exit", "look"));
    }

    [Fact]
    public void ASmallMissionBoardTakesWhatFitsAndKeepsTheExitClear()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "call \"UI Manager\" OpenMission", "wait 0.1");
        // Re-seeding here fixes the random layout: only six rows, with an 'x' as the fifth
        // character of the second row.
        UnityEngine.Random.InitState(437);
        string screen = game.Do("call UI_Mission acceptleft", "look");
        var rows = screen.Replace("\r", "").Split('\n').Where(l => l.StartsWith("#")).ToList();
        Assert.Equal(6, rows.Count);
        Assert.Equal('x', rows[1][4]);
    }
}
