using UnityEngine;
using Artpack;


/// <summary>
/// Base for all placed props. artpackPropIdx is the prop actually spawned; originalArtpackPropIdx
/// is the one requested, which is what gets saved.
/// </summary>
[RequireComponent(typeof(NetworkView))]
public class VRMT_Entity : MonoBehaviour {

	public const string EntityContainerName = "Entity Container";
  [System.NonSerialized]
  public int artpackPropIdx = -1;
	[System.NonSerialized]
	public int originalArtpackPropIdx = -1;

	public static VRMT_Entity lastEntitySelected;
  public static Transform entityContainer;

  public bool selected;

  private Material originalMaterial;

  void Start() {    
    if(GetComponent<Renderer>()) {
      originalMaterial = renderer.material;      
    }
  }

  /// <summary>
  /// Network-spawned entities join the same container as local ones, so save and DestroyAll see
  /// them.
  /// </summary>
  void OnNetworkInstantiate(NetworkMessageInfo info) {    
    if (entityContainer == null) {
      entityContainer = new GameObject(EntityContainerName).transform;
    }
    transform.parent = entityContainer; 
  }

  /// <summary>
  /// Spawns a prop from the active artpack under the entity container. Returns null if the prefab
  /// lacks a VRMT_Entity.
  /// </summary>
  public static Transform Create(int artpackPropIdx, Vector3 position, Quaternion rotation) {

    int newArtpackPropIdx = artpackPropIdx;
    //this is a safegaurd to work with presets that reference a prop index the active artpack doesn't have.
    if(VRMT_Artpack.Props.Length <= artpackPropIdx) {
      newArtpackPropIdx = VRMT_Artpack.Props.Length - 1;
    }
    Transform entityTrans = (Instantiate(VRMT_Artpack.Props[newArtpackPropIdx], position, rotation) as GameObject).transform;

    if (entityContainer == null) {
      entityContainer = new GameObject(EntityContainerName).transform;
    }
    entityTrans.parent = entityContainer;

    VRMT_Entity vrmte = entityTrans.GetComponent<VRMT_Entity>();
    if(!vrmte) {
      Debug.LogError("All props must have an entity script on them, in order for multiplayer to work.", entityTrans);
      return null;
    }

    vrmte.artpackPropIdx = newArtpackPropIdx;
		vrmte.originalArtpackPropIdx = artpackPropIdx;
    return entityTrans;
  }

  /// <summary>
  /// Destroys every entity and span point, and replaces the container at once, so later Create
  /// calls parent to a live object.
  /// </summary>
  public static void DestroyAll() {
    VRMT_SpanPointEntity.DestroyAll();
    if (entityContainer == null) {
      return;
    }
    Destroy(entityContainer.gameObject);
    entityContainer = new GameObject(EntityContainerName).transform;
  }
	
  public virtual void SetSelected() {
    lastEntitySelected = this;
  }  

  public virtual void SetUnselected() {
    lastEntitySelected = null;
    // The renderer may already be gone when this runs.
    if (!renderer) {return;}//fixes a race condition
    renderer.material = originalMaterial;    
  }
}
