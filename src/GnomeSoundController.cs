/*
 * Schedules gnome voice clips: random phrases, rounds of mumbling from registered gnomes, and
 * collision and miss phrases on request. Gnomes join through AddGnome and leave through
 * DestroyObject. Update is skipped while the game is paused or over; otherwise it advances two
 * timers and picks a random gnome that is not already voicing a sound. Each started AudioSource is
 * kept in gnomeSoundsPlaying, and isGnomePlayingASound scans that list so a gnome never talks over
 * itself, pruning stopped sources as it goes. The instance is created on first access to Instance
 * from a prefab in Resources.
 */
using System.Collections;
using DallaVo;
using UnityEngine;

public class GnomeSoundController : MonoBehaviour
{
	const string phraseGroup = "GnomePhrases";
	const string mumbleGroup = "GnomeMumbling";
	/// <summary>
	/// The first mumble check comes 1.35 s after start; Update resets later gaps.
	/// </summary>
	private float timeUntilNextMumble = 1.35f;
	private float timeElapsedInBetweenMumbling;
	float minimumTimeBetweenMumbling = 20;
	ArrayList gnomeSoundsPlaying;
	/// <summary>
	/// Finished sources found during a scan wait here and are removed after the loop, since
	/// removing from an ArrayList while enumerating it throws.
	/// </summary>
	ArrayList gnomeSoundsPlayingToRemove;
	ArrayList gnomes;
	bool firstMumble = true;
	/// <summary>
	/// Mumbles played in the current round, compared with gnomes.Count − 1 to end the round.
	/// </summary>
	float numberOfGnomesMumbling;
	
	private float minimumTimeBetweenPhrases = 10;
	private float timeElapsedInBetweenPhrases;
	private float timeUntilNextPhrase = 1f;
	public GameObject objectContainingPhrases;
	
	private static GnomeSoundController mInstance = null;
	private static System.Object _lock = new System.Object();
	
	string lastMumbleFileName;
	string lastPhraseFileName;
	
	void Awake()
	{
		gnomeSoundsPlaying = new ArrayList();
		gnomeSoundsPlayingToRemove = new ArrayList();
		gnomes = new ArrayList();
	}
	
	void Update()
	{	
		if(GameManager.Instance.Paused)
		{
			return;
		}
		
		if(GameManager.Instance.gameOver)
		{
			return;
		}
		
		timeElapsedInBetweenPhrases += Time.deltaTime;
		
		// If no gnome was free, the timer is not reset, so a phrase is retried every frame until
		// one plays.
		if(timeElapsedInBetweenPhrases >= timeUntilNextPhrase)
		{
			bool playedPhrase = PlayPhrase();
		
			if (playedPhrase) 
			{
				timeElapsedInBetweenPhrases = 0; 
				// The next phrase comes 10 to 20 seconds later.
				timeUntilNextPhrase = minimumTimeBetweenPhrases + Random.Range(0f, 10f);
			}
		}

		timeElapsedInBetweenMumbling += Time.deltaTime;
		
		if(timeElapsedInBetweenMumbling >= timeUntilNextMumble)
		{
			bool playedMumble = false;
			
			// The very first round waits until a gnome is registered.
			if(gnomes.Count > 0 || !firstMumble)
			{
				playedMumble = PlayMumble();
			}
			
			// A round ends after gnomes.Count − 1 mumbles and is followed by
			// minimumTimeBetweenMumbling plus up to 30 s. With three gnomes in the first round,
			// the first mumble makes the count 1, which is below 2, so the next comes in 0.2 to 1
			// s. The second makes the count 2 and starts the long wait. With one gnome the test is
			// 1 ≥ 0, so every mumble ends a round.
			if(playedMumble)
			{
				numberOfGnomesMumbling++;
				
				if(numberOfGnomesMumbling >= gnomes.Count-1)
				{
					numberOfGnomesMumbling = 0;
					timeElapsedInBetweenMumbling = 0; 
					timeUntilNextMumble = minimumTimeBetweenMumbling + Random.Range(0f, 30f);
					firstMumble = false;
				}	
				else
				{
					timeElapsedInBetweenMumbling = 0;
					
					if(firstMumble)
					{
						timeUntilNextMumble = Random.Range(0.2f,1f);
					}
					else
					{
						// After the first round, mumbles within a round are also spaced by the
						// long wait.
						timeUntilNextMumble = minimumTimeBetweenMumbling + Random.Range(0f, 30f);	
					}
				}
			}
		}
	}
	
	public static GnomeSoundController Instance 
	{
	    get 
		{
	        if (mInstance == null) 
			{
	            lock (_lock) 
				{
					// Loads and instantiates the GnomeSoundController prefab from a Resources
					// folder; that prefab must carry this component.
					GameObject singleton = (GameObject) Instantiate(Resources.Load("GnomeSoundController"), Vector3.zero, Quaternion.identity); 
					
	            	mInstance = singleton.GetComponent<GnomeSoundController>();  
					singleton.name = mInstance.GetType().ToString();
	            }
	        }
	
	        return mInstance;
	    }
	}
	
	public void AddGnome(GameObject gnome)
	{
		if(!gnomes.Contains(gnome))
		{
			gnomes.Add(gnome);
		}
		
		// Having more than one gnome shortens the base gap between mumbling rounds from 30 s to 20
		// s.
		if(gnomes.Count > 1)
		{
			minimumTimeBetweenMumbling = 20;
		}
		else
		{
			minimumTimeBetweenMumbling = 30;
		}
	}
	
