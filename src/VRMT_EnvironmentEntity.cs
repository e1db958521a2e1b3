/*
 * Marks a static environment piece with the id used to save and restore its position.
 */
using UnityEngine;

public class VRMT_EnvironmentEntity : MonoBehaviour {

  public string id;  
}
