using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-object sound registry: owns the NPSound entries, one AudioSource slot per file name, and the
/// random groups read by SelectRandomSound.
/// </summary>
public class NPSoundPlayer : MonoBehaviour
{
	#region vars

	private const string randomSoundsLeftToPlayKey = "randomSoundsLeftToPlayKey";
	private const string randomSoundsKey = "randomSoundsKey";

	// store the file name as the key, then access the NPSound object through the value if it exists
	// this way we can check to see if it exists in the dictionary if we need to quickly via the file name
	public  Dictionary<string, NPSound> npSoundDictionary;
	public  Dictionary<string, AudioSource> audioSourceDictionary;
	/// <summary>
	/// Outer key is the group name; inner dictionary always holds exactly the two entries under
	/// randomSoundsKey and randomSoundsLeftToPlayKey.
	/// </summary>
	public  Dictionary<string, Dictionary<string, ArrayList>> randomDictionary;

	/// <summary>
	/// Guards PopulateRandomSounds so a group's sounds are not added twice and play-on-awake
	/// randoms fire once.
	/// </summary>
	private bool populatedRandomSounds;

	#endregion

	#region MB functions

	void Awake()
	{
		npSoundDictionary = new Dictionary<string, NPSound>();
		audioSourceDictionary = new Dictionary<string, AudioSource>();
		randomDictionary = new Dictionary<string, Dictionary<string, ArrayList>>();
	}
	#endregion

	#region setup functions

	/*
	 * @description stores the sound and tells SoundManager to load up its clip and save it
	*/
	public void RegisterAudioTrack(NPSound npSound)
	{
		// A null file name cannot be a dictionary key, so such sounds are ignored.
		if (npSound.fileName == null)
		{
			return;
		}

		// The first registration of a file name wins; later NPSounds with the same name are
		// neither stored nor loaded again.
		if (!npSoundDictionary.ContainsKey(npSound.fileName))
		{
			npSoundDictionary.Add(npSound.fileName, npSound);
			SoundManager.instance.RegisterAudioTrack(npSound.fileName);
		}
	}

	/*
	 * @description registers the random sounds of this object
	*/
	public void RegisterRandomSound()
	{
		PopulateRandomSounds();
	}

	/*
	 * NOTES:
	 * the 'randomDictionary' is a dictionary whose value is another dictionary
	 * the inner dictionary has 2 key value pairs, in one the existing sounds are stored
	 * while the other one holds the sounds left to be played on a random pass. 
	*/

	/*
	 * @description called visa RegisterRandomSound and registers itself and any random sounds it has
	*/
	private void PopulateRandomSounds()
	{
		// if we've already populated this then just return
		if (populatedRandomSounds)
		{
			return;
		}

		// holds the group names of the random sounds that need to play
		Dictionary<string, string> randomsToPlayInitially = new Dictionary<string, string>();

		// get all the sounds
		NPSound[] sounds = gameObject.GetComponents<NPSound>();

		// populate the random sounds
		int count = sounds.Length;
		for (int i = 0; i < count; i++)
		{
			// get the sound
			NPSound sound = sounds[i];

			// need to make sure that it is registered since SoundManager will fetch the audioClip and store it for fast use later
			// there's really no reason to fetch the audioClip more than once
			sound.RegisterAudioTrack();

			// if it is randomly selected sound then store it
			if (sound.randomlySelectThisSound)
			{
				// Returns the group's full-set list, creating both lists on first use of the group
				// name.
				ArrayList array = CreateRandomDictionaryEntry(sound.groupName);

				// add the sound to the array
				array.Add(sound);

				// if has play on awake then we need to play it
				if (sound.playOnAwake)
				{
					// Keyed by group so a group with several play-on-awake sounds plays only one
					// random pick, not one per sound.
					randomsToPlayInitially[sound.groupName] = sound.groupName;
				}

				// set the sound so it doesn't play automatically
				sound.playOnAwake = false;
			}
		}

		// Set before the initial plays, because Play on this object can reach back into the
		// registry.
		populatedRandomSounds = true;

		// process the randoms
		if (randomsToPlayInitially.Count > 0)
		{
			foreach(string groupName in randomsToPlayInitially.Values)
			{
				string selectedSound = SelectRandomSound(groupName);
				if (selectedSound != null)
				{
					SoundManager.instance.Play(selectedSound, gameObject);
				}
			}

			randomsToPlayInitially.Clear();
		}

		randomsToPlayInitially = null;
	}

