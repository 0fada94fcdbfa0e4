/*
 * Asset that PlayerService uses as its cache for score and high score.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Assets/ScriptableObjects/SOPlayerData", menuName = "ReignsTownBuilder/SOPlayerData")]
public class SOPlayerData : SerializedScriptableObject
{
    public int score;
    public int highScore;
}
