using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the selected node and shows or hides the build button and select image for it.
/// </summary>
public class SelectionManager : MonoBehaviour
{
    public GameObject buildButton;
    public GameObject selectImage;
    public BuildMenuManager buildMenu;
    private Node currentNode;
    private ResourceManager resourceManager;
    private TurnManager turnManager;
    bool isMoving;
    void Start()
    {
        // These flip whatever active state the scene set, so both objects start opposite to their
        // scene state.
        ToggleBuildButton();
        ToggleSelectImage();
        // Both lookups throw if no object carries the tag or it lacks the component.
        resourceManager = GameObject.FindWithTag("ResourceManager").GetComponent<ResourceManager>();
        turnManager = GameObject.FindWithTag("TurnManager").GetComponent<TurnManager>();
    }

    void Update()
    {
    }

    public void SelectAnim(float dropHeight, float liftTime) //helper function to drop node down
    {
        var startPos = transform.position; //startPos is the current position of the node (y = 0)
        var finalPos = startPos;
        finalPos.y = finalPos.y + dropHeight; //finalPos.y is dropped height of the node (y = 0.3)

        var cameraPos = finalPos; //the camera will move to the height of the final position of the node (y = 0.3) and then add some positive height to that (y = 0.3 + 0.6 = 0.9)
        cameraPos.y += 0.6f;
        buildMenu.setCameraPos(cameraPos.x, cameraPos.y); //changes the camera's Xpos and Ypos in regards to the node it is looking at

        // The whole animation takes 2 * liftTime. With dropHeight 0.3 the node goes 0 to 0.15 to
        // 0.3.
        StartCoroutine(DropDown(startPos, finalPos, liftTime, dropHeight / 2)); //moves node from (y = 0) to (y = 0.3), "dips" the node by half the dropHeight for a play tile lifting effect
    }
    
    IEnumerator DropDown(Vector3 startPos, Vector3 finalPos, float duration, float dipHeight)
    {
        Vector3 dipPosition = finalPos;
        dipPosition.y = finalPos.y - dipHeight; //the height of the "dip" in a play tile lifting effect

        yield return moveNode(startPos, dipPosition, duration);//moves node from its start to the dip position over duration seconds
        yield return moveNode(dipPosition, finalPos, duration);//moves node from the dip position to its final position over duration seconds
    }

    IEnumerator moveNode(Vector3 prev, Vector3 newPos, float duration)
    {
        // Only one move runs at a time. A move requested while another plays ends at once, and the
        // node is not moved.
        if (isMoving)
        {
             yield break; ///avoid doing it more than once
        }
        isMoving = true;
        float counter = 0;

        while (counter < duration)
        {
            counter += Time.deltaTime; //counts how long the animation has been playing
            // counter / duration can pass 1, but Lerp clamps, so the node ends exactly on newPos.
            // With duration 0 the loop is skipped and the node does not move.
            transform.position = Vector3.Lerp(prev, newPos, counter / duration); //Moves the build node up (+y)
            yield return null;
        }

        isMoving = false;
    }

    public void ToggleBuildButton()
    {
        if (buildButton.activeSelf)
        {
            buildButton.SetActive(false);
        }
        else
        {
            buildButton.SetActive(true);
        }
    }

    //Used to turn the build button on or off to signal a selected node
    public void SetBuildButton(bool newState, Terrain terrain)
    {
        // Turning the button off leaves its interactable state unchanged.
        buildButton.SetActive(newState);
        if (newState == true) //Checks if the buildbutton is being turned on
        {
            // checkEmpty returning true disables the button.
            if (!buildMenu.checkEmpty(terrain)) //Checks if a tile is empty, if it is not then we cannot build on it, if it is empty then we can
            {
                buildButton.GetComponentInChildren<Button>().interactable = true;
            }
            else
            {
                buildButton.GetComponentInChildren<Button>().interactable = false;
            }
            // Runs after the terrain check, so having no actions left always wins.
            if(turnManager.getActionsRemaining() <= 0) //checks if player has any more build actions this turn
            {
                buildButton.GetComponentInChildren<Button>().interactable = false;
            }
        }
    }

    public void StartBuildMenu()
    {
        // currentNode is only set through SendNode.
        if (currentNode != null)
        {
            buildMenu.populateMenu(currentNode);
        }
        else
        {
            Debug.Log("currentNode in Selection Manager is null"); //error checking
        }
    }

    public void BuildButtonTest() //code that is just used to test that the button is able to work with our current setup
    {
        Debug.Log("Button was Pressed");
    }

    public void SendNode(Node newNode)
    {
        currentNode = newNode;
    }

    public void ToggleSelectImage() //Toggles whether the SelectImage will appear or not, if off it will turn on, if on it will turn off
    {
        if (selectImage.activeSelf)
        {
            selectImage.SetActive(false);
        }
        else
        {
            selectImage.SetActive(true);
        }
    }

    public void SetSelectImage(bool newState) //Used to set to either to turn the SelectImage on or off
    {
        selectImage.SetActive(newState);
    }
}
