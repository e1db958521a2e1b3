using UnityEngine;

/// <summary>
/// Registers itself as the left or right wrist by the serialized flag when initialised.
/// </summary>
public class VRMT_WristInterface : VRMT_Interface
{
	/// <summary>
	/// Determines whether the <see cref="VRMT_WristInterface"/> is left or right wrist.
	/// </summary>
	[SerializeField]
	private bool isLeftWrist;
	
	public static VRMT_WristInterface leftWristInterface;
	public static VRMT_WristInterface rightWristInterface;
	
	private LineRenderer lineRenderer;
	
	protected override void Init()
	{
		if (isLeftWrist)
		{
			leftWristInterface = this;
		}
		else
		{
			rightWristInterface = this;
		}
		
		lineRenderer = GetComponent<LineRenderer>();
		
		base.Init();
	}
	
	public override void SetToolRayHitPoint(Vector3 point)
	{
		base.SetToolRayHitPoint(point);

		// Wrists without a LineRenderer skip drawing the ray.
		if (lineRenderer == null)
		{
			return;
		}
		
		// Starts from this wrist.
		lineRenderer.SetPosition(0, transform.position);
		lineRenderer.SetPosition(1, point);
	}
}
