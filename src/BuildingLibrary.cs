/*
 * Stores building prefabs keyed first by terrain type, then by building name, serialized through
 * Odin.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class BuildingLibrary : SerializedMonoBehaviour
{
    public Dictionary<Constant.TERRAIN_TYPES, Dictionary<string, GameObject>> buildingDic;


}