	/*
	 * @description creates a dictionary entry for all the random sounds based on the group name
	*/
	private ArrayList CreateRandomDictionaryEntry(string key)
	{
		// see if the dictionary already has an entry for this key
		if (randomDictionary.ContainsKey(key))
		{
			// we are just adding to the group
			Dictionary<string, ArrayList> groupLists = randomDictionary[key];
			return groupLists[randomSoundsKey];
		}

		// prepare the two arrays to hold the info
		Dictionary<string, ArrayList> newGroupLists = new Dictionary<string, ArrayList>();
		ArrayList randomSounds = new ArrayList();
		ArrayList leftOverSounds = new ArrayList();

		newGroupLists.Add(randomSoundsKey, randomSounds);
		newGroupLists.Add(randomSoundsLeftToPlayKey, leftOverSounds);
		randomDictionary.Add(key, newGroupLists);

		return randomSounds;
	}

	/*
	 * @description selects a random sound, this can be called either from here
	 * or via the SoundManager
	*/
	public string SelectRandomSound(string groupName)
	{
		// get the dictionary entry for this group of random sounds
		if (randomDictionary.ContainsKey(groupName))
		{
			// get the full-set of sounds of this group
			Dictionary<string, ArrayList> groupLists = randomDictionary[groupName];
			ArrayList leftOverSounds = groupLists[randomSoundsLeftToPlayKey];

			// When every sound of the pass has played, the pass restarts from a copy of the full
			// set, so a sound repeats only after all others played.
			if (leftOverSounds.Count <= 0)
			{
				// copy the array
				ArrayList defaultSounds = groupLists[randomSoundsKey];
				// Copied, not shared, so RemoveAt below never shrinks the full set.
				leftOverSounds = new ArrayList(defaultSounds);
				groupLists[randomSoundsLeftToPlayKey] = leftOverSounds;
			}

			// choose a random sound based on the count of this new array
			int count = leftOverSounds.Count;
			if (count > 0)
			{
				// The int overload of Random.Range excludes the max, so index stays in 0..count-1.
				int index = Random.Range(0, count);
				NPSound sound = (NPSound)leftOverSounds[index];

				// make sure it is still valid
				if (sound != null)
				{
					// remove it from the list
					leftOverSounds.RemoveAt(index);

					// return the file name
					return sound.fileName;
				}
			}
		}

		// whoops, just return null
		return null;
	}

	/*
	 * @description when a sound is finished playing we need to make sure we cleanup the AudioSource. 
	 * Another sound could replace it over time
	*/
	public void AddAudioSource(string fileName, AudioSource audioSource)
	{
		// if there's one in the slot then recylce it
		AudioSource sourceInSlot = null;
		// An existing sound in the slot is handed back to SoundManager before being replaced;
		// nothing stops it if still playing.
		if (audioSourceDictionary.ContainsKey(fileName))
		{
			sourceInSlot = audioSourceDictionary[fileName];
		}
		if (sourceInSlot != null)
		{
			SoundManager.instance.RecycleAudioSource(sourceInSlot);
		}

		// store it in the slot
		GameObject go = audioSource.gameObject;
		// Parenting the source to this object makes it follow the object's position, so 3D sounds
		// come from it.
		go.transform.parent = gameObject.transform;
		go.transform.position = gameObject.transform.position;
		audioSourceDictionary[fileName] = audioSource;
	}

	public void RemoveAudioSource(string fileName)
	{
		// The indexer throws KeyNotFoundException for a file name that never had a slot.
		AudioSource source = audioSourceDictionary[fileName];
		if (source != null)
		{
			// The key is kept with a null value, so later lookups find it and treat the slot as
			// empty.
			audioSourceDictionary[fileName] = null;
		}
	}

	/*
	 * @description hands back the info on the sound itself
	 * NOTE = this NPSound object might not have the audioClip registered yet, but that's fine
	*/
	public NPSound GetSound(string fileName)
	{
		if (npSoundDictionary.ContainsKey(fileName))
		{
			return npSoundDictionary[fileName];
		}

		return null;
	}
	#endregion
}
