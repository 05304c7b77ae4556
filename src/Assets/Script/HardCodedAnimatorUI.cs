/*
 * Plays a short mouth animation on a RawImage: sprite 1, then sprite 2, each held 0.1 seconds,
 * then back to sprite 0. _isBetweenAnimations stays set for the whole sequence, so calls to
 * HardAnimate during those 0.2 seconds are ignored instead of stacking.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HardCodedAnimatorUI : MonoBehaviour 
{
	public static HardCodedAnimatorUI _instance;

	bool _isBetweenAnimations;

	public Sprite[] _sprites;
	public RawImage _image;

	public void HardAnimate()
	{
		if(!_isBetweenAnimations)
		{
			_isBetweenAnimations = true;
			StartCoroutine("SwapSprites");
		}
	}

	IEnumerator SwapSprites()
	{
		_image.texture = _sprites[1].texture;
		yield return new WaitForSeconds(0.1f);
		_image.texture = _sprites[2].texture;
		yield return new WaitForSeconds(0.1f);
		_image.texture = _sprites[0].texture;

		_isBetweenAnimations = false;
	}

	// Use this for initialization
	void Start () 
	{
		if(_instance == null)
		{
			_instance = this;
		}

		_isBetweenAnimations = false;
	}

	void Update () 
	{
	
	}
}
