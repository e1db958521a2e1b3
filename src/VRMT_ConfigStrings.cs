/*
 * Holds the config file name, its key names and their defaults as constants; the default scene
 * name ends with the same ".json.txt" as sceneFileSuffix.
 */
using UnityEngine;

public class VRMT_ConfigStrings
{
    public const string configFile = "vrmt-config.json.txt";

    public const string isHost = "isHost";

    public const string connectTo = "connectTo";

    public const string sceneToLoad = "sceneToLoad";

    public const bool isHostDefault = false;

    public const string connectToDefault = "";

    public const string sceneToLoadDefault = "vrmt-scene.json.txt";

    public const string sceneFileSuffix = ".json.txt";
}
