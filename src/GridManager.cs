/*
 * Builds the opening play area. On the first Start it looks up the starting terrain in the
 * TerrainLibrary and lays out nine nodes as children of this object; the middle node carries the
 * Castle prefab from the BuildingLibrary's Plains entry. Each node receives its terrain through
 * Node.setTerrain, and once all nine exist, each one runs detectNodesAdditive. chooseTerrain picks
 * a random terrain from a given list. If brandNew is already false, Start instead calls
 * ES3Tools.DeleteFileFromAllLocations.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridManager : MonoBehaviour
{
    public GameObject baseNode;

    public TerrainLibrary terrainLibrary;

    public BuildingLibrary buildingLibrary;

    public Constant.TERRAIN_TYPES startingTerrain;

    public float gridSpaceX = 0.45f;
    public float gridSpaceY = 0.425f;

    public GameObject centerNode;

    public bool brandNew = true;


    // Start is called before the first frame update
    void Start()
    {
        if (brandNew)
        {
            startGrid();
            brandNew = false;
        }
        else
        {
            Debug.Log("It gets here");
            ES3Tools.DeleteFileFromAllLocations();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public Terrain chooseTerrain(List<Constant.TERRAIN_TYPES> compatibleTerrains)
    {
        Constant.TERRAIN_TYPES randTerrainType;

        // The integer form of Random.Range excludes its maximum, so with 3 entries randNum is 0, 1
        // or 2. An empty list yields 0, and indexing with it throws.
        int randNum = Random.Range(0, compatibleTerrains.Count);

        randTerrainType = compatibleTerrains[randNum];

        Terrain resultTerrain;

        // When the key is missing, TryGetValue leaves resultTerrain at its default value, and that
        // value is returned after the log message.
        if (!terrainLibrary.terrainMap.TryGetValue(randTerrainType, out resultTerrain))
        {
            Debug.Log("Key did not exist in terrainLibrary when choosing terrain in GridManager");
        }

        return resultTerrain;
    }

    public GameObject createNode(float x, float y)
    {
        Vector3 v3 = new Vector3();
        v3.x = x;
        v3.y = y;
        // Both createNode overloads place nodes at the fixed depth z = -5.
        v3.z = -5f;

        GameObject node = Instantiate(baseNode, v3, Quaternion.identity);

        node.transform.parent = transform;

        return node;
    }

    public GameObject createNode(float x, float y, Terrain terrainType)
    {
        Vector3 v3 = new Vector3();
        v3.x = x;
        v3.y = y;
        v3.z = -5f;

        GameObject node = Instantiate(baseNode, v3, Quaternion.identity);

        node.GetComponent<Node>().terrain = terrainType;

        node.GetComponent<Node>().setTerrain();

        node.transform.parent = transform;

        return node;
    }

    /// <summary>
    /// The starter building has to be stored under the Plains terrain with the name Castle. Each
    /// missed lookup is reported in the log.
    /// </summary>
    public GameObject getStarterBuilding()
    {
        Dictionary<string, GameObject> tempDic;
        if (!buildingLibrary.buildingDic.TryGetValue(Constant.TERRAIN_TYPES.Plains, out tempDic))
        {
            Debug.Log("Building Library does not contain Dictionary with Plains Key");
        }

        GameObject tempBuilding;

        if (!tempDic.TryGetValue("Castle", out tempBuilding))
        {
            Debug.Log("Castle building not found or tempDic is null idk im not good at this");
        }

        return tempBuilding;
    }

    public void startGrid() //start with a 3x3 subgrid of a certain terrain in the middle
    {
        Terrain tempTerrain;

        if (!terrainLibrary.terrainMap.TryGetValue(startingTerrain, out tempTerrain))
        {
            Debug.Log("Key did not exist in terrainLibrary during startGrid in GridManager");
            // Returning here leaves the grid empty and centerNode unset.
            return;
        }

        // Each inner step moves one cell by (+gridSpaceX, +gridSpaceY), and after each row the
        // position shifts by (-4·gridSpaceX, -2·gridSpaceY). The result is a diamond-shaped 3x3
        // whose middle node lands on this object's position. With the origin at (0,0) and default
        // spacing, row 0 is (0,-0.85), (0.45,-0.425), (0.9,0), and row 1 is (-0.45,-0.425), (0,0),
        // (0.45,0.425).
        float startX = transform.position.x;
        float startY = transform.position.y - gridSpaceY - gridSpaceY;

        GameObject node;

        List<GameObject> nodes = new List<GameObject>();

        //2 rows over, 2 rows down
        for (int i = 0; i <= 2; i++)
        {
            for (int j = 0; j <= 2; j++)
            {
                if (i == 1 && j == 1) //spawn 1 center terrain node with a castle on it
                {
                    centerNode = createNode(startX, startY, tempTerrain);
                    nodes.Add(centerNode);
                    centerNode.GetComponent<Node>().setBuilding(getStarterBuilding());
                }
                else //default node spawn
                {
                    node = createNode(startX, startY, tempTerrain);
                    nodes.Add(node);
                }
                startY += gridSpaceY;
                startX += gridSpaceX;
            }

            startX += -gridSpaceX - gridSpaceX - gridSpaceX - gridSpaceX;
            startY += -gridSpaceY - gridSpaceY;
        }

        // Neighbour detection runs as a second pass, after all nine nodes exist, rather than as
        // each node is spawned.
        foreach (GameObject spawnedNode in nodes)
        {
            spawnedNode.GetComponent<Node>().detectNodesAdditive();
        }
    }
}
