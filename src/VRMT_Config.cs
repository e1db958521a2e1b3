/*
 * Loads the startup settings (host flag, server address, scene file) from vrmt-config.json.txt in
 * the working directory. If that file is missing, it writes one with default values and uses those
 * defaults. GetConfig is the entry point, and the results are exposed as static read-only
 * properties. ConfigLoaded becomes true only when all three fields were read or the default file
 * was written.
 */
using UnityEngine;
using System.IO;

public class VRMT_Config {
	const DataSource source = DataSource.LocalFile;
	public static bool ConfigLoaded { get; private set; }

	public static bool IsHost { get; private set; }
	public static bool DoConnect { get; private set; }
	public static string ConnectTo { get; private set; }
	public static string SceneToLoad { get; private set; }

	public static void GetConfig ()
	{
		ReadOrCreateConfigLocalFile();
	}

	static void ReadOrCreateConfigLocalFile ()
	{
		if (File.Exists("vrmt-config.json.txt")) {
			ReadConfigFile();
		}
		else {
			CreateNewConfigFile();
		}
	}

	static void ReadConfigFile ()
	{
		try {
			using (StreamReader fileReader = new StreamReader("vrmt-config.json.txt")) 
				{
					var configJson = new JSONObject(fileReader.ReadToEnd());
					// make sure no lines are missing
					if (configJson.HasFields(new string[] {"isHost", "connectTo", "sceneToLoad"})) {
						IsHost = configJson.GetField("isHost").b;
						ConnectTo = configJson.GetField("connectTo").str;
						// Any non-empty address turns connecting on.
						DoConnect = ConnectTo != string.Empty;

						SceneToLoad = configJson.GetField("sceneToLoad").str;

						ConfigLoaded = true;

					} else {
							Debug.LogWarning("Config.ReadConfigFile.configJson is missing some fields. Not loading.");
					}
				}
		}
		catch (System.Exception e) { 
			// A read or parse failure is only logged, and ConfigLoaded is left unchanged.
			Debug.Log("Config file problem: " + e); 
		}
	}

	static void CreateNewConfigFile () {
		StreamWriter sw = File.CreateText("vrmt-config.json.txt");
		var configJson = new JSONObject();
		configJson.AddField("isHost", false);
		configJson.AddField("connectTo", string.Empty);
		configJson.AddField("sceneToLoad", "vrmt-scene.json.txt");
		
		sw.WriteLine(configJson.Print());
		sw.Close();

		IsHost = false;
		ConnectTo = string.Empty;
		SceneToLoad = "vrmt-scene.json.txt";
		ConfigLoaded = true;

		Debug.Log("Didn't find a config file, so made a new one at vrmt-config.json.txt");
	}

	public static void SetSceneName (string sceneName) {
		// Appends the extension, so "castle" becomes "castle.json.txt".
		SceneToLoad = sceneName + ".json.txt";
	}
}
