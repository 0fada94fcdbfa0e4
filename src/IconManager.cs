/*
 * Updates one resource's display: a number in the text field, a fill level on the slider, and an
 * up, flat or down arrow on the change icon. Each method guards its own UI reference and logs
 * instead of throwing when that reference is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IconManager : MonoBehaviour
{
    public Image changeIcon;
    public Sprite upChangeIcon;
    public Sprite noChangeIcon;
    public Sprite downChangeIcon;

    public Slider resourceSlider;

    public TMP_Text resourceText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void updateText (int value)
    {
        if (resourceText != null)
        {
            resourceText.text = value.ToString();
        }

        else
        {
            Debug.LogWarning("Resource Text not assigned in Icon Manager");
        }
    }

    public void updateSlider (int value)
    {
        if (resourceSlider != null)
        {
            // Converting to float first avoids integer division. A value of 50 sets the slider to
            // 0.5, where 50 / 100 in ints would give 0; a stat of 100 fills the slider to 1.
            float floatValue = value;
            resourceSlider.value = (floatValue / 100);
        }

        else
        {
            Debug.LogWarning("Resource Slider not assigned in Icon Manager");
        }
    }

    public void updateChangeIcon (int direction)
    {
        // Only the sign of direction matters: any negative value picks the down arrow and any
        // positive value the up arrow.
        if (direction < 0)
        {
            if (downChangeIcon != null)
            {
                changeIcon.sprite = downChangeIcon;
            } 

            else
            {
                Debug.Log("downChangeIcon missing from IconManager");
            }
        } 

        else if (direction == 0)
        {
            if (noChangeIcon != null)
            {
                changeIcon.sprite = noChangeIcon;
            }

            else
            {
                Debug.Log("noChangeIcon missing from IconManager");
            }
        } 

        else if (direction > 0)
        {
            if (upChangeIcon != null)
            {
                changeIcon.sprite = upChangeIcon;
            }

            else
            {
                Debug.Log("upChangeIcon missing from IconManager");
            }
        }
    }
}
