/*
 * Main menu scene controller. Awake restores normal time, loads the stored high score and mute
 * setting into the UI, and GoToGame loads the game scene after a one-second coroutine delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : Manager 
{
	public Text _highScore;

	public GameObject _popUp;

	// Use this for initialization
	void Awake () 
	{
		Time.timeScale = 1;

		_score = PlayerPrefs.GetInt("HIGHSCORE", 0);

		_muteSound = PlayerPrefsX.GetBool("MUTESOUND", false);
		Debug.Log("START MUTE: " + _muteSound);
		
		_soundButton.isOn = !_muteSound;
		InitSound();

		_highScore.text = _score.ToString();
	}
	
	void Start () 
	{

	}

	IEnumerator FakeLoad()
	{
		// Waits in scaled time, which Awake set back to 1.
		yield return new WaitForSeconds(1);
		LoadScene("Game");
	}

	public void GoToGame()
	{
		StartCoroutine("FakeLoad");
	}
	
	public void TogglePopUp()
	{
		_popUp.SetActive(!_popUp.activeInHierarchy);
	}

	void Update () 
	{
	
	}
}
