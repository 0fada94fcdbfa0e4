using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SliderNumber : MonoBehaviour
{
    public Slider sliderRef;
    public TMP_Text text;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector-assigned text with this object's own TMP_Text.
        text = GetComponent<TMP_Text>();
        setText(); //Ensures that the text is correct on start
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Changes the text to reflect the current state of the slider
    public void setText()
    {
        // decimal rounding defaults to round-half-to-even: 0.4567 shows "46%", 0.125 shows "12%".
        decimal value = System.Math.Round((decimal)(sliderRef.value * 100), 0); //The slider sends the percentage found in a decimal form, so have to convert back to a display percentage then round to get rid of any numbers of the form 0.99999%
        text.text = value.ToString() + "%"; //Adapt the string into one that also displays a percent symbol
    }
}
