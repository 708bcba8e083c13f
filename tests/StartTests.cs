/*
 * Checks the intro screen, its options, instructions and pause panels, and that quitting from
 * either menu closes the session and writes a save file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMainMenuAndWithNoSaveTheInstructions()
    {
        using var game = new Game();
        string screen = game.Do("look");
        Assert.Contains("view: Intro", screen);
        // With no save file, the instructions panel opens beside the menu.
        Assert.Contains("panels: UI_Menu, UI_Instructions", screen);
        Assert.Equal(GameManager.State.tutorial, GameManager.state);
        Assert.Equal(new Vector3(-229.55f, -75.47f, -10f), Camera.main.transform.position);
    }

    [Fact]
    public void OptionsSetTheVolumeAndQualityAndReturn()
    {
        using var game = new Game();
        Assert.Contains("UI_Options", game.Do("call UI_Menu Options", "look"));
        game.Do("call UI_Options SetVolume 0.5", "call UI_Options SetQuality 2");
        Game.Object("UI_Options").GetComponent<UI_Options>().mixer.GetFloat("volume", out float volume);
        // A volume of 0.5 reaches the mixer as about -6.02, which is 20·log10(0.5) decibels.
        Assert.Equal(-6.02f, volume, 2);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.DoesNotContain("UI_Options", game.Do("call UI_Options Return", "look"));
    }

    [Fact]
    public void InstructionsReturnClosesThePanel()
    {
        using var game = new Game();
        // After Return only UI_Menu is listed; the newline stops a longer panel list from
        // matching.
        Assert.Contains("panels: UI_Menu\n", game.Do("call UI_Instructions Return", "look").Replace("\r", ""));
    }

    [Fact]
    public void PauseMenuOpensShowsInstructionsResumesAndQuitSaves()
    {
        using var game = new Game();
        game.Do("key Escape");
        Assert.True(Game.Object("UI_Escape").activeSelf);
        // Instructions shows the Image and Back objects, and Back hides both again.
        game.Do("call UI_Escape Instructions");
        Assert.NotNull(GameObject.Find("Image"));
        Assert.NotNull(GameObject.Find("Back"));
        game.Do("call UI_Escape Back");
        Assert.Null(GameObject.Find("Image"));
        Assert.Null(GameObject.Find("Back"));
        Assert.DoesNotContain("UI_Escape", game.Do("call UI_Escape Resume", "look"));
        // Quit needs the pause panel open again, so Escape comes first.
        game.Do("key Escape", "call UI_Escape Quit", "look");
        Assert.True(game.session.Closed);
        Assert.True(File.Exists(game.SavePath));
    }

    [Fact]
    public void MainMenuQuitEndsTheGameAndSaves()
    {
        using var game = new Game();
        game.Do("call UI_Menu Quit");
        Assert.True(game.session.Closed);
        Assert.True(File.Exists(game.SavePath));
    }
}
