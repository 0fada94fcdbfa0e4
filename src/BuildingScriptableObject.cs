/*
 * Asset describing one building type: its name, description, cost and terrain, plus two sets of
 * resource numbers. Building adds one set once when the building is placed and adds the other to
 * the per-turn rates.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Assets/ScriptableObjects/Buildings/Building", menuName = "ReignsTownBuilder/Building")]
public class BuildingScriptableObject : SerializedScriptableObject
{
    public string buildingName;

    [TextArea(15, 20)]
    public string buildingDesc;

    public int buildingCost;

    public Terrain buildingTerrain;

    [Header("Resources changed at once")]
    public int church;
    public int populace;
    public int military;
    public int currentResources;

    [Header("Resource changes per turn")]
    public int chuChange;
    public int popChange;
    public int milChange;
    public int resChange;

}
