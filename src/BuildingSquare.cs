/*
 * Fills one slot of the build menu with a building's name, description and cost, coloured by the
 * terrain. It enables the slot's build button only when the player can afford the building. The
 * building shown is remembered, so buildBuildingOnNode can later instantiate it on a node and
 * deduct its cost.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuildingSquare : MonoBehaviour
{
    public TMP_Text title;
    public TMP_Text desc;
    public Image buildingImg;
    public Image backgroundImg;
    public Button buildButton;
    public TMP_Text cost;
    private ResourceManager resourceManager;
    private GameObject currentBuilding;

    // Start is called before the first frame update
    void Start()
    {
        resourceManager = GameObject.FindGameObjectWithTag("ResourceManager").GetComponent<ResourceManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void updateBuildingSquare(Terrain terrain, GameObject building)
    {
        // fillSquares activates a square just before calling this, so this can run before Start
        // has set the field.
        if (resourceManager == null)
        {
            resourceManager = GameObject.FindGameObjectWithTag("ResourceManager").GetComponent<ResourceManager>();
        }

        currentBuilding = building;

        backgroundImg.color = terrain.terrainColor;

        title.text = building.GetComponent<Building>().buildingSO.buildingName;
        title.color = terrain.textColor;

        desc.text = building.GetComponent<Building>().buildingSO.buildingDesc;
        desc.color = terrain.textColor;

        cost.text = building.GetComponent<Building>().buildingSO.buildingCost.ToString();

        // A cost equal to the current resources still allows building: a cost of 5 with 5
        // resources leaves the button enabled.
        if (building.GetComponent<Building>().buildingSO.buildingCost > resourceManager.currentResources) {
            buildButton.interactable = false;
        } else
        {
            buildButton.interactable = true;
        }
        
    }

    public void buildBuildingOnNode(Node node)
    {
        node.setBuilding(currentBuilding);
        // Resources are not checked again here; affordability rests only on the button state set
        // in updateBuildingSquare.
        resourceManager.currentResources = resourceManager.currentResources - currentBuilding.GetComponent<Building>().buildingSO.buildingCost;
    }
}
