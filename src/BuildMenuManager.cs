/*
 * Drives the build menu for one selected node. populateMenu looks up the buildings allowed on the
 * node's terrain and stores them as a list. fillSquares then shows them four at a time in the four
 * BuildingSquare slots, with page buttons. moveLeft and moveRight shift the page and redraw.
 * buildBuilding spends a turn action, asks the chosen square to place its building on the stored
 * node, and hides the menu. checkEmpty runs the same lookup for any terrain without touching the
 * menu's state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildMenuManager : MonoBehaviour
{
    public GameObject cineCamera;
    public BuildingLibrary buildingLibrary;
    private GridManager gridManager;
    private ResourceManager resourceManager;
    private TurnManager turnManager;

    public BuildingSquare buildingSquare1;
    public BuildingSquare buildingSquare2;
    public BuildingSquare buildingSquare3;
    public BuildingSquare buildingSquare4;

    public GameObject LeftPageButton;
    public GameObject RightPageButton;

    /// <summary>
    /// Zero-based page number; each page covers four entries of buildingsList.
    /// </summary>
    private int currentPage;
    private List<GameObject> buildingsList;
    private int listLength;
    private Terrain currentTerrain;
    private Node currentNode;

    // Start is called before the first frame update
    void Start()
    {
        gridManager = GameObject.FindWithTag("GridManager").GetComponent<GridManager>();
        turnManager = GameObject.FindWithTag("TurnManager").GetComponent<TurnManager>();
        resourceManager = GameObject.FindWithTag("ResourceManager").GetComponent<ResourceManager>();
        // The menu starts hidden; populateMenu makes it visible again.
        this.setActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only x and y are replaced, so the camera keeps its z depth.
    /// </summary>
    public void setCameraPos(float x, float y)
    {
        Vector3 currentPos = cineCamera.transform.position;

        currentPos.x = x;
        currentPos.y = y;
        cineCamera.transform.position = currentPos;
    }

    public void populateMenu(Node node)
    {
        setActive(true);
        currentNode = node;
        // Every newly selected node restarts at the first page.
        currentPage = 0;
        currentTerrain = currentNode.terrain;

        Dictionary<string, GameObject> possibleBuildings;

        // A terrain with no entry in the library is treated as having no buildings. The empty list
        // makes fillSquares hide all four squares and both page buttons.
        if(!buildingLibrary.buildingDic.TryGetValue(currentTerrain.terrainName, out possibleBuildings))
        {

            Debug.Log ("Building Library does not contain Dictionary with the " + currentTerrain.terrainName.ToString() + " Key");
            possibleBuildings = new Dictionary<string, GameObject>();
        }

        // Entries appear in the order the dictionary enumerates its values.
        buildingsList = new List<GameObject>(possibleBuildings.Values);
        listLength = buildingsList.Count;

        fillSquares();

    }

    /// <summary>
    /// Returns true both when the terrain has no library entry and when its entry holds no
    /// buildings.
    /// </summary>
    public Boolean checkEmpty(Terrain terrain)
    {
        Dictionary<string, GameObject> possibleBuildings;

        if (!buildingLibrary.buildingDic.TryGetValue(terrain.terrainName, out possibleBuildings))
        {

            Debug.Log("Building Library does not contain Dictionary with the " + terrain.terrainName.ToString() + " Key");
            return true;
        }

        List<GameObject> buildingList = new List<GameObject>(possibleBuildings.Values);
  
        if (buildingList.Count > 0)
        {
            return false;
        } else
        {
            return true;
        }
    }

    /// <summary>
    /// There is no clamp here; the page stays in range only because fillSquares hides any button
    /// that would step past the first or last page.
    /// </summary>
    public void moveRight()
    {
        currentPage++;
        fillSquares();
    }

    public void moveLeft() {
        currentPage--;
        fillSquares();
    }

    public void fillSquares()
    {
        if (currentPage == 0)
        {
            LeftPageButton.SetActive(false);
        } else
        {
            LeftPageButton.SetActive(true);
        }

        // The right button appears only when entries exist past this page's four. For example,
        // with 6 buildings, page 0 shows entries 0-3 and the right button (4 < 6). Page 1 shows
        // entries 4-5, hides squares 3 and 4, and hides the right button (8 < 6 is false).
        int index = currentPage * 4;

        if ((index + 4) < listLength)
        {
            RightPageButton.SetActive(true);
        } else
        {
            RightPageButton.SetActive(false);
        }

        if (index < listLength)
        {
            buildingSquare1.gameObject.SetActive(true);
            buildingSquare1.updateBuildingSquare(currentTerrain, buildingsList[index]);
        } else
        {
            buildingSquare1.gameObject.SetActive(false);
        }

        index ++;

        if (index < listLength)
        {
            buildingSquare2.gameObject.SetActive(true);
            buildingSquare2.updateBuildingSquare(currentTerrain, buildingsList[index]);
        }
        else
        {
            buildingSquare2.gameObject.SetActive(false);
        }

        index++;

        if (index < listLength)
        {
            buildingSquare3.gameObject.SetActive(true);
            buildingSquare3.updateBuildingSquare(currentTerrain, buildingsList[index]);
        }
        else
        {
            buildingSquare3.gameObject.SetActive(false);
        }

        index++;

        if (index < listLength)
        {
            buildingSquare4.gameObject.SetActive(true);
            buildingSquare4.updateBuildingSquare(currentTerrain, buildingsList[index]);
        }
        else
        {
            buildingSquare4.gameObject.SetActive(false);
        }
    }

    public void setActive(bool newState)
    {
        this.gameObject.SetActive(newState);
    }

    public void buildBuilding(GameObject buildingSquare)
    {
        // The action is spent before the building is placed. The argument must carry a
        // BuildingSquare component, and that square builds whatever building it was last filled
        // with.
        turnManager.removeAction();
        buildingSquare.GetComponent<BuildingSquare>().buildBuildingOnNode(currentNode);
        setActive(false);
    }
}
