/*
 * Building that, on its first Start, applies its resource figures like any Building and then
 * removes its own name from the BuildingLibrary entry for its terrain. Its getManagers also finds
 * the BuildingLibrary by tag, in addition to the ResourceManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoveLibraryBuilding : Building
{
    public BuildingLibrary buildingLibrary;

    public override void Start()
    {
        if (brandNew)
        {
            getManagers();
            updateImmediateResources();
            updateResourceGains();
            Debug.Log("Before: " + brandNew.ToString());
            brandNew = false;
            Debug.Log("This building is now a RemoveLbiraryBuilding building: " + brandNew.ToString());
            removeBuilding();
        }
    }

    public override void getManagers()
    {
        resourceManager = GameObject.FindWithTag("ResourceManager").GetComponent<ResourceManager>();
        buildingLibrary = GameObject.FindWithTag("BuildingLibrary").GetComponent<BuildingLibrary>();
    }

    public void removeBuilding()
    {
        Dictionary<string, GameObject> tempDic;
        // The inner dictionary is looked up by the terrain's terrainName.
        if (!buildingLibrary.buildingDic.TryGetValue(buildingSO.buildingTerrain.terrainName, out tempDic))
        {
            Debug.Log("Building Library does not contain Dictionary with Key listed on Building");
            return;
        }

        // Dictionary.Remove returns false, without throwing, when the name is already absent.
        tempDic.Remove(buildingSO.buildingName);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
