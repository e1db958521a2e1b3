/*
 * In-world text console that mirrors messages to the Unity log. Log always writes to the Unity log
 * with a prefix and, once Awake has set the instance, appends the message to the on-screen text.
 * While the container is visible, it also plays a sound and restarts a timer that hides the text
 * after delay seconds. Toggle shows or hides the container, and Clear empties the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VRMT_WorldConsole : MonoBehaviour {
	
	const bool DebugLog = true;
	
	public GameObject container;
	
	public enum LogType
	{
	    Log,
	    Error,
	    Warning,
	}
	
	static VRMT_WorldConsole me;
	static Text consoleText;
	
	public float delay = 2f;
	
	void Awake()
	{
		me = this;
		consoleText = GetComponent<Text>();
		// Messages logged while the container is hidden still pile up in this text.
		consoleText.text = string.Empty;
		
		container.SetActive(false);
	}
	
	public static void Log(string message, Object target = null, LogType logType = LogType.Log)
	{
		string line = "WC.Log: " + message + (target != null ? " (on " + target.name : string.Empty);
		if (logType == LogType.Error)
			Debug.LogError(line, target);
		else if (logType == LogType.Warning)
			Debug.LogWarning(line, target);
		else
			Debug.Log(line, target);
		
		// Before Awake has run, messages reach only the Unity log.
		if (!me) return;
		
		consoleText.text += "\n" + message;
		
		// While the console is visible, pending hide coroutines are stopped and the text is shown
		// again until the delay has passed.
		if (me.container.activeSelf)
		{
			if (VRMT_AudioController.me)
				VRMT_AudioController.me.consoleMessage.Play();
			
			me.StopAllCoroutines();
			me.GetComponent<Text>().enabled = true;
			me.StartCoroutine(me.HideAfterDelay());
		}
	}
	
	public static void LogError(string message, Object target = null)
	{
		Log(message, target, LogType.Error);
	}
	
	IEnumerator HideAfterDelay()
	{
		// Only the Text component is disabled; the container stays active.
		yield return new WaitForSeconds(delay);
		GetComponent<Text>().enabled = false;
	}
	
	public static void Clear()
	{
		// Needs Awake to have run, since consoleText is set there.
		consoleText.text = string.Empty;
	}
	
	public static void Toggle()
	{
		me.container.SetActive(!me.container.activeSelf);
	}
}
