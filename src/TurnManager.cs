/*
 * Tracks the year and the actions left in it. Nodes and the build menu spend actions through
 * removeAction. newYear clears the selection and build menu, advances the year, grants three more
 * actions, and applies a year of resource changes.
 */
using UnityEngine;

public class TurnManager : MonoBehaviour
{
    public Constant.GAME_PHASES gamePhase = Constant.GAME_PHASES.ActionPhase;
    public int actionsRemaining = 3;
    public TopInformationBar topBar;
    public ResourceManager resourceManager;
    public int currentYear;
    public SelectionManager selectionManager;
    /// <summary>
    /// Terrain handed to SetBuildButton when newYear hides the build button.
    /// </summary>
    public Terrain tempTerrain;

    void Start()
    {
        setYear();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public int getActionsRemaining()
    {
        return actionsRemaining;
    }

    /// <summary>
    /// Adds the argument to the count rather than replacing it.
    /// </summary>
    public void setActionsRemaining(int change)
    {
        actionsRemaining = actionsRemaining + change;
    }

    public void removeAction()
    {
        setActionsRemaining(-1);
    }

    public int getYear()
    {
        return currentYear;
    }

    public void newYear()
    {
        //clearing existing buildstuff
        selectionManager.SetSelectImage(false);
        selectionManager.SetBuildButton(false, tempTerrain);
        selectionManager.buildMenu.setActive(false);
        currentYear += 1;
        setYear();
        // Unused actions carry over: one action left at year end becomes four.
        setActionsRemaining(3);

        if (resourceManager != null)
        {
            resourceManager.updateAllResources();
        } 
        else
        {
            Debug.LogWarning("Resource Manager is not assigned to Turn Manager");
        }
        
    }

    public void setYear()
    {
        if (topBar != null)
        {
            topBar.updateYearText(currentYear);
        }

        else
        {
            Debug.Log("TopInformationBar is missing from TurnManager Script");
        }
    }
}
