/*
 * Central scene singleton that holds inspector references to tools, artpacks, avatars, UI settings
 * and scene objects, and exposes them through the static me. Awake runs the whole startup in a
 * fixed order: config, networking, artpacks, inputs and hardware modes, environment, scene,
 * avatar, tools and interfaces. It sets SetupDone at the end. Update handles debug keys,
 * OnApplicationQuit saves when saveOnQuit is on, and CreateEntity spawns props locally while
 * sending them to other peers over the NetworkView.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class VRMT_GameController : MonoBehaviour
{
	public static VRMT_GameController me;
	public static bool gamepadConnected;
	
	[Header("Testing")]
	[SerializeField] bool dontPlayMusic;
	public bool breakOnRightBumper;
	public bool breakOnNumPadZero;
	public IOModeShortcut ioModeShortcut;
	public VRMT_IOHardwareMode[] ioModes;
	
	public VRMT_Tool[] tools;
	public VRMT_Artpack[] artpacks;
	public VRMT_Avatar[] avatars;
	public VRMT_UISettings uiSettings;
	public VRMT_StaticStuff staticStuff;
	public float loadIterationDelay = 0.05f;
	
	[Header("Scene refs")]
	public GameObject sixenseLeftHandContainer;
	public GameObject sixenseRightHandContainer;
	public GameObject staticEnvironment;
	public GameObject terrainContainer;
	public Transform reticleDisplay;
	
	#region STATIC
	private static NetworkView netView;
	private static bool hydraConnected;
	/// <summary>
	/// True only when a Hydra was found among the joysticks and both hand controllers exist.
	/// </summary>
	public static bool HydraConnectedAndInitialized
	{
		get { return hydraConnected && VRMT_HydraInput.rightHandController != null && VRMT_HydraInput.leftHandController != null; }
	}
	
	static bool saveOnQuit;
	public static bool SaveOnQuit { get { return saveOnQuit; } }
	
	static bool playerYawEnabled = true;
	public static bool PlayerYawEnabled { get { return playerYawEnabled; } }
	
	public static bool SetupDone { get; private set; }
	public static bool DontPlayMusic { get { return me.dontPlayMusic; }}
	public static bool VrActive { get; private set; }
	#endregion
	
	#region MONOBEHAVIOR
	void Awake()
	{
		// Assigned first, so code reached from the rest of Awake can already read settings through
		// me.
		me = this;
		VRMT_Layers.Init();

		// Kept in a static field because CreateEntity is static and needs it.
		netView = networkView;
		VRMT_Config.GetConfig();
		VRMT_Multiplayer.HostOrJoin();
		
		// Artpacks are cloned before the artpack system initializes, so it works on the clones.
		InstantiateArtpacks();
		VRMT_Artpack.InitializeArtpack();
		
		SetInitialStates();
		
		VRMT_PresetEnvironment.Setup();
		
		if (!VRMT_Config.DoConnect)
			VRMT_EntitySaveLoad.LoadScene(string.Empty);
		
		VRMT_Avatar.SetAvatar(0);
		VRMT_Tool.SetupAllTools();
		VRMT_Interface.InitAllInterfaces();
		
		SetupDone = true;
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F10))
			playerYawEnabled = !playerYawEnabled;
		
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		
		if (Input.GetKeyDown("c"))
			VRMT_WorldConsole.Clear();
		
		if (Input.GetKeyDown("`"))
			VRMT_WorldConsole.Toggle();
		
		if (breakOnNumPadZero && Input.GetKeyDown(KeyCode.Keypad0))
		{
			Debug.Break();
		}
	}
	
	void LateUpdate()
	{
		// Runs after every Update, so rotationAmount starts each frame at zero.
		VRMT_Player.rotationAmount = 0;
	}
	
	void OnApplicationQuit()
	{
		if (saveOnQuit)
			VRMT_EntitySaveLoad.Save();
	}
	
	#endregion
	
	#region INITIALIZATIONS
	void SetInitialStates()
	{
		sixenseLeftHandContainer.SetActive(false);
		sixenseRightHandContainer.SetActive(false);
		
		CheckInputs();
		SetupIOHardwareModes();
		ToggleMouse();
	}
	
	void CheckInputs()
	{
		string[] joystickNames = Input.GetJoystickNames();
		foreach (string name in joystickNames)
		{
			// Matching is a case-insensitive substring search. This method only sets the flags,
			// never clears them.
			if (name.ToLower().Contains("xbox 360"))
				gamepadConnected = true;
			if (name.ToLower().Contains("razer hydra"))
				hydraConnected = true;
		}
	}
	
	void SetupIOHardwareModes()
	{
		// With no shortcut chosen, the switch below changes nothing and the modes keep their
		// inspector settings.
		VrActive = false;
		
		switch (ioModeShortcut)
		{
			case IOModeShortcut.VR:
				foreach (VRMT_IOHardwareMode io in ioModes)
				{
					// The VR shortcut enables the Rift, Hydra and Leap modes by name and disables
					// all others.
					io.enabled = io.name == "Rift" || io.name == "Hydra" || io.name == "Leap";
					if (io.enabled && io.name == "Rift")
						VrActive = true;
				}
				break;
				
			case IOModeShortcut.ScreenAndMouse:
				foreach (VRMT_IOHardwareMode io in ioModes)
				{
					io.enabled = io.name == "Keyboard / Mouse" || io.name == "Non-VR Camera";
				}
				break;
		}
		
		// VrActive is also set here, so a Rift enabled in the inspector counts when no shortcut is
		// chosen.
		foreach (VRMT_IOHardwareMode io in ioModes)
		{
			io.UpdateModeActive();
			if (io.name == "Rift" && io.enabled)
				VrActive = true;
		}
	}
	
	void InstantiateArtpacks()
	{
		// Instantiate local artpacks (must be in scene originally since they're full of mesh/material refs)
		for (int i = 0; i < artpacks.Length; i++)
		{
			// Each slot is replaced by the artpack component on a new instance; the scene
			// originals stay as they were.
			artpacks[i] = (MonoBehaviour.Instantiate(artpacks[i].gameObject) as GameObject).GetComponent<VRMT_Artpack>();
		}
	}

	#endregion
	
	#region PUBLIC FUNCTIONS
	/// <summary>
	/// Goes back to the startup state: first artpack, player reset, all entities removed and the
	/// scene loaded with an empty name as Awake does.
	/// </summary>
	public static void Reset()
	{
		VRMT_Artpack.SwitchToArtpack(0, false);
		VRMT_Player.Reset();
		VRMT_Entity.DestroyAll();
		VRMT_EntitySaveLoad.LoadScene(string.Empty);
	}
	
	public static void ToggleSaveOnQuit()
	{
		saveOnQuit = !saveOnQuit;
		VRMT_WorldConsole.Log("Will save on quit: " + saveOnQuit);
	}
	
	public static void ToggleTerrain()
	{
		// Hiding the terrain also hides the fly/walk button and calls SetWalkOrFly(true). Showing
		// it only brings the button back.
		bool on = !me.terrainContainer.activeSelf;
		me.terrainContainer.SetActive(on);
		
		VRMT_UIController.me.flyWalkButton.SetActive(on);
		if (!on)
			VRMT_Player.SetWalkOrFly(true);
	}
	
	public static void ToggleMouse()
	{
		Screen.lockCursor = !Screen.lockCursor;
		Screen.showCursor = !Screen.showCursor;
	}
	
	#endregion // PUBLIC FUNCTIONS
	
	#region NETWORK
	public static Transform CreateEntity(int artpackPropIdx, Vector3 position, Quaternion rotation)
	{
		// Other peers get a buffered RPC, so peers that connect later also receive it. The local
		// copy is made directly and its transform is returned.
		netView.RPC("CreateEntity_RPC", RPCMode.OthersBuffered, artpackPropIdx, position, rotation);
		return VRMT_Entity.Create(artpackPropIdx, position, rotation);
	}
	
	/// <summary>
	/// Receiving side: it creates the entity without sending it on again.
	/// </summary>
	[RPC] void CreateEntity_RPC(int artpackPropIdx, Vector3 position, Quaternion rotation)
	{
		VRMT_Entity.Create(artpackPropIdx, position, rotation);
	}
	
	#endregion // NETWORK
}
