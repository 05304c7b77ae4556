/*
 * Holds three clips and two audio sources: SwapClips assigns a clip and HardPlay plays a source.
 * Scream uses _sourceLayer, while click and eat share _source, so a caller must swap before
 * playing and the last swap decides what _source plays.
 */
using UnityEngine;

public class HardCodedAudioManager : MonoBehaviour 
{
	public static HardCodedAudioManager _instance;
	
	public AudioClip _buttonClick;
	public AudioClip _godEat;
	public AudioClip _scream;
	public AudioSource _source;
	public AudioSource _sourceLayer;

	// Use this for initialization
	void Start () 
	{
		if(_instance == null)
		{
			_instance = this;
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SwapClips(SFX type)
	{
		// Any SFX value not listed changes nothing.
		switch(type)
		{
			case SFX.CLICK:
				_source.clip = _buttonClick;
				break;
			case SFX.SCREAM:
				_sourceLayer.clip = _scream;
				break;
			case SFX.EAT:
                _source.clip = _godEat;
				break;
		}
	}

	public void HardPlay(SFX type)
	{
		if(type == SFX.SCREAM)
		{
			_sourceLayer.Play();
		}
		else
		{
			_source.Play();
		}
	}
}
