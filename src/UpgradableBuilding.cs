/*
 * Building variant that stores its next-tier prefab; its performAction only writes to the log.
 */
using UnityEngine;

public class UpgradableBuilding : Building
{
    public GameObject nextBuildingPrefab;

    public void upgradeBuilding ()
    {

    }

    public override void performAction()
    {
        Debug.Log("Do Upgrade Action");
    }
}
