/*
 * Runs a callback after a delay using a coroutine hosted on the game controller, so the delay
 * lasts only as long as that object is alive and active.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Utils
/// </summary>
public class VRMT_Util
{
	public static void DelayFunction (float delay, System.Action fn) {
		VRMT_GameController.me.StartCoroutine(DoDelayFunction(delay, fn));
	}
	
	static IEnumerator DoDelayFunction (float delay, System.Action fn) {
		// WaitForSeconds counts scaled time.
		yield return new WaitForSeconds(delay);
		fn();
	}
}
