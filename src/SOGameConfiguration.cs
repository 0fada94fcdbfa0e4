/*
 * Asset holding the game type setting, referenced as gameConfig by the services.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Assets/ScriptableObjects/SOGameConfiguration", menuName = "ReignsTownBuilder/SOGameConfiguration")]
public class SOGameConfiguration : SerializedScriptableObject
{
    public GameTypeEnum gameType;
}
