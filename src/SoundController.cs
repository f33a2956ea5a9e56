using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The AudioSource on this object plays effects, and bgmClip plays looping music. Instance is set
/// in Awake, so other scripts can reach it from their Start onward.
/// </summary>
public class SoundController : MonoBehaviour
{
	/// <summary>
	/// Class for Handling Sounds throughout the game
	/// This is written to deal with SFX by default, but will be adjusted to take BGM
	/// </summary>
	
	//This is in a bad spot. Workaround for overall default game volume of the audiosource this is attached to
	public float BgmVolume = 0.25f;
	
	public AudioSource bgmClip;
	
	public enum ClipName
	{
		click, bikeExplosion,
		mineExplosion, coinPickup,
		healthPickup, bounce, noStar,
		bikeRev
	}
	
	public AudioClip click;
	public AudioClip bikeExplosion;
	public AudioClip mineExplosion;
	public AudioClip coinPickup;
	public AudioClip healthPickup;
	public AudioClip bounce;
	public AudioClip noStar;
	public AudioClip bikeRev;
	
	public AudioClip menuMusic;
	public AudioClip gameMusic;
	
	//ClipName is the key
	Dictionary<ClipName, AudioClip> sounds;
	
	//And keep track of what is currently playing
	ClipName currentlyPlaying;
	
	/// <summary>
	/// Mute state is not stored between runs. Start always clears it.
	/// </summary>
	public bool soundIsMuted {get; private set;}
	public bool currentBgmIsMenu{get; private set;}
	
	//So we can grab the controller whenever we need it
	public static SoundController Instance;
	void Awake()
	{
		//This accesses the object attached to - objects can only hold 1 instance of the class
		//Manages the instance
		Instance = this;
	}
	
	// Use this for initialization
	public void Start () 
	{
		soundIsMuted = false;
		currentBgmIsMenu = true;
		
		//Make sound bank
		sounds = new Dictionary<ClipName, AudioClip>();
		// Every ClipName needs an entry here, because indexing a missing key throws
		// KeyNotFoundException.
		sounds.Add(ClipName.click, click);
		sounds.Add(ClipName.bikeExplosion, bikeExplosion);
		sounds.Add(ClipName.mineExplosion, mineExplosion);
		sounds.Add(ClipName.coinPickup, coinPickup);
		sounds.Add(ClipName.healthPickup, healthPickup);
		sounds.Add(ClipName.bounce, bounce);
		sounds.Add(ClipName.noStar, noStar);
		sounds.Add(ClipName.bikeRev, bikeRev);
		
		bgmClip.loop = true;
		bgmClip.audio.volume = BgmVolume;
		
		PlayMenuMusic();
	}
	
	/// <summary>
	/// This method plays the audio from the set list of audio - to avoid playing sounds multiple times when
	/// neccessary, like playing the engine sound
	/// </summary>
	/// <param name="clipName">Clip name.</param>
	public void PlayClip(ClipName clipName)
	{
		if(soundIsMuted)
			return;

		//Will only start playing if the clip is different to the current, or it is no longer playing
		if(currentlyPlaying != clipName)
		{
			// currentlyPlaying starts as click, the first enum value, so the first PlayClip(click)
			// takes the other branch and still plays if the source is idle.
			currentlyPlaying = clipName;
			audio.clip = sounds[clipName];
			audio.Play();
		}
		else
		{
			if(!audio.isPlaying)
			{
				audio.clip = sounds[clipName];
				audio.Play();
			}
		}
	}
	
	/// <summary>
	/// This will overlap any sound currently playing - good for impact sounds and interactions
	/// </summary>
	/// <param name="clipName">Clip name.</param>
	public void PlayClipImmediatley(ClipName clipName)
	{
		if(soundIsMuted)
			return;
		
		// PlayOneShot layers over the current effect and leaves currentlyPlaying unchanged.
		audio.PlayOneShot(sounds[clipName], 1);
	}
	
	public void StopClip(ClipName clipName)
	{
		audio.Stop();
	}
	
	public void StopClip()
	{
		audio.Stop();
	}
	
	public void PlayMenuMusic()
	{
		// The music choice is recorded even while muted, so unmuting restarts the right track.
		currentBgmIsMenu = true;
		
		if(soundIsMuted)
			return;

		if(bgmClip.isPlaying)
			bgmClip.Stop();
		
		bgmClip.clip = menuMusic;
		bgmClip.audio.Play();
	}
	
	public void PlayGameMusic()
	{
		currentBgmIsMenu = false;
		
		if(soundIsMuted)
			return;
		
		if(bgmClip.isPlaying)
			bgmClip.Stop();
		
		bgmClip.clip = gameMusic;
		bgmClip.audio.Play();
	}
	
	public void SetSoundMuted(bool isMuted)
	{
		// Unmuting restarts music from the beginning. Effects stopped by muting are not resumed.
		soundIsMuted = isMuted;
		
		if(isMuted)
		{
			//mute bgm
			if(bgmClip.isPlaying)
				bgmClip.Stop();
			
			//Stop sfx
			if(audio.isPlaying)
				audio.Stop();
		}
		else
		{
			if(currentBgmIsMenu)
				PlayMenuMusic();
			else
				PlayGameMusic();
		}
	}
}
