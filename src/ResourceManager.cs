/*
 * Holds the three faction stats and the spendable resource pool, their per-year change rates, and
 * an IconManager for each. updateAllResources adds each rate to its value, then refreshes every
 * icon, slider and the resource text. The update setters replace a value outright and refresh
 * sliders only. The pool is shown as text, and the three stats as sliders on a 0-100 scale.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    [Header("Current Resources")]
    public int church = 50;
    public int populace = 50;
    public int military = 50;


    [Header("Resource Changes")]
    public int chuChange = 1;
    public int popChange = 1;
    public int milChange = 1;
    public int resChange = 1;

    /// <summary>
    /// On the first Start, one year's changes are applied at once, so with the defaults church
    /// moves from 50 to 51 before play begins. Later Starts only redraw.
    /// </summary>
    public bool brandNew = true;

    public IconManager churchManager;
    public IconManager populaceManager;
    public IconManager militaryManager;
    public IconManager resourcesManager;

    /// <summary>
    /// Spendable pool that BuildingSquare compares against building costs and deducts from.
    /// </summary>
    public int currentResources;

    // Start is called before the first frame update
    void Start()
    {
        if (brandNew)
        {
            updateAllResources();
            brandNew = false;
        }

        else
        {
            updateResourceVisuals();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void updateAllResources()
    {
        // Rates may be negative and no bound is applied, so a stat can leave the 0-100 range. Its
        // slider then just sits at its limit.
        church = church + chuChange;
        populace = populace + popChange;
        military = military + milChange;
        currentResources = currentResources + resChange;

        updateResourceVisuals();
    }

    public void updateResourceVisuals() {
        updateStatusIcons();
        updateResourceSliders();
        resourcesManager.updateText(currentResources);
    }

    /// <summary>
    /// Each icon shows only the sign of its rate: rates of 3 and 1 both show the up arrow.
    /// </summary>
    public void updateStatusIcons()
    {
        if (churchManager != null)
        {
            if (chuChange > 0)
            {
                churchManager.updateChangeIcon(1);
            }

            else if (chuChange == 0)
            {
                churchManager.updateChangeIcon(0);
            }

            else if (chuChange < 0)
            {
                churchManager.updateChangeIcon(-1);
            }
        } 
        
        else
        {
            Debug.Log("Church Manager is missing from Resource Manager");
        }

        if (populaceManager != null)
        {

            if (popChange > 0)
            {
                populaceManager.updateChangeIcon(1);
            }

            else if (popChange == 0)
            {
                populaceManager.updateChangeIcon(0);
            }

            else if (popChange < 0)
            {
                populaceManager.updateChangeIcon(-1);
            }
        }

        else
        {
            Debug.Log("Populace Manager is missing from Resource Manager");
        }

        if (militaryManager != null)
        {

            if (milChange > 0)
            {
                militaryManager.updateChangeIcon(1);
            }

            else if (milChange == 0)
            {
                militaryManager.updateChangeIcon(0);
            }

            else if (milChange < 0)
            {
                militaryManager.updateChangeIcon(-1);
            }
        }

        else
        {
            Debug.Log("Military Manager is missing from Resource Manager");
        }

        if (resourcesManager != null)
        {

            if (resChange > 0)
            {
                resourcesManager.updateChangeIcon(1);
            }

            else if (resChange == 0)
            {
                resourcesManager.updateChangeIcon(0);
            }

            else if (resChange < 0)
            {
                resourcesManager.updateChangeIcon(-1);
            }
        }

        else
        {
            Debug.Log("Military Manager is missing from Resource Manager");
        }
    }

    /// <summary>
    /// Only the three stats have sliders; the resource pool is shown as a number by
    /// updateResourceVisuals.
    /// </summary>
    public void updateResourceSliders()
    {
        if (churchManager !=null)
        {
            churchManager.updateSlider(church);
        }

        else
        {
            Debug.Log("Church Manager is missing from Resource Manager");
        }

        if (populaceManager != null)
        {
            populaceManager.updateSlider(populace);
        }

        else
        {
            Debug.Log("Populace Manager is missing from Resource Manager");
        }

        if (militaryManager != null)
        {
            militaryManager.updateSlider(military);
        }

        else
        {
            Debug.Log("military Manager is missing from Resource Manager");
        }
    }

    /// <summary>
    /// The argument replaces the stat rather than adding to it: updateChurch(40) sets church to 40
    /// whatever it was before.
    /// </summary>
    public void updateChurch(int change)
    {
        church = change;
        updateResourceSliders();
    }

    public void updatePopulace(int change)
    {
        populace = change;
        updateResourceSliders() ;
    }

    public void updateMilitary(int change)
    {
        military = change;
        updateResourceSliders();
    }


    /// <summary>
    /// Stores the value without redrawing; the resource text changes on the next
    /// updateResourceVisuals call.
    /// </summary>
    public void updateResources(int change)
    {
        currentResources = change;
    }

    public int returnChurch()
    {
        return church;
    }

    public int returnPopulace()
    {
        return populace;
    }

    public int returnMilitary()
    {
        return military;
    }

    public int returnResources()
    {
        return currentResources;
    }

}
