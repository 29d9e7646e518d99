using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/*
 * @Description: Maintains the BackgroundMusic and SoundEffects. All items can only play if the sound_pref is on.
 * Acts as a singleton
 */

public class SoundManager : MonoBehaviour
{
	#region constants

	/// <summary>
	/// PlayerPrefs stores the flag as 1 for on and 0 for off.
	/// </summary>
	const string soundOnKey = "SoundOn";

	#endregion
	#region Thread-safe singleton pattern

	private static volatile SoundManager _instance;
	private static object _lock = new System.Object();
	private Dictionary<string, AudioClip> audioClipDictionary;
	private Dictionary<string, ArrayList> audioSourceDictionary;

	private AudioListener audioListener;
	private bool _soundOn = true;

	private SoundManager()
	{
	}

	#endregion

	#region properties
	public bool SoundOn {
		get { return _soundOn; }
		set { internalSetSoundOn(value, true); }
	}

	/// <summary>
	/// changePlayerPrefs is false when re-applying a value already read from prefs, to avoid
	/// writing it back.
	/// </summary>
	private void internalSetSoundOn(bool isSoundOn, bool changePlayerPrefs) 
	{
		_soundOn = isSoundOn;

		// set the key
		if (changePlayerPrefs)
		{
			PlayerPrefs.SetInt(soundOnKey, _soundOn ? 1 : 0);
		}
		// update the listener
		// Sound on/off is applied through the global listener volume, muting every source at
		// once, whether or not a camera's listener was found.
		if (_soundOn)
		{
			AudioListener.volume = 1;
		}
		else
		{
			AudioListener.volume = 0;
		}
	}

	public bool ToggleSound()
	{
		// just call internally set
		internalSetSoundOn(!_soundOn, true);
		return _soundOn;
	}

	private void PopulateSoundOn()
	{
		// get thje sound on info
		if (PlayerPrefs.HasKey(soundOnKey))
		{
			// Any nonzero stored value counts as on; without a stored key the default true
			// remains.
			_soundOn = PlayerPrefs.GetInt(soundOnKey) != 0;
		}
	}

	#endregion

	#region singleton implementation
	public static SoundManager instance 
	{
		get 
		{
			// Only the null test is inside no lock, so two threads could both instantiate; the
			// instance is created from the "SoundManager" prefab in Resources.
			if (_instance == null)
			{
				lock (_lock) 
				{
					GameObject singleton = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundManager"), Vector3.zero, Quaternion.identity);
					_instance = singleton.GetComponent<SoundManager>();
					singleton.name = _instance.GetType().ToString();
				}
			}
			return _instance;
		}
	}

	
	#endregion
	
	#region MB functions
	void Awake()
	{  
		// A duplicate manager in a scene destroys itself so the first instance keeps its clip and
		// source caches.
		if (_instance != null && _instance != this) 
		{  
			Destroy(gameObject);  
			return;
		}
		
		if (_instance == null)
		{
			_instance = GetComponent<SoundManager>();
		}
		audioClipDictionary = new Dictionary<string, AudioClip>();
		audioSourceDictionary = new Dictionary<string, ArrayList>();

		// for the initial load let's check prefs for sound on 
		PopulateSoundOn();
	}

	/*
	 * @description needs to use Start instead of Awake since the SoundManager can be initialized anytime from anywhere
	*/
	void Start()
	{
		// Camera.mainCamera returns the camera tagged MainCamera, or null if none.
		Camera camera = Camera.mainCamera;
		if (camera != null)
		{
			audioListener = camera.gameObject.GetComponent<AudioListener>();
			// The camera's AudioListener must exist here, or this throws.
			audioListener.enabled = true;
		}
		else
		{
			DebugUtils.Log("GOT NULL audioListener!!");
		}

		// just pass it in instead of using the raw var cause otherwise it would store it again
		internalSetSoundOn(_soundOn, false);
	}
	#endregion

	#region Public functions

	/*
	 * @description called from NPSoundPlayer.RegisterAudioTrack
	*/
	public void RegisterAudioTrack(string fileName)
	{
		if (fileName == null)
		{
			return;
		}

		// make sure that the 'AudioClip' doesn't already exist in the dictionary
		AudioClip clip = null;

		// A clip already cached is not loaded again; a failed load leaves no entry, so it is
		// retried next time.
		if (audioClipDictionary.ContainsKey(fileName))
		{
			clip = audioClipDictionary[fileName];
		}

		if (clip == null)
		{
			GenerateAudioClip(fileName);
		}		
	}

