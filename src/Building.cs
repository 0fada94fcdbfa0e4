/*
 * Base behaviour for a placed building. On its first Start it finds the scene's ResourceManager by
 * tag and adds the figures from its BuildingScriptableObject, once to the current totals and once
 * to the per-turn change rates. brandNew makes these additions happen a single time per object.
 * Subclasses can override the virtual steps or Start itself.
 */
using UnityEngine;

public class Building : MonoBehaviour
{
    public BuildingScriptableObject buildingSO;
    public ResourceManager resourceManager;


    public bool brandNew = true;

    virtual public void Start()
    {
        // brandNew is public, so an object whose value is already false skips all resource
        // additions.
        if (brandNew)
        {
            getManagers();
            updateImmediateResources();
            updateResourceGains();
            brandNew = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    virtual public void performAction()
    {
        Debug.Log("Generic building has no action");
    }

    virtual public void getManagers()
    {
        // An object tagged ResourceManager must exist before Start runs, because the GetComponent
        // call is made on the result of FindWithTag.
        resourceManager = GameObject.FindWithTag("ResourceManager").GetComponent<ResourceManager>();
    }

    virtual public void updateImmediateResources()
    {
        if(buildingSO != null)
        {
            resourceManager.church += buildingSO.church;
            resourceManager.military += buildingSO.military;
            resourceManager.populace += buildingSO.populace;
            resourceManager.currentResources += buildingSO.currentResources;
            resourceManager.updateResourceVisuals();
        }
        else
        {
            Debug.Log("Building is missing its Scriptable Object");
        }
    }

    virtual public void updateResourceGains()
    {
        if (buildingSO != null)
        {
            resourceManager.chuChange += buildingSO.chuChange;
            resourceManager.milChange += buildingSO.milChange;
            resourceManager.popChange += buildingSO.popChange;
            resourceManager.resChange += buildingSO.resChange;
            resourceManager.updateResourceVisuals();
        }
        else
        {
            Debug.Log("Building is missing its Scriptable Object");
        }
    }
}
