/*
 * Plays one randomly chosen crash sound from the configured audio sources.
 */
using UnityEngine;

public class CrashSoundController : MonoBehaviour {
	
	public AudioSource[] CrashSounds;
	public void PlayChrashSound()
	{
		// The integer overload excludes Length, so the array needs at least one source.
		int i = Random.Range(0, CrashSounds.Length);
		
		CrashSounds[i].Play();
	}
}