	private void GenerateAudioClip(string fileName)
	{
		if (fileName == null)
		{
			return;
		}

		string folder = "Sound/";
		// Clips are looked up as Resources/Sound/<fileName>.
		AudioClip clip = (AudioClip)Resources.Load(folder + fileName, typeof(AudioClip));
		if (clip != null)
		{
			audioClipDictionary.Add(fileName, clip);
		}
	}

	private AudioSource GenerateAudioSource(string fileName)
	{
		if (fileName == null)
		{
			return null;
		}

		AudioClip clip = null;
		// Create the gameObject and attach the proper AudioClip
		if (audioClipDictionary.ContainsKey (fileName)) 
		{
			clip = audioClipDictionary [fileName];
		}

		if (clip == null)
		{
			return null;
		}

		// Each playable sound gets its own GameObject named after its file so it is visible in the
		// hierarchy.
		GameObject tempObject = new GameObject("NPSound (" + fileName + ")");

		tempObject.AddComponent (typeof(AudioSource));
		tempObject.audio.clip = clip;
		tempObject.audio.playOnAwake = false;
		
		ArrayList array = null;
		if (audioSourceDictionary.ContainsKey(fileName))
		{
			array = audioSourceDictionary[fileName];
		}

		if (array == null)
		{
			array = new ArrayList();
			audioSourceDictionary[fileName] = array;
		}

		// Every created source object is tracked under its file name for reuse by GetAudioSource.
		array.Add(tempObject);

		return tempObject.audio;
	}

	/*
	 * @description plays the sound given a filename, returns the AudioSource in case
	 * caller wants to do something else with it (like play a dependant sound)
	*/
	public AudioSource Play(string fileName, GameObject objectThatRegisteredTheSounds, GameObject objectThatWillPlay)
	{
		// make sure we have a fileName passed in
		if (fileName == null)
		{
			DebugUtils.LogError("ERROR! Trying to play a null sound!");
			return null;
		}

		// fetch the NPSoundPlayer from the registrar object
		NPSoundPlayer registrarPlayer = objectThatRegisteredTheSounds.GetComponent<NPSoundPlayer>();
		if(registrarPlayer == null)
		{
			DebugUtils.LogError("ERROR! The object that was passed in as the registrar did not have an NPSoundPlayer!");
			return null;
		}
		
		// this is the NPSound.cs object
		NPSound sound = registrarPlayer.GetSound(fileName);
		if (sound == null)
		{
			return null;
		}
		
		AudioSource audioSource = null;
		
		// try to get the AudioSource from the object that will play it
		registrarPlayer = objectThatWillPlay.GetComponent<NPSoundPlayer>();
		if (registrarPlayer == null)
		{
			// The playing object gets an NPSoundPlayer on demand so its slot can be stored.
			registrarPlayer = (NPSoundPlayer)objectThatWillPlay.AddComponent("NPSoundPlayer");
		}
		else
		{
			// if we already have a slot then check and see if it is still playing..
			if (registrarPlayer.audioSourceDictionary.ContainsKey(fileName))
			{
				audioSource = registrarPlayer.audioSourceDictionary[fileName];

				// if its already playing then bail because we never want to stack up the same sound over and over
				if (audioSource != null && audioSource.isPlaying)
				{
					return null;
				}
			}

		}
		
		if (audioSource == null)
		{
			// grab the audio source
			audioSource = GetAudioSource(fileName);
			if (audioSource == null)
			{
				return null;
			}
			
			// use the audio sound to set some params on the sound
			UpdateSoundAttributes(audioSource, sound);

			// store it
			registrarPlayer.AddAudioSource(fileName, audioSource);
		}

		// play it
		audioSource.Play();
		
		// return it for other usage
		return audioSource;
	}

	/*
	 * @description just see the LongDescrptionSignature for an explanation
	*/
	public AudioSource Play(string fileName, GameObject sender)
	{
		// Same object both registered the sound and plays it.
		return Play(fileName, sender, sender);
	}

