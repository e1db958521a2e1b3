/*
 * Holds a global grid-snapping toggle and applies it to positions.
 */
using UnityEngine;

public class VRMT_Snapping {

	public static bool SnapToGrid {
		get;
		private set;
	}

	public static void ToggleSnapToGrid () {
		SnapToGrid = !SnapToGrid;
		VRMT_UIController.UpdateGridSnapping();
	}

	public static Vector3 GetSnappedPosition (Vector3 attemptedPosition) {

		if (VRMT_Snapping.SnapToGrid) {
			// The int cast truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2, while y is
			// unchanged.
			attemptedPosition = new Vector3((int)attemptedPosition.x, attemptedPosition.y, (int)attemptedPosition.z);
		}

		return attemptedPosition;
	}

}