	public void DestroyObject(GameObject go)
	{
		// Only unregisters the gnome; the GameObject itself is not destroyed here.
		gnomes.Remove(go);
	}
	
	bool PlayPhrase()
	{	
		GameObject gnomeToPlay = GetAvailableGnomeForPhrase();
		
		if(gnomeToPlay == null)
		{
			return false;
		}
		
		return LoadAudioPhrase(phraseGroup, objectContainingPhrases, gnomeToPlay);
	}
	
	bool LoadAudioMumble(string groupName, GameObject objectThatRegisteredTheSound, GameObject gnomeToPlaySound)
	{
		// The previous file name goes in and the chosen one comes back through the out argument;
		// mumbles and phrases each keep their own. A null source means nothing played, so the
		// caller's timer keeps running.
		AudioSource audioSource = SoundManager.instance.PlayRandom(groupName, lastMumbleFileName, out lastMumbleFileName, objectThatRegisteredTheSound, gnomeToPlaySound);
		
		if(audioSource != null)
		{
			gnomeSoundsPlaying.Add(audioSource);
			return true;
		}
		
		return false;
	}
	
	bool LoadAudioPhrase(string groupName, GameObject objectThatRegisteredTheSound, GameObject gnomeToPlaySound)
	{
		AudioSource audioSource = SoundManager.instance.PlayRandom(groupName, lastPhraseFileName, out lastPhraseFileName, objectThatRegisteredTheSound, gnomeToPlaySound);
		
		if(audioSource != null)
		{
			gnomeSoundsPlaying.Add(audioSource);
			return true;
		}
		
		return false;
	}
	
	GameObject GetAvailableGnomeForPhrase()
	{
		int count = gnomes.Count;
		
		if(count == 0)
		{
			return null;
		}
		
		int gnomeNumber = 0;
		
		if(count > 1)
		{
			// Integer Random.Range excludes the upper bound, giving 0 to count − 1.
			gnomeNumber = Random.Range(0,count);
		}
		
		GameObject gnome = (GameObject)gnomes[gnomeNumber];
		
		// Catches an entry whose GameObject was destroyed while still listed, since Unity's ==
		// reports a destroyed object as null.
		if(gnome == null)
		{
			return null;
		}
		
		bool isGnomePlaying = isGnomePlayingASound(gnome);
		
		if(isGnomePlaying)
		{
			return null;
		}
		
		return gnome;
	}
	
	public bool PlayProximityExitPhrase(GameObject gnomeChildCollisionObject)
	{	
		// The trigger object's parent is taken as the gnome, so the collision object must be its
		// direct child.
		if(!isGnomePlayingASound(gnomeChildCollisionObject.transform.parent.gameObject)) 
		{
			return LoadAudioPhrase("GnomeMissed", gnomeChildCollisionObject, gnomeChildCollisionObject);
		}
		
		return false;
	}
	
	public bool PlayProximityPhrase(GameObject gnomeChildCollisionObject)
	{	
		if(!isGnomePlayingASound(gnomeChildCollisionObject.transform.parent.gameObject)) 
		{
			return LoadAudioPhrase("GnomeCollision", gnomeChildCollisionObject, gnomeChildCollisionObject);
		}
		
		return false;
	}
	
	bool PlayMumble()
	{	
		GameObject gnomeToPlay = GetAvailableGnomeForPhrase();
		
		if(gnomeToPlay == null)
		{
			return false;
		}
		
		return LoadAudioMumble(mumbleGroup, gameObject, gnomeToPlay);
	}
	
	NPSoundPlayer GetNPSoundPlayer(GameObject obj)
	{
		return obj.GetComponent<NPSoundPlayer>();		
	}
	
	bool isGnomePlayingASound(GameObject gnome)
	{	
		bool shouldNotPlaySound = false;
		
		// remove any sounds that have finished
		foreach (AudioSource audioSourceInMemory in gnomeSoundsPlaying) 
		{		
			// Once a match is found, the remaining sources are skipped, so stopped ones further on
			// are pruned on a later call.
			if(!shouldNotPlaySound)
			{
				if(audioSourceInMemory != null)
				{
					if(!audioSourceInMemory.isPlaying)
					{
						gnomeSoundsPlayingToRemove.Add(audioSourceInMemory);	
					}
					else
					{
						Transform parent = audioSourceInMemory.gameObject.transform.parent;

						if(parent != null)
						{
							GameObject gnomeObject = parent.gameObject;

							// When the source's parent is tagged GnomeAudioCollision, the gnome is
							// that object's parent, matching how the proximity methods identify
							// it.
							if(gnomeObject.tag == "GnomeAudioCollision")
							{
								gnomeObject = gnomeObject.transform.parent.gameObject; 
							}
							
							if(gnomeObject == gnome)
							{
								shouldNotPlaySound = true;
							}
						}
					}
				}
			}
		}
		
		RemoveStoppedSounds();
		return shouldNotPlaySound;
	}
	
	void RemoveStoppedSounds()
	{
		foreach (AudioSource audioSourceInMemory in gnomeSoundsPlayingToRemove) 
		{
			gnomeSoundsPlaying.Remove(audioSourceInMemory);	
		}
		
		gnomeSoundsPlayingToRemove.Clear();
	}
}
