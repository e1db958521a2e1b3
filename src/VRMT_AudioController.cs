/*
 * Holds one artpack's audio sources and, after Init, reaches them through the static singleton me.
 * Through me, any code can pick random footstep sounds and volumes, read copied clips and volumes,
 * and start fades. Init must come first: it sets me, copies each interface and tool source's clip
 * into a static field and records volumes. The static properties and StartFade all dereference me.
 * StartMusic starts the music at once or after a delay. SwitchArtpackAudio hands the music and
 * flying loop from the previous artpack's controller to the active one.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
///   <para>Controls audio for VRMT_GameController. Attach to an empty GameObject child of VRMT_GameController.</para>
/// </summary>
[System.Serializable]
public class VRMT_AudioController : MonoBehaviour {
	/// <summary>
	/// Set by Init, so when several controllers exist, the one that called Init last is used by
	/// every static property and by StartFade.
	/// </summary>
	public static VRMT_AudioController me;
	[Header("Music")]
	public AudioSource music;
	public bool fadeMusicIn = true;
	private const float FadeStepDelay = 0.05f;
	private const int FadeFrameDuration = 10;
   /// <summary>
   ///   <para>Music delay after begin save location is triggered.</para>
   /// </summary>
	public float delayMusic;
	[Header("Interface")]
   /// <summary>
   ///   <para>Audio for switching Artpacks.</para>
   /// </summary>
	public AudioSource switchToArtpackSound;
   /// <summary>
   ///   <para>Audio for the buttonPressed.</para>
   /// </summary>
	public AudioSource buttonPressed;
   /// <summary>
   ///   <para>Audio for the createObject.</para>
   /// </summary>
	public AudioSource createObject;
   /// <summary>
   ///   <para>Audio for creating objects repeatedly.</para>
   /// </summary>
	public AudioSource createObjectRepeated;
   /// <summary>
   ///   <para>Audio for when a tutorial message prints.</para>
   /// </summary>
	public AudioSource consoleMessage;
	public AudioSource tutorialChime;
	[Header("Footsteps")]
	[Range(0f, 1f)]
	[SerializeField]
	private float minStoneFootstepVolume = 0.5f;
	[Range(0f, 1f)]
	[SerializeField]
	private float maxStoneFootstepVolume = 0.75f;
	[Range(0f, 1f)]
	[SerializeField]
	private float minWoodFootstepVolume = 0.5f;
	[Range(0f, 1f)]
	[SerializeField]
	private float maxWoodFootstepVolume = 0.75f;
	[Range(0f, 1f)]
	[SerializeField]
	private float minWaterFootstepVolume = 0.5f;
	[Range(0f, 1f)]
	[SerializeField]
	private float maxWaterFootstepVolume = 0.75f;
	[SerializeField]
	private AudioSource[] footstepsStone;
   /// <summary>
   ///   <para>Get random footstep audio for stone.</para>
   /// </summary>
	public static AudioSource RandomFootstepOnStone {
		get {
			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to Length - 1; the array needs at least one source or the lookup throws.
			return VRMT_AudioController.me.footstepsStone[UnityEngine.Random.Range(0, VRMT_AudioController.me.footstepsStone.Length)];
		}
	}
	[Header("Tools")]
   /// <summary>
   ///   <para>Audio for the spraybeamUse.</para>
   /// </summary>
	public AudioSource spraybeamUse;
   /// <summary>
   ///   <para>Audio for the movetoolMoveStart.</para>
   /// </summary>
	public AudioSource movetoolMoveStart;
   /// <summary>
   ///   <para>Audio for movetoolMoveFinish.</para>
   /// </summary>
	public AudioSource movetoolMoveFinish;
	public AudioSource movetoolRotateLoop;
	public AudioSource movetoolScaleLoop;
	public AudioSource paintbrushLowPressure;
	public AudioSource paintbrushHighPressure;
	public AudioSource eraser;
   /// <summary>
   ///   <para>Get random footstep volume for stone.</para>
   /// </summary>
	public static float RandomStoneFootstepVolume {
		get {
			// The float overload includes both ends, so with the defaults the volume lands between
			// 0.5 and 0.75.
			return UnityEngine.Random.Range(VRMT_AudioController.me.minStoneFootstepVolume, VRMT_AudioController.me.maxStoneFootstepVolume);
		}
	}
	[Header("Flying")]
	public AudioSource startFlying;
	public AudioSource stopFlying;
	public AudioSource flyLoop;
	[SerializeField]
	private AudioSource[] footstepsWood;
   /// <summary>
   ///   <para>Get random footstep audio for wood.</para>
   /// </summary>
	public static AudioSource RandomFootstepOnWood {
		get {
			return VRMT_AudioController.me.footstepsWood[UnityEngine.Random.Range(0, VRMT_AudioController.me.footstepsWood.Length)];
		}
	}
   /// <summary>
   ///   <para>Get random footstep volume for wood.</para>
   /// </summary>
	public static float RandomWoodFootstepVolume {
		get {
			return UnityEngine.Random.Range(VRMT_AudioController.me.minWoodFootstepVolume, VRMT_AudioController.me.maxWoodFootstepVolume);
		}
	}
	[SerializeField]
	private AudioSource[] footstepsWater;
	public static AudioSource RandomFootstepOnWater {
		get {
			return VRMT_AudioController.me.footstepsWater[UnityEngine.Random.Range(0, VRMT_AudioController.me.footstepsWater.Length)];
		}
	}
   /// <summary>
   ///   <para>Get random footstep volume for water.</para>
   /// </summary>
	public static float RandomWaterFootstepVolume {
		get {
			return UnityEngine.Random.Range(VRMT_AudioController.me.minWaterFootstepVolume, VRMT_AudioController.me.maxWaterFootstepVolume);
		}
	}
	/// <summary>
	/// Filled by Init from the sources' clips; later changes to a source's clip are not reflected
	/// here until Init runs again.
	/// </summary>
	public static AudioClip buttonPressedClip;
	public static AudioClip createObjectClip;
	public static AudioClip createObjectRepeatedClip;
	public static AudioClip tutorialClip;
	public static AudioClip spraybeamUseClip;
	public static AudioClip movetoolMoveStartClip;
	public static AudioClip movetoolMoveFinishClip;
	public static AudioClip paintbrushLowPressureClip;
	public static AudioClip paintbrushHighPressureClip;
	public static AudioClip eraserClip;
	public static float buttonPressedVolume;
	public static float createObjectVolume;
	public static float createObjectRepeatedVolume;
	public static float tutorialVolume;
	public static float spraybeamUseVolume;
	public static float movetoolMoveStartVolume;
	public static float movetoolMoveFinishVolume;
	public static float paintbrushLowPressureVolume;
	public static float paintbrushHighPressureVolume;
	public static float eraserVolume;
	/// <summary>
	/// Stays null until the first StoreVolumes; the cast in StartMusic throws if Init never ran.
	/// </summary>
	private float? initMusicVolume;
	
	/// <summary>
	/// Must run before StartMusic, the static properties or StartFade; an unassigned source among
	/// those read here throws before StoreVolumes is reached.
	/// </summary>
	public void Init() {
		VRMT_AudioController.me = this;
		VRMT_AudioController.buttonPressedClip = buttonPressed.clip;
		VRMT_AudioController.createObjectClip = createObject.clip;
		VRMT_AudioController.createObjectRepeatedClip = createObjectRepeated.clip;
		VRMT_AudioController.tutorialClip = tutorialChime.clip;
		VRMT_AudioController.spraybeamUseClip = spraybeamUse.clip;
		VRMT_AudioController.movetoolMoveStartClip = movetoolMoveStart.clip;
		VRMT_AudioController.movetoolMoveFinishClip = movetoolMoveFinish.clip;
		VRMT_AudioController.paintbrushLowPressureClip = paintbrushLowPressure.clip;
		VRMT_AudioController.paintbrushHighPressureClip = paintbrushHighPressure.clip;
		VRMT_AudioController.eraserClip = eraser.clip;
		this.StoreVolumes();
	}
	
	public void StartMusic() {
		if (VRMT_GameController.DontPlayMusic) {
			Debug.Log((object)"Not playing music because VRMT_GameController.dontPlayMusic is on.");
			return;
		}
		Action action = (Action)(() =>
		{
			if (this.fadeMusicIn) {
				// Ramps from silence to the stored level in tenths, e.g. 0.6 rises by 0.06 every
				// 0.05 s, about half a second in all.
				VRMT_AudioController.StartFade(this.music, false, (float)this.initMusicVolume, 0.05f, (Action)null);
			} else {
				this.music.Play();
				// Restores the stored level after Play, because a previous fade-out leaves the
				// source at zero volume.
				this.music.volume = this.initMusicVolume.Value;
			}
		});
		if (VRMT_GameController.SetupDone) {
			VRMT_Util.DelayFunction(this.delayMusic, action);
		} else {
			action();
		}
	}
	
	private void StoreVolumes() {
		VRMT_AudioController.buttonPressedVolume = this.buttonPressed.volume;
		VRMT_AudioController.createObjectVolume = this.createObject.volume;
		VRMT_AudioController.createObjectRepeatedVolume = this.createObjectRepeated.volume;
		VRMT_AudioController.tutorialVolume = this.tutorialChime.volume;
		VRMT_AudioController.spraybeamUseVolume = this.spraybeamUse.volume;
		VRMT_AudioController.movetoolMoveStartVolume = this.movetoolMoveStart.volume;
		VRMT_AudioController.movetoolMoveFinishVolume = this.movetoolMoveFinish.volume;
		VRMT_AudioController.paintbrushLowPressureVolume = this.paintbrushLowPressure.volume;
		VRMT_AudioController.paintbrushHighPressureVolume = this.paintbrushHighPressure.volume;
		VRMT_AudioController.eraserVolume = this.eraser.volume;
		// Only the first call records the music volume, so a level lowered later by a fade never
		// becomes the fade-in target.
		if (this.initMusicVolume == null) {
			this.initMusicVolume = new float?(this.music.volume);
		}
	}
	
	/// <summary>
	/// When both artpacks share a music clip, the track keeps playing and the new controller takes
	/// over its source. Otherwise the old music fades out fully before the new controller's
	/// StartMusic runs, so the two never overlap.
	/// </summary>
	public static void SwitchArtpackAudio() {
		VRMT_AudioController previousArtpackAudioController = VRMT_Artpack.PreviousArtpack.audioController;
		VRMT_AudioController audioController = VRMT_Artpack.ActiveArtpack.audioController;
		if (previousArtpackAudioController.music.clip != audioController.music.clip) {
			Action startNewMusicFn = new Action(audioController.StartMusic);
			// When fading out, the 1f passed here is ignored: each step is a tenth of the source's
			// current volume.
			VRMT_AudioController.StartFade(previousArtpackAudioController.music, true, 1f, 0.05f, startNewMusicFn);
		} else {
			// The new controller adopts the old source object, so the track plays on and later
			// fades act on that source.
			audioController.music = previousArtpackAudioController.music;
		}
		audioController.switchToArtpackSound.Play();
		// The flying loop moves only if it was playing; the new artpack's source begins it with
		// Play.
		if (previousArtpackAudioController.flyLoop.isPlaying) {
			previousArtpackAudioController.flyLoop.Stop();
			audioController.flyLoop.Play();
		}
	}
	
	public static void StartFade(AudioSource sound, bool fadeOut = true, float startingVolume = 1f, float delay = 0.05f, Action postDelayFn = null) {
		// The coroutine runs on me, so it ends if that controller is destroyed or its GameObject
		// deactivated, whichever sound it fades.
		VRMT_AudioController.me.StartCoroutine(VRMT_AudioController.DoFadeSound(sound, fadeOut, startingVolume, delay, postDelayFn));
	}
	
	private static IEnumerator DoFadeSound(AudioSource sound, bool fadeOut, float startingVolume, float delay, Action postDelayFunc) {
		if (fadeOut == true) {
			// Example: volume 0.8 drops by 0.08 per step, ten steps, then Stop; at zero volume the
			// loop is skipped and the source stops at once.
			float deltaVolume = sound.volume / 10f;
			while (sound.volume > 0f) {
				sound.volume -= deltaVolume;
				yield return new WaitForSeconds(delay);
			}
			sound.Stop();
		} else {
			float deltaVolume = startingVolume / 10f;
			// A source already playing ramps up from its current volume; a stopped one starts at
			// zero so the ramp begins silent.
			if (!sound.isPlaying) {
				sound.Play();
				sound.volume = 0f;
			}
			while (sound.volume < startingVolume) {
				sound.volume += deltaVolume;
				yield return new WaitForSeconds(delay);
			}
		}
		// Runs after the last step, so a fade-out's callback sees the source already stopped.
		if (postDelayFunc != null) {
			postDelayFunc();
		}
	}
}
