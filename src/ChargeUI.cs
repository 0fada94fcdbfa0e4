/*
 * Shows one action charge. Every frame it compares the turn manager's remaining actions with this
 * icon's chargeNumber and shows the charged or empty sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargeUI : MonoBehaviour
{
    public TurnManager turnManager;
    public Sprite chargedImage;
    public Sprite emptyImage;
    /// <summary>
    /// The icon shows charged while remaining actions are at least this value. With 2 actions left,
    /// icons numbered 1 and 2 are charged and 3 is empty.
    /// </summary>
    public int chargeNumber;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        adjustChargeImage();
    }

    private void adjustChargeImage()
    {
        // Missing references are logged on every frame, not just once.
        if (turnManager != null)
        {
            if(chargedImage != null && emptyImage != null)
            {
                if (turnManager.getActionsRemaining() >= chargeNumber)
                {
                    this.gameObject.GetComponent<Image>().sprite = chargedImage;
                } else if (turnManager.getActionsRemaining() < chargeNumber)
                {
                    this.gameObject.GetComponent<Image>().sprite = emptyImage;
                }
            } else
            {
                Debug.Log("Images not assigned to ChargeUI script");
            }
        } 
        
        else
        {
            Debug.Log("TurnManager is not currently assigned to this ChargeUI script");
        }
        
    }
}
