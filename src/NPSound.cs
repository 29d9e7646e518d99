/*
 * Describes one clip and its playback settings, and registers itself with the NPSoundPlayer on its
 * GameObject, adding one if absent. Start registers the track, enters it for random selection when
 * randomlySelectThisSound is set, and plays it through SoundManager when playOnAwake is on.
 */
using UnityEngine;
using DallaVo;

public class NPSound : MonoBehaviour 
{		

    public float volume = 1.0f;
    public float pitch = 1.0f;
    public string fileName;
	public bool loop;
    public int priority = 128;
    public float dopplerLevel;
    public float minDistance = 200;
    public float maxDistance = 300;
    public float panLevel = 1.0f;
    public float spread = 1.0f;
    public AudioRolloffMode audioRolloffMode = AudioRolloffMode.Linear;
    public string groupName = "Default_NPSound_Group";
	public bool playOnAwake;
	public bool randomlySelectThisSound;
	
	bool registered;
	NPSoundPlayer npSoundPlayer;
	
	void Start()
	{
		// Captured before RegisterAudioTrack sets registered, so a track already registered by a
		// direct call is not entered for random selection again.
		bool firstRegistration = !registered;
		
		RegisterAudioTrack();
		
		if(randomlySelectThisSound && firstRegistration)
		{
			RegisterRandomSound();
		}
		
		if(playOnAwake)
		{
			SoundManager.instance.Play(fileName, gameObject);
		}		
	}
	
	void RegisterRandomSound()
	{
		GetNPSoundPlayer();
		npSoundPlayer.RegisterRandomSound();	
	}
	
	public void RegisterAudioTrack()
	{
		if(registered) 
			return;
		
		// A null fileName leaves registered false, so a later call can still register once
		// fileName is set.
		if(fileName == null)
			return;
		
		if(groupName == null || groupName.Length == 0)
			groupName = "Default_NPSound_Group";
		
		GetNPSoundPlayer();
		
		npSoundPlayer.RegisterAudioTrack(this);
		registered = true;
	}
	
	NPSoundPlayer GetNPSoundPlayer()
	{
		if(npSoundPlayer != null)
		{
			return npSoundPlayer;
		}
		
		npSoundPlayer = gameObject.GetComponent<NPSoundPlayer>();
		
		if(npSoundPlayer == null)
		{
			npSoundPlayer = (NPSoundPlayer) gameObject.AddComponent("NPSoundPlayer");
		}
		
		return npSoundPlayer;
	}
}
