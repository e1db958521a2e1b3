/*
 * Holds a shared resource name as a string constant.
 */
using UnityEngine;

public class VRMT_ResourceStrings {

  public const string toolSettingsIcons= "Tool settings icons";   
}
