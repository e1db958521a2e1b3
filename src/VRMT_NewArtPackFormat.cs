/*
 * Serializable data that describes an artpack in the inspector: a name, parent, description,
 * entries that group prefabs (each with a probability value) and a switch sound. ArtPackGroup
 * holds just name, parent and description. None of these types has any logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class VRMT_NewArtPackFormat : MonoBehaviour
{
	public string artpackName;
	public string parent;
	public string description;
	public List<ArtPackEntry> props;
	public AudioSource swithcToArtpackSound;
}

[System.Serializable]
public class ArtPackEntry
{
	public string name;
	public List<ArtPackProp> props;
}

[System.Serializable]
public class ArtPackProp
{
	public GameObject prefab;
	public float probability;
}

[System.Serializable]
public class ArtPackGroup
{
	public string name;
	public string parent;
	public string description;
}
