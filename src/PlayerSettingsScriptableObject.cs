/*
 * ScriptableObject type with no fields, so its assets carry no data.
 */
using UnityEngine;

public class PlayerSettingsScriptableObject : ScriptableObject
{
}
