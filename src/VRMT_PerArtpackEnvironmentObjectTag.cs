/*
 * On Awake, registers its object with VRMT_Artpack under the chosen artpack. An Undefined value
 * logs an error and skips registration.
 */
using Artpack;
using UnityEngine;

public class VRMT_PerArtpackEnvironmentObjectTag : MonoBehaviour {

public ArtpackEnum artpack;

	void Awake() {
    if(artpack == ArtpackEnum.Undefined) {
      Debug.LogError("Undefined tag. Define me!");
      return;
    }
    VRMT_Artpack.AddTaggedEnvironmentObject(this);
  }
}
