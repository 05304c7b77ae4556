/*
 * Runs one round of play. It spawns sacrifice prefabs on a repeating timer, tracks score, lives
 * and a difficulty level, and drives the pause and game-over screens. Start sets the timing and
 * sound, subscribes to Sacrifice.OnMouthEvent so _enemyInMouth follows what is in the mouth, and
 * begins the Spawn loop. A screen tap either broadcasts Eat to the spawned children or costs a
 * life. Score changes can restart the spawn loop with a new kick power and interval, and both
 * pause and game over freeze time through Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : Manager 
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static GameManager _instance;
	
	public GameObject _spawn;
	public Text _scoreText;
	/// <summary>
	/// Written by the OnMouthEvent handler; PressedScreen reads it to choose between eating and
	/// losing a life.
	/// </summary>
	public bool _enemyInMouth;

    public GameObject _pauseMenu;
	public GameObject _gameOverMenu;
	public GameObject _pauseButton;
	bool _isPaused;

	public Canvas _canvas;
	public Text _highScore;
	public Text _finalScore;

	int _scoreValue;
	int _lifes;
	int _kickPower;
	float _delay;

	int _actualLevel;
	int _previousLevel;

	/// <summary>
	/// Life icons indexed by the remaining life count, so the array needs at least as many entries
	/// as the starting lives (3).
	/// </summary>
	public GameObject[] _lives;

	// Use this for initialization
	void Awake () 
	{
		if(_instance == null)
		{
			_instance = this;
		}
	}
	void Start () 
	{
		// Time.timeScale persists across scene loads, so a restart from the frozen game-over
		// screen would otherwise stay paused.
		Time.timeScale = 1;

		_lifes = 3;
		_kickPower = 200 * 10;
		_delay = 3f;

		_muteSound = PlayerPrefsX.GetBool("MUTESOUND", false);

		_soundButton.isOn = !_muteSound;
		InitSound();

		Sacrifice.OnMouthEvent += EnemyInMouth;

		// The first spawn happens at once (zero start delay), then one every _delay seconds.
		InvokeRepeating("Spawn", 0, _delay);
	}

	void EnemyInMouth(bool state)
	{
		_enemyInMouth = state;
	}

	public void UpdatePoints(int points)
	{
		_scoreValue += points;

		UpdateDifficulty();

		_scoreText.text = _scoreValue.ToString();
	}

	/// <summary>
	/// Each check needs the previous level, so levels advance in order, but the checks run in
	/// sequence and one big score jump can pass several at once: going from 5 to 25 moves level 0
	/// to 2 and leaves kick 4000 with delay 3.
	/// </summary>
	void UpdateDifficulty()
	{
		if(_scoreValue >= 10 && _actualLevel == 0)
		{
			Debug.Log("AAS");
			RespecSpawn(200 * 15, 3);
			_actualLevel++;
		}
		if(_scoreValue >= 20 && _actualLevel == 1)
		{
			RespecSpawn(200 * 20, 3);
			_actualLevel++;
		}
		if(_scoreValue >= 30 && _actualLevel == 2)
		{
			RespecSpawn(200 * 30, 3);
			_actualLevel++;
		}
		if(_scoreValue >= 40 && _actualLevel == 3)
		{
			RespecSpawn(200 * 15, 2);
			_actualLevel++;
		}
		if(_scoreValue >= 50 && _actualLevel == 4)
		{
			RespecSpawn(200 * 25, 2);
			_actualLevel++;
		}
	}

	void RespecSpawn(int kickPower, float delay)
	{
		// Stops the running Spawn repetition first so two spawn loops never overlap.
		CancelInvoke();

		_kickPower = kickPower;
		_delay = delay;

		InvokeRepeating("Spawn", 0, _delay);
	}

	void Spawn()
	{
		GameObject obj;
		// Yields 0 to 2 (max exclusive); type 0 has two prefab variants (Sacrifice_0_0,
		// Sacrifice_0_1), the others one each.
		int type = Random.Range(0,3);

		if(type == 0)
		{
			int i = Random.Range(0,2);
			obj = Instantiate(Resources.Load("Prefabs/Sacrifice_"+type+"_"+i)) as GameObject;
		}
		else
		{
			obj = Instantiate(Resources.Load("Prefabs/Sacrifice_"+type)) as GameObject;
		}
        obj.GetComponent<Sacrifice>().Type = (TYPE)type;
        // Parenting under _spawn matters because PressedScreen reaches sacrifices by broadcasting
        // Eat through _spawn's children.
        obj.transform.SetParent(_spawn.transform, false);
		obj.transform.position = _spawn.transform.position;
		obj.GetComponent<Sacrifice>().KickOut(_kickPower);
	}

	public void DecrementLifes()
	{
		// Decrementing before indexing hides icons 2, 1, then 0 for the three lives.
		_lifes--;
		_lives[_lifes].SetActive(false);
		if(_lifes > 0)
		{
			Debug.Log("UpdatesLives");
		}
		else
		{
			GoToGameOver();
		}
	}

	public void UpdateLives()
	{
	}

	public void PressedScreen()
	{
		// Also blocks taps after game over, which sets _isPaused too.
		if(_isPaused)
			return;

		HardCodedAnimatorUI._instance.HardAnimate();
		HardCodedAudioManager._instance.SwapClips(SFX.EAT);
		
		_sfx.Play();

		if(!_enemyInMouth)
		{
			DecrementLifes();
		}
		else
		{
            _spawn.BroadcastMessage("Eat");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void GoToPause()
	{
		// Once game over shows, pausing is refused so the round cannot be resumed.
		if(_gameOverMenu.activeInHierarchy)
			return;
		
		if(!_isPaused)
		{
			_isPaused = true;
			Time.timeScale = 0;
			_pauseMenu.SetActive(_isPaused);
		}
		else
		{
			Resume();
		}
	}

	public void Resume()
	{
		_isPaused = false;
		Time.timeScale = 1;
		_pauseMenu.SetActive(_isPaused);
	}

	public void Restart()
	{
		LoadScene("Game");
	}

	public void Quit()
	{
		LoadScene("MainMenu");
	}

	public void GoToGameOver()
	{
		_isPaused = true;
		Time.timeScale = 0;
		_pauseButton.SetActive(false);
		_gameOverMenu.SetActive(true);

		int highScore = PlayerPrefs.GetInt("HIGHSCORE", 0);
		
		_finalScore.text = _scoreValue.ToString();

        // Saved only when strictly beaten; a tie shows the stored value, which is the same number.
        if(_scoreValue > highScore)
        {
            PlayerPrefs.SetInt("HIGHSCORE", _scoreValue);
			_highScore.text = _scoreValue.ToString();
        }
        else
        {
			_highScore.text = highScore.ToString();
        }
	}
}
