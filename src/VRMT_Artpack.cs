/*
 * Tracks the active artpack and switches between artpacks. The game controller's artpacks array is
 * indexed by number, and the same number picks the ArtpackEnum value in declaration order. Scene
 * objects tagged per artpack register in the static taggedObjects map, and only the current
 * artpack's set is left active. InitializeArtpack sets up index 0, starts its music and hides
 * every other set. SwitchToArtpack saves the entities, destroys them, swaps the artpack,
 * environment objects, skybox and audio, then reloads the entities.
 */
using Artpack;
using UnityEngine;
using System.Collections.Generic;

public class VRMT_Artpack : MonoBehaviour
{
	public GameObject[] props;
	public GameObject wallPiece;
	
	public VRMT_AudioController audioController;
	
	[SerializeField] Material skybox;

	/// <summary>
	/// Filled by AddTaggedEnvironmentObject, one list per artpack; InitializeArtpack hides only the
	/// objects registered before it runs.
	/// </summary>
	public static Dictionary<ArtpackEnum, List<GameObject>> taggedObjects = new Dictionary<ArtpackEnum, List<GameObject>>();

	/// <summary>
	/// Reads ActiveArtpack, so InitializeArtpack or SwitchToArtpack must have run first.
	/// </summary>
	public static GameObject[] Props {
		get {
			return ActiveArtpack.props;
		}
	}

	public static VRMT_Artpack ActiveArtpack {
		get;
		private set;
	}

	public static ArtpackEnum CurrentArtpackEnum {
		get;
		private set;
	}

	public static VRMT_Artpack PreviousArtpack {
		get;
		private set;
	}
	
	public static int ActiveArtpackIdx {
		get;
		private set;
	}

	public static void InitializeArtpack () {
		// This func inits for starting artpack, but then switches immediately if needed
		SetArtpack();
		ActiveArtpack.audioController.StartMusic();

		// Maps the index to an enum value by declaration position, so index 0 gives the first
		// declared ArtpackEnum value.
		CurrentArtpackEnum = (ArtpackEnum)System.Enum.GetValues(typeof(ArtpackEnum)).GetValue(ActiveArtpackIdx);
		foreach (ArtpackEnum env in System.Enum.GetValues(typeof(ArtpackEnum))) {
			if (env == ArtpackEnum.Undefined) {
				continue;
			}
			if (env == CurrentArtpackEnum) {
				continue;
			}
			SetTaggedObjectsActive(env, false);
		}
	}

	static void SetArtpack (int artpackIdx = 0) {
		ActiveArtpack = VRMT_GameController.me.artpacks[artpackIdx];
		ActiveArtpackIdx = artpackIdx;
		ActiveArtpack.audioController.Init();
	}

	static void SwitchArtpackEnvironmentObjects () {
		
		// If the enum value at this index is Undefined, nothing is toggled and CurrentArtpackEnum
		// keeps its value.
		var switchEnv = (ArtpackEnum)System.Enum.GetValues(typeof(ArtpackEnum)).GetValue(ActiveArtpackIdx);
		if (switchEnv == ArtpackEnum.Undefined) {
			return;
		}

		SetTaggedObjectsActive(CurrentArtpackEnum, false);
		SetTaggedObjectsActive(switchEnv, true);

		CurrentArtpackEnum = switchEnv;
	}

	static void SetTaggedObjectsActive (ArtpackEnum env, bool active) {
		// An artpack with no registered objects has no key, so it only gets an error log.
		if (!taggedObjects.ContainsKey(env)) {
			Debug.LogError("Environment key missing: " + env);
			return;
		}
		foreach (var go in taggedObjects[env]) {
			go.SetActive(active);
		}
	}
	
	public static void AddTaggedEnvironmentObject (VRMT_PerArtpackEnvironmentObjectTag tagged) {
		var env = tagged.artpack;
		if (!taggedObjects.ContainsKey(env)) {
			taggedObjects.Add(env, new List<GameObject>());
		}
		taggedObjects[env].Add(tagged.gameObject);
	}

	[RPC]
	public void SwitchToArtpack_RPC (int switchToArtpackIdx) {
		SwitchToArtpack(switchToArtpackIdx, false);
	}

	public static void SwitchToArtpack (int switchToArtpackIdx, bool skipLoad = false) {
		
		// if idx is invalid, throw an error
		if (switchToArtpackIdx < 0 || switchToArtpackIdx >= VRMT_GameController.me.artpacks.Length) {
			// With 3 artpacks the valid indices are 0 to 2; 3 or -1 stop here, before anything is
			// saved or destroyed.
			Debug.LogError(string.Format("Artpack index out of bounds. SwitchToIdx: {0}, # artpacks: {1}", switchToArtpackIdx, VRMT_GameController.me.artpacks.Length));
			return;
		}
		
		// do a save so artpack switching does not destroy the entities
		var sceneSave = VRMT_EntitySaveLoad.CreateSaveString ();
		// Must come after the save, which records the entities that this call removes.
		VRMT_Entity.DestroyAll();
		
		// Recorded before SetArtpack overwrites ActiveArtpack.
		PreviousArtpack = ActiveArtpack;
		SetArtpack(switchToArtpackIdx);
		
		SwitchArtpackEnvironmentObjects();
		
		RenderSettings.skybox = ActiveArtpack.skybox;
		
		// When skipLoad is true, the entities destroyed above are not recreated.
		if (!skipLoad) {
			VRMT_EntitySaveLoad.LoadFromJSON(sceneSave);
		}
		
		VRMT_Interface.UpdatePropsToCurrentArtpack();
		
		VRMT_AudioController.SwitchArtpackAudio();
	}
}
