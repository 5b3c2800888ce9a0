/*
 * Plays music and effects through two AudioSources. Changing the background swaps the clip and
 * fades its volume from zero over three seconds through an iTween value callback. Effect requests
 * map an enum to a one-shot clip. The sound toggle flips a stored 0/1 flag and applies it to the
 * global listener volume.
 */
using UnityEngine;


/// <summary>
/// Persistent audio singleton; a later copy, met when its scene loads again, removes itself, so
/// the first keeps playing.
/// </summary>
public class SoundsHandler : MonoBehaviour
{
	public static SoundsHandler Instance ;
	[SerializeField] AudioSource _BGSoundsource ;
	[SerializeField] AudioSource _EffectsSoundssource ;

	public AudioClip[] _BGSounds ;
	public AudioClip _ButtonSound ;
	public AudioClip _LFSound ;
	public AudioClip _LCSound ;
	public AudioClip _Blast ;

	float BGVolume = 0.5f;

	/// <summary>
	/// Starts at NOSound, so the first request for any other source passes the same-source check.
	/// </summary>
	eBGSoundSource mState = eBGSoundSource.NOSound;
	// Use this for initialization
	void Awake()
	{
		if( Instance && Instance != this ) {
			Destroy (gameObject);
			return;
		}
		Instance = this ;
		DontDestroyOnLoad(this);
	}

	public void ChangeSoundState()
	{
		if( StaticVariables.iSoundStatus == 1) {
			StaticVariables.iSoundStatus = 0 ;
		}
		else {
			StaticVariables.iSoundStatus = 1 ;
		}
		// The 0/1 status is used directly as the listener volume, muting or restoring all audio at
		// once.
		AudioListener.volume = StaticVariables.iSoundStatus ;
	}

	public void OnChangeBGSound(eBGSoundSource mSource)
	{
		// Asking for the track already playing returns early, so the music is not restarted.
		if (mState == mSource)
			return;
		mState = mSource;
		// The enum's integer value indexes _BGSounds, so the array order must follow the enum
		// order.
		_BGSoundsource.clip = _BGSounds[(int)mSource];
		_BGSoundsource.Play ();
		// Volume restarts at 0 and fades up to the target: 0.15 for Theme1 or Theme2, 0.35 for any
		// other track.
		_BGSoundsource.volume = 0 ;
		BGVolume = 0.35f ;
		if(mSource==eBGSoundSource.Theme1||mSource == eBGSoundSource.Theme2) {
			BGVolume = 0.15f;
		}
		FadeVolumeOfBG (false);
	}

	public void FadeVolumeOfBG(bool FadeOut)
	{
		float val ;
		if(FadeOut) {
			val = 0 ;
		}
		else {
			val = BGVolume ;
		}
		// Fades from the current volume, not from a fixed start; right after a change this runs 0
		// to 0.35 over 3 seconds.
		iTween.ValueTo(gameObject,iTween.Hash("from",_BGSoundsource.volume,"to",val,"time",3f,"easetype",iTween.EaseType.linear,"onupdate","updateVolumeItween","onupdatetarget",gameObject));
	}

	public void updateVolumeItween(float vl)
	{
		_BGSoundsource.volume = vl ;
	}

	public void OnPlayEffect(eEffectSoundSource mEffects)
	{
		// Enum values not listed here play nothing.
		switch (mEffects) {
		case eEffectSoundSource.Button:
			PlayButtonSound ();
			break;

		case eEffectSoundSource.LevelFail:
			PlayLevelFail ();
			break;

		case eEffectSoundSource.LevelComplete:
			PlayLevelComplete ();
			break;

		case eEffectSoundSource.DroneBlast:
			PlayBlast ();
			break;
		}
	}

	void PlayButtonSound()
	{
		_EffectsSoundssource.PlayOneShot (_ButtonSound);
	}

	void PlayLevelComplete()
	{
		_EffectsSoundssource.PlayOneShot (_LCSound);
	}

	void PlayLevelFail()
	{
		_EffectsSoundssource.PlayOneShot (_LFSound);
	}

	void PlayBlast()
	{
		_EffectsSoundssource.PlayOneShot (_Blast);
	}
}
