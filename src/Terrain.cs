/*
 * Asset describing one terrain type: its art, tile and text colours, and which terrain types may
 * sit next to it.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName="Assets/ScriptableObjects/Terrains/Terrain", menuName ="ReignsTownBuilder/Terrain")]
public class Terrain : SerializedScriptableObject
{
    public Constant.TERRAIN_TYPES terrainName;

    public Sprite terrainArt;

    public Color terrainColor;

    public Color textColor;

    public List<Constant.TERRAIN_TYPES> compatibleTerrains;
}
