/*
 * Drives the game through Program.Command as a player would, and asserts on the returned screen
 * line and at times on scene objects, PlayerPrefs or captured console output. Each test calls
 * Program.Start, whose scene load destroys the previous test's objects. PlayerPrefs and Time carry
 * over between tests, so several tests set MUTESOUND or HIGHSCORE first. Game, WhenInMouth and
 * Taps chain commands to reach a running game, a sacrifice in the mouth or a run of screen taps.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	static string Run(params string[] commands)
	{
		string screen = null;
		foreach (string command in commands)
			screen = Program.Command(command);
		return screen;
	}

	static string Game()
	{
		// Unmuted so that sounds play; GoToGame loads the game one second later, as the next test
		// shows, so "wait 1" reaches it.
		PlayerPrefs.SetInt("MUTESOUND", 0);
		Program.Start();
		return Run("GoToGame", "wait 1");
	}

	/// <summary>
	/// Reads sacrifices straight from the scene in spawn order, since each new object is added at
	/// the end of Engine._scene, so Last is the newest.
	/// </summary>
	static Sacrifice[] Sacrifices() => Engine._scene.Select(g => g.GetComponent<Sacrifice>()).OfType<Sacrifice>().ToArray();

	/// <summary>
	/// Runs frames until a sacrifice is in the mouth and fails after 500 frames (10 s), then sets
	/// the newest sacrifice's Type so the outcome of the command is known.
	/// </summary>
	static string WhenInMouth(TYPE type, string command = "PressedScreen")
	{
		for (int frame = 0; !GameManager._instance._enemyInMouth; frame++)
		{
			Assert.True(frame < 500);
			Engine.Frame();
		}
		Sacrifices().Last().Type = type;
		return Run(command);
	}

	/// <summary>
	/// Each tap is its own Command, so each gets its own frame; only the last screen is returned.
	/// </summary>
	static string Taps(int count) => Run(Enumerable.Repeat("PressedScreen", count).ToArray());

	[Fact]
	public void MenuShowsSavedHighScoreAndSound()
	{
		PlayerPrefs.SetInt("HIGHSCORE", 7);
		PlayerPrefs.SetInt("MUTESOUND", 1);
		Assert.Contains("HighScore 7", Program.Start());
		Assert.True(Program._manager._music.mute && !Program._manager._soundButton.isOn);
	}

	[Fact]
	public void GoToGameLoadsOneSecondLater()
	{
		Program.Start();
		Assert.Contains("MainMenu", Run("GoToGame", "wait 0.9"));
		Assert.Contains("GameManager", Run("wait 0.1"));
	}

	[Fact]
	public void TogglePopUpOpensAndCloses()
	{
		Program.Start();
		Assert.Contains("PopUp", Run("TogglePopUp"));
		Assert.DoesNotContain("PopUp", Run("TogglePopUp"));
	}

	[Fact]
	public void MuteSoundIsSavedAndReachesTheGame()
	{
		PlayerPrefs.SetInt("MUTESOUND", 0);
		Program.Start();
		Run("MuteSound", "GoToGame", "wait 1");
		GameManager game = GameManager._instance;
		Assert.Equal(1, PlayerPrefs.GetInt("MUTESOUND", 0));
		Assert.True(game._music.mute && game._sfx2.mute);
		Run("MuteSound");
		Assert.False(game._sfx.mute || game._sfx2.mute);
	}

	[Fact]
	public void SacrificesSpawnEveryThreeSecondsAndFlyPast()
	{
		Assert.Contains("at -9.9", Game());
		Sacrifice first = Sacrifices().Single();
		Assert.Equal(first.gameObject.name.ToUpper(), first.Type.ToString());
		Run("wait 2.9");
		Assert.Single(Sacrifices());
		Run("wait 0.2");
		Assert.Equal(2, Sacrifices().Length);
		for (int i = 0; i < 9; i++)
			WhenInMouth(TYPE.TOURIST, "wait 2");
		// A destroyed object compares equal to null through Object's == operator.
		Assert.True(first == null);
	}

	[Fact]
	public void TapEatsWhatIsInTheMouth()
	{
		// Console is redirected so that the "sound:" lines that AudioSource.Play writes through
		// Debug.Log can be checked.
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Game();
		Assert.EndsWith("God open, GameManager, Spawn, Score 2, PauseButton, Life1, Life2, Life3, SoundButton, ", WhenInMouth(TYPE.FATTY));
		Assert.Contains("sound: scream", output.ToString());
		Assert.Contains("God idle", Run("wait 0.2"));
		Assert.EndsWith("Score 2, PauseButton, Life1, Life2, SoundButton, ", WhenInMouth(TYPE.TOURIST));
	}

	[Fact]
	public void MissesCostALife()
	{
		Game();
		Assert.DoesNotContain("Life3", Taps(1));
		Assert.DoesNotContain("Life2", WhenInMouth(TYPE.SKINNY, "wait 2"));
		Assert.Contains("Life1", WhenInMouth(TYPE.TOURIST, "wait 2"));
	}

	[Fact]
	public void DifficultyRisesWithTheScore()
	{
		Game();
		while (!WhenInMouth(TYPE.FATTY).Contains("Score 10"))
		{
		}
		Run("wait 1");
		Assert.True(Sacrifices().Last().transform.position.x > -5);
		while (!WhenInMouth(TYPE.FATTY).Contains("Score 40"))
		{
		}
		Sacrifice last = Sacrifices().Last();
		Run("wait 1.9");
		Assert.Same(last, Sacrifices().Last());
		Run("wait 0.1");
		Assert.NotSame(last, Sacrifices().Last());
	}

	[Fact]
	public void GameOverShowsTheScoresAndKeepsTheHighest()
	{
		PlayerPrefs.SetInt("HIGHSCORE", 1);
		Game();
		WhenInMouth(TYPE.FATTY);
		Assert.Contains("GameOverMenu, FinalScore 2, HighScore 2", Taps(3));
		// After game over, a tap and three seconds leave the screen as it was.
		Assert.Equal(Run("wait 0"), Run("PressedScreen", "wait 3"));
		Run("Restart", "wait 0");
		Assert.Contains("FinalScore 0, HighScore 2", Taps(3));
	}

	[Fact]
	public void PauseStopsTheGame()
	{
		Game();
		string paused = Run("GoToPause", "PressedScreen");
		Assert.Contains("PauseMenu, PauseButton, Life1, Life2, Life3", paused);
		Assert.Equal(paused, Run("wait 1"));
		Assert.Contains("at -9.8", Run("Resume"));
		Taps(3);
		Assert.DoesNotContain("PauseMenu", Run("GoToPause"));
	}

	[Fact]
	public void RestartAndQuitLoadTheirScenes()
	{
		Game();
		Assert.Contains("Life3", Run("PressedScreen", "Restart", "wait 0"));
		Assert.Contains("MainMenu, HighScore", Run("Quit", "wait 0"));
	}
}
