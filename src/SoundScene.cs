/*
 * The sound state is cached from SoundManager at start and after ToggleSound. Each frame then
 * activates exactly one of the on and off objects to match it.
 */
using UnityEngine;

public class SoundScene : MonoBehaviour {
	
	public GameObject soundOn;
	public GameObject soundOff;
	
	bool isSoundOn;

	// Use this for initialization
	void Start () 
	{
		isSoundOn = SoundManager.instance.SoundOn;
	}
	
	void ToggleSound()
	{
		isSoundOn = SoundManager.instance.ToggleSound();
	}
	
	// Update is called once per frame
	void Update () 
	{
		SetButtons();
	}
	
	void SetButtons()
	{
		if (isSoundOn)
		{
			soundOn.active = true;
			soundOff.active = false;
		}
		else
		{
			soundOn.active = false;
			soundOff.active = true;
		}
	}
}
