/*
 * Maps each terrain type to its Terrain asset, editable in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class TerrainLibrary : SerializedMonoBehaviour
{
    public Dictionary <Constant.TERRAIN_TYPES, Terrain > terrainMap;
}
