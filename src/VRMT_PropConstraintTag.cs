/*
 * Marks a surface with a kind (Floor by default, or Ceiling) and checks whether a prop's
 * surfaceConstraints allow placing it on that surface.
 */
using UnityEngine;

public class VRMT_PropConstraintTag : MonoBehaviour {

	public const string Floor = "Floor";
	public const string Ceiling = "Ceiling";

	public string constraintTag = Floor;

	public static bool ConstraintsMet (VRMT_PropSettings propSettings, GameObject surface) {
		
		// no rules = no problem!
		if (propSettings == null) {
			return true;
		}
		
		// An empty constraint list accepts any surface.
		if (propSettings.surfaceConstraints.Length == 0) {
			return true;
		}
		
		var surfaceConstraintTag = surface.GetComponent<VRMT_PropConstraintTag>();
		
		// rules, but object does not have one
		if (surfaceConstraintTag == null) {
			// A prop with constraints rejects surfaces that have no tag.
			return false;
		}
		
		var surfaceRule = surfaceConstraintTag.constraintTag;
		// The tag must match one rule exactly; for example, rules {"Ceiling"} against a "Floor"
		// surface return false.
		foreach (var rule in propSettings.surfaceConstraints) {
			if (rule == surfaceRule) {
				return true;
			}
		}
		
		return false;
	}
}
