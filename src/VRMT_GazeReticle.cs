/*
 * Each frame, places a reticle where the camera's view ray meets terrain and turns it to face the
 * camera. It scales the reticle by the hit distance so it keeps the same apparent size, and hides
 * its renderer when no terrain is hit.
 */
using UnityEngine;

public class VRMT_GazeReticle : MonoBehaviour {
	
	public Camera cameraFacing;
	private Vector3 originalScale;
	
	// Use this for initialization
	void Start ()
	{
		originalScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		RaycastHit hitInfo;
		if (Physics.Raycast(new Ray(cameraFacing.transform.position, cameraFacing.transform.rotation * Vector3.forward), out hitInfo, Mathf.Infinity, VRMT_Layers.TerrainMask))
		{
			float distanceToTerrain = hitInfo.distance;
			
			if (!GetComponent<Renderer>().enabled)
				GetComponent<Renderer>().enabled = true;
			
			transform.position = cameraFacing.transform.position + (cameraFacing.transform.rotation * Vector3.forward * distanceToTerrain);
			transform.LookAt(cameraFacing.transform.position);
			transform.Rotate(0, 180f, 0); // The cube is rotated 180 to the left...
			
			// Scale grows linearly with distance: at 10 units the reticle is ten times its
			// starting scale.
			transform.localScale = originalScale * distanceToTerrain;
		}
		else
		{
			GetComponent<Renderer>().enabled = false;
		}
	}
}
