/*
 * Spawns the selected prop along the drag path while the tool is held, spacing placements by
 * distance and time. Each placement records its position and time, and these gate the next one;
 * releasing the tool clears them so the next drag starts fresh.
 */
using UnityEngine;

public class VRMT_SpraybeamTool : VRMT_Tool
{  
	public static int toolNum = 0;

	[SerializeField]
	private float toolUseDelay = .1f;

	[SerializeField]
	private float toolToPlayerMinDist = 5f;

	protected Vector3? lastDragPosition;
	
	protected float distanceBetweenBlobs = 1f;

	private float lastToolUsedTime;

	protected override void DoToolAndHit_Core(VRMT_InputComponents components)
	{
		base.DoToolAndHit_Core(components);

		// Hits no farther than toolToPlayerMinDist from the player spawn nothing.
		if ((hit.point - VRMT_Player.playerTransform.position).magnitude > toolToPlayerMinDist) 
		{						
			// The first placement of a drag skips both checks. Later ones need the hit to be more
			// than distanceBetweenBlobs from the last placement and more than toolUseDelay seconds
			// since it (defaults 1 unit, 0.1 s).
			if ((lastDragPosition == null) || ((hit.point - lastDragPosition.Value).magnitude  > distanceBetweenBlobs && (Time.time - lastToolUsedTime > toolUseDelay)))
			{
				var newPropSettings = VRMT_Artpack.Props[components._interface.selectedPropIdx].GetComponent<VRMT_PropSettings>();
				// Returning here leaves lastDragPosition unchanged, so the next frame tries again.
				if (!VRMT_PropConstraintTag.ConstraintsMet(newPropSettings, hit.collider.gameObject))
				{
					return;
				}
				
				var newProp = VRMT_GameController.CreateEntity(components._interface.selectedPropIdx, hit.point, Quaternion.identity);
				if (lastDragPosition == null) 
				{
					AudioSource.PlayClipAtPoint(VRMT_AudioController.createObjectClip, newProp.position, VRMT_AudioController.createObjectVolume);
				} 
				else 
				{
					AudioSource.PlayClipAtPoint(VRMT_AudioController.createObjectRepeatedClip, newProp.position, VRMT_AudioController.createObjectRepeatedVolume);
				}
				// The snapped position is stored, but the next spacing check measures from the raw
				// hit point.
				lastDragPosition = VRMT_Snapping.GetSnappedPosition(hit.point);
				lastToolUsedTime = Time.time;
			}
		}
	}

	public override void DoToolUp()
	{
		base.DoToolUp();
		// A null position makes the next press count as a first placement and play the
		// first-placement clip.
		lastDragPosition = null;
		lastToolUsedTime = 0f;
	}
}
