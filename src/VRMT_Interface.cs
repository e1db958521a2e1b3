/*
 * Runs a VR menu where the player picks a prop and a tool, with prop icons split into pages per
 * artpack. Each instance adds itself to allInterfaces in Awake. InitAllInterfaces then calls Init
 * on each, which builds an ArtpackPropsUI per artpack holding paged palette icons and one hidden
 * selected-prop icon per prop. Afterwards UpdatePropsToCurrentArtpack shows the active artpack's
 * containers. SetSelected swaps which display child or selected-prop icon is visible and notifies
 * tools as the selection moves, with -1 meaning nothing selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class VRMT_Interface : MonoBehaviour
{
	[HeaderAttribute("References")]

	public VRMT_UIPalette propPalette;
	public GameObject nextPropPageButton;
	public GameObject prevPropPageButton;
	public VRMT_UIPalette toolPalette;
	public VRMT_UIPalette toolSettingsPalette;

	[SerializeField]
	protected Transform selectedPropDisplayTrans;
	[SerializeField]
	protected Transform selectedToolDisplayTrans;
	
	public GameObject showToolSettingsButton;

	[SerializeField]
	protected Transform selectedPropDisplayHotspot;
	[SerializeField]
	protected Transform selectedToolDisplayHotspot;

	public float propIconScaleNumerator;

	[HeaderAttribute("Settings")]

	public int selectedPropIdx = 1;
	public int selectedToolIdx = 2;
	public float propIconRotation = 90f;

	/// <summary>
	/// Filled by SetupPropPalettesForAllArtpacks; CurrentPropUi and the prop branches of
	/// SetSelected read the active artpack's entry, and the dictionary indexer throws when that key
	/// is missing.
	/// </summary>
	public Dictionary<VRMT_Artpack, ArtpackPropsUI> propUIs = new Dictionary<VRMT_Artpack, ArtpackPropsUI>();

	[System.NonSerialized]
	public bool settingsPanelOpen;

	private Transform propIconsContainerContainer;
	private Transform selectedPropIconsContainerContainer;

	private bool first = true;
	
	public static List<VRMT_Interface> allInterfaces = new List<VRMT_Interface>();
	
	public bool IsToolDown
	{
		get
		{
			return SelectedTool.ToolDown;
		}
	}
	
	public GameObject SelectedProp
	{
		get
		{
			// -1 means no prop; any other value indexes VRMT_Artpack.Props.
			if (selectedPropIdx == -1)
			{
				return null;
			}
			
			return VRMT_Artpack.Props[selectedPropIdx];
		}
	}
	
	public VRMT_Tool SelectedTool
	{
		get
		{
			if (selectedToolIdx == -1)
			{
				return null;
			}
			
			return VRMT_GameController.me.tools[selectedToolIdx];
		}
	}
	
	public ArtpackPropsUI CurrentPropUi
	{
		get
		{
			return propUIs[VRMT_Artpack.ActiveArtpack];
		}
	}

	protected virtual void Awake()
	{
		allInterfaces.Add(this);
	}

	protected virtual void Start()
	{
		propPalette.SetActive(false);
		toolPalette.SetActive(false);
	}
	
	/// <summary>
	/// Must run after every interface's Awake, since only interfaces already in allInterfaces get
	/// Init. The artpack update comes last because it needs each interface's propUIs.
	/// </summary>
	public static void InitAllInterfaces()
	{
		foreach (VRMT_Interface curInterface in allInterfaces)
		{
			curInterface.Init();
		}

		UpdatePropsToCurrentArtpack();
	}
	
	protected virtual void Init()
	{
		// Zero means unset, and the shared UI setting is used instead.
		if (propIconScaleNumerator == 0)
		{
			propIconScaleNumerator = VRMT_GameController.me.uiSettings.propIconScaleNumerator;
		}
		
		propPalette.SetActive(false);
		toolPalette.SetActive(false);
		toolSettingsPalette.SetActive(false);
		showToolSettingsButton.SetActive(false);
		
		// Turn colliders off for all tool display icons, to avoid collider confusion and spam
		
		foreach (Transform prop in selectedPropDisplayTrans)
		{
			prop.gameObject.SetActive(false);
		}
		
		foreach (Transform tool in selectedToolDisplayTrans)
		{
			tool.gameObject.SetActive(false);
		}
		
		SetupPropPalettesForAllArtpacks();
		
		// force is passed so the defaults are applied, and the tool notified, even when they equal
		// the serialized starting indices.
		SetSelected(ItemType.Prop, VRMT_GameController.me.uiSettings.defaultProp, true);
		SetSelected(ItemType.Tool, VRMT_GameController.me.uiSettings.defaultTool, true);
	}

	public void SetupPropPalettesForAllArtpacks()
	{
		List<Transform> propButtonHolders = new List<Transform>();

		// Inactive children are included; only buttons with the propSelect action count as palette
		// slots, and their count sets the page size.
		foreach (VRMT_ButtonElement propBtnElem in propPalette.gameObject.GetComponentsInChildren(typeof(VRMT_ButtonElement), true))
		{
			if (propBtnElem.action == "propSelect")
			{
				propButtonHolders.Add(propBtnElem.transform);
			}
		}

		// Create containers

		propIconsContainerContainer = new GameObject("Prop Button Icons Container Container").transform;
		selectedPropIconsContainerContainer = new GameObject("Selected Prop Icons Container Container").transform;
		
		// Create UI for each artpack

		foreach (VRMT_Artpack artpack in VRMT_GameController.me.artpacks)
		{
			Transform propButtonsContainer = new GameObject(artpack.name + " Prop Button Icons Container").transform;
			Transform selectedPropIconsContainer = new GameObject(artpack.name + " Selected Prop Icons Container").transform;

			propButtonsContainer.parent = propIconsContainerContainer;
			selectedPropIconsContainer.parent = selectedPropIconsContainerContainer;

			propButtonsContainer.localPosition = Vector3.zero;
			propButtonsContainer.gameObject.SetActive(false);

			selectedPropIconsContainer.localPosition = Vector3.zero;
			selectedPropIconsContainer.gameObject.SetActive(false);

			// Pack it all up in one class

			propUIs.Add(artpack, new ArtpackPropsUI
			{
				propButtonIconsContainer = propButtonsContainer.gameObject,
				selectedPropIconsContainer = selectedPropIconsContainer.gameObject,
				vrmtInterface = this,
				propPaletteSize = propButtonHolders.Count
			});

			ArtpackPropsUI propUi = propUIs[artpack];

			// Create icons

			GameObject propsPage = null;
			int propPage = 0;

			// A null prefab is skipped with no icon and no entry in selectedPropIconsByIdx, yet
			// its propIdx still counts toward slot and page numbering.
			for (int propIdx = 0; propIdx < artpack.props.Length; propIdx++)
			{
				GameObject propPrefab = artpack.props[propIdx];

				if (!propPrefab)
				{
					Debug.LogError("Artpack is missing prop " + propIdx + ". This will offset the prop display and selection!");
					continue;
				}

				VRMT_PropSettings propSettings = propPrefab.GetComponent<VRMT_PropSettings>();

				// A prop may supply a separate prefab to show in the palette instead of itself.
				if (propSettings && propSettings.propPaletteIcon)
				{
					propPrefab = propSettings.propPaletteIcon;
				}
				
				// Create, scale, position & shred a palette prop icon
				
				Transform iconTrans = (Instantiate(propPrefab) as GameObject).transform;

				if (iconTrans.collider == null)
				{
					Debug.LogError(iconTrans.name + " does not have a collider, and must have one for all sorts of reasons! Disaster.", iconTrans);
					Destroy(iconTrans.gameObject);
					continue;
				}
				else
				{
					// Guess scale of prefab based on naive attempt at bounds only on largest dimension

					Vector3 bounds = iconTrans.collider.bounds.size;
					// The largest collider extent is scaled to propIconScaleNumerator: with a
					// numerator of 0.2 and bounds of 0.5, 1 and 0.25, the y extent wins and the
					// factor is 0.2.
					float maxBoundSize = Mathf.Max(new float[] {bounds.x, bounds.y, bounds.z});

					float scaleFactor;

					if (bounds.x == maxBoundSize)
					{
						scaleFactor = propIconScaleNumerator / bounds.x;
					}
					else if (bounds.y == maxBoundSize)
					{
						scaleFactor = propIconScaleNumerator / bounds.y;
					}
					else
					{
						scaleFactor = propIconScaleNumerator / bounds.z;
					}
					
					// A zero extent with a positive numerator gives infinity, which is replaced by
					// a fixed factor.
					if (scaleFactor == Mathf.Infinity)
					{
						Debug.LogError(iconTrans.name + " is going for an infinite scale?! I've seen this issue before with MeshColliders, something about their bounds screwing up. Try another kind of collider on this object. Or come fix this bug.");
						scaleFactor = 0.1f;
					}
					
					// The fresh instance has no parent, so its lossy scale equals its local scale
					// here.
					iconTrans.localScale = iconTrans.lossyScale * scaleFactor;
					
					// A prop's default layer is Default, and we want it in propSelectionTarget for when the prop is in your hand.
					
					iconTrans.gameObject.layer = 0;
					
					// Destroy takes effect at the end of the frame, so the copy made below still
					// carries this collider; DestroyColliders_R removes it from the copy.
					Destroy(iconTrans.collider);

					// Move to proper parent

					int propBtnIdx = propIdx % propButtonHolders.Count;

					// Slots cycle through the palette buttons, and a new page starts whenever the
					// slot wraps to 0. With 4 buttons and 10 props, pages hold props 0-3, 4-7 and
					// 8-9, and only the first page stays active.
					if (propBtnIdx == 0)
					{
						propsPage = new GameObject("Page " + propPage);
						propsPage.transform.parent = propUi.propButtonIconsContainer.transform;
						propUi.pages.Add(propsPage);

						if (propPage != 0)
						{
							propsPage.SetActive(false);
						}

						propPage++;
					}

					if (!propsPage)
					{
						Debug.LogError("propsPage is null?!");
						continue;
					}

					// The icon takes the position and rotation of the palette child at that slot
					// index.
					Transform propBtn = propPalette.transform.GetChild(propBtnIdx);
					iconTrans.position = propBtn.position;
					iconTrans.rotation = propBtn.rotation;
					iconTrans.parent = propsPage.transform;
					
					// Create additional selected prop icon

					Transform selectedPropIcon = (Instantiate(iconTrans.gameObject) as GameObject).transform;
					// The selected-prop copy sits on the display hotspot, turned propIconRotation
					// degrees about the hotspot's forward axis.
					selectedPropIcon.position = selectedPropDisplayHotspot.position;
					selectedPropIcon.rotation = selectedPropDisplayHotspot.transform.rotation * Quaternion.Euler(Vector3.forward * propIconRotation);
					selectedPropIcon.parent = propUi.selectedPropIconsContainer.transform;
					
					// Send colliders away!
					
					DestroyColliders_R(selectedPropIcon);

					selectedPropIcon.gameObject.SetActive(false);

					// Add it to a specific internal container

					propUi.selectedPropIconsByIdx.Add(selectedPropIcon.gameObject);
				}
			}
		}
		
		// The containers are parented only after all icons are built: selected icons go under this
		// interface and palette icons under the prop palette.
		selectedPropIconsContainerContainer.parent = transform;
		propIconsContainerContainer.parent = propPalette.transform;
	}

	private void DestroyColliders_R(Transform t)
	{
		foreach (Collider coll in t.GetComponents<Collider>())
		{
			Destroy(coll);
		}
		
		foreach (Transform child in t)
		{
			DestroyColliders_R(child);
		}
	}
	
	public static void UpdatePropsToCurrentArtpack()
	{
		foreach (VRMT_Interface curInterface in allInterfaces)
		{
			// Hides the pack being left, if any, with its selected icon, before showing the active one in
			// every interface.
			if (VRMT_Artpack.PreviousArtpack != null)
			{
				curInterface.propUIs[VRMT_Artpack.PreviousArtpack].DeactivateContainers();
				curInterface.propUIs[VRMT_Artpack.PreviousArtpack].SetSelected(curInterface.selectedPropIdx, false);
			}

			curInterface.propUIs[VRMT_Artpack.ActiveArtpack].ActivateContainers();
			// The selection stays within the active pack, at most its last prop as loading does, and
			// shows its icon.
			curInterface.selectedPropIdx = Mathf.Min(curInterface.selectedPropIdx, VRMT_Artpack.Props.Length - 1);
			curInterface.propUIs[VRMT_Artpack.ActiveArtpack].SetSelected(curInterface.selectedPropIdx);
		}
	}
	
	public void SetSelected(ItemType type, int newSelectionIdx, bool force=false)
	{
		int currentSelectionIdx = -1;
		Transform selectedTransform = null;

		switch (type)
		{
		case ItemType.Prop:
			currentSelectionIdx = selectedPropIdx;
			selectedTransform = selectedPropDisplayTrans;
			break;
		case ItemType.Tool:
			currentSelectionIdx = selectedToolIdx;
			selectedTransform = selectedToolDisplayTrans;
			break;
		}
		
		// With force set, the same index is processed again, so the tool gets OnDeselected and
		// then OnSelected.
		if (newSelectionIdx != currentSelectionIdx || force)
		{
			if (currentSelectionIdx != -1)
			{
				if (type == ItemType.Tool)
				{
					// Tool display children are matched to tool indices by sibling order.
					selectedTransform.GetChild(currentSelectionIdx).gameObject.SetActive(false);
				}
				else if (type == ItemType.Prop)
				{
					propUIs[VRMT_Artpack.ActiveArtpack].selectedPropIconsByIdx[currentSelectionIdx].SetActive(false);
				}
			}

			if (type == ItemType.Tool)
			{
				selectedTransform.GetChild(newSelectionIdx).gameObject.SetActive(true);
			}
			else if (type == ItemType.Prop)
			{
				propUIs[VRMT_Artpack.ActiveArtpack].SetSelected(newSelectionIdx);
			}

			switch (type)
			{
			case ItemType.Prop:
				selectedPropIdx = newSelectionIdx;
			break;
			case ItemType.Tool:
				// The previous tool is deselected before the index changes, because SelectedTool
				// reads selectedToolIdx.
				if (SelectedTool)
				{
					SelectedTool.OnDeselected();
				}

				selectedToolIdx = newSelectionIdx;
				SelectedTool.OnSelected(this);
			break;
			}
		}
	}

	public virtual void SetToolRayHitPoint(Vector3 point)
	{
	}

	public virtual void SetRayVisible(bool visible)
	{
		// Only interfaces with a LineRenderer on the same object show a ray; for the others the
		// call does nothing.
		LineRenderer line = GetComponent<LineRenderer>();
		
		if (line)
		{
			line.enabled = visible;
		}
	}
}

/// <summary>
/// Data class for a given propPack.
/// </summary>
[System.Serializable]
public class ArtpackPropsUI
{
	public GameObject propButtonIconsContainer; // container containing prop icons for spawning
	public GameObject selectedPropIconsContainer; // container containing prop icons for displaying current selected prop
	public VRMT_Interface vrmtInterface;

	public int propPaletteSize;

	private int currentPage;

	public List<GameObject> selectedPropIconsByIdx = new List<GameObject>();
	public List<GameObject> pages = new List<GameObject>();

	/// <summary>
	/// Count of props before the current page; on page 2 with 5 slots per page, this is 10.
	/// </summary>
	public int NumPropsOnPrevPages
	{
		get
		{
			return currentPage * propPaletteSize;
		}
	}

	public void ActivateContainers()
	{
		propButtonIconsContainer.SetActive(true);
		selectedPropIconsContainer.SetActive(true);

		// The page buttons follow this artpack's own current page, which is kept across artpack
		// switches.
		vrmtInterface.nextPropPageButton.SetActive(currentPage < pages.Count - 1);
		vrmtInterface.prevPropPageButton.SetActive(currentPage > 0);
	}

	public void DeactivateContainers()
	{
		propButtonIconsContainer.SetActive(false);
		selectedPropIconsContainer.SetActive(false);
	}

	// Shows the selected suppliedTransIdx active prop icon, or hides it when not selected.
	public void SetSelected(int idx, bool selected = true)
	{
		// Indices past the last icon are ignored, which covers a selection left over from a larger
		// artpack.
		if (idx < selectedPropIconsByIdx.Count)
		{
			selectedPropIconsByIdx[idx].SetActive(selected);
		}
	}

	/// <summary>
	/// Moves one page at a time and does nothing at either end; the page buttons are refreshed to
	/// match the new position.
	/// </summary>
	public void ChangePage(bool next)
	{
		if (next)
		{
			if (currentPage < pages.Count - 1)
			{
				pages[currentPage].SetActive(false);
				currentPage++;
				pages[currentPage].SetActive(true);
				
				vrmtInterface.prevPropPageButton.SetActive(true);
				vrmtInterface.nextPropPageButton.SetActive(currentPage < pages.Count - 1);
			}
		}
		else
		{
			if (currentPage > 0)
			{
				pages[currentPage].SetActive(false);
				currentPage--;
				pages[currentPage].SetActive(true);
				
				vrmtInterface.nextPropPageButton.SetActive(true);
				vrmtInterface.prevPropPageButton.SetActive(currentPage > 0);
			}
		}
	}
}
