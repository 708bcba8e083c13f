/*
 * Plays battles through the Game harness. Each test starts a new game and walks the hero into an
 * enemy with StartBattle. It then issues spell calls, clicks and waits, and checks fighters,
 * health bars, turn state and the map left afterwards. Fighter finds participants by their stats
 * name, so tests raise stats with Scene.Set before the click that resolves the attack. Battle id 2
 * sets MC and Bob against two Goblins, and id 1 brings a Skeleton.
 */
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Picks the nth fighter with that stats name, in the order FindObjectsOfType returns them;
    /// ElementAt throws when fewer exist.
    /// </summary>
    static CharacterBattle Fighter(string name, int nth = 0) => Game.All<CharacterBattle>().Where(c => c.stats.GetName() == name).ElementAt(nth);

    [Fact]
    public void ABattleSetsTwoHeroesAgainstTwoEnemiesAndTheHeroAttacksTheClickedEnemy()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        string screen = game.StartBattle(2) + game.Do("look");
        Assert.Contains("MC(Clone) MC HP 100/240", screen);
        Assert.Contains("Bob(Clone) Bob HP 100/240 *", screen);
        Assert.Equal(4, Game.All<CharacterBattle>().Length);
        Assert.Equal(UI_Combat.State.player1, UI_Combat.state);
        Scene.Set(Fighter("MC").stats, "attack", 200);
        // With attack 200, Spell2 has moved MC off its start at (-49, -0.4) within 0.1 seconds.
        // Two seconds later MC is back and the goblin has dropped from 100 to 35.
        game.Do("call UI_Combat Spell2", "click Goblin(Clone)", "wait 0.1");
        Assert.NotEqual(new Vector3(-49f, -0.4f), Fighter("MC").GetPosition());
        game.Do("wait 2");
        Assert.Equal(new Vector3(-49f, -0.4f), Fighter("MC").GetPosition());
        Assert.Equal(35, Fighter("Goblin").GetHP());
        // The goblin's bar is found by its (0.5, 1) offset from the fighter, and its Bar child
        // scales to 35 / 125 = 0.28.
        var bar = Game.All<HealthBar>().Single(b => b.transform.position == Fighter("Goblin").GetPosition() + new Vector3(.5f, 1f));
        Assert.Equal(35f / 125, bar.transform.Find("Bar").localScale.x, 3);
        Assert.Equal(100, Fighter("Goblin", 1).GetHP());
    }

    [Fact]
    public void AClickDuringTheSwingDoesNotAttackAgain()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        game.StartBattle(2);
        Scene.Set(Fighter("MC").stats, "attack", 200);
        // The later clicks land 0.1 and 0.7 seconds into the swing. The goblin still ends at 35
        // and the turn moved once, to player2, so those clicks did nothing.
        game.Do("call UI_Combat Spell2", "click Goblin(Clone)", "wait 0.1", "click Goblin(Clone)", "wait 0.6", "click Goblin(Clone)", "wait 2");
        Assert.Equal(35, Fighter("Goblin").GetHP());
        Assert.Equal(UI_Combat.State.player2, UI_Combat.state);
    }

    [Fact]
    public void AnEnemyKeepsItsOwnHealthWhateverTheHerosIs()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        // The hero's map health of 40 carries into MC, while the goblin keeps its own 100.
        Player.hp.SetHealth(40);
        game.StartBattle(2);
        Assert.Equal(100, Fighter("Goblin").GetHP());
        Assert.Equal(40, Fighter("MC").GetHP());
    }

    [Fact]
    public void SpellOneHitsBothEnemiesEachThroughItsOwnArmor()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        game.StartBattle(2);
        Scene.Set(Fighter("MC").stats, "attack", 200);
        // Armor 40 leaves 30, so 70 got through; the unarmored goblin is only checked to lose
        // between 70 and 84.
        Scene.Set(Fighter("Goblin").stats, "armor", 40);
        Scene.Set(Fighter("Goblin", 1).stats, "armor", 0);
        game.Do("call UI_Combat Spell1", "click Goblin(Clone)", "wait 2");
        Assert.Equal(30, Fighter("Goblin").GetHP());
        Assert.InRange(Fighter("Goblin", 1).GetHP(), 16, 30);
    }

    [Fact]
    public void ArmorAboveASpellsDamageTakesOnePointAndNeverHeals()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        game.StartBattle(2);
        Scene.Set(Fighter("MC").stats, "attack", 200);
        Scene.Set(Fighter("Bob").stats, "attack", 200);
        // Armor 100 costs exactly one point. At armor 65 the next Spell3 again takes one, 99 to
        // 98, so damage never turns into a heal.
        Scene.Set(Fighter("Goblin").stats, "armor", 100);
        game.Do("call UI_Combat Spell3", "click Goblin(Clone)", "wait 2");
        Assert.Equal(99, Fighter("Goblin").GetHP());
        Scene.Set(Fighter("Goblin").stats, "armor", 65);
        game.Do("call UI_Combat Spell3", "click Goblin(Clone)", "wait 2");
        Assert.Equal(98, Fighter("Goblin").GetHP());
    }

    [Fact]
    public void AnEnemyTurnSlidesToHeroOneAndBack()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        game.StartBattle(1);
        var skeleton = Fighter("Skeleton");
        Assert.True(skeleton.GetPosition().x < -40f);
        game.Do("wait 2");
        Assert.Equal(new Vector3(-40f, -0.2f), skeleton.GetPosition());
        Assert.Contains("enemyAttack", skeleton.GetComponent<Animator>().Told);
    }

    [Fact]
    public void HoveringShowsAFighterOrASpellHintAndLeavingClearsIt()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        game.StartBattle(2);
        Assert.Contains("Information: Goblin | HP: 100/125 | ATT: 25 | DEF: 10 | ARM: 5", game.Do("hover Goblin(Clone)", "look"));
        Assert.Contains("Information: AOE attack", game.Do("hover \"Spell 1\"", "look"));
        Assert.Contains("Information: Ignores armor", game.Do("hover \"Spell 4\"", "look"));
        Assert.DoesNotContain("Information", game.Do("hover", "look"));
        // With the static playerid at 1, Spell 2 shows a different hint, so hints follow the
        // acting hero.
        BattleHandler.playerid = 1;
        Assert.Contains("Information: Strong Damage attack with lower acc", game.Do("hover \"Spell 2\"", "look"));
    }

    [Fact]
    public void TheEndGoesBackToTheMapWithMapMusicAndTheHeroKeepsItsHealth()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        game.StartBattle(2);
        var health = Fighter("MC").GetHealthSystem();
        // Fight casts Spell1 on the first living enemy for at most 40 turns, until the camera
        // leaves InBattle.
        game.Fight();
        Assert.Equal("Map", CameraMovement.GetState());
        // Back on the map, music[1] plays again, every battle object is gone, one battle is
        // counted and the coins stay at 800.
        Assert.True(SoundManager.instance.music[1].isPlaying);
        Assert.False(SoundManager.instance.music[0].isPlaying);
        Assert.Empty(Game.All<CharacterBattle>());
        Assert.Empty(Game.All<HealthBar>());
        Assert.True(GameObject.Find("BattleHandler(Clone)") == null);
        Assert.Same(health, Player.hp);
        Assert.Equal(1, GameManager.battlesFought);
        Assert.Equal(800, Player.coins);
    }

    [Fact]
    public void ADeadFighterPlaysItsDeathAnimationOnItsTurn()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "wait 0.1");
        game.StartBattle(2);
        var goblin = Fighter("Goblin");
        // With 1 HP left, the first goblin dies to Spell2; the #2 suffix then aims Spell1 at the
        // second goblin.
        goblin.GetHealthSystem().SetHealth(1);
        Scene.Set(Fighter("MC").stats, "attack", 200);
        game.Do("call UI_Combat Spell2", "click Goblin(Clone)", "wait 2", "call UI_Combat Spell1", "click Goblin(Clone)#2", "wait 2");
        Assert.Equal("Death", goblin.GetComponent<Animator>().LastTold);
    }

    [Fact]
    public void TheThirdBattleOfAMissionEndsInTownWithTheReward()
    {
        using var game = new Game();
        game.Do("call UI_Menu NewGame", "call \"UI Manager\" OpenMission", "call UI_Mission acceptright", "wait 0.1");
        // Setting the counter to 2 makes this the third battle. Winning it gives City, the town
        // music, 500 more coins, one item and one experience point, and resets the counter.
        GameManager.battlesFought = 2;
        game.StartBattle(2);
        game.Fight();
        Assert.Equal("City", CameraMovement.GetState());
        Assert.True(SoundManager.instance.music[0].isPlaying);
        Assert.Equal(1300, Player.coins);
        Assert.Single(Game.Object("Player").GetComponent<Player>().GetPlayerInventory().GetItemList());
        Assert.Equal(1, GameManager.instance.experience);
        Assert.Equal(0, GameManager.battlesFought);
    }

    [Fact]
    public void HealthStaysWithinItsBoundsAndGrowsWithTheLevel()
    {
        // From 50 of 100, healing 80 stops at 100 and damage 130 stops at 0. AddRatio returns the
        // same instance, with its maximum raised to 140.
        var health = new HealthSystem(50, 100);
        health.Heal(80);
        Assert.Equal("100/100", health.ToString());
        health.Damage(130);
        Assert.True(health.IsDead());
        Assert.Same(health, health.AddRatio(new HealthSystem(0, 8)));
        Assert.Equal("0/140", health.ToString());
    }
}
