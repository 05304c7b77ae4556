// The start: builds the scenes and prefabs, runs frames, reads typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Program
{
	/// <summary>
	/// Set by Build on every scene load; Command sends button names to it and reads its sound
	/// toggle.
	/// </summary>
	public static Manager _manager;

	/// <summary>
	/// Answers each input line with a new screen until input ends, then writes PlayerPrefs so the
	/// high score and mute setting last to the next run.
	/// </summary>
	static void Main()
	{
		Console.WriteLine(Start());
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(Command(line));
		PlayerPrefs.Save();
	}

	public static string Start()
	{
		// LoadScene only records the name; the next Frame destroys the old scene and calls Build,
		// and the Frame that ends "wait 0" runs Awake and Start.
		SceneManager._build = Build;
		Resources._prefabs["Prefabs/Sacrifice_0_0"] = Resources._prefabs["Prefabs/Sacrifice_0_1"] = () => Sacrifice("Tourist");
		Resources._prefabs["Prefabs/Sacrifice_1"] = () => Sacrifice("Skinny");
		Resources._prefabs["Prefabs/Sacrifice_2"] = () => Sacrifice("Fatty");
		SceneManager.LoadScene("MainMenu");
		Engine.Frame();
		return Command("wait 0");
	}

	public static string Command(string line)
	{
		// Padding with spaces makes only whole names match: " Go " is not in the list.
		string buttons = _manager is MainMenu ? " GoToGame TogglePopUp MuteSound " : " PressedScreen GoToPause Resume Restart Quit MuteSound ";
		if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), out float seconds))
		{
			// A frame is 0.02 s, so "wait 0.9" runs 45 frames, plus the one after the branch; the
			// count does not change with Time.timeScale.
			for (int i = 0; i < seconds * 50; i++)
				Engine.Frame();
		}
		else if (!buttons.Contains(" " + line + " "))
			return "unknown: " + line;
		else
		{
			if (line != "PressedScreen")
				_manager.Send("PlaySound");
			// The toggle is flipped before MuteSound is sent, so the handler reads the new isOn
			// value.
			if (line == "MuteSound")
				_manager._soundButton.isOn = !_manager._soundButton.isOn;
			_manager.Send(line);
		}
		Engine.Frame();
		// Each active object gives its name plus any text, texture name or x to one decimal, then
		// ", "; x = -9.92 gives "Tourist at -9.9".
		return string.Concat(Engine._scene.Where(g => g.activeInHierarchy).Select(g => $"{g.name} {g.GetComponent<Text>()?.text}{g.GetComponent<RawImage>()?.texture.name}{g.GetComponent<Rigidbody2D>()?.transform.position.x.ToString("at 0.0;at -0.0")}".Trim() + ", "));
	}

	static GameObject Add(string name, bool active = true, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		g.SetActive(active);
		g.transform.SetParent(parent?.transform, false);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Add(name, true, parent).AddComponent<T>();

	static void Build(string scene)
	{
		if (scene == "MainMenu")
		{
			MainMenu menu = Add<MainMenu>("MainMenu");
			menu._highScore = Add<Text>("HighScore");
			menu._popUp = Add("PopUp", false);
			menu._sfx = menu.gameObject.AddComponent<AudioSource>();
			menu._sfx.clip = new AudioClip { name = "click" };
			_manager = menu;
		}
		else
		{
			HardCodedAudioManager audio = Add<HardCodedAudioManager>("AudioManager");
			audio._buttonClick = new AudioClip { name = "click" };
			audio._godEat = new AudioClip { name = "eat" };
			audio._scream = new AudioClip { name = "scream" };

			HardCodedAnimatorUI god = Add<HardCodedAnimatorUI>("God");
			god.gameObject.tag = "GOD";
			Collider2D mouth = god.gameObject.AddComponent<Collider2D>();
			// A 1 by 1 sacrifice overlaps this 3 by 3 mouth while the centres are less than (3 +
			// 1) / 2 = 2 apart on each axis.
			mouth.size = new Vector3(3, 3);
			mouth.isTrigger = true;
			// The art is missing: blank placeholder textures.
			god._sprites = new[] { "idle", "open", "shut" }.Select(art => new Sprite { texture = new Texture { name = art } }).ToArray();
			god._image = god.gameObject.AddComponent<RawImage>();
			god._image.texture = god._sprites[0].texture;

			GameManager game = Add<GameManager>("GameManager");
			game._spawn = Add("Spawn");
			game._spawn.transform.position = new Vector3(-10, 0);
			game._scoreText = Add<Text>("Score");
			game._scoreText.text = "0";
			game._pauseMenu = Add("PauseMenu", false);
			game._gameOverMenu = Add("GameOverMenu", false);
			// Parented to GameOverMenu, so both stay hidden until that menu is set active.
			game._finalScore = Add<Text>("FinalScore", game._gameOverMenu);
			game._highScore = Add<Text>("HighScore", game._gameOverMenu);
			game._pauseButton = Add("PauseButton");
			game._lives = new[] { "Life1", "Life2", "Life3" }.Select(life => Add(life)).ToArray();
			// GameManager and the audio manager share the same AudioSources, so muting one side
			// mutes the other.
			game._sfx = audio._source = audio.gameObject.AddComponent<AudioSource>();
			game._sfx2 = audio._sourceLayer = audio.gameObject.AddComponent<AudioSource>();
			_manager = game;
		}
		_manager._soundButton = Add<Toggle>("SoundButton");
		_manager._music = _manager.gameObject.AddComponent<AudioSource>();
	}

	static GameObject Sacrifice(string name)
	{
		Sacrifice sacrifice = Add<Sacrifice>(name);
		sacrifice._multiplier = 1;
		sacrifice.gameObject.AddComponent<Rigidbody2D>().mass = 10;
		sacrifice.gameObject.AddComponent<Collider2D>().size = new Vector3(1, 1);
		return sacrifice.gameObject;
	}
}