	public AudioSource PlayRandom(string groupName, GameObject objectToPlay)
	{
		return PlayRandom(groupName, objectToPlay, objectToPlay);
	}

	public AudioSource PlayRandom(string groupName, GameObject objectThatRegisteredTheSounds, GameObject objectThatWillPlay)
	{
		// no fileName will be generated here
		string fileName = null;

		return PlayRandom(groupName, null, out fileName, objectThatRegisteredTheSounds, objectThatWillPlay);
	}

	/*
	 * @description plays a random sound within the groupName. Optional is the fileNameToExclude which allows to not play that same sound twice in a row
	*/
	public AudioSource PlayRandom(string groupName, string fileNameToExclude, out string fileNameSelectedToPlay, GameObject objectThatRegisteredTheSounds, GameObject objectThatWillPlay)
	{
		// fetch the NPSoundPlayer from the registrar object
		NPSoundPlayer registrarPlayer = objectThatRegisteredTheSounds.GetComponent<NPSoundPlayer>();
		if(registrarPlayer == null)
		{
			DebugUtils.LogError("ERROR! The object that was passed in as the registrar did not have an NPSoundPlayer!");
			fileNameSelectedToPlay = null;
			return null;
		}

		// get a randomly generated fileName of the randomly selectable sound
		string fileName = registrarPlayer.SelectRandomSound(groupName);

		// if found then play it
		if (fileName != null && fileName != fileNameToExclude)
		{
			fileNameSelectedToPlay = fileName;
			return Play(fileName, objectThatRegisteredTheSounds, objectThatWillPlay);
		}

		fileNameSelectedToPlay = null;
		return null;
	}

    #endregion

    #region private functions

		private AudioSource GetAudioSource(string fileName)
		{
		ArrayList array = null;
		if (audioSourceDictionary.ContainsKey(fileName))
		{
			array = audioSourceDictionary[fileName];
		}
		
		if (array == null)
		{
			array = new ArrayList();
			audioSourceDictionary[fileName] = array;
		}
		
		
		// The loop below leaves returnSource null, so a new source is always generated.
		int count = array.Count;
		AudioSource returnSource = null;
		
		for (int i = 0; i < count; i++)
		{
			returnSource = null;
		}
		
		if (returnSource != null)
		{
			// NOTE: if it is on the array then it is valid
			GameObject returnObject = returnSource.gameObject;
			NPSoundPlayer player = returnObject.GetComponent<NPSoundPlayer>();
			if (player != null)
			{
				// to pull it off the 'stack', right now this just makes it null, needs to be removed from the list
				// this will be done when it is recycled
				player.audioSourceDictionary[fileName] = null;
				
				RecycleAudioSource(returnSource);
			}
		}
		else
		{
			// doesn't exist, create a new one
			returnSource = GenerateAudioSource(fileName);

		}
			
		return returnSource;
    }

    private void UpdateSoundAttributes(AudioSource audioSource, NPSound npSound)
    {
        audioSource.loop = npSound.loop;
        audioSource.volume = npSound.volume;
        audioSource.spread = npSound.spread;
        audioSource.panLevel = npSound.panLevel;
        audioSource.minDistance = npSound.minDistance;
        audioSource.dopplerLevel = npSound.dopplerLevel;
        audioSource.priority = npSound.priority;
        audioSource.pitch = npSound.pitch;
    }

    #endregion
	
	/*
	 * @description gets called on level load so that there is no overlap on sounds from previous levels or screens
	*/
	public void RecycleSounds(GameObject go)
	{
		NPSoundPlayer player = go.GetComponent<NPSoundPlayer>();
		if (player == null)
		{
			return;
		}

		Dictionary<string, AudioSource> dict = player.audioSourceDictionary;

		foreach (AudioSource audioSource in dict.Values)
		{
			RecycleAudioSource(audioSource);
		}

		// Values cannot be removed during enumeration, so the dictionary is cleared after the
		// loop.
		dict.Clear();
	}

	/*
	 * @description after a sound stops playing then we move the AudioSource object as a child of this one, so we don't have extranious objects all over
	*/
	public void RecycleAudioSource(AudioSource audioSource)
	{
		// Reparenting under the manager keeps idle sources together; the source itself is not
		// stopped.
		audioSource.gameObject.transform.parent = gameObject.transform;
	}
}
