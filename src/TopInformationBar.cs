using UnityEngine;
using TMPro;


public class TopInformationBar : MonoBehaviour
{

    /*
     * This script manages the information displayed on the Top Bar
     * 
     * yearText is the text component created in the Canvas that displays the year of the current game
     */
    public TMP_Text yearText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Plain integer to string with no formatting, so 1066 becomes "1066".
    /// </summary>
    public void updateYearText(int newYear)
    {
        //Updates the year text in the top bar, fired from TurnManager script
        yearText.text = newYear + "";
    }

}
