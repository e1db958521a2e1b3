/*
 * Attaches a string identifier to a game object.
 */
using UnityEngine;

public class VRMT_SubEntity : MonoBehaviour {
    public string id;
}
