using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the Next Turn button interactable only while the TurnManager reports no build actions
/// left.
/// </summary>
public class NextTurnButton : MonoBehaviour
{
    public TurnManager turnManager;
    public Button nextTurnButton;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame rather than driven by events, so the button follows any change to the
        // action count within one frame.
        updateButtonActivation();
    }

    //Makes sure Next Turn Button can only be pressed when the player's build actions for the turn are # 0 (Some towns will offer more than 1 build action per turn)
    public void updateButtonActivation()
    {
        if (turnManager != null)
        {
            if (turnManager.getActionsRemaining() > 0)
            {
                if (nextTurnButton != null)
                {
                    if (nextTurnButton.interactable)
                    {
                        nextTurnButton.interactable = false;
                    }
                }
                else
                {
                    Debug.Log("Actual Next turn button not assigned to NextTurnButton Script");
                }
            }
            else if (turnManager.getActionsRemaining() <= 0)
            {
                if (nextTurnButton != null)
                {
                    if (!nextTurnButton.interactable)
                    {
                        nextTurnButton.interactable = true;
                    }
                }
                else
                {
                    Debug.Log("Actual Next turn button not assigned to NextTurnButton Script");
                }
            }
        }
        else
        {
            Debug.Log("turnManager has not been assigned to NextTurnButton script");
        }
    }
}
