/*
 * Draws a line from a source transform toward a target and places the arrow object at the line's
 * end, bobbing it along the line; nothing updates while no target is set.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class VRMT_HelperArrow : MonoBehaviour
{
	public Transform from;
	public Transform target;

	public float distanceFromTarget = 3.0f;
	public float distanceAnimationRange = 1.0f;
	public float distanceAnimationSpeed = 1.0f;

	private LineRenderer line;

	public bool Active
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			gameObject.SetActive(value);
		}
	}

	public static VRMT_HelperArrow Create(Transform from, Transform target=null)
	{
		VRMT_HelperArrow arrow = (Instantiate(VRMT_GameController.me.staticStuff.helperArrow) as GameObject).GetComponent<VRMT_HelperArrow>();

		arrow.from = from;
		arrow.target = target;
		
		return arrow;
	}

	private void Start()
	{
		line = GetComponent<LineRenderer>();
	}

	void Update()
	{
		if (!target)
		{
			return;
		}

		line.SetPosition(0, from.position);

		// The tip sits distanceFromTarget from the target on the side facing from, plus a sine
		// swing; with 3 and 1 it moves between 2 and 4 units away.
		Vector3 arrowPos = target.position + (from.position - target.position).normalized * (distanceFromTarget + Mathf.Sin(Time.time * distanceAnimationSpeed) * distanceAnimationRange);

		line.SetPosition(1, arrowPos);

		transform.position = arrowPos;
		transform.rotation = Quaternion.LookRotation(from.position - target.position);
	}
}
