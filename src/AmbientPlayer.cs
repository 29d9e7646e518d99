/*
 * Plays randomly chosen ambient clips for as long as the object lives, separated by random pauses.
 * Start creates two child AudioSources and then launches the Mixer coroutine. Mixer picks a clip,
 * limits repeats, and plays it with random pitch, pan and volume. It alternates between the two
 * sources, so a new clip can start while the previous one is still sounding.
 */
using UnityEngine;
using System.Collections;

public class AmbientPlayer : MonoBehaviour
{
	private const int maxSoures = 2;
	
	public AudioClip[] sounds;
	
	private int nextAudioSource = 0;
	
	public float minVolume = 0.5f;
	public float maxVolume = 1;
	
	public float maxTimeBetweenSounds = 2f;
	
	/// <summary>
	/// Fixed at two entries; Mixer's round-robin index wraps at sources.Length.
	/// </summary>
	private AudioSource[] sources = new AudioSource[maxSoures];
		
	private AudioSource CreateAudioSource()
	{
		GameObject go = new GameObject("AudioSource");
	 	go.transform.parent = transform;
	 	go.AddComponent(typeof(AudioSource));
	 	go.audio.loop = false;
		go.audio.volume = maxVolume;
		return go.audio;
	}
	
	// Use this for initialization
	void Start () 
	{
		for(int index = 0; index < maxSoures; index++)
		{
			sources[index] = CreateAudioSource();
		}
	
		StartCoroutine(Mixer());
	}
	
    IEnumerator Mixer()
    {	
		var waitTime = Random.Range(0f, maxTimeBetweenSounds);
        yield return new WaitForSeconds(waitTime);
		
		int lastSoundPlayed = -1;
		int repeatCount = 0;
		
		while(true)
		{
			var minTime = 0f;
			var maxTime = maxTimeBetweenSounds;
			
			int soundSelected = Random.Range(0, sounds.Length);
			
			// Rerolls a clip that has just played twice in a row, so none plays more than twice
			// running; a single clip has no other to play. An empty sounds array makes Random.Range
			// return 0 and the indexing throw.
			while((repeatCount >= 1 && lastSoundPlayed == soundSelected && sounds.Length > 1))
			{
				soundSelected = Random.Range(0, sounds.Length);
			}
			
			if(soundSelected == lastSoundPlayed)
			{
				repeatCount++;
			}
			else
			{
				repeatCount = 0;
			}
			lastSoundPlayed = soundSelected;
			
			AudioClip audioClip = sounds[soundSelected];
				
			// The pause after a clip normally falls between 80% of its length and
			// maxTimeBetweenSounds. If that 80% exceeds the maximum, both bounds become it. For
			// example, a 5 s clip with a 2 s maximum gives a fixed 4 s wait, while a 1 s clip
			// gives a wait of 0.8 to 2 s.
			minTime = audioClip.length * 0.8f;
			
			if(minTime > maxTimeBetweenSounds)
			{
				maxTime = minTime;
			}
			
            AudioSource audioSource = sources[nextAudioSource];
			
			// Cycles 0, 1, 0, 1, … across the sources.
			nextAudioSource++;
			
			if(nextAudioSource >= sources.Length)
			{
				nextAudioSource = 0;
			}
			
            audioSource.pitch = Random.Range(0.8f, 1.5f);
            audioSource.pan = Random.Range(0.0f, 1.0f);
			audioSource.volume = Random.Range(minVolume, maxVolume);
			
			audioSource.PlayOneShot(audioClip);

			waitTime = Random.Range(minTime, maxTime);
   			yield return new WaitForSeconds(waitTime);
		}
    }
}
